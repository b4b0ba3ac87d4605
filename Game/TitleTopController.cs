/*
 * Shows the title screen's messages in one shared dialog prefab: each public opener builds its
 * text and hands it to open, which sets the message and the OK label and wires the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title screen's dialogs: each shows its message on the WindowSystem layer and calls back once
/// its button closed it.
/// </summary>
public static class TitleTopController
{
    public static void openMaintenanceWindow(string endAt, Action onClose)
    {
        // A null or empty endAt leaves out the end-time sentence.
        open("The server is under maintenance." + (string.IsNullOrEmpty(endAt) ? string.Empty : " It ends at " + endAt + "."), onClose);
    }

    public static void openUpdateAdviceWindow(Action onClose)
    {
        open("A new version is out. Please update the app from the store.", onClose);
    }

    public static void openBanMessageWindow(Action onClose)
    {
        open("This account has been suspended.", onClose);
    }

    public static void openLoginErrorWindow(Action onClose)
    {
        open("Login failed. Please try again.", onClose);
    }

    private static void open(string message, Action onClose)
    {
        var window = WindowSystem.getInstance("WindowSystem").getTop().openWindow("WindowSystem/TitleDialogWindow");
        window.transform.Find("Message").GetComponent<Text>().text = message;
        var button = window.transform.Find("CloseButton");
        button.Find("Label").GetComponent<Text>().text = "OK";
        // The listener destroys the dialog before it calls onClose, so a null onClose throws only
        // after the dialog is gone.
        button.GetComponent<Button>().onClick.AddListener(() =>
        {
            UnityEngine.Object.Destroy(window);
            onClose();
        });
    }
}
