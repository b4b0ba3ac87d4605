using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A layer of windows (a scene object of that name): windows are prefabs loaded through
/// WindowSystemLoader, each opened on top of the last.
/// </summary>
public class WindowSystem : MonoBehaviour
{
    private static object[] arguments_g = null;

    private readonly List<WindowMonoBehaviour> windows_ = new List<WindowMonoBehaviour>();

    public static WindowSystem getInstance(string name)
    {
        var layer = GameObject.Find(name);
        return null == layer ? null : layer.GetComponent<WindowSystem>();
    }

    /// <summary>
    /// What the last closed window handed back.
    /// </summary>
    public static object[] GetArgements()
    {
        return arguments_g;
    }

    /// <summary>
    /// The top window, or the layer's own while none is open.
    /// </summary>
    public WindowMonoBehaviour getTop()
    {
        this.windows_.RemoveAll(w => w == null);
        return 0 < this.windows_.Count ? this.windows_[this.windows_.Count - 1] : this.GetComponent<WindowMonoBehaviour>();
    }

    internal GameObject open(string name)
    {
        var window = (GameObject)Object.Instantiate(WindowSystemLoader.load(name));
        window.transform.SetParent(this.transform, false);
        this.windows_.Add(window.GetComponent<WindowMonoBehaviour>());
        return window;
    }
}
