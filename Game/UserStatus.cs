using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's state as the server last gave it: the login fills it, the menus, raids and battles
/// read it.
/// </summary>
public class UserStatus
{
    public class PlayerInfo
    {
        public double userId;
        public string name = string.Empty;
        public string comment = string.Empty;

        public class PointInfo
        {
            public int NowPoint;
        }

        /// <summary>
        /// AP: what battles cost.
        /// </summary>
        public PointInfo BattlePoint { get; private set; } = new PointInfo();

        public int Gold { get; set; }

        public double UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string nameTextId = string.Empty;
        public string commentTextId = string.Empty;
        public ResourcesInfo resourcesInfo = new ResourcesInfo();

        public string PlayerName { get { return this.name; } }
        public string Comment { get { return this.comment; } }
        public string PlayerNameTextId { get { return this.nameTextId; } }
        public string CommentTextId { get { return this.commentTextId; } }
        public string PlayerId { get; set; } = string.Empty;
        public string InviteCode { get; set; } = string.Empty;
    }

    public class ResourcesInfo
    {
        public int gemF;
        public int gemP;
    }

    public PlayerInfo Player { get; private set; } = new PlayerInfo();

    public int TutorialState { get; set; }

    private BattlePlayMode mode_;

    /// <summary>
    /// What the next battle is played in; each setting is logged.
    /// </summary>
    public BattlePlayMode Mode
    {
        get { return this.mode_; }
        set
        {
            this.mode_ = value;
            UnityEngine.Debug.Log("mode: " + value);
        }
    }

    /// <summary>
    /// The story script to play next (the story scene that plays it is not in this build).
    /// </summary>
    public class ScriptStatusInfo
    {
        public string ScriptName { get; set; }

        public void setScriptParam(string scriptName, string nextScriptName, bool isReplay, bool isSkip)
        {
            ScriptName = scriptName;
        }
    }

    public ScriptStatusInfo ScriptStatus { get; private set; } = new ScriptStatusInfo();

    /// <summary>
    /// What the next battle is played with.
    /// </summary>
    public BattleExecParam BattleParam { get; set; }

    /// <summary>
    /// Takes the resources a reply gives.
    /// </summary>
    public void updateResources(WebApi.Decoder.CommonResourceType resources)
    {
        if (resources.hasGold())
        {
            Player.Gold = (int)resources.Gold;
        }
        if (resources.hasAp())
        {
            Player.BattlePoint.NowPoint = (int)resources.Ap;
        }
        if (resources.hasGemF())
        {
            Player.resourcesInfo.gemF = (int)resources.GemF;
        }
        if (resources.hasGemP())
        {
            Player.resourcesInfo.gemP = (int)resources.GemP;
        }
    }

    /// <summary>
    /// Item id -> count held.
    /// </summary>
    public Dictionary<string, int> ItemInfo { get; private set; } = new Dictionary<string, int>();

    /// <summary>
    /// Mission id -> the player's status of that quest.
    /// </summary>
    public Dictionary<string, QuestStatusInfo> QuestInfo { get; private set; } = new Dictionary<string, QuestStatusInfo>();

    /// <summary>
    /// Soldier id ever owned -> best affection rank reached.
    /// </summary>
    public Dictionary<string, int> getCollectionInfos { get; private set; } = new Dictionary<string, int>();

    /// <summary>
    /// Deck id -> deck, and the deck played with.
    /// </summary>
    public Dictionary<string, WebApi.Decoder.CommonDeckType> Decks { get; set; } = new Dictionary<string, WebApi.Decoder.CommonDeckType>();

    public int ActiveDeckId { get; set; }

    /// <summary>
    /// Unit id -> the player's unit.
    /// </summary>
    public Dictionary<string, WebApi.Decoder.CommonUnitType> Units { get; private set; } = new Dictionary<string, WebApi.Decoder.CommonUnitType>();

    /// <summary>
    /// Takes the units a reply gives, over those held.
    /// </summary>
    public void updateUnitInfos(Dictionary<string, WebApi.Decoder.CommonUnitType> units)
    {
        foreach (var p in units)
        {
            this.Units[p.Key] = p.Value;
        }
        UnityEngine.Debug.Log("units: " + units.Count + " taken, " + this.Units.Count + " held");
    }

    /// <summary>
    /// Takes the quests a debug quest open gave, over those known.
    /// </summary>
    public void debugAddQuest(WebApi.Decoder.Debug.Quest.Open.ResultType result)
    {
        foreach (var p in result.UpdateQuestList)
        {
            this.QuestInfo[p.Key] = new QuestStatusInfo { openStatus = (QuestStatusInfo.OpenStatus)(int)p.Value.OpenStatus };
        }
        UnityEngine.Debug.Log("quests: " + result.UpdateQuestList.Count + " opened");
    }

    /// <summary>
    /// Takes the player's state from the user/get_profile reply.
    /// </summary>
    public void setup(WebApi.Decoder.User.GetProfile.ResultType result)
    {
        var profile = result.Profile;
        this.Player.userId = profile.UserId;
        this.Player.name = profile.Name;
        this.Player.nameTextId = profile.NameTextId;
        this.Player.comment = profile.Comment;
        this.Player.commentTextId = profile.CommentTextId;
        this.Player.PlayerId = profile.PlayerId;
        this.Player.InviteCode = profile.InviteCode.ToString();
        this.TutorialState = (int)profile.TutorialState;
        if (null != result.Resources)
        {
            updateResources(result.Resources);
        }
        this.ItemInfo = result.Items.ToDictionary(p => p.Key, p => (int)p.Value);
        this.QuestInfo = result.QuestList.ToDictionary(p => p.Key, p => new QuestStatusInfo { openStatus = (QuestStatusInfo.OpenStatus)(int)p.Value.OpenStatus });
        this.Decks = result.Decks;
        this.ActiveDeckId = (int)result.ActiveDeckId;
        this.Units = result.Units;
        this.getCollectionInfos = result.UnitCollectionList.ToDictionary(p => p.Key, p => (int)p.Value);
    }
}

/// <summary>
/// What the next battle is: a quest or a raid boss.
/// </summary>
public enum BattlePlayMode
{
    QuestMode,
    RaidBossMode,
}
