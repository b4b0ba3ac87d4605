/*
 * Reads an untyped json object through typed getters for the shared envelope keys. The nested
 * ResultType exposes a boolean "success" and a "resources" object wrapped as CommonResourceType.
 * Result and Resources both return null for a null value, and the has-methods report whether a key
 * was present.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used


namespace WebApi.Decoder.Venture
{
	//-----------------------------
	// Continue
	//
	public sealed class Continue : JsonSchemaBakedClassGenerator.BakedBaseOuter<Continue>
	{
		public Continue(object json) : base(json) {}
		static Continue() {}

		public Continue.ResultType Result {
			// Null when "result" is null. Otherwise it is a fresh ResultType on each read.
			get { var __v = AsMapAny["result"]; return __v != null ? new Continue.ResultType(__v) : null; }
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


		// Child Classes...
		//---------------------------
		// ResultType
		//
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object json) : base(json) {}

			public bool Success {
				// Defaults to false, with no has-method to tell that apart from an absent key.
				get { return asMapBoolean ("success", false); }
			}

			public CommonResourceType Resources {
				// Wrapped anew each time. A null return means the value is absent or null.
				get { var __v = AsMapAny["resources"]; return __v != null ? new CommonResourceType(__v) : null; }
			}
			public bool hasResources() { return hasProperty("resources"); }
		}
	}
}
