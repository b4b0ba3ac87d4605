/*
 * Keeps the client-side state of the raid event and exchanges it with the raid web endpoints. Most
 * execute methods set one WaitFlags bit, queue a call on the shared RpcQueue, and let the callback
 * store the decoded reply and clear that bit, so screens poll the matching wait method until it
 * returns false. The top-info reply goes through updateMyRaidData, which refreshes the counters,
 * the per-raid results, the player's own boss, other players' help requests and the help log.
 * Enemy ids and max HP are not sent by the server; they are looked up in the mission and enemy
 * tables by raid code and level. Call setRaidSchedule before the end-time, reward and enemy-id
 * helpers that read the schedule.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebApi.Decoder;

public class RaidManager
{
	/// <summary>
	/// Per-raid-code record of the enemy level and win count last reported by the server;
	/// createRaiEnemyResult stores one per raid code in enemyResltsType_.
	/// </summary>
	public struct RaidEnemyResult
	{
		public int level;
		public int winCount;
	}

	/// <summary>
	/// time is the server log time turned into text with ToString; message is kept exactly as
	/// received.
	/// </summary>
	public struct RaidHelpLog
	{
		public string time;
		public string message;
	}

	/// <summary>
	/// Each member's ordinal is the index into waitFlags_.
	/// </summary>
	private enum WaitFlags
	{
		SearchRaid,
		UpdateRaid,
		RescureReqest,
		RescurePlayerList,
		RescureRogList,
		RankingList,
		RankingReward,
		RepelReward,
		RetreatRaid,
		RaidInfo,
		Max
	}

	/// <summary>
	/// id holds the mission id, while raidEnemyId holds the enemy table key chosen from that
	/// mission's raid code and the enemy level.
	/// </summary>
	public class RaidEnemyData
	{
		public string id = string.Empty;

		public int level;

		public string name = string.Empty;

		public int currentHp;

		public int maxHp;

		public string raidEnemyId = string.Empty;

		/// <summary>
		/// Returns 1 (a full gauge) when maxHp is zero or negative, so a missing level table entry
		/// does not divide by zero. Example: 750 of 1000 gives 0.75.
		/// </summary>
		public float getHpGageFillRate()
		{
			float result = 1f;
			if (maxHp > 0)
			{
				result = (float)currentHp / (float)maxHp;
			}
			return result;
		}
	}

	/// <summary>
	/// One boss fight, either the player's own (id equals the player's user id) or another player's
	/// help request; getAp and isStartBattle use that id test to choose the host cost or the helper
	/// cost.
	/// </summary>
	public class RaidQuest
	{
		public double id;

		public string name;

		public DateTime timeLimit;

		public long timeLimitUnix;

		public bool friend;

		public bool guild;

		public RaidManager.RaidEnemyData enemyData;

		/// <summary>
		/// Negative once the limit has passed; compared against the shared ClockTimer, not the
		/// device clock.
		/// </summary>
		public TimeSpan getTimeLimitTimeSpan()
		{
			return this.timeLimit - ServiceLocator<ClockTimer>.Instance.Date;
		}

		public string getTimeLimit()
		{
			MessageTableAccessor messageTable = MessageTableAccessor.Instance;
			TimeSpan timeLimitTimeSpan = this.getTimeLimitTimeSpan();
			// Days are folded into the first field, so 1 day 2 h 5 m 9 s prints 26, 05 and 09 with
			// the message-table text between them; once the limit has passed the fields turn
			// negative.
			return string.Format(string.Concat(new object[]
			{
				"{0:00}",
				messageTable.getMessage("system_255"),
				"{1:00}",
				messageTable.getMessage("system_256"),
				"{2:00}",
				messageTable.getMessage("system_257")
			}), timeLimitTimeSpan.Hours + timeLimitTimeSpan.Days * 24, timeLimitTimeSpan.Minutes, timeLimitTimeSpan.Seconds);
		}

		/// <summary>
		/// The host pays getAp and a helper pays getHelpAp, both read from the mission table by the
		/// mission id held in enemyData.id.
		/// </summary>
		public int getAp()
		{
			if (ServiceLocator<UserStatus>.Instance.Player.userId == this.id)
			{
				return (int)Singleton<Raid_MissionTableAccessor>.Instance.getAp(this.enemyData.id);
			}
			return (int)Singleton<Raid_MissionTableAccessor>.Instance.getHelpAp(this.enemyData.id);
		}
	}

	public struct RewardItem
	{
		public string id;

		public int amount;

		public RewardItem(string id, int amount)
		{
			this.id = id;
			this.amount = amount;
		}
	}

	/// <summary>
	/// Built by getRepelRewardHeader: raidCode comes from the mission table for missionId, and name
	/// is the level 1 enemy of that raid code.
	/// </summary>
	public struct RepelRewardHeader
	{
		public string missionId;

		public string raidCode;

		public string name;

		public RepelRewardHeader(string inMissionId, string inRaidCode, string inName)
		{
			this.missionId = inMissionId;
			this.raidCode = inRaidCode;
			this.name = inName;
		}
	}

	private enum RaidStatus
	{
		OpenStandby,
		Notice,
		Open,
		TotalizationStandby,
		Totalization,
		Close
	}

	public struct RankingInfo
	{
		public int rank;

		public string soldierId;

		public int level;

		public int maxLevel;

		public string name;

		public int point;

		public bool isYou;
	}

	/// <summary>
	/// rankMin and rankMax are taken from entries 0 and 1 of the reward table's range for one key.
	/// </summary>
	public struct RankingReward
	{
		public int rankMin;

		public int rankMax;

		public List<RaidManager.RewardItem> items;
	}

	/// <summary>
	/// Built by getRepelReward, where point and loopFlag come from the contribute table while level
	/// and reseive are left at 0 and false.
	/// </summary>
	public struct RepelReward
	{
		public int level;

		public int point;

		public bool reseive;

		public List<RaidManager.RewardItem> items;

		public bool loopFlag;
	}

	/// <summary>
	/// This counter and the next three are written only by updateMyRaidData from the top-info
	/// reply, so they stay zero until the first reply arrives.
	/// </summary>
	private int repelPoint_;

	private int raidRanking_;

	private int maxDamageRecord_;

	private int searchCost_;

	/// <summary>
	/// Keyed by raid code, not mission id. The dictionary is created on the first update and never
	/// cleared, so a raid code missing from a later reply keeps its old entry.
	/// </summary>
	private Dictionary<string, RaidManager.RaidEnemyResult> enemyResltsType_;

	/// <summary>
	/// Null means the player has no boss of their own. A search or a top-info update sets it; the
	/// retreat callback clears it, and every top-info update clears it before rebuilding.
	/// </summary>
	private RaidManager.RaidQuest myRaidQuest_;

	/// <summary>
	/// Chosen with selectRaidQuest and may refer to myRaidQuest_ or to an entry of the help list;
	/// isRaidHost, isStartBattle and RaidQuestTimeLimit read it.
	/// </summary>
	private RaidManager.RaidQuest currentRaidQuest_;

	/// <summary>
	/// getRescuePlayerList returns this same list object, so a caller holding it sees it emptied
	/// and refilled by each top-info update.
	/// </summary>
	private List<RaidManager.RaidQuest> otherPlayerRaidQuestList_ = new List<RaidManager.RaidQuest>();

	private List<RaidManager.RankingInfo> rankingInfoList_ = new List<RaidManager.RankingInfo>();

	private List<RaidManager.RankingReward> rankingReward_ = new List<RaidManager.RankingReward>();

	private List<RaidManager.RepelRewardHeader> repelRewardHeader_ = new List<RaidManager.RepelRewardHeader>();

	private List<RaidManager.RepelReward> repelRewardList_ = new List<RaidManager.RepelReward>();

	private List<RaidManager.RaidHelpLog> helpLog_ = new List<RaidManager.RaidHelpLog>();

	private Raid_EnemyTableAccessor raidEnemyTable_;

	private Raid_MissionTableAccessor raidMissionTable_;

	private string selectRaidMiddionId_ = string.Empty;

	private bool searchAfterFlag_;

	/// <summary>
	/// Sized to hold one bit per WaitFlags entry before Max.
	/// </summary>
	private BitArray waitFlags_ = new BitArray((int)RaidManager.WaitFlags.Max);

	private bool rankingTotalizationFlag_;

	/// <summary>
	/// Raw state number from the last help-request reply; it stays 0 until a reply arrives.
	/// </summary>
	private int rescureReqestStatus_;

	/// <summary>
	/// The server's total row count, which can be larger than the rows loaded for the requested
	/// rank range.
	/// </summary>
	private int rankingTotalCount_;

	/// <summary>
	/// Null until setRaidSchedule is called. isRaieEventEnd and getCurrentRaidEnemyId check for
	/// null, while getRaidEndTime() and the reward helpers read it directly and need it set first.
	/// </summary>
	private CommonRaidScheduleType raidSchedule_;

	private CommonRaidScheduleType oldRaidSchedule_;

	private bool raidScriptFlag_;

	public CommonRaidScheduleType RaidSchedule
	{
		get
		{
			return this.raidSchedule_;
		}
	}

	public CommonRaidScheduleType OldRaidSchedule
	{
		get
		{
			return this.oldRaidSchedule_;
		}
	}

	/// <summary>
	/// The accessor is created on first use and reused after that; RaidMissionTable below works the
	/// same way.
	/// </summary>
	public Raid_EnemyTableAccessor RaidEnemyTable
	{
		get
		{
			if (this.raidEnemyTable_ == null)
			{
				this.raidEnemyTable_ = new Raid_EnemyTableAccessor();
			}
			return this.raidEnemyTable_;
		}
	}

	public Raid_MissionTableAccessor RaidMissionTable
	{
		get
		{
			if (this.raidMissionTable_ == null)
			{
				this.raidMissionTable_ = new Raid_MissionTableAccessor();
			}
			return this.raidMissionTable_;
		}
	}

	/// <summary>
	/// Backed by Singleton&lt;RaidManager&gt;; after cleanup clears it, the next access here builds
	/// a fresh manager with empty lists and null quests.
	/// </summary>
	public static RaidManager Instance
	{
		get
		{
			return Singleton<RaidManager>.Instance;
		}
	}

	public static RaidManager InstanceOrNull
	{
		get
		{
			return Singleton<RaidManager>.InstanceOrNull;
		}
	}

	public RaidManager.RaidQuest MyRaidEnemyData
	{
		get
		{
			return this.myRaidQuest_;
		}
	}

	public RaidManager.RaidQuest CurrentRaidQuest
	{
		get
		{
			return this.currentRaidQuest_;
		}
	}

	public string SelectRaidMissionId
	{
		get
		{
			return this.selectRaidMiddionId_;
		}
		set
		{
			this.selectRaidMiddionId_ = value;
		}
	}

	public Dictionary<string, RaidManager.RaidEnemyResult> EnemyResltsType
	{
		get
		{
			return this.enemyResltsType_;
		}
	}

	public bool RaidScriptFlag
	{
		set
		{
			this.raidScriptFlag_ = value;
		}
	}

	/// <summary>
	/// False while no schedule is set, so a missing schedule never reads as ended; true once the
	/// end time is reached or passed (zero or fewer seconds left).
	/// </summary>
	public bool isRaieEventEnd()
	{
		if (this.raidSchedule_ == null)
		{
			return false;
		}
		if (this.getRaidEndTime().TotalSeconds <= 0.0)
		{
			return true;
		}
		return false;
	}

	public static void cleanup()
	{
		Singleton<RaidManager>.clear();
	}

	public void executeRaidInfo()
	{
		// Set before queuing, so waitExecuteRaidInfo reports true right away. If the session id is
		// empty the request is skipped and the flag is cleared.
		this.waitFlags_[(int)RaidManager.WaitFlags.RaidInfo] = true;
		ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender)
		{
			WebApi.Client client = (WebApi.Client)sender;
			if (client.SessionId == string.Empty)
			{
				this.waitFlags_[(int)RaidManager.WaitFlags.RaidInfo] = false;
				return;
			}
			// The reply goes to executeRaidInfoCallBack, which hands the decoded result to
			// updateMyRaidData.
			client.raidTopInfo(new WebApi.Client.Responder(this.executeRaidInfoCallBack));
		});
	}

	/// <summary>
	/// Only the selected quest counts: with nothing selected the result is false, even when the
	/// player has a boss of their own.
	/// </summary>
	public bool isRaidHost()
	{
		if (this.currentRaidQuest_ == null)
		{
			return false;
		}
		if (this.currentRaidQuest_.id == ServiceLocator<UserStatus>.Instance.Player.userId)
		{
			return true;
		}
		return false;
	}

	public void executeRaidInfoCallBack(object result)
	{
		WebApi.Decoder.Raid.Top.Info info = (WebApi.Decoder.Raid.Top.Info)result;
		// State is applied before the flag is cleared, so a screen that sees waitExecuteRaidInfo
		// turn false reads the updated data.
		this.updateMyRaidData(info.Result);
		this.waitFlags_[(int)RaidManager.WaitFlags.RaidInfo] = false;
	}

	/// <summary>
	/// Appends without clearing; updateMyRaidData clears the list before calling this for each help
	/// request. When no enemy row matches the raid code and level, enemyId is an empty string.
	/// </summary>
	public void createOtherPlayerRaidQuestListItem(CommonRaidbossHelpType data)
	{
		string raidCode = this.RaidMissionTable.getRaidCode(data.Enemy.MissionId);
		string enemyId = this.getRaidEnemyId(raidCode, (float)data.Enemy.EnemyLevel);
		string name = this.RaidEnemyTable.getName(enemyId);
		RaidManager.RaidQuest raidQuest = new RaidManager.RaidQuest();
		raidQuest.id = data.UserId;
		raidQuest.name = data.Name;
		// State 3 is treated as a friend relation; guild is never set here.
		raidQuest.friend = ((int)data.State == 3);
		raidQuest.guild = false;
		raidQuest.timeLimitUnix = (long)data.Enemy.LimitTime;
		raidQuest.timeLimit = ClockTimer.getDateTimeByUnixTime((long)data.Enemy.LimitTime);
		raidQuest.enemyData = new RaidManager.RaidEnemyData();
		raidQuest.enemyData.id = data.Enemy.MissionId;
		raidQuest.enemyData.level = (int)data.Enemy.EnemyLevel;
		raidQuest.enemyData.name = MessageTableAccessor.Instance.getMessage(name);
		raidQuest.enemyData.currentHp = (int)data.Enemy.Hp;
		// Max HP is not sent by the server; it is interpolated from the enemy table for this
		// level, see getCurrentParameter.
		raidQuest.enemyData.maxHp = (int)this.getCurrentParameter(this.RaidEnemyTable.getHpMin(enemyId), this.RaidEnemyTable.getHpMax(enemyId), (float)data.Enemy.EnemyLevel, enemyId);
		raidQuest.enemyData.raidEnemyId = enemyId;
		this.otherPlayerRaidQuestList_.Add(raidQuest);
	}

	public bool waitExecuteRaidInfo()
	{
		return this.waitFlags_[(int)RaidManager.WaitFlags.RaidInfo];
	}

	/// <summary>
	/// Shows only the largest unit that is at least one, using TimeSpan components rather than
	/// totals. For example, 2 days 5 hours gives just "02" with the day text, and 3 h 20 m gives
	/// "03" and "20". Under one second, or after the end, it returns an empty string.
	/// </summary>
	public string getRaidEventTitleNotice()
	{
		TimeSpan timeSpan = this.getRaidEndTime();
		MessageTableAccessor messageTable = MessageTableAccessor.Instance;
		string result = string.Empty;
		if (timeSpan.Days >= 1.0)
		{
			result = string.Format(messageTable.getMessage("system_253") + "{0:00}" + messageTable.getMessage("system_254"), timeSpan.Days);
		}
		else if (timeSpan.Hours >= 1.0)
		{
			result = string.Format(string.Concat(new string[]
			{
				messageTable.getMessage("system_253"),
				"{0:00}",
				messageTable.getMessage("system_255"),
				"{1:00}",
				messageTable.getMessage("system_256")
			}), timeSpan.Hours, timeSpan.Minutes);
		}
		else if (timeSpan.Minutes >= 1.0)
		{
			result = string.Format(string.Concat(new string[]
			{
				messageTable.getMessage("system_253"),
				"{0:00}",
				messageTable.getMessage("system_256"),
				"{1:00}",
				messageTable.getMessage("system_257")
			}), timeSpan.Minutes, timeSpan.Seconds);
		}
		else if (timeSpan.Seconds >= 1.0)
		{
			result = string.Format(messageTable.getMessage("system_253") + "{0:00}" + messageTable.getMessage("system_257"), timeSpan.Seconds);
		}
		return result;
	}

	public int getRepelPoint()
	{
		return this.repelPoint_;
	}

	public int getRaidRanking()
	{
		return this.raidRanking_;
	}

	public int getMaxDamageRecord()
	{
		return this.maxDamageRecord_;
	}

	public int getSearchCost()
	{
		return this.searchCost_;
	}

	/// <summary>
	/// A cost exactly equal to the player's gold still passes.
	/// </summary>
	public bool isSearchRaidCost()
	{
		return this.searchCost_ <= ServiceLocator<UserStatus>.Instance.Player.Gold;
	}

	/// <summary>
	/// True when there is no boss of one's own to fight, so a new search is allowed.
	/// </summary>
	public bool isSearchRaid()
	{
		return this.myRaidQuest_ == null;
	}

	/// <summary>
	/// The flag is set before queuing; with an empty session id no request is sent and
	/// waitExecuteSearchRaid turns false.
	/// </summary>
	public void executeSearchRaid()
	{
		this.waitFlags_[(int)RaidManager.WaitFlags.SearchRaid] = true;
		ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender)
		{
			WebApi.Client client = (WebApi.Client)sender;
			if (string.Empty == client.SessionId)
			{
				this.waitFlags_[(int)RaidManager.WaitFlags.SearchRaid] = false;
				return;
			}
			client.raidTopEncount(new WebApi.Client.Responder(this.executeSearchRaidCallback));
		});
	}

	private void executeSearchRaidCallback(object result)
	{
		WebApi.Decoder.Raid.Top.Encount encount = (WebApi.Decoder.Raid.Top.Encount)result;
		// Resources are refreshed from the response because searching charges searchCost_.
		ServiceLocator<UserStatus>.Instance.updateResources(encount.Result.Resources);
		// Replaces any boss already held in myRaidQuest_.
		this.createMyRaidData(encount.Result.Enemy);
		this.waitFlags_[(int)RaidManager.WaitFlags.SearchRaid] = false;
	}

	/// <summary>
	/// The quest's id and name come from the local player, not from the reply; only the enemy
	/// fields come from raidData.
	/// </summary>
	private void createMyRaidData(CommonRaidbossInfoType raidData)
	{
		string raidCode = this.RaidMissionTable.getRaidCode(raidData.MissionId);
		string enemyId = this.getRaidEnemyId(raidCode, (float)raidData.EnemyLevel);
		string name = this.RaidEnemyTable.getName(enemyId);
		this.myRaidQuest_ = new RaidManager.RaidQuest();
		this.myRaidQuest_.id = ServiceLocator<UserStatus>.Instance.Player.UserId;
		this.myRaidQuest_.name = ServiceLocator<UserStatus>.Instance.Player.PlayerName;
		this.myRaidQuest_.timeLimit = ClockTimer.getDateTimeByUnixTime((long)raidData.LimitTime);
		this.myRaidQuest_.timeLimitUnix = (long)raidData.LimitTime;
		this.myRaidQuest_.enemyData = new RaidManager.RaidEnemyData();
		this.myRaidQuest_.enemyData.id = raidData.MissionId;
		this.myRaidQuest_.enemyData.level = (int)raidData.EnemyLevel;
		this.myRaidQuest_.enemyData.name = MessageTableAccessor.Instance.getMessage(name);
		this.myRaidQuest_.enemyData.currentHp = (int)raidData.Hp;
		this.myRaidQuest_.enemyData.maxHp = (int)this.getCurrentParameter(this.RaidEnemyTable.getHpMin(enemyId), this.RaidEnemyTable.getHpMax(enemyId), (float)raidData.EnemyLevel, enemyId);
		// Recomputes the same enemy id already held in enemyId above.
		this.myRaidQuest_.enemyData.raidEnemyId = this.getRaidEnemyId(this.RaidMissionTable.getRaidCode(raidData.MissionId), (float)raidData.EnemyLevel);
	}

	public void clearMyRaidData()
	{
		this.myRaidQuest_ = null;
	}

	public void executeRetreat()
	{
		this.waitFlags_[(int)RaidManager.WaitFlags.RetreatRaid] = true;
		ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender)
		{
			WebApi.Client client = (WebApi.Client)sender;
			if (string.Empty == client.SessionId)
			{
				// The local boss is dropped only in the callback, after the server reply.
				this.waitFlags_[(int)RaidManager.WaitFlags.RetreatRaid] = false;
				return;
			}
			client.raidTopEscape(new WebApi.Client.Responder(this.executeRetreatRaidCallback));
		});
	}

	private void executeRetreatRaidCallback(object result)
	{
		// Clears the boss on any reply, without reading the decoded result.
		this.myRaidQuest_ = null;
		this.waitFlags_[(int)RaidManager.WaitFlags.RetreatRaid] = false;
	}

	public bool waitRetreatRaid()
	{
		return this.waitFlags_[(int)RaidManager.WaitFlags.RetreatRaid];
	}

	public bool waitExecuteSearchRaid()
	{
		return this.waitFlags_[(int)RaidManager.WaitFlags.SearchRaid];
	}

	public string getSearchCostMessage()
	{
		return this.searchCost_.ToString();
	}

	/// <summary>
	/// The order matters: counters first, then raid results, then the own boss is cleared and
	/// rebuilt, then the help list is rebuilt and pushed to the home menu, and the help log is
	/// rebuilt last.
	/// </summary>
	public void updateMyRaidData(CommonRaidTopInfoType raidTopInfo)
	{
		this.repelPoint_ = (int)raidTopInfo.RaidPoint;
		this.raidRanking_ = (int)raidTopInfo.Rank;
		this.maxDamageRecord_ = (int)raidTopInfo.MaxDamage;
		this.searchCost_ = (int)raidTopInfo.EncountCost;
		if (this.enemyResltsType_ == null)
		{
			this.enemyResltsType_ = new Dictionary<string, RaidManager.RaidEnemyResult>();
		}
		foreach (CommonRaidTopInfoType.EnemyResultsType enemyResult in raidTopInfo.EnemyResults.Values)
		{
			this.createRaiEnemyResult(enemyResult);
		}
		this.clearMyRaidData();
		// State 0 means no active boss of one's own; myRaidQuest_ stays null, which isSearchRaid
		// reads as able to search.
		if (raidTopInfo.State != 0.0)
		{
			this.createMyRaidData(raidTopInfo.Enemy);
		}
		// Rebuilt from scratch, so requests that are gone from the reply disappear from the list.
		this.otherPlayerRaidQuestList_.Clear();
		foreach (CommonRaidbossHelpType helpRequest in raidTopInfo.HelpRequests.Values)
		{
			this.createOtherPlayerRaidQuestListItem(helpRequest);
		}
		// Pushes the help count to the home side menu badge.
		HomeManager.Instance.RaidHelpRequestCount = this.otherPlayerRaidQuestList_.Count;
		HomeManager.Instance.sideMenuBarUpdateNotice();
		// Rebuilt in the order the reply's Logs values are enumerated.
		this.helpLog_.Clear();
		foreach (CommonRaidbossLogType log in raidTopInfo.Logs.Values)
		{
			this.createRaidHelpLog(log);
		}
	}

	private void createRaiEnemyResult(CommonRaidTopInfoType.EnemyResultsType result)
	{
		string raidCode = this.RaidMissionTable.getRaidCode(result.MissionId);
		// Remove then Add replaces the entry; Dictionary.Add would throw on a duplicate key, e.g.
		// two missions that map to the same raid code.
		if (this.enemyResltsType_.ContainsKey(raidCode))
		{
			this.enemyResltsType_.Remove(raidCode);
		}
		RaidManager.RaidEnemyResult enemyResult;
		enemyResult.level = (int)result.EnemyLevel;
		enemyResult.winCount = (int)result.WinCount;
		this.enemyResltsType_.Add(raidCode, enemyResult);
	}

	public void executeGetRescuePlayerList()
	{
		this.waitFlags_[(int)RaidManager.WaitFlags.RescurePlayerList] = true;
		this.executeGetRescuePlayerListCallback(null);
	}

	private void executeGetRescuePlayerListCallback(object result)
	{
		this.waitFlags_[(int)RaidManager.WaitFlags.RescurePlayerList] = false;
	}

	public void executeRescueRequest()
	{
		// The flag is set after queuing; this works only if the queue does not run the delegate
		// and its callback synchronously, or the flag would be left true.
		ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender)
		{
			WebApi.Client client = (WebApi.Client)sender;
			if (string.Empty == client.SessionId)
			{
				this.waitFlags_[(int)RaidManager.WaitFlags.RescureReqest] = false;
				return;
			}
			client.raidBattleHelpRequest(new WebApi.Client.Responder(this.executeRescueRequestCallback));
		});
		this.waitFlags_[(int)RaidManager.WaitFlags.RescureReqest] = true;
	}

	private void executeRescueRequestCallback(object result)
	{
		WebApi.Decoder.Raid.Battle.HelpRequest helpRequest = (WebApi.Decoder.Raid.Battle.HelpRequest)result;
		this.rescureReqestStatus_ = (int)helpRequest.Result.State;
		this.waitFlags_[(int)RaidManager.WaitFlags.RescureReqest] = false;
	}

	public bool waitExecuteRescueRequest()
	{
		return this.waitFlags_[(int)RaidManager.WaitFlags.RescureReqest];
	}

	public int rescueRequestStatus()
	{
		return this.rescureReqestStatus_;
	}

	public bool waitExecuteGetRescuePlayerList()
	{
		return this.waitFlags_[(int)RaidManager.WaitFlags.RescurePlayerList];
	}

	public List<RaidManager.RaidHelpLog> getRaidHelpLog()
	{
		return this.helpLog_;
	}

	private void createRaidHelpLog(CommonRaidbossLogType log)
	{
		RaidManager.RaidHelpLog item = default(RaidManager.RaidHelpLog);
		item.time = log.Time.ToString();
		item.message = log.Message;
		this.helpLog_.Add(item);
	}

	public List<RaidManager.RaidQuest> getRescuePlayerList()
	{
		return this.otherPlayerRaidQuestList_;
	}

	public void selectRaidQuest(RaidManager.RaidQuest raidQuest)
	{
		this.currentRaidQuest_ = raidQuest;
	}

	public void clearCurrentRaidQuest()
	{
		this.currentRaidQuest_ = null;
	}

	/// <summary>
	/// Old rows are cleared at once, before the reply arrives. isCurrent picks the raid id of the
	/// current schedule or the old one, so the matching schedule has to be set.
	/// </summary>
	public void executeGetRanking(int low, int high, bool isCurrent)
	{
		this.rankingInfoList_.Clear();
		ServiceLocator<RpcQueue>.Instance.sequential(delegate(object sender)
		{
			WebApi.Client client = (WebApi.Client)sender;
			if (string.Empty == client.SessionId)
			{
				this.waitFlags_[(int)RaidManager.WaitFlags.RankingList] = false;
				return;
			}
			client.raidRankingGetRanking((!isCurrent) ? this.OldRaidSchedule.RaidId : this.RaidSchedule.RaidId, low, high, new WebApi.Client.Responder(this.executeGetRankingCallback));
		});
		this.waitFlags_[(int)RaidManager.WaitFlags.RankingList] = true;
	}

	private void executeGetRankingCallback(object result)
	{
		WebApi.Decoder.Raid.Ranking.GetRanking getRanking = (WebApi.Decoder.Raid.Ranking.GetRanking)result;
		// States 3 and 4 mean ranks are being tallied: no rows are added, yet the total still
		// updates.
		if ((int)getRanking.Result.State == 3 || (int)getRanking.Result.State == 4)
		{
			this.rankingTotalizationFlag_ = true;
		}
		else
		{
			this.rankingTotalizationFlag_ = false;
			foreach (KeyValuePair<string, CommonRaidRanking.RankingType> entry in getRanking.Result.Ranking)
			{
				RaidManager.RankingInfo item = default(RaidManager.RankingInfo);
				item.rank = (int)entry.Value.Rank;
				item.level = (int)entry.Value.Level;
				item.maxLevel = (int)entry.Value.UnitMaxLevel;
				item.name = entry.Value.Name;
				item.point = (int)entry.Value.Score;
				item.soldierId = entry.Value.LeaderUnit;
				// Marks the player's own row by comparing user ids, so the list screen can
				// highlight it.
				item.isYou = (entry.Value.UserId == ServiceLocator<UserStatus>.Instance.Player.userId);
				this.rankingInfoList_.Add(item);
			}
		}
		// Stored in both branches, so the total is updated even while tallying leaves the row list
		// empty.
		this.rankingTotalCount_ = (int)getRanking.Result.Total;
		this.waitFlags_[(int)RaidManager.WaitFlags.RankingList] = false;
	}

	public bool isRankingTotalization()
	{
		return this.rankingTotalizationFlag_;
	}

	public bool waitExecuteGetRanking()
	{
		return this.waitFlags_[(int)RaidManager.WaitFlags.RankingList];
	}

	public List<RaidManager.RankingInfo> getRankingInfoList()
	{
		return this.rankingInfoList_;
	}

	/// <summary>
	/// Returns -1 when no rows are loaded; otherwise the rank of the first row in reply order,
	/// which is the first rank shown.
	/// </summary>
	public int getRankingViewTopRank()
	{
		if (this.rankingInfoList_ == null)
		{
			return -1;
		}
		if (this.rankingInfoList_.Count <= 0)
		{
			return -1;
		}
		return this.rankingInfoList_[0].rank;
	}

	public int getRankingInfoCount()
	{
		return this.rankingTotalCount_;
	}

	/// <summary>
	/// Loads the table from the current schedule on every call and refills the shared
	/// rankingReward_ list, so a list returned earlier changes too.
	/// </summary>
	public List<RaidManager.RankingReward> getRankingReward()
	{
		RaidRewardRankingTableAccessor table = Singleton<RaidRewardRankingTableAccessor>.Instance;
		table.setUp(this.raidSchedule_.RankingReward);
		this.rankingReward_.Clear();
		foreach (string key in table.Keys)
		{
			RaidManager.RankingReward item = default(RaidManager.RankingReward);
			// Range values arrive as boxed doubles and need an unboxing cast to double before the
			// cast to int.
			item.rankMin = (int)(double)table.getRange(key)[0];
			item.rankMax = (int)(double)table.getRange(key)[1];
			item.items = new List<RaidManager.RewardItem>();
			// Item ids and counts are paired by index, so the counts list has to be at least as
			// long as the ids list.
			for (int i = 0; i < table.getItemIds(key).Count; i++)
			{
				item.items.Add(new RaidManager.RewardItem((string)table.getItemIds(key)[i], (int)(double)table.getItemCounts(key)[i]));
			}
			this.rankingReward_.Add(item);
		}
		return this.rankingReward_;
	}

	/// <summary>
	/// One header per mission of the current schedule, in the schedule's order. The name is looked
	/// up through the level 1 enemy of each mission's raid code.
	/// </summary>
	public List<RaidManager.RepelRewardHeader> getRepelRewardHeader()
	{
		Raid_MissionTableAccessor table = Singleton<Raid_MissionTableAccessor>.Instance;
		this.repelRewardHeader_.Clear();
		foreach (string missionId in this.raidSchedule_.Missions.Values)
		{
			string name = MessageTableAccessor.Instance.getMessage(RaidManager.Instance.RaidEnemyTable.getName(RaidManager.Instance.getRaidEnemyId(table.getRaidCode(missionId), 1f)));
			this.repelRewardHeader_.Add(new RaidManager.RepelRewardHeader(missionId, table.getRaidCode(missionId), name));
		}
		return this.repelRewardHeader_;
	}

	/// <summary>
	/// Builds a fresh contribute table from the current schedule's PointReward on each call and
	/// refills the shared repelRewardList_.
	/// </summary>
	public List<RaidManager.RepelReward> getRepelReward(string raidCode)
	{
		RaidRewardContributeTableAccessor table = new RaidRewardContributeTableAccessor();
		table.setup(this.raidSchedule_.PointReward);
		this.repelRewardList_.Clear();
		foreach (string key in table.Keys)
		{
			RaidManager.RepelReward item = default(RaidManager.RepelReward);
			item.level = 0;
			item.reseive = false;
			item.items = new List<RaidManager.RewardItem>();
			item.point = (int)table.getBeatPoint(key);
			item.loopFlag = table.getLoopFlag(key);
			for (int i = 0; i < table.getItemIds(key).Count; i++)
			{
				item.items.Add(new RaidManager.RewardItem((string)table.getItemIds(key)[i], (int)(double)table.getItemCounts(key)[i]));
			}
			this.repelRewardList_.Add(item);
		}
		return this.repelRewardList_;
	}

	public bool SearchAfterFlag
	{
		get
		{
			return this.searchAfterFlag_;
		}
		set
		{
			this.searchAfterFlag_ = value;
		}
	}

	public string getRaidEnemyIdFromMissionId(string missionId, float level = 1f)
	{
		Raid_MissionTableAccessor table = Singleton<Raid_MissionTableAccessor>.Instance;
		string raidCode = table.getRaidCode(missionId);
		return this.getRaidEnemyId(raidCode, level);
	}

	/// <summary>
	/// Linear scan that returns the first enemy key whose raid code matches and whose level range
	/// contains level, with both ends inclusive. For example, level 15 against ranges 1 to 10 and
	/// 11 to 20 picks the second key. With no match it returns an empty string.
	/// </summary>
	public string getRaidEnemyId(string raidCode, float level = 1f)
	{
		string[] keys = this.RaidEnemyTable.Keys;
		for (int i = 0; i < keys.Length; i++)
		{
			if (this.RaidEnemyTable.getRaidCode(keys[i]) == raidCode && this.RaidEnemyTable.getEnemyLevelMin(keys[i]) <= level && this.RaidEnemyTable.getEnemyLevelMax(keys[i]) >= level)
			{
				return keys[i];
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Linear interpolation over the enemy's level range. With HP 1000 to 5000 over levels 1 to 11,
	/// level 6 gives t = 5 / 10 = 0.5 and 3000. Mathf.Lerp clamps t to the range 0 to 1, so levels
	/// past the maximum give 5000. A zero-width range at its own level gives 0/0 = NaN, which
	/// returns 0; getHpGageFillRate then shows a full gauge.
	/// </summary>
	public float getCurrentParameter(float minimum, float maximum, float enemyLv, string enemyId)
	{
		float levelRange = this.RaidEnemyTable.getEnemyLevelMax(enemyId) - this.RaidEnemyTable.getEnemyLevelMin(enemyId);
		float levelOffset = enemyLv - this.RaidEnemyTable.getEnemyLevelMin(enemyId);
		float t = levelOffset / levelRange;
		float value = Mathf.Lerp(minimum, maximum, t);
		return (!float.IsNaN(value)) ? value : 0f;
	}

	public void setRaidSchedule(CommonRaidScheduleType schedule)
	{
		this.raidSchedule_ = schedule;
	}

	public void setOldRaidSchedule(CommonRaidScheduleType oldSchedule)
	{
		this.oldRaidSchedule_ = oldSchedule;
	}

	/// <summary>
	/// Positive while the event runs; zero or negative once the schedule's EndAt has passed. The
	/// time is measured against the shared ClockTimer.
	/// </summary>
	public TimeSpan getRaidEndTime()
	{
		return ClockTimer.getDateTimeByUnixTime((long)this.RaidSchedule.EndAt) - ServiceLocator<ClockTimer>.Instance.Date;
	}

	public TimeSpan getRaidEndTime(long unixTime)
	{
		return ClockTimer.getDateTimeByUnixTime(unixTime) - ServiceLocator<ClockTimer>.Instance.Date;
	}

	/// <summary>
	/// Uses the same layout as RaidQuest.getTimeLimit: days are folded into the hours, so a span of
	/// 1 day 3 h prints 27 in the first field.
	/// </summary>
	public string getEndTimeString(TimeSpan timeSpan)
	{
		MessageTableAccessor messageTable = MessageTableAccessor.Instance;
		return string.Format(string.Concat(new string[]
		{
			"{0:00}",
			messageTable.getMessage("system_255"),
			"{1:00}",
			messageTable.getMessage("system_256"),
			"{2:00}",
			messageTable.getMessage("system_257")
		}), timeSpan.Hours + timeSpan.Days * 24, timeSpan.Minutes, timeSpan.Seconds);
	}

	/// <summary>
	/// Needs a selected quest. Example: with 10 points on hand and a helper cost of 12 the result
	/// is false; with exactly 12 it is true.
	/// </summary>
	public bool isStartBattle()
	{
		int nowPoint = ServiceLocator<UserStatus>.Instance.Player.BattlePoint.NowPoint;
		int requiredPoint = 0;
		if (this.CurrentRaidQuest.id == ServiceLocator<UserStatus>.Instance.Player.userId)
		{
			requiredPoint = (int)this.RaidMissionTable.getAp(this.CurrentRaidQuest.enemyData.id);
		}
		else
		{
			requiredPoint = (int)this.RaidMissionTable.getHelpAp(this.CurrentRaidQuest.enemyData.id);
		}
		return nowPoint >= requiredPoint;
	}

	/// <summary>
	/// True once less than one second is left, which includes any limit already passed; a quest
	/// must be selected.
	/// </summary>
	public bool RaidQuestTimeLimit
	{
		get
		{
			return this.currentRaidQuest_.getTimeLimitTimeSpan().TotalSeconds < 1.0;
		}
	}

	public string getCurrentRaidEnemyId()
	{
		if (this.RaidSchedule == null)
		{
			return string.Empty;
		}
		// Without one's own boss, falls back to the mission under key "0" in the schedule.
		string missionId = (this.MyRaidEnemyData != null) ? this.MyRaidEnemyData.enemyData.id : this.RaidSchedule.Missions["0"];
		return this.getRaidEnemyId(this.RaidMissionTable.getRaidCode(missionId), 1f);
	}

	public bool isGetRepelReward()
	{
		return ServiceLocator<UserStatus>.InstanceOrNull.BattleParam.RaidResultInfo.HasQuotaReward;
	}

	/// <summary>
	/// True only while the script flag has not been set and the repel point is zero or below; for
	/// example, a point of 0 with the flag unset gives true.
	/// </summary>
	public bool isScriptPlayFlag()
	{
		return !this.raidScriptFlag_ && this.repelPoint_ <= 0;
	}
}
