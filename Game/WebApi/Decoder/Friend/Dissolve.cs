/*
 * Decodes the response to a friend dissolve request, with the same fields and fallbacks as Cancel:
 * the common outer response fields and a result holding the target user id and state.
 */
namespace WebApi.Decoder.Friend
{
	public sealed class Dissolve : JsonSchemaBakedClassGenerator.BakedBaseOuter<Dissolve>
	{
		public Dissolve(object json) : base(json)
		{
		}
		public Dissolve.ResultType Result
		{
			get
			{
				object __obj = AsMapAny["result"];
				return __obj != null ? new Dissolve.ResultType(__obj) : null;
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
				// error_code falls back to 0, like result_code; hasErrorCode is how a caller knows
				// the server actually sent one.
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
			public double TargetUserId
			{
				get
				{
					// Ids are doubles: casting to an integer type, as in (long)12345.0, gives
					// 12345, but values past 2^53 lose exactness.
					return this.asMapNumber("target_user_id",0);
				}
			}
			public double State
			{
				get
				{
					return this.asMapNumber("state",0);
				}
			}
		}
	}
}
