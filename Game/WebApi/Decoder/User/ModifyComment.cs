/*
 * Reads an untyped json object through typed getters for the shared envelope keys. The nested
 * ResultType reads a boolean "success" and a "profile" object wrapped as CommonProfileType. Its
 * shape is identical to ModifyName, but the two are separate types, so a change to one does not
 * carry over to the other.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used


namespace WebApi.Decoder.User
{
	//-----------------------------
	// ModifyComment
	//
	public sealed class ModifyComment : JsonSchemaBakedClassGenerator.BakedBaseOuter<ModifyComment>
	{
		public ModifyComment(object json) : base(json) {}
		static ModifyComment() {}

		public ModifyComment.ResultType Result {
			// Null when the "result" value is null. Otherwise it is a fresh ResultType on each
			// read.
			get { var __v = AsMapAny["result"]; return __v != null ? new ModifyComment.ResultType(__v) : null; }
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
				// Reads false when the key is missing, so absence cannot be told apart from an
				// explicit false.
				get { return asMapBoolean ("success", false); }
			}

			public CommonProfileType Profile {
				// Returns null when the value is absent or null. There is no has-method for this
				// key.
				get { var __v = AsMapAny["profile"]; return __v != null ? new CommonProfileType(__v) : null; }
			}
		}
	}
}
