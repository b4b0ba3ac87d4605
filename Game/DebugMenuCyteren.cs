/*
 * Sets up a 200 by 400 debug window whose draw callback, drowWindow, lays out a label and buttons;
 * pressing close clears WindowParam.IsEnable.
 */
using UnityEngine;

/// <summary>
/// 個人用デバッグメニュ
/// </summary>
public class DebugMenuCyteren : DebugMenuePersonal
{
	public DebugMenuCyteren()
	{
		base.window_.SizeRect = new UnityEngine.Rect(0f, 0f, 200f, 400f);
		base.window_.Title = "cyteren menu";
		base.window_.WinFunc = new UnityEngine.GUI.WindowFunction(this.drowWindow);
	}

	protected override void drowWindow(int id)
	{
		// The scroll position returned by helperBegin is stored back on window_ so it carries over
		// between draw calls, and helperEnd closes the block.
		window_.ScrollPos = GlobalDebugMenu.helperBegin(
			window_.ScrollPos
		);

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
