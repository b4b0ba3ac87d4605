// The scene table of this build: scene name -> root game objects and their components.
using System;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Fill()
    {
        SceneManager.Table["login"] = new[] { ("Login", new[] { typeof(Login) }), ("WindowSystem", new[] { typeof(WindowSystem), typeof(WindowMonoBehaviour) }) };
    }
}
