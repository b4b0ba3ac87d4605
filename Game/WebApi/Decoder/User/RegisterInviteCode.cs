/*
 * Wraps an untyped json object and exposes the shared envelope keys as typed values. The nested
 * ResultType reads a numeric "state", a "resources" object as CommonResourceType, and a "units"
 * map whose entries become CommonUnitType wrappers. Each getter reads the json again and allocates
 * new wrappers, and the numeric defaults of 0 mean the has-methods are the only check on whether a
 * key was sent.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used

using System.Collections.Generic;

namespace WebApi.Decoder.User
{
	//-----------------------------
	// RegisterInviteCode
	//
	public sealed class RegisterInviteCode : JsonSchemaBakedClassGenerator.BakedBaseOuter<RegisterInviteCode>
	{
		public RegisterInviteCode(object json) : base(json) {}
		static RegisterInviteCode() {}

		public RegisterInviteCode.ResultType Result {
			// Null when the "result" value is null. Otherwise it is a new ResultType on every
			// read.
			get { var __v = AsMapAny["result"]; return __v != null ? new RegisterInviteCode.ResultType(__v) : null; }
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

			public double State {
				// There is no hasState, so an absent state reads as 0, the same as an explicit 0.
				get { return asMapNumber ("state", 0); }
			}

			public CommonResourceType Resources {
				get { var __v = AsMapAny["resources"]; return __v != null ? new CommonResourceType(__v) : null; }
			}
			public bool hasResources() { return hasProperty("resources"); }

			public System.Collections.Generic.Dictionary<string, CommonUnitType> Units {
				get {
					// The dictionary is rebuilt on every read. Null entry values are kept as null,
					// and Dictionary.Add throws if the source yields the same key twice.
					var __d = new System.Collections.Generic.Dictionary<string, CommonUnitType>();
					foreach (var __p in asMapMapAny ("units")) __d.Add (__p.Key, __p.Value != null ? new CommonUnitType(__p.Value) : null);
					return __d;
				}
			}
			public bool hasUnits() { return hasProperty("units"); }
		}
	}
}
