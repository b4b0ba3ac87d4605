/*
 * Wraps the quest status list response. Here result is a map rather than a nested object, so it is
 * exposed directly as a dictionary of CommonQuestStatusType alongside the shared envelope keys.
 * Every getter reads the underlying map at call time. The dictionary is rebuilt on every read.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Quest
{
	public sealed class StatusList : JsonSchemaBakedClassGenerator.BakedBaseOuter<StatusList>
	{
		public StatusList(object json)
			: base(json)
		{
		}

		static StatusList()
		{
		}

		public Dictionary<string, CommonQuestStatusType> Result
		{
			get
			{
				// Builds a new dictionary per read, wrapping each value and keeping null values as
				// null entries. hasResult tells a missing result key apart from an empty map.
				var vs = new Dictionary<string, CommonQuestStatusType>();
				foreach (var p in asMapMapAny("result"))
				{
					vs.Add(p.Key, p.Value == null ? null : new CommonQuestStatusType(p.Value));
				}
				return vs;
			}
		}

		public bool hasResult()
		{
			return hasProperty("result");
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
