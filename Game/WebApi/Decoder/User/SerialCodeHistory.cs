/*
 * Wraps an untyped json object whose "result" key holds a map of string ids to objects. Result
 * turns each entry into a CommonSerialCodeHistoryType. The remaining getters read the shared
 * envelope keys, with 0 or an empty string returned when a key is missing.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used

using System.Collections.Generic;

namespace WebApi.Decoder.User
{
	//-----------------------------
	// SerialCodeHistory
	//
	public sealed class SerialCodeHistory : JsonSchemaBakedClassGenerator.BakedBaseOuter<SerialCodeHistory>
	{
		public SerialCodeHistory(object json) : base(json) {}
		static SerialCodeHistory() {}

		public System.Collections.Generic.Dictionary<string, CommonSerialCodeHistoryType> Result {
			get {
				// Each read allocates a new dictionary and new wrappers, so read it once when
				// iterating. A null entry value is stored as null instead of being dropped.
				var __d = new System.Collections.Generic.Dictionary<string, CommonSerialCodeHistoryType>();
				foreach (var __p in asMapMapAny ("result")) __d.Add (__p.Key, __p.Value != null ? new CommonSerialCodeHistoryType(__p.Value) : null);
				return __d;
			}
		}
		/// <summary>
		/// Result never returns null, even when the key is missing, so this is the check for
		/// whether "result" was sent.
		/// </summary>
		public bool hasResult() { return hasProperty("result"); }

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
	}
}
