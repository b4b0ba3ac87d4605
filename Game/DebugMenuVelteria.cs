/*
 * Draws a 200 by 400 debug window of buttons that jump to windows and scenes or ask the server,
 * through debug calls, to open quests or add units. The two story buttons scan the mission table
 * for enabled missions of one category that the user has not opened, and the unit button uses a
 * fixed unit list. Each of these then queues one request on RpcQueue, shows a waiting effect and
 * merges the decoded reply into UserStatus. The waitApi_ flag and the "Effect" waiting effect are
 * set together and cleared together, either in the reply callback or when the client has no
 * session.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DebugMenuVelteria : DebugMenuePersonal
{
	/// <summary>
	/// Set before a debug request is queued and cleared in its result callback, or when no session
	/// lets it be sent; while set, the story and unit buttons do nothing, so a double click cannot
	/// queue the same request twice.
	/// </summary>
	private bool waitApi_ = false;

	public DebugMenuVelteria()
	{
		base.window_.SizeRect = new Rect(0f, 0f, 200f, 400f);
		base.window_.Title = "velteria menu";
		base.window_.WinFunc = new GUI.WindowFunction(this.drowWindow);
	}

	protected override void drowWindow (int id)
	{
		this.window_.ScrollPos = GlobalDebugMenu.helperBegin(this.window_.ScrollPos);
		GlobalDebugMenu.helperLabel("test message.");
		if (GlobalDebugMenu.helperButton("close"))
		{
			this.WindowParam.IsEnable = false;
		}
		if (GlobalDebugMenu.helperButton("venturePage"))
		{
			WindowSystem.getInstance("WindowSystem").getTop().asyncReplaceWindow("WindowSystem/VentureWindow");
		}
		//シナリオ一本目
		if (GlobalDebugMenu.helperButton("openSingleStory") && !this.waitApi_)
		{
			MissionTableAccessor tableAccessor = new MissionTableAccessor();
			List<string> missionList = new List<string>();
			Dictionary<string, QuestStatusInfo> openedQuestDict = ServiceLocator<UserStatus>.InstanceOrNull.QuestInfo;
			// A mission is picked only if its category is singleNormal, it is not yet a key in
			// QuestInfo, its id does not start with mission_tutorial and the table marks it
			// enabled.
			foreach (string missionId in tableAccessor.Keys)
			{
				if ("singleNormal" == tableAccessor.getCategory(missionId)
					&& !openedQuestDict.ContainsKey(missionId)
					&& !missionId.StartsWith("mission_tutorial")
					&& tableAccessor.getEnable(missionId)
					){
					missionList.Add(missionId);
				}
			}
			// With no match, no request is queued, so waitApi_ stays false and no waiting effect
			// appears.
			if (0 < missionList.Count)
			{
				this.waitApi_ = true;
				GUIEffectManager.playWaiting("Effect", false);
				// The array is captured by the queued delegate and passed to debugQuestOpen.
				string[] strMissionList = missionList.ToArray();
				ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender) {
					var webApiClient = (WebApi.Client)sender;
					// Without a session the request is dropped, and waitApi_ and the waiting
					// effect are cleared.
					if (string.Empty == webApiClient.SessionId)
					{
						this.waitApi_ = false;
						GUIEffectManager.clear("Effect");
						return;
					}
					webApiClient.debugQuestOpen(strMissionList, delegate(object result) {
						this.waitApi_ = false;
						GUIEffectManager.clear("Effect");
						var decoder = (WebApi.Decoder.Debug.Quest.Open)result;
						// The reply is cast to the quest-open decoder before its Result is passed
						// to debugAddQuest; a reply of another type would throw.
						ServiceLocator<UserStatus>.InstanceOrNull.debugAddQuest(decoder.Result);
					});
				});
			}
			tableAccessor = null;
		}
		//シナリオ二本目
		if (GlobalDebugMenu.helperButton("openMultiStory") && !this.waitApi_)
		{
			MissionTableAccessor tableAccessor = new MissionTableAccessor();
			List<string> missionList = new List<string>();
			Dictionary<string, QuestStatusInfo> openedQuestDict = ServiceLocator<UserStatus>.InstanceOrNull.QuestInfo;
			foreach (string missionId in tableAccessor.Keys)
			{
				// Same selection as the single story button but for multiNormal, and without the
				// mission_tutorial exclusion.
				if ("multiNormal" == tableAccessor.getCategory(missionId)
					&& !openedQuestDict.ContainsKey(missionId)
					&& tableAccessor.getEnable(missionId)
					){
					missionList.Add(missionId);
				}
			}
			if (0 < missionList.Count)
			{
				this.waitApi_ = true;
				GUIEffectManager.playWaiting("Effect", false);
				string[] strMissionList = missionList.ToArray();
				ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender) {
					var webApiClient = (WebApi.Client)sender;
					if (string.Empty == webApiClient.SessionId)
					{
						this.waitApi_ = false;
						GUIEffectManager.clear("Effect");
						return;
					}
					webApiClient.debugQuestOpen(strMissionList, delegate(object result) {
						this.waitApi_ = false;
						GUIEffectManager.clear("Effect");
						var decoder = (WebApi.Decoder.Debug.Quest.Open)result;
						ServiceLocator<UserStatus>.InstanceOrNull.debugAddQuest(decoder.Result);
					});
				});
			}
			tableAccessor = null;
		}

		if (GlobalDebugMenu.helperButton("helpPageTest"))
		{
			// Closes whatever window is on top of the modal layer, which is where the help web
			// view is opened.
			UnityAction closeAction = delegate () {
				WindowSystem modalLayer = WindowSystem.getInstance("modalWindowLayer");
				modalLayer.getTop().closeWindow();
			};
			WindowSystem instance = WindowSystem.getInstance("WindowSystem");
			// Arguments are stored on WindowSystem before the window opens: an id string, a help
			// page path format with three placeholders, the close action and the string quest.
			WindowSystem.SetArguments(new object[]{
					"window_078",
					"web_assets/{0}/help/index.html?v={1}#{2}",
					closeAction,
					"quest"
				});
			instance.getTop().openWindow("modalWindowLayer/WebViewWindow");
		}
		if (GlobalDebugMenu.helperButton("eventScriptScene"))
		{
			UserStatus userStatus = ServiceLocator<UserStatus>.InstanceOrNull;
			// Script parameters are stored before the scene switch is requested; 255 is passed
			// through to changeScene as given.
			userStatus.ScriptStatus.setScriptParam("test3_test", "home_ex", false, false);
			ServiceLocator<ScenePrefabChanger>.Instance.changeScene("EventScriptScene", 255);
		}
		if (GlobalDebugMenu.helperButton("eventScriptWindow"))
		{
			WindowSystem instance = WindowSystem.getInstance("WindowSystem");
			// ScriptName is set before the event script window is opened asynchronously.
			ServiceLocator<UserStatus>.Instance.ScriptStatus.ScriptName = "test3_test";
			instance.getTop().asyncOpenWindow("modalWindowLayer/EventScriptWindow");
		}

		if (GlobalDebugMenu.helperButton("addUnit") && !this.waitApi_)
		{
			// Set before the request is queued, just like the story buttons.
			this.waitApi_ = true;
			string[] units = {
				"soldier01_001_01",
				"soldier01_003_01",
				"soldier01_002_01",
				"soldier01_004_01",
				"soldier02_001_01",
				"soldier02_002_01",
				"soldier03_001_01",
				"soldier03_004_01",
				"soldier03_002_01",
				"soldier03_003_01",
				"soldier01_005_01",
				"soldier02_003_01",
				"soldier03_005_01",
				"soldier03_006_01",
				"soldier02_004_01",
				"soldier01_006_01"
			};
			GUIEffectManager.playWaiting("Effect", false);
			ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender) {
				var webApiClient = (WebApi.Client)sender;
				if (string.Empty == webApiClient.SessionId)
				{
					this.waitApi_ = false;
					GUIEffectManager.clear("Effect");
					return;
				}
				// All sixteen unit ids go in one request, and the reply's Units are passed to
				// updateUnitInfos.
				webApiClient.debugUnitAdd(units, delegate(object result) {
					this.waitApi_ = false;
					GUIEffectManager.clear("Effect");
					var decoder = (WebApi.Decoder.Debug.Unit.Add)result;
					ServiceLocator<UserStatus>.InstanceOrNull.updateUnitInfos(decoder.Result.Units);
				});
			});
		}

		if (GlobalDebugMenu.helperButton("cleanup raidManager"))
		{
			RaidManager.cleanup();
		}
		
		if (GlobalDebugMenu.helperButton("open Info button"))
		{
			WindowSystem instance = WindowSystem.getInstance("WindowSystem");
			instance.getTop().openWindow("modalWindowLayer/InfoWindow");
		}
		GlobalDebugMenu.helperEnd();
	}
}
