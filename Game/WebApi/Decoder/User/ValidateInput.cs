/*
 * Gives typed access to the shared envelope keys of an untyped json object. The nested ResultType
 * exposes a single boolean "success". Result is null when "result" is null. A missing "success"
 * reads as false, the same as an explicit false, because no has-method exists for it.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used

namespace WebApi.Decoder.User
{
	//-----------------------------
	// ValidateInput
	//
	public sealed class ValidateInput : JsonSchemaBakedClassGenerator.BakedBaseOuter<ValidateInput>
	{
		public ValidateInput(object json) : base(json) {}
		static ValidateInput() {}

		public ValidateInput.ResultType Result {
			// Builds a new ResultType on every read, so repeated checks of Success each allocate.
			get { var __v = AsMapAny["result"]; return __v != null ? new ValidateInput.ResultType(__v) : null; }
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
				// The default false means a missing key reads the same as a rejected value.
				// Callers that must tell these apart have only hasProperty on the base class.
				get { return asMapBoolean ("success", false); }
			}
		}
	}
}
