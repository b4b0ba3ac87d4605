/*
 * Wraps the response to a raid help request: the shared envelope keys plus a result object that
 * carries a single numeric state. Getters read the underlying map at call time, and Result builds
 * a fresh wrapper per read, returning null for a null entry.
 */
namespace WebApi.Decoder.Raid.Battle
{
	public sealed class HelpRequest : JsonSchemaBakedClassGenerator.BakedBaseOuter<HelpRequest>
	{
		public HelpRequest(object json)
			: base(json)
		{
		}

		static HelpRequest()
		{
		}

		public HelpRequest.ResultType Result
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
					// Read as a double with 0 as the fallback and no has-method, so a missing
					// state cannot be told apart from a state of 0 through this class.
					return asMapNumber("state", 0);
				}
			}
		}
	}
}
