/*
 * Wraps the response to a continue call: the shared envelope keys plus a result object that
 * carries a success flag and an optional resources block. Every getter reads the underlying map at
 * call time. Result and Resources each build a new wrapper per read and give null for a null
 * entry.
 */
namespace WebApi.Decoder.Quest
{
	public sealed class Continue : JsonSchemaBakedClassGenerator.BakedBaseOuter<Continue>
	{
		public Continue(object json)
			: base(json)
		{
		}

		static Continue()
		{
		}

		public Continue.ResultType Result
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

			// 成否
			public bool Success
			{
				// Has no has-method and passes false as its fallback, so a missing success key and
				// an explicit false are not told apart here.
				get
				{
					return asMapBoolean("success", false);
				}
			}

			public CommonResourceType Resources
			{
				get
				{
					var v = AsMapAny["resources"];
					// The entry goes through the same null-or-wrap pattern as Result; use
					// hasResources to test whether the key was sent.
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
