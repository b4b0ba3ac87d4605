/*
 * Decodes the response to a deck modify request. The outer object holds the common response
 * fields. ResultType exposes decks as CommonDeckType entries and units as the nested UnitsType,
 * which reads one unit's stats, skill and affection values. Each unit's bonus_param object decodes
 * as BonusParamType. Every field is read on access with its own fallback: level, hp, atk and aspd
 * fall back to 1, while every bonus stat falls back to 0.
 */
namespace WebApi.Decoder.Deck
{
	using System.Collections.Generic;

	public sealed class Modify : JsonSchemaBakedClassGenerator.BakedBaseOuter<Modify>
	{
		public Modify(object json) : base(json)
		{
		}
		public Modify.ResultType Result
		{
			get
			{
				object __obj = AsMapAny["result"];
				return __obj != null ? new Modify.ResultType(__obj) : null;
			}
		}
		public double ResultCode
		{
			get
			{
				return this.asMapNumber("result_code",0);
			}
		}
		public double ErrorCode
		{
			get
			{
				return this.asMapNumber("error_code",0);
			}
		}
		public bool hasErrorCode()
		{
			return hasProperty("error_code");
		}
		public double ServerTime
		{
			get
			{
				return this.asMapNumber("server_time",0);
			}
		}
		public string SessionId
		{
			get
			{
				return this.asMapString("session_id",string.Empty);
			}
		}
		public bool hasSessionId()
		{
			return hasProperty("session_id");
		}
		public double ExpireAt
		{
			get
			{
				return this.asMapNumber("expire_at",0);
			}
		}
		public bool hasExpireAt()
		{
			return hasProperty("expire_at");
		}
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object json) : base(json)
			{
			}
			public Dictionary<string, CommonDeckType> Decks
			{
				get
				{
					// A fresh dictionary is built on each read, and null entries stay null rather
					// than becoming a CommonDeckType.
					Dictionary<string, CommonDeckType> __data = new Dictionary<string, CommonDeckType>();
					foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("decks"))
					{
						__data.Add(__iter.Key , __iter.Value != null ? new CommonDeckType(__iter.Value) : null );
					}
					return __data;
				}
			}
			public bool hasDecks()
			{
				return hasProperty("decks");
			}
			/// <summary>
			/// Unlike decks, units has no has-method. Its entries decode as the nested UnitsType,
			/// not the CommonUnitType used by the unit add response.
			/// </summary>
			public Dictionary<string, Modify.ResultType.UnitsType> Units
			{
				get
				{
					Dictionary<string, Modify.ResultType.UnitsType> __data = new Dictionary<string, Modify.ResultType.UnitsType>();
					foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("units"))
					{
						__data.Add(__iter.Key , __iter.Value != null ? new Modify.ResultType.UnitsType(__iter.Value) : null );
					}
					return __data;
				}
			}
			/// <summary>
			/// Decodes one unit entry. Each stat that has a has-method lets callers tell a sent
			/// value from the fallback. locked and is_new have no has-method and are numbers, not
			/// booleans.
			/// </summary>
			public sealed class UnitsType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public UnitsType(object json) : base(json)
				{
				}
				public double UnitId
				{
					get
					{
						// unit_id is a number, while master_unit_id is a string with an
						// empty-string fallback.
						return this.asMapNumber("unit_id",0);
					}
				}
				public string MasterUnitId
				{
					get
					{
						return this.asMapString("master_unit_id",string.Empty);
					}
				}
				public double Level
				{
					get
					{
						// Level, max_level, hp, atk, aspd, skill_level and love_rank all fall back
						// to 1 rather than 0. A unit sent without them therefore reads as level 1
						// with 1 hp, not 0.
						return this.asMapNumber("level",1);
					}
				}
				public bool hasLevel()
				{
					return hasProperty("level");
				}
				public double Exp
				{
					get
					{
						return this.asMapNumber("exp",0);
					}
				}
				public bool hasExp()
				{
					return hasProperty("exp");
				}
				public double MaxLevel
				{
					get
					{
						return this.asMapNumber("max_level",1);
					}
				}
				public bool hasMaxLevel()
				{
					return hasProperty("max_level");
				}
				public double Hp
				{
					get
					{
						// BonusParamType.Hp falls back to 0 instead. If a caller adds the two and
						// neither key was sent, the sum is 1 + 0 = 1.
						return this.asMapNumber("hp",1);
					}
				}
				public bool hasHp()
				{
					return hasProperty("hp");
				}
				public double Atk
				{
					get
					{
						return this.asMapNumber("atk",1);
					}
				}
				public bool hasAtk()
				{
					return hasProperty("atk");
				}
				public double Aspd
				{
					get
					{
						return this.asMapNumber("aspd",1);
					}
				}
				public bool hasAspd()
				{
					return hasProperty("aspd");
				}
				public double Flee
				{
					get
					{
						// flee and the three defence values fall back to 0, unlike hp, atk and
						// aspd above.
						return this.asMapNumber("flee",0);
					}
				}
				public bool hasFlee()
				{
					return hasProperty("flee");
				}
				public double NormalDef
				{
					get
					{
						return this.asMapNumber("normal_def",0);
					}
				}
				public bool hasNormalDef()
				{
					return hasProperty("normal_def");
				}
				public double SkillDef
				{
					get
					{
						return this.asMapNumber("skill_def",0);
					}
				}
				public bool hasSkillDef()
				{
					return hasProperty("skill_def");
				}
				public double TankDef
				{
					get
					{
						return this.asMapNumber("tank_def",0);
					}
				}
				public bool hasTankDef()
				{
					return hasProperty("tank_def");
				}
				public Modify.ResultType.UnitsType.BonusParamType BonusParam
				{
					get
					{
						// A null bonus_param gives a null BonusParam, so reading a bonus needs a
						// null check or a call to hasBonusParam first.
						object __obj = AsMapAny["bonus_param"];
						return __obj != null ? new Modify.ResultType.UnitsType.BonusParamType(__obj) : null;
					}
				}
				public bool hasBonusParam()
				{
					return hasProperty("bonus_param");
				}
				public string SkillId
				{
					get
					{
						// The fallback is the text none, not an empty string, so a test against
						// string.Empty never matches it.
						return this.asMapString("skill_id","none");
					}
				}
				public bool hasSkillId()
				{
					return hasProperty("skill_id");
				}
				public double SkillLevel
				{
					get
					{
						return this.asMapNumber("skill_level",1);
					}
				}
				public bool hasSkillLevel()
				{
					return hasProperty("skill_level");
				}
				public double SkillCost
				{
					get
					{
						return this.asMapNumber("skill_cost",0);
					}
				}
				public bool hasSkillCost()
				{
					return hasProperty("skill_cost");
				}
				public double LoveRank
				{
					get
					{
						return this.asMapNumber("love_rank",1);
					}
				}
				public bool hasLoveRank()
				{
					return hasProperty("love_rank");
				}
				public double AffectionPoint
				{
					get
					{
						return this.asMapNumber("affection_point",0);
					}
				}
				public bool hasAffectionPoint()
				{
					return hasProperty("affection_point");
				}
				public double AffectionTime
				{
					get
					{
						return this.asMapNumber("affection_time",0);
					}
				}
				public bool hasAffectionTime()
				{
					return hasProperty("affection_time");
				}
				public double Locked
				{
					get
					{
						// locked and is_new are read as numbers with fallback 0 and no has-method,
						// so a flag test compares with 0, as in Locked != 0.
						return this.asMapNumber("locked",0);
					}
				}
				public double IsNew
				{
					get
					{
						return this.asMapNumber("is_new",0);
					}
				}
				public bool Immortal
				{
					get
					{
						// immortal, by contrast, is a real boolean with false as its fallback, and
						// it has a has-method.
						return this.asMapBoolean("immortal",false);
					}
				}
				public bool hasImmortal()
				{
					return hasProperty("immortal");
				}
				/// <summary>
				/// Decodes a unit's bonus_param object. It covers the stat keys hp through tank_def
				/// and skill_cost from UnitsType, plus skill_cooltime, which UnitsType lacks. Each
				/// key falls back to 0 and has its own has-method.
				/// </summary>
				public sealed class BonusParamType : JsonSchemaBakedClassGenerator.BakedBase
				{
					public BonusParamType(object json) : base(json)
					{
					}
					public double Hp
					{
						get
						{
							return this.asMapNumber("hp",0);
						}
					}
					public bool hasHp()
					{
						return hasProperty("hp");
					}
					public double Atk
					{
						get
						{
							return this.asMapNumber("atk",0);
						}
					}
					public bool hasAtk()
					{
						return hasProperty("atk");
					}
					public double Aspd
					{
						get
						{
							return this.asMapNumber("aspd",0);
						}
					}
					public bool hasAspd()
					{
						return hasProperty("aspd");
					}
					public double Flee
					{
						get
						{
							return this.asMapNumber("flee",0);
						}
					}
					public bool hasFlee()
					{
						return hasProperty("flee");
					}
					public double NormalDef
					{
						get
						{
							return this.asMapNumber("normal_def",0);
						}
					}
					public bool hasNormalDef()
					{
						return hasProperty("normal_def");
					}
					public double SkillDef
					{
						get
						{
							return this.asMapNumber("skill_def",0);
						}
					}
					public bool hasSkillDef()
					{
						return hasProperty("skill_def");
					}
					public double TankDef
					{
						get
						{
							return this.asMapNumber("tank_def",0);
						}
					}
					public bool hasTankDef()
					{
						return hasProperty("tank_def");
					}
					public double SkillCost
					{
						get
						{
							return this.asMapNumber("skill_cost",0);
						}
					}
					public bool hasSkillCost()
					{
						return hasProperty("skill_cost");
					}
					public double SkillCooltime
					{
						get
						{
							// skill_cooltime appears only in the bonus object; the unit entry
							// itself has no cooltime field.
							return this.asMapNumber("skill_cooltime",0);
						}
					}
					public bool hasSkillCooltime()
					{
						return hasProperty("skill_cooltime");
					}
				}
			}
		}
	}
}
