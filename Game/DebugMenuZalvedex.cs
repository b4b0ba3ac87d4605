/*
 * Developer debug window for network and battle tests. It can force a restart, query or open a
 * raid battle through the RPC queue, toggle net-manager display, switch to the modeSelect scene,
 * order all player units, and play test voices. It also toggles the player's room sync status
 * between in-room and ready. The isReady field keeps that toggle's state across frames and selects
 * the button's label.
 */
using UnityEngine;
using WebApi.Decoder;

public class DebugMenuZalvedex : DebugMenuePersonal
{
	/// <summary>
	/// Local copy of the sync status last sent to the room. It starts as false, meaning in-room.
	/// </summary>
	bool isReady = false;
	public DebugMenuZalvedex()
	{
		window_.SizeRect = new Rect(0,0,200,400);
		window_.Title = "zalvedex menu";
		window_.WinFunc = drowWindow;
	}

	protected override void drowWindow(int id)
	{
		window_.ScrollPos = GlobalDebugMenu.helperBegin(window_.ScrollPos);

		// Looked up on every draw. The raid-info callback captures status and uses it when its
		// result arrives.
		var status = ServiceLocator<UserStatus>.InstanceOrNull;
		var monolithManager = ServiceLocator<MonolithNetManager>.InstanceOrNull;
		GlobalDebugMenu.helperLabel("test message.");

		if (GlobalDebugMenu.helperButton("restart test"))
		{
			ServiceLocator<GameRestarter>.InstanceOrNull.notifyForce("restart test");
		}

		if (GlobalDebugMenu.helperButton("info raid battle"))
		{
			// The request goes through the RPC queue, and the delegate receives the client as
			// sender, which it must cast.
			ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender){
				var client = (WebApi.Client)sender;
				client.raidTopInfo(
					(object result) =>
					{
						var commonData = ((WebApi.Decoder.Raid.Top.Info)result).Result;
						// A raid state of 1 selects raid boss mode, and any other state selects
						// quest mode.
						if(commonData.State == 1) {
							status.Mode = BattlePlayMode.RaidBossMode;
						}
						else {
							status.Mode = BattlePlayMode.QuestMode;
						}
                    }
				);
			});
		}

		if (GlobalDebugMenu.helperButton("open raid battle"))
		{
			ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender){
				var client = (WebApi.Client)sender;
				client.raidTopEncount(
					(object result) =>
					{
						var commonData = ((WebApi.Decoder.Raid.Top.Encount)result).Result;
					}
				);
			});
		}


		if (GlobalDebugMenu.helperButton("netMan disp"))
		{
			var mn = ServiceLocator<MonolithNetManager>.InstanceOrNull;
			if(null != mn)
			{
				mn.IsDispSameStatus = !mn.IsDispSameStatus;
			}
		}

		if (GlobalDebugMenu.helperButton("exit game"))
		{
			ServiceLocator<ScenePrefabChanger>.Instance.changeScene("modeSelect", 255u);
		}

		

		if (GlobalDebugMenu.helperButton("idle"))
		{
			ProgressManager.Instance.setOrderPlayerAll(BaseUnitManager.ACTION.Idle);
		}

		if (GlobalDebugMenu.helperButton("battle"))
		{
			ProgressManager.Instance.setOrderPlayerAll(BaseUnitManager.ACTION.Battle);
		}

		if (GlobalDebugMenu.helperButton("voice play 01"))
		{
			ServiceLocator<SoundPlayer>.Instance.voicePlay("alpha_voice_01", 1f);
		}
		if (GlobalDebugMenu.helperButton("voice play 02"))
		{
			ServiceLocator<SoundPlayer>.Instance.voicePlay("alpha_voice_02", 1f);
		}

		// The label reflects the current state: INROOM while isReady is false, READY once it is
		// true.
		if (GlobalDebugMenu.helperButton(!isReady?"INROOM":"READY"))
		{
			// Outside a room, or without a net manager, the press is ignored and isReady stays
			// unchanged. This keeps the label matching the last status sent.
			if(null != monolithManager && monolithManager.IsInRoom)
			{
				isReady = !isReady;
				if(!isReady)
				{
					monolithManager.updatePlayerSyncStatus(RoomTest.STATEINROOM);
				}
				else
				{
					monolithManager.updatePlayerSyncStatus(RoomTest.STATEREADY);
				}
			}
		}

		if (GlobalDebugMenu.helperButton("close"))
		{
			WindowParam.IsEnable = false;
		}
		GlobalDebugMenu.helperEnd();
	}

}
