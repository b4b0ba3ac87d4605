/*
 * Drives the menu screens' handler objects against the local game server after a login by name.
 * LoginNameTest loads the login scene once per test, logs in through SessionKeeper.debugLogin, and
 * offers wait, which steps frames until a handler's busy flag drops. Each test starts a request
 * with an execute method, waits, then compares the handler's getters with the server's Store.
 * Several tests seed an account through account(name) before logging in, since a login by that
 * name then uses the seeded account; the option test and the no-session test run without any
 * login.
 */
extern alias server;
using System;
using System.Linq;
using Menu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Store = server::GameServer.Store;

/// <summary>A test that logs in by name through the login scene's debug login.</summary>
public abstract class LoginNameTest : ServerTest
{
    /// <summary>
    /// xUnit makes a new test object for each test, so this guard only keeps repeated logins within
    /// one test from reloading the scene.
    /// </summary>
    private bool started_;

    /// <summary>Loads the login scene (its window layer too) and waits for its idle screen.</summary>
    protected void start()
    {
        if (!started_)
        {
            started_ = true;
            SceneManager.Load("login");
            Assert.True(runUntil(() => shown("Normal Start")));
        }
    }

    /// <summary>Logs in by name (a new name makes the account).</summary>
    protected void login(string name)
    {
        start();
        bool ok = false;
        // Only the first callback argument, the success flag, is kept. A failed login leaves ok
        // false, so runUntil times out after 10 s and the assertion fails.
        ServiceLocator<SessionKeeper>.Instance.debugLogin(name, (r, code) => ok = r);
        Assert.True(runUntil(() => ok));
    }

    protected static void wait(Func<bool> waiting) { Assert.True(runUntil(() => !waiting())); }

    protected server::GameServer.Account account(string name)
    {
        // Returns the existing account or creates one under that name, so calling it before login
        // prepares the account the login then takes.
        return server_.Store.ByName(name) ?? server_.Store.Create(name);
    }
}

/// <summary>The menu handlers called as their screens call them, after a login against the server stand-in.</summary>
public class MenuTests : LoginNameTest
{
    [Fact]
    public void FriendRequestFromASecondAccountIsAcceptedAndListed()
    {
        login("alice");
        // Read while alice is logged in; the search below runs as bob, who logs in next on the
        // same client.
        var aliceCode = ServiceLocator<UserStatus>.Instance.Player.PlayerId;
        login("bob");
        var h = new FriendInfoHandler();
        h.executeFriendSearch(aliceCode);
        wait(() => h.Wait);
        Assert.Equal("alice", h.getCurrentFriendInfo().name);
        h.executeFriendRequest();
        wait(() => h.Wait);
        Assert.Equal(FriendInfoHandler.FRIEND_RESULT_STATE_SUCCESS, h.Result);

        login("alice");
        h = new FriendInfoHandler();
        h.executeGetFriendList();
        wait(() => h.Wait);
        // Fetching the list also updates the home screen's pending-request count: one request from
        // bob here, and zero after accepting it.
        Assert.Equal(1, HomeManager.Instance.FriendRequestCount);
        h.setCurrentFriendInfo(Assert.Single(h.FriendReceiveList));
        h.executeFriendAccept();
        wait(() => h.Wait);
        h.executeGetFriendList();
        wait(() => h.Wait);
        Assert.Equal("bob", Assert.Single(h.FriendList).name);
        Assert.Equal(0, HomeManager.Instance.FriendRequestCount);

        // A separate handler is given the same friend entry object. The check reads h's list
        // without refetching it, so the lock must show on that shared entry.
        var fresh = new FriendInfoHandler();
        fresh.setCurrentFriendInfo(h.FriendList[0]);
        fresh.executeFriendLock();
        wait(() => fresh.Wait);
        Assert.True(h.FriendList[0].locked);
    }

    [Fact]
    public void NameAndEmptyCommentAreSentAndKept()
    {
        login("carol");
        var h = new PlayerInfoHandler();
        h.executeUpdatePlayerName(ServiceLocator<RpcQueue>.Instance, "Carla");
        wait(() => h.Wait);
        // The server stores an empty comment as HomeDefines.nullCharacterConversion, and the
        // handler reports that value back.
        h.executeUpdateShortComment(ServiceLocator<RpcQueue>.Instance, "");
        wait(() => h.Wait);

        var a = account("Carla");
        Assert.True(h.Result);
        Assert.Equal("Carla", h.getPlayerName());
        Assert.Equal(a.NameTextId, ServiceLocator<UserStatus>.Instance.Player.PlayerNameTextId);
        Assert.Equal(HomeDefines.nullCharacterConversion, a.Comment);
        Assert.Equal(a.Comment, h.getShortComment());
    }

    [Fact]
    public void HandOffCodeLeadsToTheAccount()
    {
        login("dan");
        var h = new DataTransferalHandler();
        h.executeCodeIssue();
        wait(() => h.Wait);
        // UseHandoff must return the very account object the code was issued for, not just one
        // with equal fields.
        Assert.Same(account("dan"), server_.Store.UseHandoff(h.getCode(), h.getPlayerId()));
        Assert.False(string.IsNullOrEmpty(h.getExpiredAt()));
    }

    [Fact]
    public void InviteCodeAndInviteeCountComeFromTheAccount()
    {
        // Set before login, so the count comes from the stored account.
        account("erin").Invitees = 2;
        login("erin");
        var h = new InvitationCodeHandler();
        h.executeInviteCount();
        wait(() => h.Wait);
        Assert.Equal(2, h.getInivtationCount());
        Assert.Equal(account("erin").InviteCode.ToString(), h.getInvitationCode());
    }

    [Fact]
    public void SerialCodeIsRedeemedAndInTheHistory()
    {
        login("fay");
        var h = new EventCodeHandler();
        h.executeEventCodeSending("serial2");
        wait(() => h.wait);
        Assert.True(h.isSuccess());
        h.executeEventCodeHistory();
        wait(() => h.wait);
        Assert.Equal("gold x5000", Assert.Single(h.getEventCodeRecord()).text);
    }

    [Fact]
    public void SerialCodeUsedTwiceAnswersAlreadyUsed()
    {
        login("gus");
        var h = new EventCodeHandler();
        h.executeEventCodeSending("SERIAL1");
        wait(() => h.wait);
        // Sending the same code a second time marks the handler repeated and clears its success
        // flag, so isSuccess reflects the latest reply.
        h.executeEventCodeSending("SERIAL1");
        wait(() => h.wait);
        Assert.True(h.isRepeated());
        Assert.False(h.isSuccess());
    }

    [Fact]
    public void StoneBalancesAndHistoryLines()
    {
        var a = account("hana");
        // The two changes, +30 then -10, give one history line each in that order; the expected
        // free amount of 120 includes both.
        server_.Store.GemChange(a, 30);
        server_.Store.GemChange(a, -10);
        login("hana");
        var h = new StoneInfoHandler();
        h.executeGetStoneRecord();
        wait(() => h.Wait);
        Assert.Equal(120, h.getFreeStoneAmount());
        Assert.Equal(0, h.getPaymentStoneAmount());
        Assert.Equal(new[] { "30個取得", "10個使用" }, h.getStoneRecord().Select(r => r.text));
    }

    [Fact]
    public void ItemsHeldWithTheirTableNames()
    {
        account("ivy").Items["item_001"] = 3L;
        login("ivy");
        // The predicate picks the seeded item from any others the account holds; its name and
        // sprite come from the item's table entry.
        var item = Assert.Single(new ItemInfoHandler().getItemInfo(), i => i.amount == 3);
        Assert.Equal(3, item.amount);
        Assert.Equal("回復薬", item.name);
        Assert.Equal("item_icon_001", item.sprite.name);
    }

    [Fact]
    public void OptionVolumesSurviveASaveAndANewSoundPlayer()
    {
        var h = new OptionHandler();
        h.setSEVolume(0.25f);
        h.toggleBGMSetting(false);
        h.save();
        // This unsaved change must not survive. Clearing the sound player drops it, so the getters
        // read the saved 0.25 and the BGM switch off, while the untouched voice switch stays on.
        h.setSEVolume(1f);
        ServiceLocator<SoundPlayer>.clear();

        Assert.Equal(0.25f, h.getSEVolume());
        Assert.False(h.getBgmEnable());
        Assert.True(h.getVoiceEnable());
    }

    [Fact]
    public void SoldierLibraryListsFirstFormsWithOwnedFlagAndLoadsTheDetail()
    {
        login("jo");
        var h = new SoldierLibraryHandler();
        h.setup();
        // Expected in the handler's order, soldier02 before soldier01, with valid true only for
        // the form this account owns.
        Assert.Equal(new[] { "soldier02_001_01", "soldier01_001_01" }, h.SoldierInfoList.Select(s => s.id));
        Assert.Equal(new[] { false, true }, h.SoldierInfoList.Select(s => s.valid));
        Assert.Equal(1, h.CurrentSoldierTypeNum);

        h.loadSodierDetailInfo("soldier01_001_01", "soldier01_001_02");
        wait(() => h.Wait);
        var detail = h.getSoldierDetailInfo();
        Assert.Equal("アルファ", detail.name);
        Assert.Equal(3f, detail.rarity);
        Assert.Equal(1, detail.bestLoveRank);
        Assert.NotNull(detail.evoArtFull);
    }

    [Fact]
    public void StoryReplayListsTheScriptsOfOpenQuests()
    {
        var a = account("kai");
        // Both quest ids get the same open-status entry. Opening them makes their worlds, and the
        // scripts of their areas, appear in the replay lists.
        a.Quests["mission_001_01"] = a.Quests["mission_101_01"] = Store.D("open_status", 1);
        login("kai");
        var h = new EventScirptHandler();
        var worlds = h.getNormalQuestWorld();
        Assert.Equal(new[] { "チュートリアル", "第1章" }, worlds.Select(w => w.worldName));
        h.setSelectWorld(worlds[1]);
        Assert.Equal(new[] { "stq1_001_01s", "stq1_001_01e" }, h.getAreaList().Select(x => x.script));

        h.setSelectEventArea(Assert.Single(h.getEventQuestArea()));
        Assert.Equal("夜店の騒ぎ（前編）", Assert.Single(h.getEventMissionList()).name);
    }

    [Fact]
    public void HomeSceneAfterTheLoginChangesTheNameThroughTheChecker()
    {
        normalLogin();
        Assert.True(runUntil(() => shown("change name")));
        // The text field sits just before the "change name" button in the control list, so its
        // index is the button's index minus one.
        Assert.True(GuiScreen.Type(GuiScreen.Controls.ToList().FindIndex(c => c.Text == "change name") - 1, "Taro"));
        Assert.True(GuiScreen.Click("change name"));
        Assert.True(runUntil(() => ServiceLocator<UserStatus>.Instance.Player.PlayerName == "Taro"));
        Assert.Equal("Taro", server_.Store.BySession(client().SessionId).Name);
    }

    [Fact]
    public void HandlerWithoutSessionSendsNothingAndStopsWaiting()
    {
        start();
        var h = new FriendInfoHandler();
        h.executeGetFriendList();
        var stone = new StoneInfoHandler();
        stone.executeGetStoneRecord();
        var player = new PlayerInfoHandler();
        player.executeUpdateShortComment(ServiceLocator<RpcQueue>.Instance, "hi");
        var code = new EventCodeHandler();
        code.executeEventCodeSending("serial2");
        var handOff = new DataTransferalHandler();
        handOff.executeCodeIssue();
        var invite = new InvitationCodeHandler();
        invite.executeInviteCount();
        RaidManager.cleanup();
        RaidManager.Instance.executeRaidInfo();
        // Thirty frames run with no login. Every handler must drop its busy flag without an
        // answered request, and the list results stay null.
        for (int i = 0; i < 30; ++i)
        {
            FrameRunner.Step();
        }
        Assert.False(h.Wait);
        Assert.Null(h.FriendList);
        Assert.False(stone.Wait);
        Assert.Null(stone.getStoneRecord());
        Assert.False(player.Wait || code.wait || handOff.Wait || invite.Wait || RaidManager.Instance.waitExecuteRaidInfo());
    }
}
