using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The script of a window prefab, run by the window's WindowMonoBehaviour (see there for the order
/// of the callbacks).
/// </summary>
public abstract class WindowController : MonoBehaviour
{
    public WindowMonoBehaviour windowMonoBehaviour;

    public WindowMonoBehaviour.CONTROLLER_STATE state;

    private readonly List<Action> backFunctions_ = new List<Action>();

    /// <summary>
    /// The window's game object.
    /// </summary>
    protected GameObject parent
    {
        get { return this.windowMonoBehaviour.gameObject; }
    }

    public virtual void onWindowCreate() { }
    public virtual void onWindowDestroy() { }
    public virtual void onWindowOpen() { }
    public virtual void onWindowClose() { }
    public virtual void onUpdate() { }
    public virtual void preProcessing() { }
    public virtual void postProcessing() { }
    public virtual bool isPreProcessing() { return false; }
    public virtual bool isPostProcessing() { return false; }

    /// <summary>
    /// The component T of the window's item (a game object under it) of that name.
    /// </summary>
    public T getWindowItem<T>(string name)
    {
        return findItem<T>(this.gameObject, name);
    }

    /// <summary>
    /// What the back button does; the last one added runs.
    /// </summary>
    public void AddBackFunction(Action function)
    {
        this.backFunctions_.Add(function);
    }

    internal void back()
    {
        if (0 < this.backFunctions_.Count)
        {
            this.backFunctions_[this.backFunctions_.Count - 1]();
        }
    }

    internal static T findItem<T>(GameObject root, string name)
    {
        return root.GetComponentsInChildren<T>(true).FirstOrDefault(c => ((Component)(object)c).name == name);
    }
}
