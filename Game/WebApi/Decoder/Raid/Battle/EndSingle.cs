/*
 * Wraps the response that ends a single-player raid battle: the shared envelope keys plus a result
 * decoded as CommonRaidResultType, shared with EndMulti so both endings go through one result
 * wrapper. Values are read on each access. Result wraps anew every time and returns null when the
 * entry is null.
 */
namespace WebApi.Decoder.Raid.Battle
{
	public sealed class EndSingle : JsonSchemaBakedClassGenerator.BakedBaseOuter<EndSingle>
	{
		public EndSingle(object json)
			: base(json)
		{
		}

		static EndSingle()
		{
		}

		public CommonRaidResultType Result
		{
			get
			{
				var v = AsMapAny["result"];
				return v == null ? null : new CommonRaidResultType(v);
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

	}
}
