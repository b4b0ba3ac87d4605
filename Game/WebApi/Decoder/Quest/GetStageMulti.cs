/*
 * Wraps the response that fetches a multi-player stage: the shared envelope keys plus a result
 * holding the mission, deck, game and phase ids, the entry slot, the drops generated before the
 * stage and the participating users. All values are read from the underlying map on each access.
 * The nested result wrapper and its users dictionary are rebuilt on every read, so callers that
 * read them repeatedly should keep a local copy.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Quest
{
	public sealed class GetStageMulti : JsonSchemaBakedClassGenerator.BakedBaseOuter<GetStageMulti>
	{
		public GetStageMulti(object json)
			: base(json)
		{
		}

		static GetStageMulti()
		{
		}

		public GetStageMulti.ResultType Result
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

			// ステージID
			public string PhaseId
			{
				get
				{
					return asMapString("phase_id", string.Empty);
				}
			}

			// 出撃フォロワー枠
			public double EntryIndex
			{
				get
				{
					return asMapNumber("entry_index", 0);
				}
			}

			// ステージ開始前から生成していたドロップ品。キーはtype
			public Dictionary<string, double> Drops
			{
				get
				{
					// Returned straight from asMapMapNumber with no wrapping, unlike Users. There
					// is no has-method for drops.
					return asMapMapNumber("drops");
				}
			}

			public Dictionary<string, CommonGuestInfoType> Users
			{
				get
				{
					// Builds a new dictionary on each read, copying every key and wrapping each
					// value in CommonGuestInfoType. A null value stays as a null entry instead of
					// being dropped, so callers must check each value. Adding or removing keys in
					// the returned dictionary does not touch the source map.
					var vs = new Dictionary<string, CommonGuestInfoType>();
					foreach (var p in asMapMapAny("users"))
					{
						vs.Add(p.Key, p.Value == null ? null : new CommonGuestInfoType(p.Value));
					}
					return vs;
				}
			}
		}
	}
}
