/*
 * Decodes the shop list response. Unlike the other decoders here, result is a map of entries
 * rather than one object. Result therefore returns a dictionary of CommonShopListType, keyed by
 * the result map's keys, and hasResult reports whether result exists at all.
 */
namespace WebApi.Decoder.Shop
{
    public sealed class ShopList : JsonSchemaBakedClassGenerator.BakedBaseOuter<ShopList>
    {
        public ShopList (object json) : base(json)
        {
        }

        static ShopList()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public System.Collections.Generic.Dictionary<string, CommonShopListType> Result {
            get {
                // A new Dictionary is built on every read, so iterating Result inside a loop
                // rebuilds it each time; read it once into a local.
                System.Collections.Generic.Dictionary<string, CommonShopListType> __tmprRetVal__ = new System.Collections.Generic.Dictionary<string, CommonShopListType> ();
                foreach (System.Collections.Generic.KeyValuePair<string, object> item in asMapMapAny("result"))
                {
                    // Each non-null value is wrapped in a new CommonShopListType; a null value
                    // stays a null entry.
                    __tmprRetVal__.Add(item.Key, item.Value == null ? null : new CommonShopListType (item.Value));
                }
                return __tmprRetVal__;
            }
        }

        public bool hasResult()
        {
            // The only way to tell whether result was present, since Result itself hands back a
            // dictionary rather than null.
            return hasProperty("result");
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
                // The raw envelope code as a double, with 0 as the fallback argument.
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
    }
}
