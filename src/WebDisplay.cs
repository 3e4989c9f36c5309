/*
 * Opens a URL in a new WebViewObject inset from the screen edges and shows a button alongside it;
 * tos_swich opens one fixed page.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebDisplay : MonoBehaviour
{
    WebViewObject webViewObject;
    public GameObject Button;
    public void closeWebView()
    {
        // Needs a prior OnClick, because before that webViewObject is null.
        webViewObject.SetVisibility(false);
    }

    /// <summary>
    /// Each call replaces the previous WebViewObject; closeWebView hides the current one.
    /// </summary>
    public void OnClick(string url)
    {
        Button.SetActive(true);
        if (webViewObject != null) Destroy(webViewObject.gameObject);
        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init((msg) => { if (msg == "clicked") { return; } });

        webViewObject.LoadURL(url);

        // The insets are fractions of the screen: at 1080×1920 they are 108 left and right, 320 at
        // the top and 132 at the bottom.
        webViewObject.SetMargins((Screen.width / 10), Screen.height / 6, Screen.width / 10, (int)(Screen.height / 14.5f));

        webViewObject.SetVisibility(true);
    }
    public void tos_swich()
    {
        OnClick("https://game-web.example/webview/term.php");
    }
}
