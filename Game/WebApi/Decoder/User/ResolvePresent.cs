/*
 * Decodes an untyped json object whose nested ResultType carries several maps and one wrapped
 * object. succeed_ids, failed_ids and items are number maps returned straight from asMapMapNumber.
 * units, tanks and conversions are maps rebuilt on each read with CommonUnitType, CommonTankType
 * and CommonConversionType wrappers. resources is a single CommonResourceType. Every member has a
 * has-method, so callers can tell a missing key from an empty or null one.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used

using System.Collections.Generic;

namespace WebApi.Decoder.User
{
	//-----------------------------
	// ResolvePresent
	//
	public sealed class ResolvePresent : JsonSchemaBakedClassGenerator.BakedBaseOuter<ResolvePresent>
	{
		public ResolvePresent(object json) : base(json) {}
		static ResolvePresent() {}

		public ResolvePresent.ResultType Result {
			// Null when the "result" value is null, so every map below is out of reach until that
			// check passes.
			get { var __v = AsMapAny["result"]; return __v != null ? new ResolvePresent.ResultType(__v) : null; }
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

			public System.Collections.Generic.Dictionary<string, double> SucceedIds {
				// Read independently of FailedIds under a separate key. Nothing here relates the
				// keys of one map to the other, or rules out an id appearing in both.
				get { return asMapMapNumber ("succeed_ids"); }
			}
			public bool hasSucceedIds() { return hasProperty("succeed_ids"); }

			public System.Collections.Generic.Dictionary<string, double> FailedIds {
				// Returned as asMapMapNumber gives it. Unlike Units, no new dictionary is built in
				// this getter.
				get { return asMapMapNumber ("failed_ids"); }
			}
			public bool hasFailedIds() { return hasProperty("failed_ids"); }

			public System.Collections.Generic.Dictionary<string, double> Items {
				// Uses the same number-map helper as the two id maps, read from its own "items"
				// key.
				get { return asMapMapNumber ("items"); }
			}
			public bool hasItems() { return hasProperty("items"); }

			public System.Collections.Generic.Dictionary<string, CommonUnitType> Units {
				get {
					// Rebuilds the dictionary and rewraps each unit on every read. Null entry
					// values are kept as null, not skipped.
					var __d = new System.Collections.Generic.Dictionary<string, CommonUnitType>();
					foreach (var __p in asMapMapAny ("units")) __d.Add (__p.Key, __p.Value != null ? new CommonUnitType(__p.Value) : null);
					return __d;
				}
			}
			public bool hasUnits() { return hasProperty("units"); }

			public System.Collections.Generic.Dictionary<string, CommonTankType> Tanks {
				get {
					var __d = new System.Collections.Generic.Dictionary<string, CommonTankType>();
					foreach (var __p in asMapMapAny ("tanks")) __d.Add (__p.Key, __p.Value != null ? new CommonTankType(__p.Value) : null);
					return __d;
				}
			}
			public bool hasTanks() { return hasProperty("tanks"); }

			public System.Collections.Generic.Dictionary<string, CommonConversionType> Conversions {
				get {
					// This follows the same rebuild-on-read pattern as Units and Tanks, with null
					// entries kept. Dictionary.Add throws if the same key is yielded twice.
					var __d = new System.Collections.Generic.Dictionary<string, CommonConversionType>();
					foreach (var __p in asMapMapAny ("conversions")) __d.Add (__p.Key, __p.Value != null ? new CommonConversionType(__p.Value) : null);
					return __d;
				}
			}
			public bool hasConversions() { return hasProperty("conversions"); }

			public CommonResourceType Resources {
				// Gives null when the value is absent or null. hasResources tells those two cases
				// apart.
				get { var __v = AsMapAny["resources"]; return __v != null ? new CommonResourceType(__v) : null; }
			}
			public bool hasResources() { return hasProperty("resources"); }
		}
	}
}
