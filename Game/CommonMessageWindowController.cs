using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The common message window (and its first-read form). Arguments (WindowSystem.SetArguments):
/// [title, text, an action run on close or null, button text or null for the default].
/// </summary>
public class CommonMessageWindowController : WindowController
{
    public override void onWindowCreate()
    {
        object[] args = WindowSystem.GetArgements();
        getWindowItem<Text>("titleText").text = (string)args[0];
        getWindowItem<Text>("messageText").text = (string)args[1];
        getWindowItem<Text>("buttonText").text = (args.Length > 3 ? args[3] as string : null) ?? UiHelper.getSystemMessageText("system_058");
        var onClose = args.Length > 2 ? args[2] as UnityAction : null;
        getWindowItem<Button>("Button").onClick.AddListener(() =>
        {
            ServiceLocator<SoundPlayer>.Instance.sePlay("close_01");
            this.windowMonoBehaviour.closeWindow();
            if (null != onClose)
            {
                onClose();
            }
        });
    }
}
