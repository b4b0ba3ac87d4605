/*
 * Wraps the response that starts a single-player stage. It carries the shared envelope keys plus a
 * result that adds to StartStageMulti's set: the AP base value, the phase id, the pre-generated
 * drops, and an optional support user id and support unit. Values are read from the underlying map
 * on every access. Object values are wrapped anew per read and give null for a null entry. The
 * quest-status map is rebuilt into a fresh dictionary each time.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Quest
{
	public sealed class StartStageSingle : JsonSchemaBakedClassGenerator.BakedBaseOuter<StartStageSingle>
	{
		public StartStageSingle(object json)
			: base(json)
		{
		}

		static StartStageSingle()
		{
		}

		public StartStageSingle.ResultType Result
		{
			get
			{
				var v = AsMapAny["result"];
				return v == null ? null : new ResultType(v);
			}
		}

		// resultCode
		public double ResultCode
		{
			get
			{
				return asMapNumber("result_code", 0);
			}
		}

		// エラーレスポンスが入る(エラー以外では出力されない)
		public double ErrorCode
		{
			get
			{
				return asMapNumber("error_code", 0);
			}
		}

		public bool hasErrorCode()
		{
			return hasProperty("error_code");
		}

		// サーバ時間
		public double ServerTime
		{
			get
			{
				return asMapNumber("server_time", 0);
			}
		}

		// セッションID
		public string SessionId
		{
			get
			{
				return asMapString("session_id", string.Empty);
			}
		}

		public bool hasSessionId()
		{
			return hasProperty("session_id");
		}

		// セッションの有効期限
		public double ExpireAt
		{
			get
			{
				return asMapNumber("expire_at", 0);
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

			// 開催中のロビーのクエストID
			public string MissionId
			{
				get
				{
					return asMapString("mission_id", string.Empty);
				}
			}

			// デッキID
			public double DeckId
			{
				get
				{
					return asMapNumber("deck_id", 0);
				}
			}

			// ゲームID
			public string GameId
			{
				get
				{
					return asMapString("game_id", string.Empty);
				}
			}

			// 消費APベース値
			public double Ap
			{
				get
				{
					// Passes 0 as its fallback and has no has-method, so a missing ap key reads
					// the same as an explicit 0.
					return asMapNumber("ap", 0);
				}
			}

			// ステージID
			public string PhaseId
			{
				get
				{
					return asMapString("phase_id", string.Empty);
				}
			}

			// ステージ開始前から生成していたドロップ品。キーはtype
			public Dictionary<string, double> Drops
			{
				get
				{
					// Comes from asMapMapNumber as a plain number map, without the per-value
					// wrapping used for update_quest_list.
					return asMapMapNumber("drops");
				}
			}

			public Dictionary<string, CommonQuestStatusType> UpdateQuestList
			{
				get
				{
					var vs = new Dictionary<string, CommonQuestStatusType>();
					foreach (var p in asMapMapAny("update_quest_list"))
					{
						// Wraps each value in CommonQuestStatusType and keeps null values as null
						// entries. Each read returns a dictionary independent of the source map's
						// key set.
						vs.Add(p.Key, p.Value == null ? null : new CommonQuestStatusType(p.Value));
					}
					return vs;
				}
			}

			public bool hasUpdateQuestList()
			{
				return hasProperty("update_quest_list");
			}

			public CommonResourceType Resources
			{
				get
				{
					var v = AsMapAny["resources"];
					return v == null ? null : new CommonResourceType(v);
				}
			}

			public bool hasResources()
			{
				return hasProperty("resources");
			}

			// サポートユーザ
			public double SupportUserId
			{
				get
				{
					// Passes 0 as its fallback, so hasSupportUserId is the way to learn whether
					// any support user was sent.
					return asMapNumber("support_user_id", 0);
				}
			}

			public bool hasSupportUserId()
			{
				return hasProperty("support_user_id");
			}

			public CommonUnitType SupportUnit
			{
				get
				{
					// The support unit is wrapped as CommonUnitType, or given as null when the
					// entry is null. It is paired with hasSupportUnit for presence checks.
					var v = AsMapAny["support_unit"];
					return v == null ? null : new CommonUnitType(v);
				}
			}

			public bool hasSupportUnit()
			{
				return hasProperty("support_unit");
			}
		}
	}
}
