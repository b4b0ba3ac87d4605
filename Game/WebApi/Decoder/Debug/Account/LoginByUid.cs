/*
 * Decodes the response to a debug login by uid. Unlike LoginByName, it has no error code and no
 * has-methods. Its user id sits two levels down, at result.cards.user_id, and is reached through
 * ResultType and then CardsType.
 */
namespace WebApi.Decoder.Debug.Account
{
	public sealed class LoginByUid : JsonSchemaBakedClassGenerator.BakedBaseOuter<LoginByUid>
	{
		public LoginByUid(object json) : base(json)
		{
		}
		public LoginByUid.ResultType Result
		{
			get
			{
				object __obj = AsMapAny["result"];
				return __obj != null ? new LoginByUid.ResultType(__obj) : null;
			}
		}
		public double ResultCode
		{
			get
			{
				return this.asMapNumber("result_code",0);
			}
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
		public double ExpireAt
		{
			get
			{
				return this.asMapNumber("expire_at",0);
			}
		}
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object json) : base(json)
			{
			}
			public LoginByUid.ResultType.CardsType Cards
			{
				get
				{
					object __obj = AsMapAny["cards"];
					// Either level can be null: Result returns null for a null result, and Cards
					// returns null for a null cards. Reaching UserId therefore needs two null
					// checks.
					return __obj != null ? new LoginByUid.ResultType.CardsType(__obj) : null;
				}
			}
			public sealed class CardsType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public CardsType(object json) : base(json)
				{
				}
				public double UserId
				{
					get
					{
						return this.asMapNumber("user_id",0);
					}
				}
			}
		}
	}
}
