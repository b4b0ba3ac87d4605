using UnityEngine;

/// <summary>
/// The sound player service. There is no audio device here: stopping the music is logged.
/// </summary>
public class EzSoundPlayer : MonoBehaviour
{
    public void BGMStop()
    {
        Debug.Log("BGM stop");
    }
}
