// The home scene of this build: the home screens (menus, present box, result screens) are not in it,
// so this component does their part. It draws the menu jobs as IMGUI controls in the debug menus'
// style, creates the game's handlers and windows, calls them as those screens do and logs each result.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Menu;
using UnityEngine;

/// <summary>
/// Each button below starts a request on one of the handlers held in the fields and a coroutine
/// that logs the outcome once that handler stops waiting. The text fields keep their contents in
/// string fields because a control drawn by OnGUI only shows and returns text; it does not hold it.
/// </summary>
public class HomeStart : MonoBehaviour
{
    /// <summary>
    /// The handlers live as long as the component, so a later button reads what an earlier one
    /// fetched. For example, the accept, lock and dissolve buttons use the lists that "friend
    /// lists" last loaded.
    /// </summary>
    private readonly FriendInfoHandler friend_ = new FriendInfoHandler();
    private readonly PlayerInfoHandler player_ = new PlayerInfoHandler();
    private readonly DataTransferalHandler transfer_ = new DataTransferalHandler();
    private readonly InvitationCodeHandler invitation_ = new InvitationCodeHandler();
    private readonly EventCodeHandler eventCode_ = new EventCodeHandler();
    private readonly StoneInfoHandler stone_ = new StoneInfoHandler();
    private readonly OptionHandler option_ = new OptionHandler();
    private readonly SoldierLibraryHandler library_ = new SoldierLibraryHandler();
    /// <summary>
    /// Only handed to the word checker in checkAndSend.
    /// </summary>
    private readonly Font font_ = new Font();
    private Vector2 scrollPos_;
    /// <summary>
    /// seVolume_ and bgmVolume_ start null so the first draw fills them from the saved options.
    /// stage_ starts as the stage id "1".
    /// </summary>
    private string friendCode_ = string.Empty, name_ = string.Empty, comment_ = string.Empty, serialCode_ = string.Empty, stage_ = "1", seVolume_, bgmVolume_;

    /// <summary>
    /// Finds the scene object named WindowSystem on each use. Windows opened through it go on top
    /// of that layer, or on the layer's own behaviour while no window is open.
    /// </summary>
    private static WindowMonoBehaviour top { get { return WindowSystem.getInstance("WindowSystem").getTop(); } }

    /// <summary>
    /// The controls are laid out in the order written, between helperBegin and helperEnd. Buttons,
    /// lines and coroutines depend only on what each control returns on this call.
    /// </summary>
    void OnGUI()
    {
        // The scroll position is passed in and stored back each call; this keeps it from one frame
        // to the next.
        this.scrollPos_ = GlobalDebugMenu.helperBegin(this.scrollPos_);
        GlobalDebugMenu.helperLabel("home: " + this.player_.getPlayerName() + ", player code " + this.player_.getPlayerId() + ". friend's player code:");
        // The edited text comes back from TextField and must be stored, or the typed characters
        // are lost on the next draw.
        this.friendCode_ = GUILayout.TextField(this.friendCode_);
        if (GlobalDebugMenu.helperButton("friend search"))
        {
            this.friend_.executeFriendSearch(this.friendCode_);
            // The line is built only after the wait ends, so it shows the friend info current once
            // the search has been answered.
            StartCoroutine(report(() => this.friend_.Wait, () => "friend search: " + friendLine(this.friend_.getCurrentFriendInfo())));
        }
        if (GlobalDebugMenu.helperButton("friend request"))
        {
            // The method group is bound here but runs inside friendCall, and only after the target
            // has been made the current friend.
            this.friendCall("friend request", this.friend_.getCurrentFriendInfo(), this.friend_.executeFriendRequest);
        }
        if (GlobalDebugMenu.helperButton("friend lists"))
        {
            this.friend_.executeGetFriendList();
            StartCoroutine(report(() => this.friend_.Wait, this.friends));
        }
        if (GlobalDebugMenu.helperButton("accept first received"))
        {
            // FriendReceiveList is null until a list has been loaded; ?. then passes null, and
            // friendCall logs "no player" instead of calling.
            this.friendCall("friend accept", this.friend_.FriendReceiveList?.FirstOrDefault(), this.friend_.executeFriendAccept);
        }
        if (GlobalDebugMenu.helperButton("reject first received"))
        {
            this.friendCall("friend reject", this.friend_.FriendReceiveList?.FirstOrDefault(), this.friend_.executeFriendReject);
        }
        if (GlobalDebugMenu.helperButton("lock / unlock first friend"))
        {
            this.friendCall("friend lock", this.friend_.FriendList?.FirstOrDefault(), this.friend_.executeFriendLock);
        }
        if (GlobalDebugMenu.helperButton("dissolve first friend"))
        {
            this.friendCall("friend dissolve", this.friend_.FriendList?.FirstOrDefault(), this.friend_.executeFriendDissolve);
        }
        GlobalDebugMenu.helperLabel("name:");
        this.name_ = GUILayout.TextField(this.name_);
        if (GlobalDebugMenu.helperButton("change name"))
        {
            // A name goes through check, which refuses empty text; the comment below goes through
            // checkPermitEmpty.
            this.checkAndSend("name", this.name_, InputWordChecker.NgType.Name, text => this.player_.executeUpdatePlayerName(this, text));
        }
        GlobalDebugMenu.helperLabel("comment:");
        this.comment_ = GUILayout.TextField(this.comment_);
        if (GlobalDebugMenu.helperButton("change comment"))
        {
            this.checkAndSend("comment", this.comment_, InputWordChecker.NgType.Comment, text => this.player_.executeUpdateShortComment(this, text));
        }
        if (GlobalDebugMenu.helperButton("hand-off code"))
        {
            this.transfer_.executeCodeIssue();
            // The code, its expiry and the player code are read together once the issue request
            // has been answered.
            StartCoroutine(report(() => this.transfer_.Wait, () => "hand-off code: " + this.transfer_.getCode() + " until " + this.transfer_.getExpiredAt() + " for player code " + this.transfer_.getPlayerId()));
        }
        if (GlobalDebugMenu.helperButton("invitation code"))
        {
            this.invitation_.executeInviteCount();
            StartCoroutine(report(() => this.invitation_.Wait, () => "invitation code: " + this.invitation_.getInvitationCode() + ", invitees " + this.invitation_.getInivtationCount()));
        }
        GlobalDebugMenu.helperLabel("serial code:");
        this.serialCode_ = GUILayout.TextField(this.serialCode_);
        if (GlobalDebugMenu.helperButton("send serial code"))
        {
            // Copied so the logged line names the code that was sent, even if the field is edited
            // before the answer arrives.
            var code = this.serialCode_;
            this.eventCode_.executeEventCodeSending(code);
            // Success is tested first, then repeated use; any other outcome is logged as refused.
            StartCoroutine(report(() => this.eventCode_.wait, () => "serial code " + code + ": " + (this.eventCode_.isSuccess() ? "received" : this.eventCode_.isRepeated() ? "already used" : "refused")));
        }
        if (GlobalDebugMenu.helperButton("serial code history"))
        {
            this.eventCode_.executeEventCodeHistory();
            StartCoroutine(report(() => this.eventCode_.wait, () => "serial code history: " + records(this.eventCode_.getEventCodeRecord())));
        }
        if (GlobalDebugMenu.helperButton("stones"))
        {
            this.stone_.executeGetStoneRecord();
            StartCoroutine(report(() => this.stone_.Wait, () => "stones: free " + this.stone_.getFreeStoneAmount() + ", paid " + this.stone_.getPaymentStoneAmount() + "; history: " + records(this.stone_.getStoneRecord())));
        }
        if (GlobalDebugMenu.helperButton("items"))
        {
            // Read at once from a new ItemInfoHandler, with no wait, so the line is logged during
            // the click.
            Debug.Log("items: " + string.Join(", ", new ItemInfoHandler().getItemInfo().Select(i => i.name + " x" + i.amount)));
        }
        GlobalDebugMenu.helperLabel("SE and BGM volume (0 to 1):");
        // The ?? shows the stored volume only while the field is still null, that is, on the first
        // draw. After that the typed text stays, even when it does not parse. The invariant
        // culture writes 0.5 as "0.5" under any locale, so the text parses back in volume.
        this.seVolume_ = GUILayout.TextField(this.seVolume_ ?? this.option_.getSEVolume().ToString(CultureInfo.InvariantCulture));
        this.bgmVolume_ = GUILayout.TextField(this.bgmVolume_ ?? this.option_.getBGMVolume().ToString(CultureInfo.InvariantCulture));
        // Each toggle writes its state back on every call, whether or not it changed; save
        // persists them with the volumes.
        this.option_.toggleBGMSetting(GUILayout.Toggle(this.option_.getBgmEnable(), "BGM"));
        this.option_.toggleSESetting(GUILayout.Toggle(this.option_.getSeEnable(), "SE"));
        this.option_.toggleVoiceSetting(GUILayout.Toggle(this.option_.getVoiceEnable(), "voice"));
        if (GlobalDebugMenu.helperButton("save options"))
        {
            // Text that does not parse keeps the current volume, and any float that parses is
            // passed on as typed.
            this.option_.setSEVolume(volume(this.seVolume_, this.option_.getSEVolume()));
            this.option_.setBGMVolume(volume(this.bgmVolume_, this.option_.getBGMVolume()));
            this.option_.save();
            Debug.Log("options saved: SE " + this.option_.getSEVolume() + (this.option_.getSeEnable() ? " on" : " off") + ", BGM " + this.option_.getBGMVolume()
                + (this.option_.getBgmEnable() ? " on" : " off") + ", voice " + (this.option_.getVoiceEnable() ? "on" : "off") + ", chat shown " + this.option_.getChatDispFlag());
        }
        if (GlobalDebugMenu.helperButton("soldier library"))
        {
            // The details requested are those of the first held soldier in list order, with its
            // evolution id.
            this.library_.setup();
            Debug.Log("soldier library: " + this.library_.CurrentSoldierTypeNum + " of " + this.library_.SoldierTypeMax + " held: "
                + string.Join(", ", this.library_.SoldierInfoList.Select(s => s.id + (s.valid ? " (held)" : ""))));
            var held = this.library_.SoldierInfoList.First(s => s.valid);
            this.library_.loadSodierDetailInfo(held.id, held.evoId);
            StartCoroutine(report(() => this.library_.Wait, () =>
            {
                var detail = this.library_.getSoldierDetailInfo();
                return "soldier " + detail.soldierId + ": " + detail.name + ", rarity " + detail.rarity + ", best love rank " + detail.bestLoveRank + ", evolved " + detail.isHadEvolution;
            }));
        }
        if (GlobalDebugMenu.helperButton("story replay list"))
        {
            // setSelectWorld and setSelectEventArea change what the handler lists. string.Join
            // runs each lazy Select in order, so every getAreaList or getEventMissionList call
            // reads the world or area selected just before it.
            var story = new EventScirptHandler();
            Debug.Log("story replay: " + string.Join("; ", story.getNormalQuestWorld().Select(w =>
            {
                story.setSelectWorld(w);
                return w.worldName + " " + string.Join(" ", story.getAreaList().Select(a => a.script));
            }).Concat(story.getEventQuestArea().Select(e =>
            {
                story.setSelectEventArea(e);
                return e.areaName + " " + string.Join(" ", story.getEventMissionList().Select(m => m.script));
            }))));
        }
        if (GlobalDebugMenu.helperButton("deck edit"))
        {
            // Unity's == treats a destroyed object as null. The wait therefore ends once the
            // window has closed, its post-processing is over, and its object has been destroyed;
            // only then are the decks logged.
            var window = top.openWindow("WindowSystem/deckEditTop");
            StartCoroutine(report(() => null != window, () => "deck edit closed, decks on the server: "
                + string.Join(", ", ServiceLocator<UserStatus>.Instance.Decks.Values.Select(d => d.Name)) + ", active deck " + ServiceLocator<UserStatus>.Instance.ActiveDeckId));
        }
        if (GlobalDebugMenu.helperButton("presents"))
        {
            // The callback logs the answer when it arrives, so no coroutine is needed.
            WebApi.Caller.user_get_present_list(new Dictionary<string, object>(), dec =>
                Debug.Log("presents: " + string.Join(", ", dec.Result.Presents.Values.Select(p => p.ItemId + " x" + p.Num + " (" + p.Message + ")"))));
        }
        if (GlobalDebugMenu.helperButton("receive all presents"))
        {
            // An empty argument set is sent; presentsReceived handles the answer.
            WebApi.Caller.user_resolve_present(new Dictionary<string, object>(), this.presentsReceived);
        }
        // One shared RaidManager; the boss and rescue list that a later button uses come from
        // whichever raid request last filled them.
        var raid = RaidManager.Instance;
        if (GlobalDebugMenu.helperButton("raid top info"))
        {
            raid.executeRaidInfo();
            // The wait methods are passed as method groups, so each is polled once per frame.
            // DefaultIfEmpty makes an empty list read "none" instead of an empty string.
            StartCoroutine(report(raid.waitExecuteRaidInfo, () => "raid top info: raid point " + raid.getRepelPoint() + ", rank " + raid.getRaidRanking() + ", max damage " + raid.getMaxDamageRecord()
                + ", search cost " + raid.getSearchCost() + "; my boss: " + quest(raid.MyRaidEnemyData) + "; rescue requests: " + string.Join(", ", raid.getRescuePlayerList().Select(quest).DefaultIfEmpty("none"))
                + "; log: " + string.Join(", ", raid.getRaidHelpLog().Select(l => l.message).DefaultIfEmpty("none"))));
        }
        if (GlobalDebugMenu.helperButton("raid search"))
        {
            raid.executeSearchRaid();
            StartCoroutine(report(raid.waitExecuteSearchRaid, () => "raid search: " + quest(raid.MyRaidEnemyData) + ", gold " + ServiceLocator<UserStatus>.Instance.Player.Gold));
        }
        if (GlobalDebugMenu.helperButton("raid retreat"))
        {
            raid.executeRetreat();
            StartCoroutine(report(raid.waitRetreatRaid, () => "raid retreat: my boss " + quest(raid.MyRaidEnemyData)));
        }
        if (GlobalDebugMenu.helperButton("raid rescue request"))
        {
            raid.executeRescueRequest();
            StartCoroutine(report(raid.waitExecuteRescueRequest, () => "raid rescue request: state " + raid.rescueRequestStatus()));
        }
        if (GlobalDebugMenu.helperButton("raid ranking"))
        {
            // The ranking is the running raid's, whose schedule the home page gives.
            WebApi.Caller.home_mypage(new Dictionary<string, object>(), dec =>
            {
                // The schedule has to be set before executeGetRanking. The report coroutine starts
                // inside this callback, so it begins only after the home page has answered.
                raid.setRaidSchedule(dec.Result.RaidSchedule);
                raid.executeGetRanking(1, 10, true);
                // While the ranking is being totalled, no entries are listed, only the count.
                StartCoroutine(report(raid.waitExecuteGetRanking, () => "raid ranking: " + (raid.isRankingTotalization() ? "being totalled" : string.Join(", ", raid.getRankingInfoList()
                    .Select(r => r.rank + ". " + r.name + " " + r.point + (r.isYou ? " (you)" : "")).DefaultIfEmpty("none"))) + "; ranked " + raid.getRankingInfoCount()));
            });
        }
        if (GlobalDebugMenu.helperButton("raid boss battle"))
        {
            // One's own boss, else the first rescue request of the last top info.
            raid.selectRaidQuest(raid.MyRaidEnemyData ?? raid.getRescuePlayerList().FirstOrDefault());
            // CurrentRaidQuest is tested rather than the argument, because battle takes its stage
            // from the selection.
            if (null == raid.CurrentRaidQuest)
            {
                Debug.Log("raid boss battle: no boss");
            }
            else
            {
                // A raid battle's stage id is its boss's raidEnemyId.
                battle(raid.CurrentRaidQuest.enemyData.raidEnemyId);
            }
        }
        GlobalDebugMenu.helperLabel("quest stage:");
        this.stage_ = GUILayout.TextField(this.stage_);
        if (GlobalDebugMenu.helperButton("quest battle"))
        {
            // The stage id is passed exactly as typed.
            battle(this.stage_);
        }
        if (GlobalDebugMenu.helperButton("info page"))
        {
            // The window opens on the scene's modalWindowLayer. If no object has that name, it
            // opens on the layer of the current top window.
            top.openWindow("modalWindowLayer/InfoWindow");
        }
        // Closes the layout that helperBegin opened; it must come last in every call.
        GlobalDebugMenu.helperEnd();
    }

    /// <summary>Logs the line once the request is answered (wait turns false).</summary>
    private static IEnumerator report(Func<bool> wait, Func<string> line)
    {
        // StartCoroutine runs this loop up to its first yield right away. A wait that is already
        // false therefore logs during the click, and otherwise the flag is checked once per frame.
        while (wait())
        {
            yield return null;
        }
        Debug.Log(line());
    }

    /// <summary>Runs a friend call on the given player, as the friend screens do with the one shown.</summary>
    private void friendCall(string what, FriendInfo target, Action execute)
    {
        // No target (no friend info yet, or an empty list) logs the reason and sends nothing.
        if (null == target)
        {
            Debug.Log(what + ": no player");
            return;
        }
        // The execute methods take no player argument; they act on the current friend info, so it
        // is set first.
        this.friend_.setCurrentFriendInfo(target);
        execute();
        // After every friend call, both lists and the request badge are logged too, to show the
        // change.
        StartCoroutine(report(() => this.friend_.Wait, () => what + ": result " + this.friend_.Result + "; " + this.friends()));
    }

    private string friends()
    {
        // The badge count comes from HomeManager, not from the friend handler.
        return "friends: " + names(this.friend_.FriendList) + "; received: " + names(this.friend_.FriendReceiveList) + "; request badge " + HomeManager.Instance.FriendRequestCount;
    }

    private static string names(List<FriendInfo> list)
    {
        // A null list prints "-" and an empty one prints "none", to tell "not loaded" apart from
        // "loaded with no entries".
        return null == list ? "-" : string.Join(", ", list.Select(friendLine).DefaultIfEmpty("none"));
    }

    private static string friendLine(FriendInfo f)
    {
        // For example, a friend with id 12, level 5 and locked set prints as name (user 12, level
        // 5, locked).
        return null == f ? "none" : f.name + " (user " + f.id + ", level " + f.level + (f.locked ? ", locked)" : ")");
    }

    private static string quest(RaidManager.RaidQuest q)
    {
        // For example, a boss at level 3 with 400 of 1000 hp prints as owner's boss (level 3, hp
        // 400 of 1000).
        return null == q ? "none" : q.name + "'s " + q.enemyData.name + " (level " + q.enemyData.level + ", hp " + q.enemyData.currentHp + " of " + q.enemyData.maxHp + ")";
    }

    /// <summary>Opens the battle scene with the active deck, as deck edit saved it, against the stage (a raid's is its boss).</summary>
    private static void battle(string stageId)
    {
        // The deck is read between the deck manager's setup and cleanup. Its values are copied
        // into the battle parameters before the scene change.
        var status = ServiceLocator<UserStatus>.Instance;
        DeckManager.Instance.setup();
        var deck = DeckManager.Instance.CurrentDeck;
        DeckManager.Instance.cleanup();
        status.BattleParam = new BattleExecParam { stageId = stageId };
        var info = status.BattleParam.playerParams[0].deckInfo;
        info.tankBaseId = deck.tankBase;
        // Deck unit ids are user unit ids; each is looked up in Units by its string form to get
        // the master unit id that the battle takes.
        info.soldierIds = deck.unitIds.Select(id => status.Units[id.ToString()].MasterUnitId).ToList();
        Debug.Log("battle: " + deck.name + " (tank " + info.tankBaseId + ", soldiers " + string.Join(" ", info.soldierIds) + ") against stage " + stageId);
        ServiceLocator<SceneChanger>.Instance.process("battle", 0f);
    }

    private static string records(List<RecordInfo> list)
    {
        // Each record prints as its time, a space, then its text, with records separated by
        // commas.
        return string.Join(", ", list.Select(r => r.time + " " + r.text));
    }

    private static float volume(string text, float old)
    {
        // For example, "0.5" gives 0.5. "0,5" does not parse under the invariant culture, so the
        // old value is kept.
        float value;
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : old;
    }

    /// <summary>Checks the text as the profile screen does (a name must not be empty) and sends it once accepted; the checker opens its message window on a refusal.</summary>
    private void checkAndSend(string what, string text, InputWordChecker.NgType type, Action<string> send)
    {
        // The checker is set up on the top window, so any refusal message opens there.
        var checker = new InputWordChecker();
        checker.setup(top);
        InputWordChecker.Callback done = ok =>
        {
            if (!ok)
            {
                Debug.Log(what + " '" + text + "': refused by the checker");
                return;
            }
            // Sent only after the checker accepts. The report then waits for the player handler
            // and logs the name and comment the handler holds afterwards.
            send(text);
            StartCoroutine(report(() => this.player_.Wait, () => what + " '" + text + "': " + (this.player_.Result ? "changed" : "refused")
                + "; name " + this.player_.getPlayerName() + ", comment " + this.player_.getShortComment()));
        };
        // Only names use check, which refuses empty text; every other type goes through
        // checkPermitEmpty.
        if (InputWordChecker.NgType.Name == type)
        {
            checker.check(text, this.font_, type, done);
        }
        else
        {
            checker.checkPermitEmpty(text, this.font_, type, done);
        }
    }

    /// <summary>Takes the received presents into the user's state and shows the parts converted into items, as the present box does.</summary>
    private void presentsReceived(WebApi.Decoder.User.ResolvePresent dec)
    {
        // Each item count is set to the value in the answer, cast to int, replacing the count held
        // before.
        var status = ServiceLocator<UserStatus>.Instance;
        foreach (var item in dec.Result.Items)
        {
            status.ItemInfo[item.Key] = (int)item.Value;
        }
        status.updateResources(dec.Result.Resources);
        // Built once into a list, because it is both joined for the log and handed to the window.
        var conversions = dec.Result.Conversions.Values.Select(c => new PartsChangeController.Conversion(c)).ToList();
        Debug.Log("presents received: " + dec.Result.SucceedIds.Count + "; conversions: "
            + string.Join(", ", conversions.Select(c => c.partsId + " x" + c.partsNum + " -> " + string.Join(" ", c.itemIds.Zip(c.itemNums, (id, n) => id + " x" + n)))));
        if (0 < conversions.Count)
        {
            // The arguments are set before openWindow, because they are what the next window
            // opened reads.
            WindowSystem.SetArguments(new object[] { conversions });
            top.openWindow("modalWindowLayer/PartsChangeWindow");
        }
    }
}
