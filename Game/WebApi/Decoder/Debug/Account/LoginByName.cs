/*
 * Decodes the response to a debug login by name. The outer object holds the result code, server
 * time, an optional error code, a session id and an expiry. Result wraps the nested object that
 * carries the user id, tutorial state and asset version. Every field is read lazily from the JSON,
 * and numbers come back as double.
 */
namespace WebApi.Decoder.Debug.Account
{
	public sealed class LoginByName : JsonSchemaBakedClassGenerator.BakedBaseOuter<LoginByName>
	{
		public LoginByName(object json) : base(json)
		{
		}
		public LoginByName.ResultType Result
		{
			get
			{
				object __obj = AsMapAny["result"];
				// A null result value gives a null Result, so callers check it before reading
				// UserId.
				return __obj != null ? new LoginByName.ResultType(__obj) : null;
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
			public double UserId
			{
				get
				{
					// User ids are doubles, so values above 2^53 cannot be held exactly.
					return this.asMapNumber("user_id",0);
				}
			}
			public double TutorialState
			{
				get
				{
					return this.asMapNumber("tutorial_state",0);
				}
			}
			public bool hasTutorialState()
			{
				return hasProperty("tutorial_state");
			}
			public double AssetVersion
			{
				get
				{
					return this.asMapNumber("asset_version",0);
				}
			}
		}
	}
}
