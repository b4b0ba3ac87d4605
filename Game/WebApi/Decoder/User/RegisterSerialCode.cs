/*
 * Gives typed access to an untyped json object with two levels of nested types. The outer class
 * reads the shared envelope keys, and ResultType reads a numeric "state" and a "reward" map. Each
 * reward entry becomes a RewardType that reads a string "id" and a numeric "num". Reward has no
 * has-method, so an empty dictionary is all a caller sees when the key is missing or empty.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used

using System.Collections.Generic;

namespace WebApi.Decoder.User
{
	//-----------------------------
	// RegisterSerialCode
	//
	public sealed class RegisterSerialCode : JsonSchemaBakedClassGenerator.BakedBaseOuter<RegisterSerialCode>
	{
		public RegisterSerialCode(object json) : base(json) {}
		static RegisterSerialCode() {}

		public RegisterSerialCode.ResultType Result {
			// Returns null when the "result" value is null, which hides both State and Reward.
			get { var __v = AsMapAny["result"]; return __v != null ? new RegisterSerialCode.ResultType(__v) : null; }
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
				// Defaults to 0, and there is no has-method to tell that apart from a missing key.
				get { return asMapNumber ("state", 0); }
			}

			public System.Collections.Generic.Dictionary<string, ResultType.RewardType> Reward {
				get {
					// Filled anew on each read, wrapping every non-null value in a new RewardType.
					// A null value stays as a null entry, so loops over the map must check each
					// value.
					var __d = new System.Collections.Generic.Dictionary<string, ResultType.RewardType>();
					foreach (var __p in asMapMapAny ("reward")) __d.Add (__p.Key, __p.Value != null ? new ResultType.RewardType(__p.Value) : null);
					return __d;
				}
			}


			// Child Classes...
			//---------------------------
			// RewardType
			//
			public sealed class RewardType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public RewardType(object json) : base(json) {}

				public string Id {
					// An absent "id" reads as an empty string.
					get { return asMapString ("id", string.Empty); }
				}

				public double Num {
					// An absent "num" reads as 0.
					get { return asMapNumber ("num", 0); }
				}
			}
		}
	}
}
