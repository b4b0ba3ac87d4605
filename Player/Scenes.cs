// The scene table of this build: scene name -> root game objects and their components.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Fill()
    {
        AddGlobal("Torvatra", typeof(TORVATRA.Unity.Torvatra), typeof(TouchScript));
    }

    /// <summary>
    /// A root object of the start's first scene that keeps itself across scenes (DontDestroyOnLoad): built
    /// once, with whichever scene loads first.
    /// </summary>
    public static void AddGlobal(string name, params Type[] components)
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (GameObject.Find(name) == null) new GameObject(name, components);
        };
    }
}
