using UnityEngine;

/// <summary>
/// Screen effects by name, such as the waiting mark shown while a request runs. Nothing is drawn
/// here: a shown effect is logged.
/// </summary>
public static class GUIEffectManager
{
    public static void playWaiting(string name, bool isBlock)
    {
        Debug.Log("effect: waiting " + name);
    }

    public static void clear(string name)
    {
    }
}
