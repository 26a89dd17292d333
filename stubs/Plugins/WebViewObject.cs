// Stand-in for unity-webview (gree) WebViewObject: nothing is shown and no script runs. A page is fetched over HTTP
// (through Engine.HostMap) and its body, the message the page would send with Unity.call, goes to the Init callback.
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    Callback callback_;
    Callback error_;
    Callback loaded_;

    public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false)
    {
        callback_ = cb;
        error_ = err;
        loaded_ = ld;
    }

    public void LoadURL(string url)
    {
        Engine.Log("WebView: " + url);
        var res = Http.Request("GET", url, null, null);
        if (res.Error != null)
        {
            var err = error_;
            if (err != null) Engine.Later(() => err(res.Error));
            return;
        }
        if (res.Status / 100 != 2) return;
        string body = Encoding.UTF8.GetString(res.Body);
        var cb = callback_;
        var ld = loaded_;
        Engine.Later(() =>
        {
            if (body.Length > 0 && cb != null) cb(body);
            if (ld != null) ld(url);
        });
    }

    // ページのスクリプトは動かさない
    public void EvaluateJS(string js)
    {
    }

    // 画面には何も出さない
    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    /// <summary>
    /// Empty here; the plugin shows or hides its native view.
    /// </summary>
    public void SetVisibility(bool v)
    {
    }
}
