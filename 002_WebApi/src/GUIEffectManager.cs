using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen effects by name, such as the waiting mark shown while a request runs. Nothing is drawn
/// here: an effect is kept while shown and logged.
/// </summary>
public static class GUIEffectManager
{
    private static readonly HashSet<string> playing_g = new HashSet<string>();

    public static void playWaiting(string name, bool isBlock)
    {
        playing_g.Add(name);
        Debug.Log("effect: waiting " + name);
    }

    public static void clear(string name)
    {
        playing_g.Remove(name);
    }
}
