/*
 * Wraps one decoded JSON object that holds a venture result and exposes its fields as typed,
 * read-only properties. Each getter reads its key from the object given to the constructor through
 * the base-class accessors, and scalar reads pass an explicit fallback. Map fields are rebuilt as
 * a fresh Dictionary on every read, with each entry wrapped in its own decoder type. The nested
 * StageRewardType and AchievedRewardType decode the entries of stage_reward and achieved_reward.
 */
namespace WebApi.Decoder
{
	using System.Collections.Generic;

	public sealed class CommonVentureResultType : JsonSchemaBakedClassGenerator.BakedBase
	{
		/// <summary>
		/// Hands the raw object to the base class and reads no field here; each property reads its
		/// key only when it is accessed.
		/// </summary>
		public CommonVentureResultType(object json) : base(json)
		{
		}
		public string MissionId
		{
			get
			{
				// The fallback is string.Empty rather than null, so a caller tests for an empty id
				// instead of a null one.
				return this.asMapString("mission_id",string.Empty);
			}
		}
		public Dictionary<string, CommonRewardType> BonusReward
		{
			get
			{
				// Every read builds a new dictionary with new wrapper objects, so two reads give
				// two separate dictionaries. Keep one in a local when you iterate more than once.
				Dictionary<string, CommonRewardType> __data = new Dictionary<string, CommonRewardType>();
				foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("bonus_reward"))
				{
					// A null entry value stays a null entry and is not wrapped, so consumers of
					// this map and of the maps below must null-check each value.
					__data.Add(__iter.Key , __iter.Value != null ? new CommonRewardType(__iter.Value) : null );
				}
				return __data;
			}
		}
		/// <summary>
		/// Tells whether bonus_reward was sent at all, which the dictionary returned by the getter
		/// does not report.
		/// </summary>
		public bool hasBonusReward()
		{
			return hasProperty("bonus_reward");
		}
		/// <summary>
		/// Unlike most map fields here, stage_reward has no has-method; its entries decode as the
		/// nested StageRewardType.
		/// </summary>
		public Dictionary<string, CommonVentureResultType.StageRewardType> StageReward
		{
			get
			{
				Dictionary<string, CommonVentureResultType.StageRewardType> __data = new Dictionary<string, CommonVentureResultType.StageRewardType>();
				foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("stage_reward"))
				{
					__data.Add(__iter.Key , __iter.Value != null ? new CommonVentureResultType.StageRewardType(__iter.Value) : null );
				}
				return __data;
			}
		}
		/// <summary>
		/// bonus_conversions, quest_conversions and multi_conversions share the
		/// CommonConversionType entry type and the same copy-per-read loop; only the key differs.
		/// </summary>
		public Dictionary<string, CommonConversionType> BonusConversions
		{
			get
			{
				Dictionary<string, CommonConversionType> __data = new Dictionary<string, CommonConversionType>();
				foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("bonus_conversions"))
				{
					__data.Add(__iter.Key , __iter.Value != null ? new CommonConversionType(__iter.Value) : null );
				}
				return __data;
			}
		}
		public bool hasBonusConversions()
		{
			return hasProperty("bonus_conversions");
		}
		public Dictionary<string, CommonConversionType> QuestConversions
		{
			get
			{
				Dictionary<string, CommonConversionType> __data = new Dictionary<string, CommonConversionType>();
				foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("quest_conversions"))
				{
					__data.Add(__iter.Key , __iter.Value != null ? new CommonConversionType(__iter.Value) : null );
				}
				return __data;
			}
		}
		public bool hasQuestConversions()
		{
			return hasProperty("quest_conversions");
		}
		public Dictionary<string, CommonConversionType> MultiConversions
		{
			get
			{
				Dictionary<string, CommonConversionType> __data = new Dictionary<string, CommonConversionType>();
				foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("multi_conversions"))
				{
					__data.Add(__iter.Key , __iter.Value != null ? new CommonConversionType(__iter.Value) : null );
				}
				return __data;
			}
		}
		public bool hasMultiConversions()
		{
			return hasProperty("multi_conversions");
		}
		public Dictionary<string, string> FirstItemIds
		{
			get
			{
				// The values are plain strings, so the base accessor's map is returned without the
				// per-entry wrapping loop the other map properties use.
				return this.asMapMapString("first_item_ids");
			}
		}
		public bool hasFirstItemIds()
		{
			return hasProperty("first_item_ids");
		}
		public Dictionary<string, CommonVentureQuestStatusType> UpdateQuestList
		{
			get
			{
				Dictionary<string, CommonVentureQuestStatusType> __data = new Dictionary<string, CommonVentureQuestStatusType>();
				foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("update_quest_list"))
				{
					__data.Add(__iter.Key , __iter.Value != null ? new CommonVentureQuestStatusType(__iter.Value) : null );
				}
				return __data;
			}
		}
		public bool hasUpdateQuestList()
		{
			return hasProperty("update_quest_list");
		}
		public double Gold
		{
			get
			{
				// With 0 as the fallback and no has-method, a gold of 0 cannot be told apart from
				// an absent one through this property; the same holds for exp and unit_exp.
				return this.asMapNumber("gold",0);
			}
		}
		public double Exp
		{
			get
			{
				return this.asMapNumber("exp",0);
			}
		}
		public double UnitExp
		{
			get
			{
				return this.asMapNumber("unit_exp",0);
			}
		}
		public CommonResourceType Resources
		{
			get
			{
				// A null under resources gives a null property rather than an empty wrapper, so
				// check for null or call hasResources before reading through it.
				object __obj = AsMapAny["resources"];
				return __obj != null ? new CommonResourceType(__obj) : null;
			}
		}
		public bool hasResources()
		{
			return hasProperty("resources");
		}
		public CommonMaxResourceType MaxResources
		{
			get
			{
				object __obj = AsMapAny["max_resources"];
				return __obj != null ? new CommonMaxResourceType(__obj) : null;
			}
		}
		public bool hasMaxResources()
		{
			return hasProperty("max_resources");
		}
		public Dictionary<string, CommonUnitType> Units
		{
			get
			{
				Dictionary<string, CommonUnitType> __data = new Dictionary<string, CommonUnitType>();
				foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("units"))
				{
					__data.Add(__iter.Key , __iter.Value != null ? new CommonUnitType(__iter.Value) : null );
				}
				return __data;
			}
		}
		public bool hasUnits()
		{
			return hasProperty("units");
		}
		public Dictionary<string, double> Items
		{
			get
			{
				// Item counts come straight from the base as a string-to-double map, with no
				// wrapper type per entry.
				return this.asMapMapNumber("items");
			}
		}
		public bool hasItems()
		{
			return hasProperty("items");
		}
		public Dictionary<string, CommonTankType> Tanks
		{
			get
			{
				Dictionary<string, CommonTankType> __data = new Dictionary<string, CommonTankType>();
				foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("tanks"))
				{
					__data.Add(__iter.Key , __iter.Value != null ? new CommonTankType(__iter.Value) : null );
				}
				return __data;
			}
		}
		public bool hasTanks()
		{
			return hasProperty("tanks");
		}
		public CommonProfileType Profile
		{
			get
			{
				// Profile has no has-method, so the null check on the result is the only guard
				// shown here for a null profile.
				object __obj = AsMapAny["profile"];
				return __obj != null ? new CommonProfileType(__obj) : null;
			}
		}
		public double Fp
		{
			get
			{
				return this.asMapNumber("fp",0);
			}
		}
		public double BonusFp
		{
			get
			{
				return this.asMapNumber("bonus_fp",0);
			}
		}
		public bool BonusSpFinish
		{
			get
			{
				// The three bonus flags pair with the *_pt numbers below, for example
				// bonus_sp_finish with bonus_sp_finish_pt. Each flag falls back to false and each
				// point value to 0.
				return this.asMapBoolean("bonus_sp_finish",false);
			}
		}
		public bool BonusAllSurvive
		{
			get
			{
				return this.asMapBoolean("bonus_all_survive",false);
			}
		}
		public bool BonusClearTime
		{
			get
			{
				return this.asMapBoolean("bonus_clear_time",false);
			}
		}
		public double BonusSpFinishPt
		{
			get
			{
				return this.asMapNumber("bonus_sp_finish_pt",0);
			}
		}
		public double BonusAllSurvivePt
		{
			get
			{
				return this.asMapNumber("bonus_all_survive_pt",0);
			}
		}
		public double BonusClearTimePt
		{
			get
			{
				return this.asMapNumber("bonus_clear_time_pt",0);
			}
		}
		public bool DailyAchievedFlag
		{
			get
			{
				return this.asMapBoolean("daily_achieved_flag",false);
			}
		}
		public bool WeeklyStampFlag
		{
			get
			{
				return this.asMapBoolean("weekly_stamp_flag",false);
			}
		}
		public bool WeeklyPointFlag
		{
			get
			{
				return this.asMapBoolean("weekly_point_flag",false);
			}
		}
		public double GetPoint
		{
			get
			{
				// Like the other numbers here, this is read as a double with fallback 0, so a
				// whole count needs an explicit cast: (int)3.0 gives 3.
				return this.asMapNumber("get_point",0);
			}
		}
		public bool ClearRequestFlag
		{
			get
			{
				return this.asMapBoolean("clear_request_flag",false);
			}
		}
		/// <summary>
		/// Like StageReward, this map has no has-method; its entries decode as the nested
		/// AchievedRewardType.
		/// </summary>
		public Dictionary<string, CommonVentureResultType.AchievedRewardType> AchievedReward
		{
			get
			{
				Dictionary<string, CommonVentureResultType.AchievedRewardType> __data = new Dictionary<string, CommonVentureResultType.AchievedRewardType>();
				foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("achieved_reward"))
				{
					__data.Add(__iter.Key , __iter.Value != null ? new CommonVentureResultType.AchievedRewardType(__iter.Value) : null );
				}
				return __data;
			}
		}
		/// <summary>
		/// Decodes one stage_reward entry. Its keys and fallbacks match AchievedRewardType exactly:
		/// open_slot false, id empty, num 0.
		/// </summary>
		public sealed class StageRewardType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public StageRewardType(object json) : base(json)
			{
			}
			public bool OpenSlot
			{
				get
				{
					return this.asMapBoolean("open_slot",false);
				}
			}
			public string Id
			{
				get
				{
					return this.asMapString("id",string.Empty);
				}
			}
			public double Num
			{
				get
				{
					return this.asMapNumber("num",0);
				}
			}
		}
		/// <summary>
		/// Decodes one achieved_reward entry. It has the same three keys and fallbacks as
		/// StageRewardType but is kept as a separate type.
		/// </summary>
		public sealed class AchievedRewardType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public AchievedRewardType(object json) : base(json)
			{
			}
			public bool OpenSlot
			{
				get
				{
					return this.asMapBoolean("open_slot",false);
				}
			}
			public string Id
			{
				get
				{
					return this.asMapString("id",string.Empty);
				}
			}
			public double Num
			{
				get
				{
					return this.asMapNumber("num",0);
				}
			}
		}
	}
}
