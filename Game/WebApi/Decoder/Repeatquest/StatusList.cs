/*
 * Decodes a quest status response: the envelope supplies result code, error code, server time,
 * session id and expiry, and the nested ResultType reads four keyed collections and one info
 * object. Quests map to CommonRepeatQuestStatusType, while daily point, weekly point and weekly
 * stamp rewards all map to CommonRepeatQuestRewardsType through the same loop shape. Every
 * dictionary property rebuilds its Dictionary from the map on each access. Each collection and the
 * info object has its own has-check, so callers can test presence before reading.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Repeatquest {

public sealed class StatusList : JsonSchemaBakedClassGenerator.BakedBaseOuter<StatusList> {
    public StatusList(object json) : base(json) {}
    
    /// <summary>
    /// Null when the result entry is null; otherwise a new ResultType around it on each read.
    /// </summary>
    public StatusList.ResultType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new StatusList.ResultType(o) : null;
        }
    }
    public double ResultCode {
        get { return asMapNumber("result_code", 0); }
    }
    public double ErrorCode {
        get { return asMapNumber("error_code", 0); }
    }
    public bool hasErrorCode() { return hasProperty("error_code"); }
    public double ServerTime {
        get { return asMapNumber("server_time", 0); }
    }
    public string SessionId {
        get { return asMapString("session_id", string.Empty); }
    }
    public bool hasSessionId() { return hasProperty("session_id"); }
    public double ExpireAt {
        get { return asMapNumber("expire_at", 0); }
    }
    public bool hasExpireAt() { return hasProperty("expire_at"); }
    
    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
        public ResultType(object json) : base(json) {}
    
        /// <summary>
        /// Builds a fresh Dictionary on each call from the quests map; a null value under a key
        /// stays as a null entry instead of being skipped.
        /// </summary>
        public Dictionary<string, CommonRepeatQuestStatusType> Quests {
            get {
                var r = new Dictionary<string, CommonRepeatQuestStatusType>();
                foreach(var item in asMapMapAny("quests")) {
                    // Dictionary.Add throws ArgumentException on a repeated key, so the source
                    // map's keys must be distinct for this loop to finish.
                    r.Add(item.Key, (null != item.Value) ? new CommonRepeatQuestStatusType(item.Value) : null);
                }
                return r;
            }
        }
        /// <summary>
        /// Tests only for the key, so it tells a missing quests entry apart from one that yields an
        /// empty dictionary.
        /// </summary>
        public bool hasQuests() { return hasProperty("quests"); }
        /// <summary>
        /// Returns null when repeat_quest_info is null; hasRepeatQuestInfo separates that from a
        /// missing key.
        /// </summary>
        public CommonRepeatQuestInfoType RepeatQuestInfo {
            get {
                var o = AsMapAny["repeat_quest_info"];
                return (null != o) ? new CommonRepeatQuestInfoType(o) : null;
            }
        }
        public bool hasRepeatQuestInfo() { return hasProperty("repeat_quest_info"); }
        /// <summary>
        /// Daily, weekly point and weekly stamp rewards share one value type and the same copy
        /// loop; for instance two keys in daily_point_rewards give a two-entry dictionary, one
        /// wrapper per key.
        /// </summary>
        public Dictionary<string, CommonRepeatQuestRewardsType> DailyPointRewards {
            get {
                var r = new Dictionary<string, CommonRepeatQuestRewardsType>();
                foreach(var item in asMapMapAny("daily_point_rewards")) {
                    r.Add(item.Key, (null != item.Value) ? new CommonRepeatQuestRewardsType(item.Value) : null);
                }
                return r;
            }
        }
        public bool hasDailyPointRewards() { return hasProperty("daily_point_rewards"); }
        /// <summary>
        /// Same loop as DailyPointRewards but over weekly_point_rewards; each call allocates a new
        /// dictionary.
        /// </summary>
        public Dictionary<string, CommonRepeatQuestRewardsType> WeeklyPointRewards {
            get {
                var r = new Dictionary<string, CommonRepeatQuestRewardsType>();
                foreach(var item in asMapMapAny("weekly_point_rewards")) {
                    r.Add(item.Key, (null != item.Value) ? new CommonRepeatQuestRewardsType(item.Value) : null);
                }
                return r;
            }
        }
        public bool hasWeeklyPointRewards() { return hasProperty("weekly_point_rewards"); }
        /// <summary>
        /// Reads weekly_stamp_rewards with the same loop; keep the three reward getters in step if
        /// the value type changes.
        /// </summary>
        public Dictionary<string, CommonRepeatQuestRewardsType> WeeklyStampRewards {
            get {
                var r = new Dictionary<string, CommonRepeatQuestRewardsType>();
                foreach(var item in asMapMapAny("weekly_stamp_rewards")) {
                    r.Add(item.Key, (null != item.Value) ? new CommonRepeatQuestRewardsType(item.Value) : null);
                }
                return r;
            }
        }
        public bool hasWeeklyStampRewards() { return hasProperty("weekly_stamp_rewards"); }
    }
}
}
