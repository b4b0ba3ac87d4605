/*
 * Decodes the v2/unit/change_main_unit response. It reads the same keys as ChangeMainUnit: the
 * envelope fields on the outer class and unit_id in ResultType. Both classes take the same json
 * object and so can be built from one response.
 */
namespace WebApi.Decoder.Unit
{
    /// <summary>
    /// WebAPI v2/unit/change_main_unit
    /// </summary>
    public sealed class ChangeMeinUnit : JsonSchemaBakedClassGenerator.BakedBaseOuter<ChangeMeinUnit>
    {
        public ChangeMeinUnit (object json) : base(json)
        {
        }

        static ChangeMeinUnit()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            get {
                var __tmprRetVal__ = AsMapAny["result"];
                // Null for a null result value; otherwise a fresh ResultType on every read.
                return __tmprRetVal__ == null ? null : new ResultType (__tmprRetVal__);
            }
        }

        /// <summary>
        /// WebAPI応答コード
        /// WebAPIの応答コードをかえす
        /// 0 : 成功（正常応答だが、サーバー処理結果は失敗の可能性が有る）
        /// 1 : 内部エラー(リトライ)
        /// 2 : 内部エラー
        /// 3 : HTTPステータスコードエラー
        /// 4 : ネットワークエラー
        /// 5 : アプリケーションでの実装エラー
        /// 6 : セッションエラー
        /// </summary>
        public double ResultCode {
            get {
                // A raw double with 0 as the fallback argument; the server outcome may still be a
                // failure when this is 0.
                return asMapNumber("result_code", 0);
            }
        }

        public double ErrorCode {
            get {
                return asMapNumber("error_code", 0);
            }
        }

        public bool hasErrorCode()
        {
            return hasProperty("error_code");
        }

        /// <summary>
        /// サーバー時刻
        /// </summary>
        public double ServerTime {
            get {
                return asMapNumber("server_time", 0);
            }
        }

        public string SessionId {
            get {
                // string.Empty is the fallback argument; hasSessionId separates a missing key from
                // an empty one.
                return asMapString("session_id", string.Empty);
            }
        }

        public bool hasSessionId()
        {
            return hasProperty("session_id");
        }

        public double ExpireAt {
            get {
                return asMapNumber("expire_at", 0);
            }
        }

        public bool hasExpireAt()
        {
            return hasProperty("expire_at");
        }

        /// <summary>
        /// result 内容
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType (object json) : base(json)
            {
            }

            /// <summary>
            /// ユニットID
            /// </summary>
            public double UnitId {
                get {
                    // The unit id as a double. Cast it, for example (long)UnitId, when an integer
                    // id is needed; 0 is the fallback argument and there is no has-check.
                    return asMapNumber("unit_id", 0);
                }
            }
        }
    }
}
