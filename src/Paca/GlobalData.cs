// The maker's global settings: server, file server and analytics addresses read from Resources/GlobalData.
using System.Collections;
using System.Collections.Generic;
using Paca.Utils;
using UnityEngine;

namespace Paca.Global
{
    public class GlobalData
    {
        static GlobalData one;
        Hashtable data;

        public static GlobalData GetOne()
        {
            // Parsed once; if loading or decoding throws, one stays null and the next call tries
            // again.
            if (one == null)
                one = new GlobalData { data = JsonSerializer.Decode<Hashtable>(Resources.Load<TextAsset>("GlobalData").text) };
            return one;
        }

        List<string> Get(string key)
        {
            List<string> list = new List<string>();
            // A missing key or a non-array value gives an empty list; elements come back through
            // ToString, so a number 8080 becomes "8080".
            foreach (object o in (data[key] as ArrayList) ?? new ArrayList())
                list.Add(o.ToString());
            return list;
        }

        public List<string> getServerAddress() { return Get("serveraddress"); }
        public List<string> getFileServerAddress() { return Get("fileserveraddress"); }
        public List<string> getRecordKey() { return Get("recordkey"); }
    }
}
