// The maker's HTTP request base: one JSON command posted as the form field "input", its reply decoded as a Msg.
using System;
using System.Collections;
using Paca.Utils;
using UnityEngine;

namespace Paca.Url
{
    /// <summary>
    /// Reuse an instance only after its reply: cmd and subcmd are read again when the reply
    /// arrives, so a new PrepareParam in the meantime changes what HandleReceivedData gets.
    /// </summary>
    public class HttpInterface
    {
        public int ErrorCode;
        public Msg returnValue = new Msg();
        protected string cmd, subcmd, input;

        /// <summary>
        /// Encodes cmd, subcmd, val and token as one JSON object; a null param is sent as val null.
        /// </summary>
        public void PrepareParam(string cmd, string subcmd, Hashtable param)
        {
            this.cmd = cmd;
            this.subcmd = subcmd;
            Hashtable h = new Hashtable();
            h["cmd"] = cmd;
            h["subcmd"] = subcmd;
            h["val"] = param;
            h["token"] = Connection.GetConnection().token;
            input = JsonSerializer.Encode(h);
        }

        public void SendAsyn(Action<object> callback)
        {
            // The coroutine runs synchronously up to its first yield, so input is posted as it is
            // built now; the runner object survives scene loads.
            Runner.Get().StartCoroutine(Send(callback));
        }

        IEnumerator Send(Action<object> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("input", input);
            WWW www = new WWW(Connection.GetConnection().serveraddress, form);
            Paca.Lib.PacaLog.Log("request", 0, input);
            while (!www.isDone)
                yield return null;
            Paca.Lib.PacaLog.Log("answer", 0, www.error ?? www.text);
            object val = null;
            // Stays err -1 with the transport error unless the body parses; a parse failure keeps
            // -1 with errmsg "bad reply: ...".
            returnValue = new Msg { err = -1, errmsg = www.error };
            if (string.IsNullOrEmpty(www.error))
            {
                try
                {
                    Hashtable reply = JsonSerializer.Decode<Hashtable>(www.text);
                    val = reply["val"];
                    // A missing err converts from null to 0; a val that is not an object leaves
                    // Msg.val null, though HandleReceivedData still gets the raw value.
                    returnValue = new Msg { err = Convert.ToInt32(reply["err"]), errmsg = reply["errmsg"] as string, val = val as Hashtable };
                }
                catch (Exception e)
                {
                    returnValue.errmsg = "bad reply: " + e.Message;
                }
            }
            ErrorCode = returnValue.err;
            HandleReceivedData(cmd, subcmd, ErrorCode, val);
            // Only err 200 reaches the callback; other codes show only in ErrorCode, returnValue
            // and HandleReceivedData.
            if (ErrorCode == 200 && callback != null)
                callback(returnValue.val);
        }

        protected virtual void HandleReceivedData(string cmd, string subcmd, int ret, object value)
        {
        }

        class Runner : MonoBehaviour
        {
            static Runner one;

            public static Runner Get()
            {
                if (one == null)
                {
                    GameObject go = new GameObject("PacaHttpRunner");
                    go.hideFlags = HideFlags.HideInHierarchy;
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    one = go.AddComponent<Runner>();
                }
                return one;
            }
        }
    }
}
