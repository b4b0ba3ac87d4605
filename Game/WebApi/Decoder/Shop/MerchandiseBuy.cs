/*
 * Decodes the merchandise purchase response with the same base-class map readers as the other shop
 * decoders. The outer class carries the envelope fields. ResultType, built from the result object,
 * exposes two separately wrapped objects: resources as CommonResourceType and max_resources as
 * CommonMaxResourceType.
 */
namespace WebApi.Decoder.Shop
{
    /// <summary>
    /// MerchandiseBuyResponse
    /// </summary>
    public sealed class MerchandiseBuy : JsonSchemaBakedClassGenerator.BakedBaseOuter<MerchandiseBuy>
    {
        public MerchandiseBuy (object json) : base(json)
        {
        }

        static MerchandiseBuy()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            get {
                var __tmprRetVal__ = AsMapAny["result"];
                // Null when the result value is null; otherwise a new ResultType on each call.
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
                return asMapNumber("result_code", 0);
            }
        }

        public double ErrorCode {
            get {
                // No error-code table is listed for this call, so the raw double is passed
                // through, with 0 as the fallback argument; hasErrorCode reports whether the key
                // exists.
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
        /// 購入処理結果 内容
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType (object json) : base(json)
            {
            }

            /// <summary>
            /// リソース情報
            /// </summary>
            public CommonResourceType Resources {
                get {
                    // The same pattern as Result: look up the key, then return null or a fresh
                    // wrapper built on each read.
                    var __tmprRetVal__ = AsMapAny["resources"];
                    return __tmprRetVal__ == null ? null : new CommonResourceType (__tmprRetVal__);
                }
            }

            public bool hasResources()
            {
                return hasProperty("resources");
            }

            /// <summary>
            /// リソース最大値情報
            /// </summary>
            public CommonMaxResourceType MaxResources {
                get {
                    // max_resources gets its own type, CommonMaxResourceType, and is read
                    // independently of resources; either one may be present without the other.
                    var __tmprRetVal__ = AsMapAny["max_resources"];
                    return __tmprRetVal__ == null ? null : new CommonMaxResourceType (__tmprRetVal__);
                }
            }

            public bool hasMaxResources()
            {
                // Presence check for max_resources, to call before relying on a non-null
                // MaxResources.
                return hasProperty("max_resources");
            }
        }
    }
}
