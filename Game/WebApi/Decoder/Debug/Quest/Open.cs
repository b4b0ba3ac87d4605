/*
 * Decodes the response to a debug quest open request. The outer object holds the common response
 * fields: result code, optional error code, server time, optional session id and expiry.
 * ResultType exposes update_quest_list as a map of CommonQuestStatusType keyed as in the JSON.
 */
namespace WebApi.Decoder.Debug.Quest
{
	using System.Collections.Generic;

	public sealed class Open : JsonSchemaBakedClassGenerator.BakedBaseOuter<Open>
	{
		public Open(object json) : base(json)
		{
		}
		public Open.ResultType Result
		{
			get
			{
				object __obj = AsMapAny["result"];
				return __obj != null ? new Open.ResultType(__obj) : null;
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
		/// <summary>
		/// ErrorCode falls back to 0, so this check is how a caller learns that an error code was
		/// actually sent.
		/// </summary>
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
			public Dictionary<string, CommonQuestStatusType> UpdateQuestList
			{
				get
				{
					// The map is built fresh on each read. A null entry value stays null instead
					// of becoming a CommonQuestStatusType, so check each value for null.
					Dictionary<string, CommonQuestStatusType> __data = new Dictionary<string, CommonQuestStatusType>();
					foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("update_quest_list"))
					{
						__data.Add(__iter.Key , __iter.Value != null ? new CommonQuestStatusType(__iter.Value) : null );
					}
					return __data;
				}
			}
			public bool hasUpdateQuestList()
			{
				return hasProperty("update_quest_list");
			}
		}
	}
}
