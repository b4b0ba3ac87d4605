/*
 * Checks RaidManager's raid calls against the local game server, using the test's own logged-in
 * account. The constructor cleans up the manager, runs the normal login, and keeps both the server
 * account behind the client's session and the manager. encount and info start a call and step
 * frames until its wait flag clears. Tests change fields of that account on the server, make the
 * call, and compare what the manager now holds; post lets other accounts act directly through
 * HTTP.
 */
extern alias server;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine;
using WebApi;
using WebApi.Decoder.Home;
using Xunit;

/// <summary>RaidManager's calls as the raid screens make them, answered by the server stand-in after a login.</summary>
public class RaidTests : ServerTest
{
    private readonly RaidManager raid_;

    private readonly server::GameServer.Account me_;

    public RaidTests()
    {
        RaidManager.cleanup();
        normalLogin();
        me_ = server_.Store.BySession(client().SessionId);
        raid_ = RaidManager.Instance;
    }

    /// <summary>A route called by another account of the stand-in.</summary>
    private void post(server::GameServer.Account a, string path)
    {
        using (var http = new HttpClient())
        {
            // Each call logs the account in again on the store and sends that session id as the
            // JSON body. Result blocks, and EnsureSuccessStatusCode throws on a non-success reply,
            // which fails the test.
            var body = new StringContent("{\"session_id\":\"" + server_.Store.Login(a) + "\"}", Encoding.UTF8, "application/json");
            http.PostAsync("http://127.0.0.1:" + server_.Port + "/" + path, body).Result.EnsureSuccessStatusCode();
        }
    }

    private void encount()
    {
        raid_.executeSearchRaid();
        Assert.True(runUntil(() => !raid_.waitExecuteSearchRaid()));
    }

    private void info()
    {
        raid_.executeRaidInfo();
        Assert.True(runUntil(() => !raid_.waitExecuteRaidInfo()));
    }

    [Fact]
    public void EncountThenInfoGivesMyRaidQuestFromTheTablesAndTheReply()
    {
        me_.RaidWins = 4;
        encount();
        // The encounter costs 100 of the account's 10000 gold, as seen in the client's player
        // status.
        Assert.Equal(10000 - 100, ServiceLocator<UserStatus>.Instance.Player.Gold);
        // Changed under Store.Sync, the store's lock, since the server handles the same raid while
        // answering requests.
        lock (server_.Store.Sync) me_.Raid.Hp = 3210;
        info();

        var quest = raid_.MyRaidEnemyData;
        Assert.Equal((double)me_.UserId, quest.id);
        Assert.Equal("enemy_raid_01", quest.enemyData.raidEnemyId);
        Assert.Equal("Iron Colossus", quest.enemyData.name);
        Assert.Equal(5, quest.enemyData.level);
        Assert.Equal(5000, quest.enemyData.maxHp);
        Assert.Equal(3210, quest.enemyData.currentHp);
        Assert.InRange(quest.getTimeLimitTimeSpan().TotalSeconds, 7200, 7207);
        Assert.Equal(20, quest.getAp());
        Assert.False(raid_.isSearchRaid());
    }

    [Fact]
    public void TwoHelpRequestsGiveTwoRescueItemsAndTheCount()
    {
        // Two new accounts each start their own raid and ask for help. info must then list two
        // rescue quests with different ids and a help count of 2.
        foreach (var other in new[] { server_.Store.Create(), server_.Store.Create() })
        {
            post(other, "raid/top/encount");
            post(other, "raid/battle/help_request");
        }
        info();

        var list = raid_.getRescuePlayerList();
        Assert.Equal(2, list.Count);
        Assert.NotEqual(list[0].id, list[1].id);
        Assert.All(list, q => Assert.Equal(1000, q.enemyData.maxHp));
        Assert.Equal(2, HomeManager.Instance.RaidHelpRequestCount);
    }

    [Fact]
    public void RankingRowsThenTotalizationFlagAndRewardsFromTheSchedule()
    {
        Mypage page = null;
        client().home_mypage(new Dictionary<string, object>(), r => page = (Mypage)r, false);
        Assert.True(runUntil(() => page != null));
        raid_.setRaidSchedule(page.Result.RaidSchedule);
        // The schedule ends 14 days out: 14 × 86400 = 1209600 s, allowed anywhere from 10 s less
        // to 5 s more.
        Assert.InRange(raid_.getRaidEndTime().TotalSeconds, 14 * 86400 - 10, 14 * 86400 + 5);
        Assert.Equal(new[] { 1, 2 }, raid_.getRankingReward().ConvertAll(r => r.rankMin));
        Assert.True(raid_.getRepelReward("raid01")[1].loopFlag);

        me_.RaidPoint = 50;
        raid_.executeGetRanking(1, 10, true);
        Assert.True(runUntil(() => !raid_.waitExecuteGetRanking()));
        Assert.False(raid_.isRankingTotalization());
        Assert.True(raid_.getRankingInfoList()[0].isYou);

        // With ranking state 3 the reply counts as being totalled: the row list is empty while the
        // count still reports one entry.
        server_.Store.RankingState = 3;
        raid_.executeGetRanking(1, 10, true);
        Assert.True(runUntil(() => !raid_.waitExecuteGetRanking()));
        Assert.True(raid_.isRankingTotalization());
        Assert.Empty(raid_.getRankingInfoList());
        Assert.Equal(1, raid_.getRankingInfoCount());
    }

    [Fact]
    public void HomeRaidBossBattleSpawnsTheBossWithItsHpLeftAndItsFallBeatsItOnTheServer()
    {
        Assert.True(runUntil(() => GuiScreen.Click("raid search")));
        Assert.True(runUntil(() => raid_.MyRaidEnemyData != null));
        lock (server_.Store.Sync) me_.Raid.Hp = 321;
        Assert.True(GuiScreen.Click("raid top info"));
        Assert.True(runUntil(() => raid_.MyRaidEnemyData.enemyData.currentHp == 321));
        Assert.True(GuiScreen.Click("raid boss battle"));
        // InstanceOrNull compared with == true keeps the check false, rather than throwing, until
        // the battle exists and has spawned.
        Assert.True(runUntil(() => ServiceLocator<BattleMain>.InstanceOrNull?.Spawned == true));
        var main = ServiceLocator<BattleMain>.Instance;
        var boss = main.LogicalSoldierManager.getByHandle(Assert.Single(main.LogicalSoldierManager.activeSoldierHandles(s => s.isRaidBoss())));
        Assert.Equal(321, boss.getLife());
        // Runs at most 6000 frames, stopping early once the battle has an outcome.
        for (int i = 0; i < 6000 && main.Outcome == null; i++) FrameRunner.Step();
        Assert.Equal("win", main.Outcome);
        Assert.Equal(BattleSoldierState.RaidDead, boss.getState());
        // The battle's result reaches the server only after the win, so this waits for it. The
        // damage equals the 321 HP the boss had left, and the raid is then gone.
        Assert.True(runUntil(() => me_.MaxDamage > 0));
        Assert.Equal(321, me_.MaxDamage);
        Assert.Null(me_.Raid);
    }

    [Fact]
    public void RetreatClearsTheQuest()
    {
        encount();
        raid_.executeRetreat();
        Assert.True(runUntil(() => !raid_.waitRetreatRaid()));
        Assert.Null(raid_.MyRaidEnemyData);
        Assert.True(raid_.isSearchRaid());
        Assert.Null(me_.Raid);
    }
}
