/*
 * Wraps the supporter list response: the shared envelope keys plus a result object whose only
 * member is a map of supporter profiles. Getters read the underlying map on each access. Result
 * and Supporters are rebuilt on every read, so the instances returned differ from call to call.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Quest
{
	public sealed class SupporterList : JsonSchemaBakedClassGenerator.BakedBaseOuter<SupporterList>
	{
		public SupporterList(object json)
			: base(json)
		{
		}

		static SupporterList()
		{
		}

		public SupporterList.ResultType Result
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


			public Dictionary<string, CommonOtherProfileType> Supporters
			{
				get
				{
					// Copies every key into a new dictionary and wraps each value in
					// CommonOtherProfileType, with null values kept as null entries. Use
					// hasSupporters first to tell a missing key from an empty map.
					var vs = new Dictionary<string, CommonOtherProfileType>();
					foreach (var p in asMapMapAny("supporters"))
					{
						vs.Add(p.Key, p.Value == null ? null : new CommonOtherProfileType(p.Value));
					}
					return vs;
				}
			}

			public bool hasSupporters()
			{
				return hasProperty("supporters");
			}

		}
	}
}
