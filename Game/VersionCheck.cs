using UnityEngine;

/// <summary>
/// Compares the app's version with the latest one the server names.
/// </summary>
public static class VersionCheck
{
    /// <summary>
    /// True when the latest version is newer than this app's, that is, an update is needed.
    /// </summary>
    public static bool CheckLatestVersion(string latest)
    {
        System.Version latestVersion, appVersion;
        return System.Version.TryParse(latest, out latestVersion) && System.Version.TryParse(Application.version, out appVersion) && appVersion < latestVersion;
    }
}
