/*
 * Runs the room test scene end to end. roomOf drops any network connection and net manager, resets
 * the frame runner and scenes, types a player name into the scene's first text field, and presses
 * setup and create room. The tests then check three things: the room's member line and owner; that
 * the ready button replaces the room scene with an online battle whose queued events reach the
 * enemy unit manager; and that custom types come back intact from serialization.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoomSceneTests
{
    private static void frames(int n)
    {
        for (int i = 0; i < n; i++) FrameRunner.Step();
    }

    private static void press(string text)
    {
        Assert.True(GuiScreen.Click(text), text);
        // Three frames after each click let the press take effect before the next check; the
        // message names the button on failure.
        frames(3);
    }

    private static MonolithNetManager roomOf(string player)
    {
        PhotonNetwork.Disconnect();
        ServiceLocator<MonolithNetManager>.clear();
        FrameRunner.Reset();
        Scenes.Fill();
        SceneManager.Load("MonolithRoomTest");
        frames(2);
        Assert.True(GuiScreen.Type(GuiScreen.Controls.ToList().FindIndex(c => c.Kind == "field"), player));
        frames(1);
        press("setup");
        press("create room");
        return ServiceLocator<MonolithNetManager>.InstanceOrNull;
    }

    [Fact]
    public void ReadyRoomOpensTheOnlineBattleWhoseEventsGoByRpc()
    {
        var nm = roomOf("alice");
        Assert.Contains(GuiScreen.Controls, c => c.Text == "1 : alice : 1");
        Assert.True(nm.isRoomOwner("alice"));

        press("準備できたらpress");
        var main = ServiceLocator<BattleMain>.InstanceOrNull;
        Assert.NotNull(main);
        Assert.True(BattleMain.isOnlineMode_g);
        Assert.Null(Object.FindObjectOfType<RoomTest>());

        main.EventMan.addBattleEventQueue(new BattleEventQueue { time = 999f, order = new ObjID(ObjID.OBJTYPE.Enemy, 1).ToInt(), action = 7, arg1 = 2.5f, arg5 = -4 });
        frames(1);
        var e = main.EnemyUnitManager.peekEvent();
        Assert.Equal((999f, 7, 2.5f, -4), (e.time, e.action, e.arg1, e.arg5));
    }

    [Fact]
    public void CustomTypesSurviveTheSerializeRoundTrip()
    {
        var nm = roomOf("bob");
        var rule = new MonolithRuleSetting { MissionId = 1203 };
        nm.sendRuleSetting(rule);
        // The manager holds a deserialized copy rather than the object sent, yet it carries the
        // same mission id.
        Assert.NotSame(rule, nm.RuleSetting);
        Assert.Equal(1203, nm.RuleSetting.MissionId);

        nm.sendMyRaidDamageInfo(new BattleDamageStockInfo { totalDamage = 900, attackMin = -3, spCount = 7 });
        var damage = nm.RaidDamageInfoList["bob"];
        Assert.Equal((900, -3, 7), (damage.totalDamage, damage.attackMin, damage.spCount));
        Assert.Equal(new[] { 900 }, nm.RaidDamageIndexList);
    }
}
