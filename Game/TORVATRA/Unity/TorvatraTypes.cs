namespace TORVATRA.Unity
{
	public enum DevelopmentMode
	{
		Sandbox,
		Release,
	}

	/// <summary>
	/// Pages of the native web view (sent to it as their number).
	/// </summary>
	public enum WebViewPage
	{
		Payment,
	}

	/// <summary>
	/// The native task that reports the event.
	/// </summary>
	public enum TaskEventClassType
	{
		Invite,
		WebView,
	}

	public enum TaskEventType
	{
		Completed,
		Canceled,
		Failed,
	}

	public delegate void TaskEventHandler(object sender, TaskEventArgs e);
}

/// <summary>
/// The screen edge the side menu is swiped from.
/// </summary>
public enum FlickPosition
{
	Left,
	Right,
}
