namespace WebApi.Decoder.Venture
{
	/// <summary>
	/// Typed view over the reply to venture/top, the overview screen data for the solo adventure
	/// mode.
	/// </summary>
	public sealed class Top
	: JsonSchemaBakedClassGenerator.BakedBaseOuter<Top>
	{
		/// Baked constructor
		public Top( object json )
			: base( json )
		{
		}

		public ResultType Result
		{
			get {
				// Null when the reply carries no "result", for example on an error reply.
				var   tmp = AsMapAny[ "result" ];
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

			public bool IsOpen
			{
				// Unlike the numeric fields, a missing is_open defaults to true, so absence means
				// open.
				get { return asMapBoolean( "is_open", true ); }
			}

			/// If is_open is null then the response has no is_open.
			public bool hasIsOpen()
			{
				return hasProperty( "is_open" );
			}

			public double AchievedRatio
			{
				// Passed through unscaled; whatever range the server uses is kept as is, and a
				// missing value reads as 0.
				get { return asMapNumber( "achieved_ratio", 0 ); }
			}

			/// If achieved_ratio is null then the response has no achieved_ratio.
			public bool hasAchievedRatio()
			{
				return hasProperty( "achieved_ratio" );
			}

			public System.Collections.Generic.Dictionary< string, CommonVentureQuestStatusType > Quests
			{
				get {
					// Rebuilt on each read; every access allocates a fresh dictionary and wraps
					// each entry again.
					var ret = new System.Collections.Generic.Dictionary< string, CommonVentureQuestStatusType >();
					foreach( var item in asMapMapAny( "quests" ) ) {
						 // Dictionary.Add would throw on a duplicate key, but keys come from one
						 // decoded map, so they are already unique.
						 ret.Add( item.Key, item.Value != null ? new CommonVentureQuestStatusType( item.Value ) : null );
					}
					return ret;
				}
			}

			/// If quests is null then the response has no quests.
			public bool hasQuests()
			{
				return hasProperty( "quests" );
			}

			public CommonVentureInfoType VentureInfo
			{
				get {
					var   tmp = AsMapAny[ "venture_info" ];
					// Null if venture_info is missing or explicitly null.
					return tmp != null ? new CommonVentureInfoType( tmp ) : null;
				}
			}

			/// If venture_info is null then the response has no venture_info.
			public bool hasVentureInfo()
			{
				return hasProperty( "venture_info" );
			}

			public System.Collections.Generic.Dictionary< string, CommonVentureAchievementRewardsType > DailyPointRewards
			{
				get {
					// Keys are passed through untouched; ordering is whatever the decoded map
					// yields, not sorted.
					var ret = new System.Collections.Generic.Dictionary< string, CommonVentureAchievementRewardsType >();
					foreach( var item in asMapMapAny( "daily_point_rewards" ) ) {
						 // A null reward entry stays in the dictionary as a null value.
						 ret.Add( item.Key, item.Value != null ? new CommonVentureAchievementRewardsType( item.Value ) : null );
					}
					return ret;
				}
			}

			/// If daily_point_rewards is null then the response has no daily_point_rewards.
			public bool hasDailyPointRewards()
			{
				return hasProperty( "daily_point_rewards" );
			}

			public System.Collections.Generic.Dictionary< string, CommonVentureAchievementRewardsType > WeeklyPointRewards
			{
				get {
					// Same shape as DailyPointRewards, read from the weekly_point_rewards key.
					var ret = new System.Collections.Generic.Dictionary< string, CommonVentureAchievementRewardsType >();
					foreach( var item in asMapMapAny( "weekly_point_rewards" ) ) {
						 ret.Add( item.Key, item.Value != null ? new CommonVentureAchievementRewardsType( item.Value ) : null );
					}
					return ret;
				}
			}

			/// If weekly_point_rewards is null then the response has no weekly_point_rewards.
			public bool hasWeeklyPointRewards()
			{
				return hasProperty( "weekly_point_rewards" );
			}

			public System.Collections.Generic.Dictionary< string, CommonVentureAchievementRewardsType > WeeklyStampRewards
			{
				get {
					// Same shape again, read from the weekly_stamp_rewards key.
					var ret = new System.Collections.Generic.Dictionary< string, CommonVentureAchievementRewardsType >();
					foreach( var item in asMapMapAny( "weekly_stamp_rewards" ) ) {
						 ret.Add( item.Key, item.Value != null ? new CommonVentureAchievementRewardsType( item.Value ) : null );
					}
					return ret;
				}
			}

			/// If weekly_stamp_rewards is null then the response has no weekly_stamp_rewards.
			public bool hasWeeklyStampRewards()
			{
				return hasProperty( "weekly_stamp_rewards" );
			}
		}
	} // class Top
}
