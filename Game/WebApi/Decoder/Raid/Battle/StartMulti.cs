/*
 * Wraps the response that starts a multi-player raid battle: the shared envelope keys plus a
 * result with state, deck and game ids, the enemy boss info and an optional resources block. Every
 * getter reads the underlying map when it is called. Object values are wrapped anew on each read
 * and give null when the entry is null.
 */
namespace WebApi.Decoder.Raid.Battle
{
	public sealed class StartMulti : JsonSchemaBakedClassGenerator.BakedBaseOuter<StartMulti>
	{
		public StartMulti(object json)
			: base(json)
		{
		}

		static StartMulti()
		{
		}

		public StartMulti.ResultType Result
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

			// ステート
			public double State
			{
				get
				{
					// Passes 0 as its fallback with no has-method, the same as HelpRequest's
					// state.
					return asMapNumber("state", 0);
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

			// 挑むレイドボスの情報
			public CommonRaidbossInfoType Enemy
			{
				get
				{
					var v = AsMapAny["enemy"];
					return v == null ? null : new CommonRaidbossInfoType(v);
				}
			}

			public CommonResourceType Resources
			{
				get
				{
					// Same null-or-wrap pattern as Enemy, but paired with hasResources so presence
					// can be checked without reading the value.
					var v = AsMapAny["resources"];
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
