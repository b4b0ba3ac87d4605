/// <summary>
/// The debug overlay: scenes notice it from their OnGUI that the frame's GUI pass is running. This
/// build draws no overlay, so the notice has nothing to update.
/// </summary>
public static class DebugGUI
{
    public static void noticeUpdateVariableScreenByOnGUI()
    {
    }
}
