using UnityEngine;

/// <summary>
/// A global service that restarts the game from the title; a forced notice restarts at once.
/// </summary>
public class GameRestarter : MonoBehaviour
{
	void Awake()
	{
		ServiceLocator<GameRestarter>.set(this, true);
	}

	public void notifyForce(string reason)
	{
		Debug.Log("restart: " + reason);
		ServiceLocator<SceneChanger>.Instance.process("restart", 0f);
	}
}
