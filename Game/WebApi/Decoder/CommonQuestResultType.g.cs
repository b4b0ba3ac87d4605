namespace WebApi.Decoder {
    public sealed class CommonQuestResultType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonQuestResultType(object json) : base(json) {}

        public string MissionId { get { return asMapString("mission_id", string.Empty); }}
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonRewardType> BonusReward { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonRewardType>(); foreach (var kv in asMapMapAny("bonus_reward")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonRewardType(kv.Value) : null);} return retval; }}
        public bool hasBonusReward() { return hasProperty("bonus_reward"); }
        public System.Collections.Generic.Dictionary<string, CommonQuestResultType.StageRewardType> StageReward { get { var retval = new System.Collections.Generic.Dictionary<string, CommonQuestResultType.StageRewardType>(); foreach (var kv in asMapMapAny("stage_reward")){ retval.Add(kv.Key, kv.Value != null ? new CommonQuestResultType.StageRewardType(kv.Value) : null);} return retval; }}
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonRewardType> MultiReward { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonRewardType>(); foreach (var kv in asMapMapAny("multi_reward")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonRewardType(kv.Value) : null);} return retval; }}
        public bool hasMultiReward() { return hasProperty("multi_reward"); }
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonConversionType> BonusConversions { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonConversionType>(); foreach (var kv in asMapMapAny("bonus_conversions")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonConversionType(kv.Value) : null);} return retval; }}
        public bool hasBonusConversions() { return hasProperty("bonus_conversions"); }
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonConversionType> QuestConversions { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonConversionType>(); foreach (var kv in asMapMapAny("quest_conversions")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonConversionType(kv.Value) : null);} return retval; }}
        public bool hasQuestConversions() { return hasProperty("quest_conversions"); }
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonConversionType> MultiConversions { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonConversionType>(); foreach (var kv in asMapMapAny("multi_conversions")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonConversionType(kv.Value) : null);} return retval; }}
        public bool hasMultiConversions() { return hasProperty("multi_conversions"); }
        public System.Collections.Generic.Dictionary<string, string> FirstItemIds { get { return asMapMapString("first_item_ids"); }}
        public bool hasFirstItemIds() { return hasProperty("first_item_ids"); }
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonQuestStatusType> UpdateQuestList { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonQuestStatusType>(); foreach (var kv in asMapMapAny("update_quest_list")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonQuestStatusType(kv.Value) : null);} return retval; }}
        public bool hasUpdateQuestList() { return hasProperty("update_quest_list"); }
        public double Gold { get { return asMapNumber("gold", 0); }}
        public double Exp { get { return asMapNumber("exp", 0); }}
        public double UnitExp { get { return asMapNumber("unit_exp", 0); }}
        public global::WebApi.Decoder.CommonResourceType Resources { get { object x = AsMapAny["resources"]; return x != null ? new global::WebApi.Decoder.CommonResourceType(x) : null; }}
        public bool hasResources() { return hasProperty("resources"); }
        public global::WebApi.Decoder.CommonMaxResourceType MaxResources { get { object x = AsMapAny["max_resources"]; return x != null ? new global::WebApi.Decoder.CommonMaxResourceType(x) : null; }}
        public bool hasMaxResources() { return hasProperty("max_resources"); }
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonUnitType> Units { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonUnitType>(); foreach (var kv in asMapMapAny("units")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonUnitType(kv.Value) : null);} return retval; }}
        public bool hasUnits() { return hasProperty("units"); }
        public System.Collections.Generic.Dictionary<string, double> Items { get { return asMapMapNumber("items"); }}
        public bool hasItems() { return hasProperty("items"); }
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonTankType> Tanks { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonTankType>(); foreach (var kv in asMapMapAny("tanks")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonTankType(kv.Value) : null);} return retval; }}
        public bool hasTanks() { return hasProperty("tanks"); }
        public global::WebApi.Decoder.CommonProfileType Profile { get { object x = AsMapAny["profile"]; return x != null ? new global::WebApi.Decoder.CommonProfileType(x) : null; }}
        public double SupportGold { get { return asMapNumber("support_gold", 0); }}
        public double Fp { get { return asMapNumber("fp", 0); }}
        public double BonusFp { get { return asMapNumber("bonus_fp", 0); }}
        public bool BonusSpFinish { get { return asMapBoolean("bonus_sp_finish", false); }}
        public bool BonusAllSurvive { get { return asMapBoolean("bonus_all_survive", false); }}
        public bool BonusClearTime { get { return asMapBoolean("bonus_clear_time", false); }}
        public double BonusSpFinishPt { get { return asMapNumber("bonus_sp_finish_pt", 0); }}
        public double BonusAllSurvivePt { get { return asMapNumber("bonus_all_survive_pt", 0); }}
        public double BonusClearTimePt { get { return asMapNumber("bonus_clear_time_pt", 0); }}
        public bool NowComplete { get { return asMapBoolean("now_complete", false); }}

        public sealed class StageRewardType : JsonSchemaBakedClassGenerator.BakedBase {
            public StageRewardType(object json) : base(json) {}

            public bool OpenSlot { get { return asMapBoolean("open_slot", false); }}
            public string Id { get { return asMapString("id", string.Empty); }}
            public double Num { get { return asMapNumber("num", 0); }}
        }
    }
}
