using UnityEngine;

/// <summary>
/// A row of a window list: its index and its items by name.
/// </summary>
public class WindowSystemListItem : MonoBehaviour
{
    public int Key;

    public T GetWindowItem<T>(string name)
    {
        return WindowController.findItem<T>(this.gameObject, name);
    }
}
