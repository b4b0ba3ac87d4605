using UnityEngine.UI;

/// <summary>
/// The info window: it shows the info page through the web view, which is released when the window closes.
/// </summary>
public class InfoWindowController : WindowController
{
    public override void onWindowCreate()
    {
        WebViewManager.create().setupServerBase(WebViewManager.URL_INFOMATION);
        getWindowItem<Button>("Button").onClick.AddListener(() => this.windowMonoBehaviour.closeWindow());
    }

    public override void onWindowClose()
    {
        WebViewManager.release();
    }
}
