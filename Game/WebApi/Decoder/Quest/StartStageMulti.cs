/*
 * Wraps the response that starts a multi-player stage: the shared envelope keys plus a result with
 * mission, deck and game ids, an optional map of updated quest statuses and an optional resources
 * block. Every getter reads the underlying map at call time. Object and map values are rebuilt on
 * each read, so the returned wrappers and dictionaries are new each time.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Quest
{
	public sealed class StartStageMulti : JsonSchemaBakedClassGenerator.BakedBaseOuter<StartStageMulti>
	{
		public StartStageMulti(object json)
			: base(json)
		{
		}

		static StartStageMulti()
		{
		}

		public StartStageMulti.ResultType Result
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

			public Dictionary<string, CommonQuestStatusType> UpdateQuestList
			{
				get
				{
					// Builds a new dictionary per read, wrapping each value in
					// CommonQuestStatusType and keeping null values as null entries. Call
					// hasUpdateQuestList first when a missing key must be told apart from an empty
					// map.
					var vs = new Dictionary<string, CommonQuestStatusType>();
					foreach (var p in asMapMapAny("update_quest_list"))
					{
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
					// The entry goes through the null-or-wrap pattern; hasResources reports
					// whether the key was present.
					return v == null ? null : new CommonResourceType(v);
				}
			}

			public bool hasResources()
			{
				return hasProperty("resources");
			}
		}
	}
}
