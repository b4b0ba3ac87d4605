using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tester's debug menu, a global service kept across scenes. It holds the personal debug
/// windows and the battle sub-window, draws each enabled one with GUI.Window, and after them its
/// own button, which lists the windows so that the tester can open or close each.
/// </summary>
public class GlobalDebugMenu : MonoBehaviour
{
	public class DebugWindow
	{
		public Rect SizeRect;
		public string Title;
		public GUI.WindowFunction WinFunc;
		public Vector2 ScrollPos;
		public bool IsEnable;
	}

	// The personal windows, then the battle sub-window last.
	private readonly List<DebugWindow> windows_ = new List<DebugWindow>();
	private bool isOpen_ = false;

	void Awake()
	{
		ServiceLocator<GlobalDebugMenu>.set(this, true);
		foreach (DebugMenuePersonal menu in new DebugMenuePersonal[] { new DebugMenuCyteren(), new DebugMenuEvtenor(), new DebugMenuNorsatix(),
			new DebugMenuRalnotix(), new DebugMenuTelrivia(), new DebugMenuTemplete(), new DebugMenuVelteria(), new DebugMenuZalvedex() })
		{
			windows_.Add(menu.WindowParam);
		}
		windows_.Add(new DebugWindow { SizeRect = new Rect(0f, 0f, 200f, 400f), Title = "battle menu", WinFunc = DebugMenuSub.battleDrowWindow });
	}

	void OnGUI()
	{
		// The battle sub-window works on the running battle, so it is offered only in one.
		var count = windows_.Count - (null != ServiceLocator<BattleMain>.InstanceOrNull ? 0 : 1);
		for (int i = 0; i < count; i++)
		{
			if (windows_[i].IsEnable)
			{
				windows_[i].SizeRect = GUI.Window(i, windows_[i].SizeRect, windows_[i].WinFunc, windows_[i].Title);
			}
		}
		if (GUI.Button(new Rect(Screen.width - 100f, 0f, 100f, 40f), isOpen_ ? "debug menu: hide" : "debug menu"))
		{
			isOpen_ = !isOpen_;
		}
		if (isOpen_)
		{
			for (int i = 0; i < count; i++)
			{
				if (GUI.Button(new Rect(Screen.width - 100f, 40f * (i + 1), 100f, 40f), (windows_[i].IsEnable ? "close " : "open ") + windows_[i].Title))
				{
					windows_[i].IsEnable = !windows_[i].IsEnable;
					isOpen_ = false;
				}
			}
		}
	}

	public static Vector2 helperBegin(Vector2 scrollPos)
	{
		return GUILayout.BeginScrollView(scrollPos);
	}

	public static void helperLabel(string text)
	{
		GUILayout.Label(text);
	}

	public static bool helperButton(string text)
	{
		return GUILayout.Button(text, GUILayout.MinHeight(80));
	}

	public static void helperEnd()
	{
		GUILayout.EndScrollView();
	}
}
