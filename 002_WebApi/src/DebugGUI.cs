using UnityEngine;

/// <summary>
/// The debug overlay: scenes notice it from their OnGUI that the frame's GUI pass is running.
/// </summary>
public static class DebugGUI
{
    public static int NoticedFrame { get; private set; }

    public static void noticeUpdateVariableScreenByOnGUI()
    {
        NoticedFrame = Time.frameCount;
    }
}
