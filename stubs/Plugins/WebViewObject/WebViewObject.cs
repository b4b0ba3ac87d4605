// Stand-in for the unity-webview plugin's WebViewObject (a native web view): plain. It fetches the page it
// is given and logs it and its visibility, and runs no script; the page's script reaches the
// game through CallFromJS, which calls the callback given to Init.
using System;
using UnityEngine;
using UnityEngine.Networking;

public class WebViewObject : MonoBehaviour
{
    private Action<string> callback_;
    private bool visible_;

    public void Init(Action<string> callback) { callback_ = callback; }

    public void LoadURL(string url)
    {
        var request = UnityWebRequest.Get(url);
        request.SendWebRequest().completed += op =>
            Debug.Log("WebViewObject: " + url + " -> " + (request.error ?? request.downloadHandler.text.Length + " chars"));
    }

    public void SetVisibility(bool visible)
    {
        if (visible_ != visible) Debug.Log("WebViewObject: " + (visible ? "shown" : "hidden"));
        visible_ = visible;
    }

    public void SetPosition(int x, int y, int width, int height) { }

    void OnDestroy() { Debug.Log("WebViewObject: closed"); }

    /// <summary>What the page's script sends to the game.</summary>
    public void CallFromJS(string message) { callback_?.Invoke(message); }
}
