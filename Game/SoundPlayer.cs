using UnityEngine;

/// <summary>
/// The sound player service: the volumes and on/off of music, effects and voices, kept in the
/// prefs by saveVolume and read back when the player is made. There is no audio device here: a
/// played effect and stopping the music are logged.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	public float BGMVolume { get; set; }
	public float SeVolume { get; set; }
	public float VoiceVolume { get; set; }
	public bool BgmEnable { get; set; }
	public bool SeEnable { get; set; }
	public bool VoiceEnable { get; set; }

	private void Awake()
	{
		this.BGMVolume = PlayerPrefs.GetFloat("BGMVolume", 1f);
		this.SeVolume = PlayerPrefs.GetFloat("SeVolume", 1f);
		this.VoiceVolume = PlayerPrefs.GetFloat("VoiceVolume", 1f);
		this.BgmEnable = 1 == PlayerPrefs.GetInt("BgmEnable", 1);
		this.SeEnable = 1 == PlayerPrefs.GetInt("SeEnable", 1);
		this.VoiceEnable = 1 == PlayerPrefs.GetInt("VoiceEnable", 1);
	}

	public void saveVolume()
	{
		PlayerPrefs.SetFloat("BGMVolume", this.BGMVolume);
		PlayerPrefs.SetFloat("SeVolume", this.SeVolume);
		PlayerPrefs.SetFloat("VoiceVolume", this.VoiceVolume);
		PlayerPrefs.SetInt("BgmEnable", this.BgmEnable ? 1 : 0);
		PlayerPrefs.SetInt("SeEnable", this.SeEnable ? 1 : 0);
		PlayerPrefs.SetInt("VoiceEnable", this.VoiceEnable ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void sePlay(uint hash, float volume)
	{
		this.sePlay(hash.ToString("x8"), volume);
	}

	public void sePlay(string name, float volume = 1f)
	{
		if (this.SeEnable)
		{
			Debug.Log("se: " + name + " volume " + volume * this.SeVolume);
		}
	}

	public void voicePlay(string name, float volume)
	{
		if (this.VoiceEnable)
		{
			Debug.Log("voice: " + name + " volume " + volume * this.VoiceVolume);
		}
	}

	public void BGMStop()
	{
		Debug.Log("BGM stop");
	}

	public void sysSePlay(string seId, float volume)
	{
		this.sePlay(seId, volume);
	}
}
