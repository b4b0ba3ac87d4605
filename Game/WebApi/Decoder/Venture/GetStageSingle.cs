namespace WebApi.Decoder.Venture
{
	/// <summary>
	/// Typed view over a decoded reply to venture/get_stage_single; each getter reads the
	/// underlying map on every call and builds nothing in advance.
	/// </summary>
	public sealed class GetStageSingle
	: JsonSchemaBakedClassGenerator.BakedBaseOuter<GetStageSingle>
	{
		/// Baked constructor
		public GetStageSingle( object json )
			: base( json )
		{
		}

		public ResultType Result
		{
			get {
				// A missing or null "result" entry yields null, so callers must check before
				// reading its fields.
				var   tmp = AsMapAny[ "result" ];
				return tmp != null ? new ResultType( tmp ) : null;
			}
		}

		public double ResultCode
		{
			// Absent fields read as 0, so 0 cannot be told apart from a missing field here; use
			// the has* checks where that matters.
			get { return asMapNumber( "result_code", 0 ); }
		}

		public double ErrorCode
		{
			get { return asMapNumber( "error_code", 0 ); }
		}

		/// If error_code is null then the response has no error.
		public bool hasErrorCode()
		{
			// Presence test only; ErrorCode alone returns 0 both when the key is absent and when
			// the server sends 0.
			return hasProperty( "error_code" );
		}

		public double ServerTime
		{
			get { return asMapNumber( "server_time", 0 ); }
		}

		public string SessionId
		{
			get { return asMapString( "session_id", string.Empty ); }
		}

		/// If session_id is null then the response has no session_id.
		public bool hasSessionId()
		{
			return hasProperty( "session_id" );
		}

		public double ExpireAt
		{
			get { return asMapNumber( "expire_at", 0 ); }
		}

		/// If expire_at is null then the response has no expire_at.
		public bool hasExpireAt()
		{
			return hasProperty( "expire_at" );
		}

		/// generated class members
		public sealed class ResultType
		: JsonSchemaBakedClassGenerator.BakedBase
		{
			/// ResultType Baked constructor
			public ResultType( object json )
				: base( json )
			{
			}

			public string MissionId
			{
				get { return asMapString( "mission_id", string.Empty ); }
			}

			public string GameId
			{
				get { return asMapString( "game_id", string.Empty ); }
			}

			public System.Collections.Generic.Dictionary< string, double > Drops
			{
				// Item id to count map as delivered; the keys are not interpreted on the client.
				get { return asMapMapNumber( "drops" ); }
			}
		}
	} // class GetStageSingle
}
