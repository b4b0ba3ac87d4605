/*
 * Decodes the response to a friend accept request. It has the common outer response fields plus a
 * result holding the target user id, a numeric state and, optionally, that user's profile as a
 * CommonOtherProfileType.
 */
namespace WebApi.Decoder.Friend
{
	public sealed class Accept : JsonSchemaBakedClassGenerator.BakedBaseOuter<Accept>
	{
		public Accept(object json) : base(json)
		{
		}
		public Accept.ResultType Result
		{
			get
			{
				object __obj = AsMapAny["result"];
				return __obj != null ? new Accept.ResultType(__obj) : null;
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
					// State is a plain number with 0 as its fallback; the meaning of its values is
					// not decoded here.
					return this.asMapNumber("state",0);
				}
			}
			public CommonOtherProfileType Profile
			{
				get
				{
					object __obj = AsMapAny["profile"];
					// A null profile gives null rather than a wrapper; hasProfile checks whether
					// the key was sent at all.
					return __obj != null ? new CommonOtherProfileType(__obj) : null;
				}
			}
			public bool hasProfile()
			{
				return hasProperty("profile");
			}
		}
	}
}
