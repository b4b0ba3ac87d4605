/*
 * Decodes the remodel response in the same envelope form as Custom. ResultType exposes a numeric
 * state, a resources object and a map of tanks; unlike Custom, it has no rewards or items.
 * Wrappers are rebuilt from the stored JSON on each property read.
 */
namespace WebApi.Decoder.Tank
{
    public sealed class Remodel : JsonSchemaBakedClassGenerator.BakedBaseOuter<Remodel>
    {
        public Remodel (object json) : base(json)
        {
        }

        static Remodel()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            get {
                var __tmprRetVal__ = AsMapAny["result"];
                // Returns null for a null result value; otherwise a new ResultType each time.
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
                // The envelope code only. A remodel can still fail with result_code 0, so also
                // check Result.State.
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
            /// 0: 成功
            /// 520: 素材不足
            /// </summary>
            public double State {
                get {
                    // State 0 is success and 520 is a material shortage. Compare against 520 as a
                    // double; whole numbers are exact, so the test is reliable. There is no
                    // has-check for state.
                    return asMapNumber("state", 0);
                }
            }

            /// <summary>
            /// リソース情報
            /// </summary>
            public CommonResourceType Resources {
                get {
                    // A null value gives null; otherwise a new CommonResourceType is built per
                    // read.
                    var __tmprRetVal__ = AsMapAny["resources"];
                    return __tmprRetVal__ == null ? null : new CommonResourceType (__tmprRetVal__);
                }
            }

            public bool hasResources()
            {
                return hasProperty("resources");
            }

            /// <summary>
            /// 装備アイテム - アイテム id
            /// </summary>
            public System.Collections.Generic.Dictionary<string, CommonTankType> Tanks {
                get {
                    // Builds a new Dictionary on each read from the tanks map; cache it before
                    // iterating more than once.
                    System.Collections.Generic.Dictionary<string, CommonTankType> __tmprRetVal__ = new System.Collections.Generic.Dictionary<string, CommonTankType> ();
                    foreach (System.Collections.Generic.KeyValuePair<string, object> item in asMapMapAny("tanks"))
                    {
                        // Null tank values stay null; others are wrapped in a fresh
                        // CommonTankType.
                        __tmprRetVal__.Add(item.Key, item.Value == null ? null : new CommonTankType (item.Value));
                    }
                    return __tmprRetVal__;
                }
            }

            /// <summary>
            /// Presence check for tanks, since Tanks returns a dictionary rather than null.
            /// </summary>
            public bool hasTanks()
            {
                return hasProperty("tanks");
            }
        }
    }
}
