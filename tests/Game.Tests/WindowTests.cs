/*
 * Opens the window system's screens from the login scene and checks them end to end: deck edit
 * swiping and saving the current deck, a quest battle spawning the chosen deck, the info web page
 * and its callback into the quest top, the parts conversion list, and InputWordChecker on NG,
 * refused and empty words. layer fetches a named layer's WindowMonoBehaviour, text reads a named
 * Text child including inactive ones, and check runs the word checker and closes any message
 * window it opened. Accounts are seeded through the server's Store before login so the client
 * loads them.
 */
extern alias server;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Store = server::GameServer.Store;

/// <summary>The window system's screens opened on the login scene's window layers, as their home screens open them.</summary>
public class WindowTests : LoginNameTest
{
    /// <summary>
    /// Defaults to the main WindowSystem layer; check also asks for modalWindowLayer, where message
    /// windows open.
    /// </summary>
    private static WindowMonoBehaviour layer(string name = "WindowSystem") { return WindowSystem.getInstance(name).GetComponent<WindowMonoBehaviour>(); }

    /// <summary>
    /// Searches inactive children too; First throws when no Text has that name, which fails the
    /// test.
    /// </summary>
    private static string text(GameObject window, string item) { return window.GetComponentsInChildren<Text>(true).First(t => t.name == item).text; }

    [Fact]
    public void DeckEditSwipedToDeckTwoAndClosedSavesItAsCurrent()
    {
        // Seeds deck 2 on the server before login so the client loads it: slot 0 holds the main
        // unit and slot 1 the unit_id of a soldier added just for it.
        var a = account("lee");
        a.Decks["2"] = Store.D("deck_id", 2, "name", "Deck 2", "tank_id", "", "tank_base", "", "tank_armor", "", "tank_option", "",
            "unit_ids", Store.D("0", a.MainUnitUid, "1", (long)server_.Store.AddUnit(a, "soldier02_001_01")["unit_id"]));
        login("lee");
        var window = layer().openWindow("WindowSystem/deckEditTop");
        // battleLevel shows the current deck's number here, 1 before the swipe and 2 after it.
        Assert.True(runUntil(() => text(window, "battleLevel") == "1"));

        // Frames are stepped around the swipe so it targets an up-to-date control list and its
        // result is applied before the asserts.
        FrameRunner.Step();
        // A -200 swipe on the deck slide view moves one deck forward, from deck 1 to deck 2.
        Assert.True(GuiScreen.Swipe(GuiScreen.Controls.ToList().FindIndex(c => c.Text.EndsWith("/deckSlideView")), -200));
        FrameRunner.Step();
        Assert.Equal(2, DeckManager.Instance.CurrentDeckIndex);
        Assert.Equal("2", text(window, "battleLevel"));
        // Going into tank edit and backing out closes deck edit; that close must store deck 2 as
        // active on both the server account and UserStatus.
        Assert.True(GuiScreen.Click("tankButton"));
        Assert.True(runUntil(() => WindowSystem.getInstance("WindowSystem").getTop().name == "tankEditTop"));
        Assert.True(GuiScreen.Click("backButton"));
        Assert.True(runUntil(() => window == null));
        Assert.Equal(2, a.ActiveDeckId);
        Assert.Equal(2, ServiceLocator<UserStatus>.Instance.ActiveDeckId);
    }

    [Fact]
    public void QuestBattleFromHomePlaysTheDeckChosenInDeckEditOnTheTypedStage()
    {
        normalLogin();
        Assert.True(runUntil(() => GuiScreen.Click("deck edit")));
        GameObject window = null;
        Assert.True(runUntil(() => (window = GameObject.Find("deckEditTop")) != null && text(window, "battleLevel") == "1"));
        FrameRunner.Step();
        // Some controls have null Text, hence the ?? guard before EndsWith.
        Assert.True(GuiScreen.Swipe(GuiScreen.Controls.ToList().FindIndex(c => (c.Text ?? "").EndsWith("/deckSlideView")), -200));
        FrameRunner.Step();
        Assert.True(GuiScreen.Click("backButton"));
        Assert.True(runUntil(() => window == null));
        // Types 2 into the control just before the quest battle button, so the battle runs on
        // stage 2.
        Assert.True(GuiScreen.Type(GuiScreen.Controls.ToList().FindIndex(c => c.Text == "quest battle") - 1, "2"));
        Assert.True(GuiScreen.Click("quest battle"));
        Assert.True(runUntil(() => ServiceLocator<BattleMain>.InstanceOrNull?.Spawned == true));
        var main = ServiceLocator<BattleMain>.Instance;
        // Maps each active soldier handle through its hash to a soldier id; the expected array
        // fixes both the members and their order, the deck's tank and soldier first, then the
        // stage's enemies.
        var units = main.LogicalSoldierManager.activeSoldierHandles(s => true).Select(h => main.SoldierManager.getSoldierId(main.LogicalSoldierManager.getByHandle(h).getSoldierHash()));
        Assert.Equal(new[] { "tank_02", "soldier_02", "enemy_02", "enemy_03" }, units);
    }

    [Fact]
    public void InfoShowsTheServersPageAndItsCallbackOpensTheQuestTop()
    {
        string fetched = null;
        // Keeps the latest WebViewObject log line naming an http URL, which records the fetched
        // page and its length.
        Application.logMessageReceived += (text, stack, type) => fetched = text.StartsWith("WebViewObject: http") ? text : fetched;
        normalLogin();
        Assert.True(runUntil(() => GuiScreen.Click("info page")));
        Assert.True(runUntil(() => fetched != null));
        // The fetched page must be the first Android info page, with a numeric version query and a
        // reported character count.
        Assert.Matches(@"/asset/web_assets/android/info/index_0\.html\?v=\d+ -> \d+ chars$", fetched);

        // The quest callback must close both the info window and home infos, leave QuestTop on top
        // and tear down the web view.
        GameObject.Find("WebView").GetComponent<WebViewObject>().CallFromJS("quest");
        Assert.True(runUntil(() => GameObject.Find("InfoWindow") == null && GameObject.Find("HomeInfos") == null));
        Assert.Equal("QuestTop", WindowSystem.getInstance("WindowSystem").getTop().name);
        Assert.Null(WebViewManager.Instance);
        Assert.Null(GameObject.Find("WebView"));
    }

    [Fact]
    public void PartsConversionListsARowPerPartWithTheItemName()
    {
        start();
        // One conversion turning 2 of parts_001 into 3 of item_001.
        var conversion = new PartsChangeController.Conversion(new WebApi.Decoder.CommonConversionType(Store.D("before_id", "parts_001", "before_num", 2.0,
            "after_ids", Store.D("0", "item_001"), "after_nums", Store.D("0", 3.0))));
        // Set before openWindow, since the window takes its conversion list from these arguments.
        WindowSystem.SetArguments(new object[] { new List<PartsChangeController.Conversion> { conversion } });
        var window = layer().openWindow("modalWindowLayer/PartsChangeWindow");
        FrameRunner.Step();

        var rows = window.GetComponentsInChildren<WindowSystemListItem>();
        // One conversion yields two list items; the second carries the item's name and its source
        // text.
        Assert.Equal(2, rows.Length);
        Assert.Equal("回復薬", text(rows[1].gameObject, "itemName"));
        Assert.Equal("鉄の装甲から変換", text(rows[1].gameObject, "itemSource"));
        Assert.True(GuiScreen.Click("Button"));
        Assert.True(runUntil(() => window == null));
    }

    /// <summary>Runs the check; gives its result and the message window's text ("" when none opened).</summary>
    private static (bool, string) check(string word, bool permitEmpty = false)
    {
        var checker = new InputWordChecker();
        checker.setup(layer());
        bool? got = null;
        // checkPermitEmpty lets an empty or null word through, while check rejects an empty one
        // with a message.
        if (permitEmpty) checker.checkPermitEmpty(word, new Font(), InputWordChecker.NgType.Name, r => got = r);
        else checker.check(word, new Font(), InputWordChecker.NgType.Name, r => got = r);
        Assert.True(runUntil(() => got != null));
        var top = WindowSystem.getInstance("modalWindowLayer").getTop();
        // When the modal layer's top is the layer itself no message window opened, so the message
        // is empty.
        if (top == layer("modalWindowLayer")) return (got.Value, "");
        // Closing the message window lets the next check see the modal layer's own top again.
        top.closeWindow();
        return (got.Value, text(top.gameObject, "messageText"));
    }

    [Fact]
    public void CheckerFailsNgAndRefusedWordsAndPassesAPlainOne()
    {
        login("mia");
        // An NG word and a word the server refuses both fail with the same message.
        Assert.Equal((false, "使用できない言葉が含まれています"), check("badword"));
        Assert.Equal((false, "使用できない言葉が含まれています"), check("sysadmin"));
        Assert.Equal((true, ""), check("Taro"));
    }

    [Fact]
    public void EmptyWordFailsCheckAndPassesCheckPermitEmpty()
    {
        login("ned");
        // An empty word gets a different message from NG words under check, but passes under
        // checkPermitEmpty, as null does.
        Assert.Equal((false, "使用できない文字が含まれています"), check(""));
        Assert.Equal((true, ""), check("", true));
        Assert.Equal((true, ""), check(null, true));
    }
}
