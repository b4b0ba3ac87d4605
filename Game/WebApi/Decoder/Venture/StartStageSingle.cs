namespace WebApi.Decoder.Venture
{
	/// <summary>
	/// Typed view over the reply to venture/start_stage_single, read the same lazy way as the other
	/// venture decoders.
	/// </summary>
	public sealed class StartStageSingle
	: JsonSchemaBakedClassGenerator.BakedBaseOuter<StartStageSingle>
	{
		/// Baked constructor
		public StartStageSingle( object json )
			: base( json )
		{
		}

		public ResultType Result
		{
			get {
				var   tmp = AsMapAny[ "result" ];
				// Null when "result" is absent, so a failed start can be detected before touching
				// DeckId or Ap.
				return tmp != null ? new ResultType( tmp ) : null;
			}
		}

		public double ResultCode
		{
			get { return asMapNumber( "result_code", 0 ); }
		}

		public double ErrorCode
		{
			get { return asMapNumber( "error_code", 0 ); }
		}

		/// If error_code is null then the response has no error.
		public bool hasErrorCode()
		{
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

			public double DeckId
			{
				// JSON numbers arrive as double; callers cast to int themselves, and a missing
				// deck_id reads as 0.
				get { return asMapNumber( "deck_id", 0 ); }
			}

			public string GameId
			{
				get { return asMapString( "game_id", string.Empty ); }
			}

			public double Ap
			{
				// Defaults to 0 when absent, so a 0 here does not prove the server reported zero.
				get { return asMapNumber( "ap", 0 ); }
			}

			public System.Collections.Generic.Dictionary< string, double > Drops
			{
				get { return asMapMapNumber( "drops" ); }
			}

			public System.Collections.Generic.Dictionary< string, CommonVentureQuestStatusType > UpdateQuestList
			{
				get {
					// A new dictionary is built on every access, so cache the result instead of
					// reading the property in a loop.
					var ret = new System.Collections.Generic.Dictionary< string, CommonVentureQuestStatusType >();
					foreach( var item in asMapMapAny( "update_quest_list" ) ) {
						 // Null entries are kept as null values rather than dropped, so consumers
						 // must null-check each value.
						 ret.Add( item.Key, item.Value != null ? new CommonVentureQuestStatusType( item.Value ) : null );
					}
					return ret;
				}
			}

			/// If update_quest_list is null then the response has no update_quest_list.
			public bool hasUpdateQuestList()
			{
				return hasProperty( "update_quest_list" );
			}

			/// <summary>
			/// Null when "resources" is absent; hasResources tells absence apart from an explicit
			/// null only through hasProperty.
			/// </summary>
			public CommonResourceType Resources
			{
				get {
					var   tmp = AsMapAny[ "resources" ];
					return tmp != null ? new CommonResourceType( tmp ) : null;
				}
			}

			/// If resources is null then the response has no resources.
			public bool hasResources()
			{
				return hasProperty( "resources" );
			}
		}
	} // class StartStageSingle
}
