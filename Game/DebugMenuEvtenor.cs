/*
 * Debug window whose constructor fills the inherited window settings and hooks drowWindow as the
 * draw callback. Pressing close hides the window through WindowParam.
 */
using UnityEngine;

public class DebugMenuEvtenor : DebugMenuePersonal
{
	public DebugMenuEvtenor()
	{
		window_.SizeRect = new Rect(0,0,200,400);
		window_.Title = "evtenor menu";
		window_.WinFunc = drowWindow;
	}

	protected override void drowWindow(int id)
	{
		// helperBegin returns the updated scroll position, so it is stored back to keep scrolling
		// between frames.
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
