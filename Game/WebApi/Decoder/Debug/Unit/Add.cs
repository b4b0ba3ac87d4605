/*
 * Decodes the response to a debug unit add request. It has the common outer response fields plus a
 * result object whose units map is decoded into one CommonUnitType per key.
 */
namespace WebApi.Decoder.Debug.Unit
{
	using System.Collections.Generic;

	public sealed class Add : JsonSchemaBakedClassGenerator.BakedBaseOuter<Add>
	{
		public Add(object json) : base(json)
		{
		}
		public Add.ResultType Result
		{
			get
			{
				object __obj = AsMapAny["result"];
				return __obj != null ? new Add.ResultType(__obj) : null;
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
			// Call this before trusting ErrorCode, whose fallback of 0 looks the same as a zero
			// the server sent.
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
			public Dictionary<string, CommonUnitType> Units
			{
				get
				{
					// Each read builds a new dictionary and new wrappers, and null values are kept
					// as null entries. Iterate one stored copy and null-check each value.
					Dictionary<string, CommonUnitType> __data = new Dictionary<string, CommonUnitType>();
					foreach (KeyValuePair<string, object> __iter in this.asMapMapAny("units"))
					{
						__data.Add(__iter.Key , __iter.Value != null ? new CommonUnitType(__iter.Value) : null );
					}
					return __data;
				}
			}
			public bool hasUnits()
			{
				return hasProperty("units");
			}
		}
	}
}
