/*
 * Decodes the reinforce response. Unlike Custom and Remodel, ResultType reads state as a string,
 * so compare it as text. It also exposes deleted_ids as a number map, the created unit as a
 * CommonUnitType, and an optional resources object.
 */
namespace WebApi.Decoder.Unit
{
    /// <summary>
    /// ReinforceResponse
    /// </summary>
    public sealed class Reinforce : JsonSchemaBakedClassGenerator.BakedBaseOuter<Reinforce>
    {
        public Reinforce (object json) : base(json)
        {
        }

        static Reinforce()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            get {
                var __tmprRetVal__ = AsMapAny["result"];
                // Returns null for a null result value; otherwise a new ResultType on each read.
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
                // A raw double with 0 as the fallback argument; it reports the call, not the
                // reinforce outcome.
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
            /// ステート出力
            /// </summary>
            public string State {
                get {
                    // This state is read as a string with string.Empty as the fallback argument.
                    // Numeric comparisons like those in Custom do not apply, and there is no
                    // has-check.
                    return asMapString("state", string.Empty);
                }
            }

            /// <summary>
            /// 削除ID - NUMBER
            /// 素材として食わせたユニットID
            /// </summary>
            public System.Collections.Generic.Dictionary<string, double> DeletedIds {
                get {
                    // Per the summary, these are the unit ids consumed as material. The values
                    // come back as doubles keyed by string.
                    return asMapMapNumber("deleted_ids");
                }
            }

            public bool hasDeletedIds()
            {
                return hasProperty("deleted_ids");
            }

            /// <summary>
            /// ユニット情報
            /// 
            /// 作成したユニットデータ
            /// </summary>
            public CommonUnitType Unit {
                get {
                    // The created unit, per the summary. It has no has-check, so test for null; a
                    // new CommonUnitType is built per read.
                    var __tmprRetVal__ = AsMapAny["unit"];
                    return __tmprRetVal__ == null ? null : new CommonUnitType (__tmprRetVal__);
                }
            }

            /// <summary>
            /// リソース情報
            /// </summary>
            public CommonResourceType Resources {
                get {
                    // A null value gives null; otherwise a fresh CommonResourceType.
                    var __tmprRetVal__ = AsMapAny["resources"];
                    return __tmprRetVal__ == null ? null : new CommonResourceType (__tmprRetVal__);
                }
            }

            public bool hasResources()
            {
                return hasProperty("resources");
            }
        }
    }
}
