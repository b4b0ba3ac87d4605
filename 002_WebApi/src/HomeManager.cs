using UnityEngine;

/// <summary>
/// The home screen's side menu notices: how many raid help requests wait.
/// </summary>
public class HomeManager
{
	public static HomeManager Instance
	{
		get { return Singleton<HomeManager>.Instance; }
	}

	public int RaidHelpRequestCount { get; set; }

	/// <summary>
	/// Shows the counts on the side menu bar.
	/// </summary>
	public void sideMenuBarUpdateNotice()
	{
		Debug.Log("side menu: raid help requests " + this.RaidHelpRequestCount);
	}
}
