/*
 * Decodes the evolution response. The outer class carries the envelope fields, and ResultType
 * exposes the unit as a CommonUnitType, an optional resources object and an optional name-to-count
 * items map. Wrappers are created anew from the stored JSON on each property read.
 */
namespace WebApi.Decoder.Unit
{
    public sealed class Evolution : JsonSchemaBakedClassGenerator.BakedBaseOuter<Evolution>
    {
        public Evolution (object json) : base(json)
        {
        }

        static Evolution()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            get {
                var __tmprRetVal__ = AsMapAny["result"];
                // Null for a null result value; otherwise a new ResultType each time.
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
                // A raw double with 0 as the fallback argument; it reports the call, not whether
                // the evolution itself succeeded.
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
            /// ユニット情報
            /// </summary>
            public CommonUnitType Unit {
                get {
                    // Unit has no has-check, so test for null; a new CommonUnitType is made on
                    // every read.
                    var __tmprRetVal__ = AsMapAny["unit"];
                    return __tmprRetVal__ == null ? null : new CommonUnitType (__tmprRetVal__);
                }
            }

            /// <summary>
            /// リソース情報
            /// </summary>
            public CommonResourceType Resources {
                get {
                    // A null value gives null; otherwise a fresh CommonResourceType per read.
                    var __tmprRetVal__ = AsMapAny["resources"];
                    return __tmprRetVal__ == null ? null : new CommonResourceType (__tmprRetVal__);
                }
            }

            public bool hasResources()
            {
                return hasProperty("resources");
            }

            /// <summary>
            /// アイテム所持数
            /// </summary>
            public System.Collections.Generic.Dictionary<string, double> Items {
                get {
                    // Returns the items map as numbers, with no per-entry wrapper.
                    return asMapMapNumber("items");
                }
            }

            public bool hasItems()
            {
                // Presence check for items, to use before relying on Items.
                return hasProperty("items");
            }
        }
    }
}
