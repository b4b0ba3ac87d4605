/*
 * Template debug window whose constructor sets the inherited window size, title and draw callback.
 * Its panel draws a label and buttons, and close disables the window.
 */
using UnityEngine;

public class DebugMenuTemplete : DebugMenuePersonal
{
	public DebugMenuTemplete()
	{
		window_.SizeRect = new Rect(0,0,200,400);
		window_.Title = "templete menu";
		window_.WinFunc = drowWindow;
	}

	protected override void drowWindow(int id)
	{
		// The scroll position returned by helperBegin is written back so it persists across
		// frames.
		window_.ScrollPos = GlobalDebugMenu.helperBegin(window_.ScrollPos);

		GlobalDebugMenu.helperLabel("test message.");

		if (GlobalDebugMenu.helperButton("close"))
		{
			WindowParam.IsEnable = false;
		}

		if (GlobalDebugMenu.helperButton("eventScriptScene"))
		{
		}

		if (GlobalDebugMenu.helperButton("openNextMission"))
		{
		}

		GlobalDebugMenu.helperEnd();
	}
}
