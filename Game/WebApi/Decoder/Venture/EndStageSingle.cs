/*
 * Wraps an untyped json object and exposes its "result" value as a CommonVentureResultType. The
 * shared envelope keys are read through typed getters that fall back to 0 or an empty string.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used


namespace WebApi.Decoder.Venture
{
	//-----------------------------
	// EndStageSingle
	//
	public sealed class EndStageSingle : JsonSchemaBakedClassGenerator.BakedBaseOuter<EndStageSingle>
	{
		public EndStageSingle(object json) : base(json) {}
		static EndStageSingle() {}

		public CommonVentureResultType Result {
			// There is no hasResult. A null return is the only sign that "result" is null, and
			// each non-null read builds a new wrapper.
			get { var __v = AsMapAny["result"]; return __v != null ? new CommonVentureResultType(__v) : null; }
		}

		public double ResultCode {
			get { return asMapNumber ("result_code", 0); }
		}

		public double ErrorCode {
			get { return asMapNumber ("error_code", 0); }
		}
		public bool hasErrorCode() { return hasProperty("error_code"); }

		public double ServerTime {
			get { return asMapNumber ("server_time", 0); }
		}

		public string SessionId {
			get { return asMapString ("session_id", string.Empty); }
		}
		public bool hasSessionId() { return hasProperty("session_id"); }

		public double ExpireAt {
			get { return asMapNumber ("expire_at", 0); }
		}
		public bool hasExpireAt() { return hasProperty("expire_at"); }
	}
}
