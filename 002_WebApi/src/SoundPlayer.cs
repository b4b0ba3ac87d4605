using UnityEngine;

/// <summary>
/// Plays sound effects. There is no audio device here: a played effect is logged.
/// </summary>
public class SoundPlayer
{
	public void sePlay(uint hash, float volume)
	{
		Debug.Log("se: " + hash.ToString("x8") + " volume " + volume);
	}
}
