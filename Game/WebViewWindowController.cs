using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The web page window. Arguments (WindowSystem.SetArguments): [title message id, page path with
/// {0} platform, {1} web version and {2} page name, the action its close button runs, page name].
/// The web view is released when the window closes.
/// </summary>
public class WebViewWindowController : InfoWindowController
{
    public override void onWindowCreate()
    {
        object[] args = WindowSystem.GetArgements();
        getWindowItem<Text>("titleText").text = UiHelper.getWindowMessageTitle((string)args[0]);
        WebViewManager.create().setupServerBase((string)args[1], 0, 0, 1200, 600, (string)args[3]);
        getWindowItem<Button>("Button").onClick.AddListener((UnityAction)args[2]);
    }
}
