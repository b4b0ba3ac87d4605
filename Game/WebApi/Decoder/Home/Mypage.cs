/*
 * Wraps one decoded home-screen response object and exposes its keys as typed properties that are
 * read from the underlying map on every access; nothing is cached. The outer type covers the
 * envelope keys that every response in this document shares: result code, error code, server time,
 * session id and expiry. ResultType wraps the nested result object, and PartyEventType wraps the
 * party_event object inside that. Object-valued getters build a new wrapper on each read and
 * return null when the entry is null. The paired has-methods test whether a key is present through
 * hasProperty instead of reading its value.
 */
namespace WebApi.Decoder.Home
{
	/// <summary>
	/// Passes its own type as the generic argument of BakedBaseOuter, while the nested wrappers
	/// below derive from the non-generic BakedBase.
	/// </summary>
	public sealed class Mypage : JsonSchemaBakedClassGenerator.BakedBaseOuter<Mypage>
	{
		public Mypage(object json)
			: base(json)
		{
		}

		/// <summary>
		/// An explicit static constructor, even an empty one, keeps the type from being marked
		/// beforefieldinit, so type initialization runs exactly at first use.
		/// </summary>
		static Mypage()
		{
		}

		public Mypage.ResultType Result
		{
			get
			{
				// The entry is read once into v so that the null test and the construction see the
				// same object. A null entry gives null; otherwise a new ResultType is built on
				// every read, so two reads never return the same instance.
				var v = AsMapAny["result"];
				return v == null ? null : new ResultType(v);
			}
		}

		// resultCode
		public double ResultCode
		{
			get
			{
				return asMapNumber("result_code", 0);
			}
		}

		// エラーレスポンスが入る(エラー以外では出力されない)
		public double ErrorCode
		{
			get
			{
				return asMapNumber("error_code", 0);
			}
		}

		/// <summary>
		/// ErrorCode passes 0 as its fallback, so presence is tested here with hasProperty rather
		/// than by comparing the value with 0.
		/// </summary>
		public bool hasErrorCode()
		{
			return hasProperty("error_code");
		}

		// サーバ時間
		public double ServerTime
		{
			get
			{
				return asMapNumber("server_time", 0);
			}
		}

		// セッションID
		public string SessionId
		{
			get
			{
				return asMapString("session_id", string.Empty);
			}
		}

		public bool hasSessionId()
		{
			return hasProperty("session_id");
		}

		// セッションの有効期限
		public double ExpireAt
		{
			get
			{
				return asMapNumber("expire_at", 0);
			}
		}

		public bool hasExpireAt()
		{
			return hasProperty("expire_at");
		}


		/// <summary>
		/// Holds nothing but the json handed to it by Mypage.Result, so a fresh instance from each
		/// read behaves the same as any other.
		/// </summary>
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object json) : base(json)
			{
			}

			// プレゼントBOXのカウント
			public double Presents
			{
				get
				{
					return asMapNumber("presents", 0);
				}
			}

			// クエストの有無
			public bool HasQuest
			{
				get
				{
					// Has no matching has-method and passes false as its fallback, so a missing
					// has_quest and an explicit false look alike to callers.
					return asMapBoolean("has_quest", false);
				}
			}

			// パーティイベント実施中か
			public bool HasPartyEvent
			{
				get
				{
					return asMapBoolean("has_party_event", false);
				}
			}

			public bool hasHasPartyEvent()
			{
				return hasProperty("has_party_event");
			}

			public Mypage.ResultType.PartyEventType PartyEvent
			{
				get
				{
					// Same null-or-wrap pattern as Result: a null party_event gives null, and each
					// read builds a new PartyEventType.
					var v = AsMapAny["party_event"];
					return v == null ? null : new PartyEventType(v);
				}
			}

			public bool hasPartyEvent()
			{
				return hasProperty("party_event");
			}

			// 未処理の友達のお願い
			public bool HasFriendRequest
			{
				get
				{
					return asMapBoolean("has_friend_request", false);
				}
			}

			public bool hasHasFriendRequest()
			{
				return hasProperty("has_friend_request");
			}

			// ガチャのゲージ貯まり状態
			public double NoticeGachaId
			{
				get
				{
					return asMapNumber("notice_gacha_id", 0);
				}
			}

			public bool hasNoticeGachaId()
			{
				return hasProperty("notice_gacha_id");
			}

			// 未処理の友達のお願い件数
			public double FriendRequestCount
			{
				get
				{
					return asMapNumber("friend_request_count", 0);
				}
			}

			public bool hasFriendRequestCount()
			{
				return hasProperty("friend_request_count");
			}

			// ログインボーナス（ログインしていない時はnull）
			public CommonLoginBonusType LoginBonus
			{
				get
				{
					var v = AsMapAny["login_bonus"];
					// A null login_bonus entry comes back as null, so callers must null-check
					// before reading any bonus field.
					return v == null ? null : new CommonLoginBonusType(v);
				}
			}

			public bool hasLoginBonus()
			{
				return hasProperty("login_bonus");
			}

			public CommonResourceType Resources
			{
				get
				{
					var v = AsMapAny["resources"];
					return v == null ? null : new CommonResourceType(v);
				}
			}

			public bool hasResources()
			{
				return hasProperty("resources");
			}

			// サポートカウント
			public double SupportCount
			{
				get
				{
					return asMapNumber("support_count", 0);
				}
			}

			public bool hasSupportCount()
			{
				return hasProperty("support_count");
			}

			// サポート獲得FP
			public double SupportFp
			{
				get
				{
					return asMapNumber("support_fp", 0);
				}
			}

			public bool hasSupportFp()
			{
				return hasProperty("support_fp");
			}

			// サポート獲得コール
			public double SupportGold
			{
				get
				{
					return asMapNumber("support_gold", 0);
				}
			}

			public bool hasSupportGold()
			{
				return hasProperty("support_gold");
			}

			public CommonRaidScheduleType RaidSchedule
			{
				get
				{
					var v = AsMapAny["raid_schedule"];
					return v == null ? null : new CommonRaidScheduleType(v);
				}
			}

			public bool hasRaidSchedule()
			{
				return hasProperty("raid_schedule");
			}

			public CommonRaidScheduleType OldRaidSchedule
			{
				get
				{
					// Uses the same wrapper type as RaidSchedule but reads old_raid_schedule, so
					// both schedules can be handled by one code path.
					var v = AsMapAny["old_raid_schedule"];
					return v == null ? null : new CommonRaidScheduleType(v);
				}
			}

			public bool hasOldRaidSchedule()
			{
				return hasProperty("old_raid_schedule");
			}

			// 共闘請求件数
			public double RaidHelpCount
			{
				get
				{
					return asMapNumber("raid_help_count", 0);
				}
			}

			public bool hasRaidHelpCount()
			{
				return hasProperty("raid_help_count");
			}

			public CommonVentureScheduleType VentureSchedule
			{
				get
				{
					var v = AsMapAny["venture_schedule"];
					return v == null ? null : new CommonVentureScheduleType(v);
				}
			}

			public bool hasVentureSchedule()
			{
				return hasProperty("venture_schedule");
			}

			// メンテナンス情報
			public string MaintenanceNotify
			{
				get
				{
					return asMapString("maintenance_notify", string.Empty);
				}
			}

			public bool hasMaintenanceNotify()
			{
				return hasProperty("maintenance_notify");
			}

			// バージョン
			public double WebVersion
			{
				get
				{
					// Unlike most result keys, web_version has no has-method; 0 is the fallback
					// passed to the reader.
					return asMapNumber("web_version", 0);
				}
			}


			/// <summary>
			/// Has no has-methods at all; its numbers pass 0 and its strings pass string.Empty as
			/// fallbacks to the base readers.
			/// </summary>
			public sealed class PartyEventType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public PartyEventType(object json) : base(json)
				{
				}


				public double StartAt
				{
					get
					{
						return asMapNumber("start_at", 0);
					}
				}

				public double EndAt
				{
					get
					{
						return asMapNumber("end_at", 0);
					}
				}

				/// <summary>
				/// Read as a double like every numeric key here, so a fractional rate passes
				/// through as it is.
				/// </summary>
				public double ReinforceCostRate
				{
					get
					{
						return asMapNumber("reinforce_cost_rate", 0);
					}
				}

				public string ReinforceMessage
				{
					get
					{
						return asMapString("reinforce_message", string.Empty);
					}
				}

				public string ReinforceRatioMessage
				{
					get
					{
						return asMapString("reinforce_ratio_message", string.Empty);
					}
				}

				public double AffectionRate
				{
					get
					{
						return asMapNumber("affection_rate", 0);
					}
				}

				public string AffectionRateMessage
				{
					get
					{
						return asMapString("affection_rate_message", string.Empty);
					}
				}

			}
		}
	}
}
