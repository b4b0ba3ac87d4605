using UnityEngine;

/// <summary>
/// Swaps the screen's scene prefab: the one in Resources "scenes/&lt;name&gt;" replaces the open one.
/// </summary>
public class ScenePrefabChanger
{
	private GameObject current_;

	public GameObject Current
	{
		get { return current_; }
	}

	/// <summary>
	/// False when there is no such prefab; the open scene then stays.
	/// </summary>
	public bool changeScene(string name, uint fadeColor = 0)
	{
		var prefab = Resources.Load("scenes/" + name) as GameObject;
		if (null == prefab)
		{
			Debug.LogWarning("scene prefab not found: " + name);
			return false;
		}
		if (null != current_)
		{
			foreach (var scene in current_.GetComponents<ScenePrefab>())
			{
				scene.close();
			}
			Object.Destroy(current_);
		}
		current_ = Object.Instantiate(prefab) as GameObject;
		current_.name = name;
		foreach (var scene in current_.GetComponents<ScenePrefab>())
		{
			scene.open();
		}
		return true;
	}
}
