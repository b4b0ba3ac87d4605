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

	public void sePlay(string seId, float volume = 1f)
	{
		Debug.Log("se: " + seId + " volume " + volume);
	}

	public void sysSePlay(string seId, float volume)
	{
		Debug.Log("system se: " + seId + " volume " + volume);
	}
}
