// Stand-in for the unity-webview plug-in's WebViewObject: records the address, margins and visibility; shows nothing.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    public string url;
    public int[] margins;
    public bool visibility;

    public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false) { }
    public void LoadURL(string url) { this.url = url; }
    public void SetMargins(int left, int top, int right, int bottom) { margins = new int[] { left, top, right, bottom }; }
    public void SetVisibility(bool v) { visibility = v; }
}
