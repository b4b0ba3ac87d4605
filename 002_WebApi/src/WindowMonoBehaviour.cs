using UnityEngine;

/// <summary>
/// A window of a WindowSystem layer.
/// </summary>
public class WindowMonoBehaviour : MonoBehaviour
{
    /// <summary>
    /// Opens the window prefab of that name on top of the layer.
    /// </summary>
    public GameObject openWindow(string name)
    {
        return this.GetComponentInParent<WindowSystem>().open(name);
    }

    /// <summary>
    /// Sends the input to the window's scripts (a method of that name).
    /// </summary>
    public void input(string message)
    {
        this.BroadcastMessage(message, null, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Closes this window.
    /// </summary>
    public void closeWindow()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Opens the window prefab of that name on the layer in place of this one.
    /// </summary>
    public void replaceWindow(string name)
    {
        this.openWindow(name);
        this.closeWindow();
    }
}
