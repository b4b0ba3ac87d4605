/*
 * Wraps the response that fetches a single-player stage: the shared envelope keys plus a result
 * with mission, game and phase ids and the pre-generated drops. Unlike GetStageMulti, the result
 * has no deck id, entry slot or users. Getters read the underlying map on every access, and Result
 * builds a fresh wrapper per read, returning null for a null entry.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Quest
{
	public sealed class GetStageSingle : JsonSchemaBakedClassGenerator.BakedBaseOuter<GetStageSingle>
	{
		public GetStageSingle(object json)
			: base(json)
		{
		}

		static GetStageSingle()
		{
		}

		public GetStageSingle.ResultType Result
		{
			get
			{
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


		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object json) : base(json)
			{
			}

			// 開催中のロビーのクエストID
			public string MissionId
			{
				get
				{
					return asMapString("mission_id", string.Empty);
				}
			}

			// ゲームID
			public string GameId
			{
				get
				{
					return asMapString("game_id", string.Empty);
				}
			}

			// ステージID
			public string PhaseId
			{
				get
				{
					return asMapString("phase_id", string.Empty);
				}
			}

			// ステージ開始前から生成していたドロップ品。キーはtype
			public Dictionary<string, double> Drops
			{
				get
				{
					// Number values keyed by string come back directly from asMapMapNumber. No
					// has-method is offered, so an empty result cannot be told apart from a
					// missing key through this class.
					return asMapMapNumber("drops");
				}
			}
		}
	}
}
