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
    /// The arguments last set: for the window opened next, or handed back by a closed one.
    /// </summary>
    public static object[] GetArgements()
    {
        return arguments_g;
    }

    public static void SetArguments(object[] arguments)
    {
        arguments_g = arguments;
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
        Debug.Log("window open: " + name);
        var window = (GameObject)Object.Instantiate(WindowSystemLoader.load(name));
        // Named as its prefab, so a window can be found by name (e.g. "InfoWindow").
        window.name = name.Substring(name.LastIndexOf('/') + 1);
        window.transform.SetParent(this.transform, false);
        var behaviour = window.GetComponent<WindowMonoBehaviour>();
        behaviour.windowName = name;
        this.windows_.Add(behaviour);
        behaviour.create();
        return window;
    }

    /// <summary>
    /// The open window of that name (as opened), or null.
    /// </summary>
    internal WindowMonoBehaviour find(string name)
    {
        return this.windows_.Find(w => w != null && w.windowName == name);
    }
}
