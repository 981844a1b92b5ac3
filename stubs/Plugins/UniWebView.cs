// Stand-in for the UniWebView plug-in: holds URL, cookies and messages; shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct UniWebViewMessage
{
    public string RawMessage, Scheme, Path;
    public Dictionary<string, string> Args;

    public UniWebViewMessage(string rawMessage)
    {
        RawMessage = rawMessage; Scheme = ""; Path = ""; Args = new Dictionary<string, string>();
        string rest = rawMessage ?? "";
        int s = rest.IndexOf("://", StringComparison.Ordinal);
        if (s >= 0) { Scheme = rest.Substring(0, s); rest = rest.Substring(s + 3); }
        int q = rest.IndexOf('?');
        Path = Uri.UnescapeDataString(q >= 0 ? rest.Substring(0, q) : rest);
        if (q < 0) return;
        foreach (var pair in rest.Substring(q + 1).Split('&'))
        {
            if (pair.Length == 0) continue;
            int e = pair.IndexOf('=');
            string k = Uri.UnescapeDataString(e >= 0 ? pair.Substring(0, e) : pair);
            Args[k] = e >= 0 ? Uri.UnescapeDataString(pair.Substring(e + 1)) : "";
        }
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
    public event MessageReceivedDelegate OnMessageReceived;

    public string urlOnStart;
    public string Url { get; private set; }
    public readonly List<UniWebViewMessage> Messages = new List<UniWebViewMessage>();
    static readonly Dictionary<string, Dictionary<string, string>> cookies = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Load only records the URL and logs it, and nothing is shown; the real UniWebView loads the
    /// page into a native web view.
    /// </summary>
    public void Load(string url) { Url = url; Debug.Log("UniWebView: load " + url); }

    public void InternalOnPageStarted(string url) { Url = url; Debug.Log("UniWebView: page started " + url); }

    // What the native side calls when the page opens a uniwebview:// URL.
    public void InternalOnMessageReceived(string result)
    {
        var message = new UniWebViewMessage(result);
        Messages.Add(message);
        Debug.Log("UniWebView: message " + result);
        if (OnMessageReceived != null) OnMessageReceived(this, message);
    }

    static string Host(string url)
    {
        Uri u;
        return url != null && Uri.TryCreate(url, UriKind.Absolute, out u) ? u.Host : (url ?? "");
    }

    /// <summary>
    /// skipEncoding is ignored here, and cookies go into a static dictionary keyed by host rather
    /// than into the platform web view's cookie store, where the plug-in writes them.
    /// </summary>
    public static void SetCookie(string url, string cookie, bool skipEncoding = false)
    {
        string pair = cookie.Split(';')[0];
        int e = pair.IndexOf('=');
        if (e < 0) return;
        Dictionary<string, string> jar;
        if (!cookies.TryGetValue(Host(url), out jar)) cookies[Host(url)] = jar = new Dictionary<string, string>();
        jar[pair.Substring(0, e).Trim()] = pair.Substring(e + 1).Trim();
    }

    public static string GetCookie(string url, string key, bool skipEncoding = false)
    {
        Dictionary<string, string> jar; string v;
        return cookies.TryGetValue(Host(url), out jar) && jar.TryGetValue(key, out v) ? v : "";
    }

    public static void ClearCookies() { cookies.Clear(); }
}
