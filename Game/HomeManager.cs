using UnityEngine;

/// <summary>
/// The home screen's state the menus share: the side menu bar's notice counts (friend requests
/// received, raid help requests). The side menu bar itself is not in this build: an update notice
/// is logged.
/// </summary>
public class HomeManager
{
    public static HomeManager Instance
    {
        get { return Singleton<HomeManager>.Instance; }
    }

    public int FriendRequestCount { get; set; }

    public int RaidHelpRequestCount { get; set; }

    public void sideMenuBarUpdateNotice()
    {
        Debug.Log("side menu: friend requests " + this.FriendRequestCount + ", raid help requests " + this.RaidHelpRequestCount);
    }
}

public static class HomeDefines
{
    /// <summary>
    /// What an empty name or comment is sent and shown as.
    /// </summary>
    public const string nullCharacterConversion = "-";
}
