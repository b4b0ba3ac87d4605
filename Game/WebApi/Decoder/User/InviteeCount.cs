/*
 * Wraps an untyped json object and gives typed getters for the shared envelope keys. The nested
 * ResultType exposes only the number under "result"."count". A null "result" makes Result return
 * null, and a missing count reads as 0.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used


namespace WebApi.Decoder.User
{
	//-----------------------------
	// InviteeCount
	//
	public sealed class InviteeCount : JsonSchemaBakedClassGenerator.BakedBaseOuter<InviteeCount>
	{
		public InviteeCount(object json) : base(json) {}
		static InviteeCount() {}

		public InviteeCount.ResultType Result {
			// A new ResultType is created on each read. Callers that check for null and then read
			// Count should keep the instance they checked.
			get { var __v = AsMapAny["result"]; return __v != null ? new InviteeCount.ResultType(__v) : null; }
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

			public double Count {
				// There is no has-method, so an absent count and a count of 0 look the same.
				get { return asMapNumber ("count", 0); }
			}
		}
	}
}
