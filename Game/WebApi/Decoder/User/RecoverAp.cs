/*
 * Exposes the shared envelope keys of an untyped json object through typed getters. Its nested
 * ResultType holds a single "resources" object, wrapped as CommonResourceType. Result is null when
 * "result" is null, and Resources is null when its value is null. The has-methods report whether a
 * key was sent at all.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used


namespace WebApi.Decoder.User
{
	//-----------------------------
	// RecoverAp
	//
	public sealed class RecoverAp : JsonSchemaBakedClassGenerator.BakedBaseOuter<RecoverAp>
	{
		public RecoverAp(object json) : base(json) {}
		static RecoverAp() {}

		public RecoverAp.ResultType Result {
			// Callers must null-check this before reaching Resources. A fresh ResultType is built
			// on each read.
			get { var __v = AsMapAny["result"]; return __v != null ? new RecoverAp.ResultType(__v) : null; }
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

			public CommonResourceType Resources {
				// Each read builds a new CommonResourceType, so changes made to one returned
				// wrapper are not seen through the next read.
				get { var __v = AsMapAny["resources"]; return __v != null ? new CommonResourceType(__v) : null; }
			}
			/// <summary>
			/// Use this to tell whether "resources" was sent at all. Resources alone gives null
			/// both for an absent key and for a null value.
			/// </summary>
			public bool hasResources() { return hasProperty("resources"); }
		}
	}
}
