/*
 * Decodes the responses of the purchase calls. The outer class carries the common envelope, and
 * ResultType exposes a numeric purchase state and an optional resources object. Every property
 * reads the stored JSON again each time it is called.
 */
namespace WebApi.Decoder.Shop
{
    /// <summary>
    /// purchase関連: v2/purchase/xxx
    /// </summary>
    public sealed class Purchase : JsonSchemaBakedClassGenerator.BakedBaseOuter<Purchase>
    {
        public Purchase (object json) : base(json)
        {
        }

        static Purchase()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            get {
                var __tmprRetVal__ = AsMapAny["result"];
                // Returns null when result is null; otherwise a new ResultType is made on every
                // read.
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
                // The envelope code is a double with 0 as the fallback argument; 0 is listed as
                // success, even though the server result may still be a failure.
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
        /// purchase/check 内容
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType (object json) : base(json)
            {
            }

            /// <summary>
            /// 購入状態
            /// </summary>
            public double State {
                get {
                    // State has no matching has-check. If asMapNumber uses the 0 fallback, a
                    // missing state cannot be told apart from a state of 0.
                    return asMapNumber("state", 0);
                }
            }

            /// <summary>
            /// リソース情報
            /// </summary>
            public CommonResourceType Resources {
                get {
                    var __tmprRetVal__ = AsMapAny["resources"];
                    // Wrapped in a new CommonResourceType on each read; a null value returns null.
                    return __tmprRetVal__ == null ? null : new CommonResourceType (__tmprRetVal__);
                }
            }

            public bool hasResources()
            {
                // Lets callers confirm resources was sent before using the wrapper.
                return hasProperty("resources");
            }
        }
    }
}
