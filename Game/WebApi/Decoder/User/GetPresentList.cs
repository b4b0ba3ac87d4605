/*
 * Exposes the envelope keys of an untyped json object, and a nested ResultType for its "result"
 * object. ResultType offers a number under "num" and a "presents" map whose values become
 * CommonPresentType wrappers. Each read goes back to the json and allocates new wrappers, so the
 * getters are cheap to write but costly to call repeatedly.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used

using System.Collections.Generic;

namespace WebApi.Decoder.User
{
	//-----------------------------
	// GetPresentList
	//
	public sealed class GetPresentList : JsonSchemaBakedClassGenerator.BakedBaseOuter<GetPresentList>
	{
		public GetPresentList(object json) : base(json) {}
		static GetPresentList() {}

		public GetPresentList.ResultType Result {
			// Returns null when the "result" value is null. Otherwise it builds a new ResultType
			// around that value.
			get { var __v = AsMapAny["result"]; return __v != null ? new GetPresentList.ResultType(__v) : null; }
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

			/// <summary>
			/// Read separately from Presents. Nothing here checks that it matches the number of
			/// entries in that map, and a missing key reads as 0.
			/// </summary>
			public double Num {
				get { return asMapNumber ("num", 0); }
			}

			public System.Collections.Generic.Dictionary<string, CommonPresentType> Presents {
				get {
					// Every read rebuilds this dictionary and rewraps each present. Null values
					// stay in the map as null entries, so callers must check each value.
					var __d = new System.Collections.Generic.Dictionary<string, CommonPresentType>();
					foreach (var __p in asMapMapAny ("presents")) __d.Add (__p.Key, __p.Value != null ? new CommonPresentType(__p.Value) : null);
					return __d;
				}
			}
			public bool hasPresents() { return hasProperty("presents"); }
		}
	}
}
