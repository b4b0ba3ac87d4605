/*
 * Logs one line with device model, operating system, memory in megabytes and the app version.
 */
using UnityEngine;

/// <summary>
/// Logs the device's data.
/// </summary>
public static class SystemInfoData
{
    public static void print()
    {
        Debug.Log("device: " + SystemInfo.deviceModel + ", os: " + SystemInfo.operatingSystem + ", memory: " + SystemInfo.systemMemorySize + " MB, app: " + Application.version);
    }
}
