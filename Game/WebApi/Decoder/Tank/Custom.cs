/*
 * Decodes the v2/tank/custom response. The outer class carries the envelope fields. ResultType
 * holds a numeric state and four optional parts: tanks and rewards as maps of wrapped common
 * types, resources as one wrapped object, and items as a plain name-to-count map. Each getter
 * reads the stored JSON again on every call and builds new wrappers.
 */
namespace WebApi.Decoder.Tank
{
    /// <summary>
    /// v2/tank/custom
    /// </summary>
    public sealed class Custom : JsonSchemaBakedClassGenerator.BakedBaseOuter<Custom>
    {
        public Custom (object json) : base(json)
        {
        }

        static Custom()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            get {
                var __tmprRetVal__ = AsMapAny["result"];
                // Null when the result value is null; otherwise a new ResultType per read.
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
                // This is the transport-level code. The outcome of the customization itself is in
                // Result.State.
                return asMapNumber("result_code", 0);
            }
        }

        public double ErrorCode {
            get {
                // Returns the raw double with 0 as the fallback argument; check hasErrorCode to
                // know whether the key was sent.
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
            /// 
            /// 0は成功, 520は素材不足
            /// </summary>
            public double State {
                get {
                    // Per the summary, 0 is success and 520 is a material shortage. 520 is exact
                    // as a double, so State == 520 is a reliable test. If asMapNumber falls back
                    // to 0, a missing state reads as success, and this field has no has-check.
                    return asMapNumber("state", 0);
                }
            }

            /// <summary>
            /// 装備アイテム - アイテム id
            /// </summary>
            public System.Collections.Generic.Dictionary<string, CommonTankType> Tanks {
                get {
                    // The tanks map is copied into a new Dictionary on each read, so edits to it
                    // do not reach the response.
                    System.Collections.Generic.Dictionary<string, CommonTankType> __tmprRetVal__ = new System.Collections.Generic.Dictionary<string, CommonTankType> ();
                    foreach (System.Collections.Generic.KeyValuePair<string, object> item in asMapMapAny("tanks"))
                    {
                        // A null tank value stays null; any other value is wrapped in a new
                        // CommonTankType.
                        __tmprRetVal__.Add(item.Key, item.Value == null ? null : new CommonTankType (item.Value));
                    }
                    return __tmprRetVal__;
                }
            }

            public bool hasTanks()
            {
                return hasProperty("tanks");
            }

            /// <summary>
            /// 獲得物情報:獲得物情報
            /// </summary>
            public System.Collections.Generic.Dictionary<string, CommonRewardType> Rewards {
                get {
                    // Rewards follow the same copy-and-wrap pattern as Tanks, with
                    // CommonRewardType entries.
                    System.Collections.Generic.Dictionary<string, CommonRewardType> __tmprRetVal__ = new System.Collections.Generic.Dictionary<string, CommonRewardType> ();
                    foreach (System.Collections.Generic.KeyValuePair<string, object> item in asMapMapAny("rewards"))
                    {
                        // A null reward value becomes a null entry, so callers must check each
                        // value.
                        __tmprRetVal__.Add(item.Key, item.Value == null ? null : new CommonRewardType (item.Value));
                    }
                    return __tmprRetVal__;
                }
            }

            public bool hasRewards()
            {
                return hasProperty("rewards");
            }

            /// <summary>
            /// リソース情報
            /// </summary>
            public CommonResourceType Resources {
                get {
                    // This is a single object, not a map, so it is null when the resources value
                    // is null.
                    var __tmprRetVal__ = AsMapAny["resources"];
                    return __tmprRetVal__ == null ? null : new CommonResourceType (__tmprRetVal__);
                }
            }

            public bool hasResources()
            {
                return hasProperty("resources");
            }

            /// <summary>
            /// アイテム - アイテム数
            /// </summary>
            public System.Collections.Generic.Dictionary<string, double> Items {
                get {
                    // Counts come back as doubles keyed by item key, with no wrapper type.
                    return asMapMapNumber("items");
                }
            }

            public bool hasItems()
            {
                return hasProperty("items");
            }
        }
    }
}
