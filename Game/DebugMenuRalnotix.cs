/// <summary>
/// Builds a 200 by 400 debug window whose draw callback lays out buttons that act directly on game
/// singletons: toggling a forced payment failure flag on ShopManager, restarting through
/// SceneChanger, setting the tutorial state to 199 both locally and on the server, showing or
/// hiding the web view, switching multitouch, and shutting down the multiplayer room. Every control
/// sits between helperBegin and helperEnd, with the scroll position kept on window_.
/// </summary>
public class DebugMenuRalnotix : DebugMenuePersonal
{
	public DebugMenuRalnotix()
	{
		base.window_.SizeRect = new UnityEngine.Rect(0f, 0f, 200f, 400f);
		base.window_.Title = "ralnotix menu";
		base.window_.WinFunc = new UnityEngine.GUI.WindowFunction(this.drowWindow);
	}

	protected override void drowWindow (int id)
	{
		window_.ScrollPos = GlobalDebugMenu.helperBegin(
			window_.ScrollPos
		);

		GlobalDebugMenu.helperLabel("test message.");
		if (GlobalDebugMenu.helperButton("close"))
		{
			WindowParam.IsEnable = false;
		}
		// The label includes the flag's current value, so the button text shows True or False and
		// flips after each press.
		if (GlobalDebugMenu.helperButton("PaymentFail:" + ShopManager.forceFailedPayment_g))
		{
			ShopManager.forceFailedPayment_g = !ShopManager.forceFailedPayment_g;
		}
		
		if (GlobalDebugMenu.helperButton("Restart!!"))
		{
			ServiceLocator<SceneChanger>.Instance.process("restart", 0.0f);
		}
		
		if (GlobalDebugMenu.helperButton("TutorialSkip"))
		{
			ServiceLocator<UserStatus>.Instance.TutorialState = 199;
			// The server call gets an empty callback, so its result is ignored, and the restart on
			// the next line follows straight after.
			WebApi.Caller.tutorial_modify_tutorial_state(new System.Collections.Generic.Dictionary<string, object> { { "tutorial_state", 199 } }, res => { });
			ServiceLocator<SceneChanger>.Instance.process("restart", 0.0f);
		}

		if (GlobalDebugMenu.helperButton("WebView Hide"))
		{
			WebViewManager.hide ();
		}
		
		if (GlobalDebugMenu.helperButton("WebView Show"))
		{
			WebViewManager.show ();
		}

		if (GlobalDebugMenu.helperButton("MultiTouch Disable"))
		{
			UnityEngine.Input.multiTouchEnabled = false;
		}

		if (GlobalDebugMenu.helperButton("MultiTouch Enable"))
		{
			UnityEngine.Input.multiTouchEnabled = true;
		}
		
		if (GlobalDebugMenu.helperButton("RoomShutdown"))
		{	
			MultiPlayUIHandler handler = QuestManager.Instance.MPHandlerInstanceOrNull;
			if (handler != null)
			{
				handler.shutdownRoom();
			}
		}

		if (GlobalDebugMenu.helperButton("HostRoomLeave"))
		{
			//shutdownしないとこの部屋が消えず、退出もできない。
			MultiPlayUIHandler handler = QuestManager.Instance.MPHandlerInstanceOrNull;
			if (handler != null)
			{
				handler.shutdownRoom();
			}

			//バトルシーンだった場合、部屋から抜けて出撃もしていない
			//状態でシーン戻ったのが子機とすればこれでタイトルシーンに戻れる。
			WindowSystem instance = WindowSystem.getInstance("WindowSystem");
			instance.getTop().asyncCloseWindow(string.Empty);
		}

		GlobalDebugMenu.helperEnd();
	}
}
