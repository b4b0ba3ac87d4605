/*
 * Gives typed, read-only access to an untyped json object. The outer getters cover the shared
 * envelope keys, and the nested ResultType reads "success" as a boolean and "profile" as a
 * CommonProfileType. Every getter reads the json again and builds new wrappers, so keep results
 * that are used more than once.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used


namespace WebApi.Decoder.User
{
	//-----------------------------
	// ModifyName
	//
	public sealed class ModifyName : JsonSchemaBakedClassGenerator.BakedBaseOuter<ModifyName>
	{
		public ModifyName(object json) : base(json) {}
		static ModifyName() {}

		public ModifyName.ResultType Result {
			// Gives null rather than an empty ResultType when the "result" value is null.
			get { var __v = AsMapAny["result"]; return __v != null ? new ModifyName.ResultType(__v) : null; }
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
				// Defaults to false. With no hasSuccess, a missing key looks the same as a false
				// value.
				get { return asMapBoolean ("success", false); }
			}

			public CommonProfileType Profile {
				// Wrapped anew on every read. A null result means the profile value is absent or
				// null.
				get { var __v = AsMapAny["profile"]; return __v != null ? new CommonProfileType(__v) : null; }
			}
		}
	}
}
