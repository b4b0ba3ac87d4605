using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A window of a WindowSystem layer. It runs the window's WindowController, if the prefab has one:
/// onWindowCreate and preProcessing when opened, onWindowOpen once the pre-processing is over, then
/// onUpdate each frame (ACTIVE); on close onWindowClose and postProcessing, and once the
/// post-processing is over onWindowDestroy, and the window is destroyed. There are no animations
/// here, so the async forms act as the others.
/// </summary>
public class WindowMonoBehaviour : MonoBehaviour
{
    public enum CONTROLLER_STATE
    {
        INIT,
        ACTIVE,
        CLOSE,
    }

    /// <summary>
    /// The name the window was opened by.
    /// </summary>
    internal string windowName = null;

    private WindowController controller_ = null;

    private Button backButton_ = null;

    /// <summary>
    /// The button that runs the controller's back function.
    /// </summary>
    public Button BackButton
    {
        get { return this.backButton_; }
        set
        {
            this.backButton_ = value;
            value.onClick.AddListener(() => this.controller_.back());
        }
    }

    /// <summary>
    /// Opens the window prefab of that name ("layer/window") on top of its layer, or of this
    /// window's layer when the scene has no layer of that name.
    /// </summary>
    public GameObject openWindow(string name)
    {
        return this.layerOf(name).open(name);
    }

    public void asyncOpenWindow(string name)
    {
        this.openWindow(name);
    }

    /// <summary>
    /// Closes this window and opens that one in its place.
    /// </summary>
    public void replaceWindow(string name)
    {
        this.openWindow(name);
        this.closeWindow();
    }

    public void asyncReplaceWindow(string name)
    {
        this.replaceWindow(name);
    }

    /// <summary>
    /// Closes the open window of that name on its layer, or this window when the name is empty.
    /// </summary>
    public void closeWindow(string name)
    {
        var window = string.IsNullOrEmpty(name) ? this : this.layerOf(name).find(name);
        if (null != window)
        {
            window.closeWindow();
        }
    }

    public void asyncCloseWindow(string name)
    {
        this.closeWindow(name);
    }

    /// <summary>
    /// Closes this window (the layer's own behaviour is no window: it stays).
    /// </summary>
    public void closeWindow()
    {
        if (null == this.controller_)
        {
            if (null == this.GetComponent<WindowSystem>())
            {
                Object.Destroy(this.gameObject);
            }
            return;
        }
        if (CONTROLLER_STATE.CLOSE != this.controller_.state)
        {
            this.controller_.onWindowClose();
            this.controller_.postProcessing();
            this.controller_.state = CONTROLLER_STATE.CLOSE;
        }
    }

    /// <summary>
    /// Sends the input to the window's scripts (a method of that name).
    /// </summary>
    public void input(string message)
    {
        this.BroadcastMessage(message, null, SendMessageOptions.DontRequireReceiver);
    }

    private WindowSystem layerOf(string name)
    {
        var slash = name.IndexOf('/');
        return (0 < slash ? WindowSystem.getInstance(name.Substring(0, slash)) : null) ?? this.GetComponentInParent<WindowSystem>();
    }

    internal void create()
    {
        this.controller_ = this.GetComponent<WindowController>();
        if (null != this.controller_)
        {
            this.controller_.windowMonoBehaviour = this;
            this.controller_.state = CONTROLLER_STATE.INIT;
            this.controller_.onWindowCreate();
            this.controller_.preProcessing();
        }
    }

    private void Update()
    {
        if (null == this.controller_)
        {
            return;
        }
        switch (this.controller_.state)
        {
            case CONTROLLER_STATE.INIT:
                if (false == this.controller_.isPreProcessing())
                {
                    this.controller_.onWindowOpen();
                    this.controller_.state = CONTROLLER_STATE.ACTIVE;
                }
                break;
            case CONTROLLER_STATE.ACTIVE:
                this.controller_.onUpdate();
                break;
            case CONTROLLER_STATE.CLOSE:
                if (false == this.controller_.isPostProcessing())
                {
                    this.controller_.onWindowDestroy();
                    this.controller_ = null;
                    Object.Destroy(this.gameObject);
                }
                break;
        }
    }
}
