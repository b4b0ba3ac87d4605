/*
 * Debug menu tests press the global menu through GuiScreen clicks after a login or start from
 * LoginNameTest, checking unit grants, a tutorial skip, window closing, a scroll view and a battle
 * speed change. press retries a click with runUntil until the button exists, then runs two frames
 * so the menu can react; open presses the debug menu and then the titled entry. A static list
 * collects Unity log lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The global debug menu over the start's scenes, pressed as a tester presses it.</summary>
public class DebugTests : LoginNameTest
{
    private static readonly List<string> log_ = new List<string>();

    static DebugTests()
    {
        Application.logMessageReceived += (text, stack, type) => log_.Add(text);
    }

    private static void press(string text)
    {
        // The button text is the assertion message, naming the button that never appeared.
        Assert.True(runUntil(() => GuiScreen.Click(text)), text);
        FrameRunner.Step();
        FrameRunner.Step();
    }

    private static void open(string title)
    {
        press("debug menu");
        press("open " + title);
    }

    [Fact]
    public void VelteriaUnitAddGivesSixteenUnitsThatUserStatusHolds()
    {
        login("tester");
        var a = account("tester");
        var before = a.Units.Keys.ToList();
        var status = ServiceLocator<UserStatus>.Instance;
        int held = status.Units.Count;
        open("velteria menu");
        press("addUnit");
        // Waits until exactly 16 more units reach UserStatus, then checks that the account's new
        // keys match them as strings.
        Assert.True(runUntil(() => status.Units.Count == held + 16));
        var added = a.Units.Keys.Except(before).ToList();
        Assert.Equal(16, added.Count);
        Assert.All(added, uid => Assert.True(status.Units.ContainsKey(uid.ToString())));
    }

    [Fact]
    public void TutorialSkipReachesTheServerSoTheLoginAfterTheRestartGoesToInstall()
    {
        // Registers an empty install scene so loading it can succeed after the skip and the
        // restart.
        SceneManager.Table["install"] = new (string, System.Type[])[0];
        normalLogin();
        open("ralnotix menu");
        press("TutorialSkip");
        Assert.True(runUntil(() => GuiScreen.Click("Normal Start")));
        Assert.True(runUntil(() => SceneManager.GetActiveScene().name == "install"));
    }

    [Fact]
    public void AWindowClosedByItsCloseButtonIsNotDrawnOnTheNextPass()
    {
        start();
        open("templete menu");
        Assert.Contains(GuiScreen.Controls, c => c.Kind == "window" && c.Text == "templete menu");
        Assert.True(GuiScreen.Click("close"));
        FrameRunner.Step();
        FrameRunner.Step();
        // After close and two frames, no window control is left on screen.
        Assert.DoesNotContain(GuiScreen.Controls, c => c.Kind == "window");
    }

    [Fact]
    public void SyncStatusButtonOutsideARoomKeepsTheScrollViewPaired()
    {
        start();
        open("zalvedex menu");
        // Cleared just before the press so only GUI errors raised by this press are counted.
        log_.Clear();
        press("INROOM");
        Assert.DoesNotContain(log_, l => l.StartsWith("GUI Error"));
        Assert.Contains(GuiScreen.Controls, c => c.Text == "INROOM");
    }

    [Fact]
    public void RambuSpeedsUpThePlayersSoldiersWithoutHurtingThem()
    {
        ServiceLocator<UserStatus>.Instance.BattleParam = BattleStart.DefaultDeck();
        SceneManager.Load("battle");
        FrameRunner.Step();
        FrameRunner.Step();
        var main = ServiceLocator<BattleMain>.InstanceOrNull;
        // Exactly one player-side soldier that is not a tank is expected in the default deck.
        var soldier = main.LogicalSoldierManager.getByHandle(main.LogicalSoldierManager.activeSoldierHandles(sol => sol.isPlayerSide() && !sol.isTank()).Single());
        var param = main.SoldierManager.getByHandle(soldier.Handle).DamageParameter;
        open("norsatix menu");
        press("Rambu");
        Assert.Equal(soldier.getLifeMax(), soldier.getLife());
        // Rambu must leave life full while the attack interval for a base of 1 falls below 1.
        Assert.True(param.getAttackInterval(1f) < 1f);
    }
}
