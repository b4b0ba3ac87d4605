/*
 * Wraps the response that fetches a multi-player raid battle: the shared envelope keys plus a
 * result with deck and game ids, the enemy boss info, the entry slot and the participating users.
 * All values are read from the underlying map on every access. The enemy wrapper and the users
 * dictionary are rebuilt per read.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Raid.Battle
{
	public sealed class GetMulti : JsonSchemaBakedClassGenerator.BakedBaseOuter<GetMulti>
	{
		public GetMulti(object json)
			: base(json)
		{
		}

		static GetMulti()
		{
		}

		public GetMulti.ResultType Result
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

			// 挑むレイドボスの情報
			public CommonRaidbossInfoType Enemy
			{
				get
				{
					var v = AsMapAny["enemy"];
					// Has no has-method. A null enemy entry gives null, so callers must null-check
					// before use.
					return v == null ? null : new CommonRaidbossInfoType(v);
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

			public Dictionary<string, CommonGuestInfoType> Users
			{
				get
				{
					var vs = new Dictionary<string, CommonGuestInfoType>();
					// Builds a new dictionary each read, wrapping each value in
					// CommonGuestInfoType and keeping null values as null entries. Keys are copied
					// as they are from the source map.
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
