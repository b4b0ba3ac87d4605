/*
 * Decodes the response to a friend cancel request. It has the common outer response fields plus a
 * result object with the target user id and a numeric state, both falling back to 0. Its shape
 * matches Accept without the profile, and it matches Dissolve exactly.
 */
namespace WebApi.Decoder.Friend
{
	public sealed class Cancel : JsonSchemaBakedClassGenerator.BakedBaseOuter<Cancel>
	{
		public Cancel(object json) : base(json)
		{
		}
		public Cancel.ResultType Result
		{
			get
			{
				object __obj = AsMapAny["result"];
				// A null result value gives a null Result, so read TargetUserId and State only
				// after a null check.
				return __obj != null ? new Cancel.ResultType(__obj) : null;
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
			public double TargetUserId
			{
				get
				{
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
