using UnityEngine;

/// <summary>
/// Plays a story script over any scene. The script engine is not in this build and nothing
/// registers the player, so its callers find none.
/// </summary>
public class GlobalEventScriptPlayer : MonoBehaviour
{
	public void play(string scriptName)
	{
		Debug.Log("event script: " + scriptName);
	}
}
