/*
 * Gives typed, read-only access to a json object passed in untyped. The outer class exposes the
 * envelope keys (result_code, error_code, server_time, session_id, expire_at) through base-class
 * helpers. Its nested ResultType wraps the "result" object and hands out resources and
 * max_resources as CommonResourceType and CommonMaxResourceType. Nothing is cached: each getter
 * reads the wrapped json again and builds new wrapper objects every time.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used

namespace WebApi.Decoder.User
{
	//-----------------------------
	// ExtensionMaxUnit
	//
	public sealed class ExtensionMaxUnit : JsonSchemaBakedClassGenerator.BakedBaseOuter<ExtensionMaxUnit>
	{
		public ExtensionMaxUnit(object json) : base(json) {}
		static ExtensionMaxUnit() {}

		public ExtensionMaxUnit.ResultType Result {
			// A null "result" value gives null, not an empty ResultType, so callers must check for
			// null. A non-null value is wrapped in a fresh ResultType on every read, so two reads
			// never return the same instance.
			get { var __v = AsMapAny["result"]; return __v != null ? new ExtensionMaxUnit.ResultType(__v) : null; }
		}

		public double ResultCode {
			get { return asMapNumber ("result_code", 0); }
		}

		public double ErrorCode {
			get { return asMapNumber ("error_code", 0); }
		}
		/// <summary>
		/// ErrorCode reads 0 both when the key is missing and when it is present as 0. This method
		/// is the only way to tell those two cases apart.
		/// </summary>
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

			public CommonResourceType Resources {
				// The null check yields null when the value is absent or null. It does not yield
				// an empty CommonResourceType.
				get { var __v = AsMapAny["resources"]; return __v != null ? new CommonResourceType(__v) : null; }
			}
			public bool hasResources() { return hasProperty("resources"); }

			public CommonMaxResourceType MaxResources {
				get { var __v = AsMapAny["max_resources"]; return __v != null ? new CommonMaxResourceType(__v) : null; }
			}
			public bool hasMaxResources() { return hasProperty("max_resources"); }
		}
	}
}
