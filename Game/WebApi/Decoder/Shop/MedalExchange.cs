/*
 * Decodes the medal exchange response by reading keys on demand from the JSON object given to the
 * constructor; no field is copied up front. The outer class exposes the envelope fields that every
 * decoder in this group shares: result_code, error_code, server_time, session_id and expire_at.
 * The nested ResultType wraps the result object and exposes resources, units, items and tanks.
 * Nested objects are wrapped in new typed decoders only when a property is read, so nothing is
 * cached between reads.
 */
namespace WebApi.Decoder.Shop
{
    /// <summary>
    /// 功能:メダル交換情報取得
    /// </summary>
    public sealed class MedalExchange : JsonSchemaBakedClassGenerator.BakedBaseOuter<MedalExchange>
    {
        /// <summary>
        /// Stores nothing of its own; the json object goes to the base class, and every getter
        /// below reads from it through the base helpers.
        /// </summary>
        public MedalExchange (object json) : base(json)
        {
        }

        static MedalExchange()
        {
        }

        /// <summary>
        /// result
        /// </summary>
        public ResultType Result {
            get {
                // If the result value is null, Result is null, so check it before reaching into
                // Resources or Units.
                var __tmprRetVal__ = AsMapAny["result"];
                // A new ResultType is built on each read, so two reads give two wrapper objects
                // over the same data; keep one reference when reading several fields.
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
                // The code comes back as a double. Whole values such as 6 (session error) are
                // exact in a double, so an equality test against the listed codes is reliable.
                return asMapNumber("result_code", 0);
            }
        }

        public double ErrorCode {
            get {
                // 0 is the fallback argument and also means success in the table below. If the
                // fallback is used, a missing error_code and a real 0 read the same, and only
                // hasErrorCode tells them apart. For example, 200 means medals are short.
                return asMapNumber("error_code", 0);
            }
        }

        public bool hasErrorCode()
        {
            return hasProperty("error_code");
        }

        // エラーコード一覧
        // error_code	内容	発動条件
        // 0	success
        // 1	MISSING OPERTAION	オペレーションコードが未発番
        // 2	DOES NOT PERMIT	オペレーションコードが許可されていない
        // 100	R HAS NOT RIGHT	引換条件を満たしていない
        // 101	R USED UP	引換回数（ショップ利用回数）の上限を超えている
        // 200	M NOT ENOUGH	メダルが不足している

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
                // string.Empty is the fallback argument passed to asMapString, so use hasSessionId
                // to learn whether session_id was sent.
                return asMapString("session_id", string.Empty);
            }
        }

        public bool hasSessionId()
        {
            return hasProperty("session_id");
        }

        public double ExpireAt {
            get {
                // The raw number is returned with no conversion, and 0 is the fallback argument.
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
            /// リソース
            /// </summary>
            public CommonResourceType Resources {
                get {
                    var __tmprRetVal__ = AsMapAny["resources"];
                    return __tmprRetVal__ == null ? null : new CommonResourceType (__tmprRetVal__);
                }
            }

            public bool hasResources()
            {
                return hasProperty("resources");
            }

            /// <summary>
            /// 唯一 - アイテムオブジェクト
            /// </summary>
            public System.Collections.Generic.Dictionary<string, CommonUnitType> Units {
                get {
                    // A fresh Dictionary is built on every read by copying each entry of the units
                    // map. Adding or removing entries in the returned dictionary leaves the
                    // response map untouched.
                    System.Collections.Generic.Dictionary<string, CommonUnitType> __tmprRetVal__ = new System.Collections.Generic.Dictionary<string, CommonUnitType> ();
                    foreach (System.Collections.Generic.KeyValuePair<string, object> item in asMapMapAny("units"))
                    {
                        // Null values stay null instead of being wrapped, so check each value when
                        // iterating the dictionary.
                        __tmprRetVal__.Add(item.Key, item.Value == null ? null : new CommonUnitType (item.Value));
                    }
                    return __tmprRetVal__;
                }
            }

            public bool hasUnits()
            {
                return hasProperty("units");
            }

            /// <summary>
            /// アイテム - アイテム数
            /// </summary>
            public System.Collections.Generic.Dictionary<string, double> Items {
                get {
                    // Unlike Units and Tanks, item counts are plain numbers, so asMapMapNumber's
                    // dictionary is returned with no per-entry wrapping.
                    return asMapMapNumber("items");
                }
            }

            public bool hasItems()
            {
                return hasProperty("items");
            }

            /// <summary>
            /// 装備アイテム - アイテム id
            /// </summary>
            public System.Collections.Generic.Dictionary<string, CommonTankType> Tanks {
                get {
                    System.Collections.Generic.Dictionary<string, CommonTankType> __tmprRetVal__ = new System.Collections.Generic.Dictionary<string, CommonTankType> ();
                    // This uses the same copy-and-wrap pattern as Units, but for the tanks map;
                    // each read rebuilds the dictionary.
                    foreach (System.Collections.Generic.KeyValuePair<string, object> item in asMapMapAny("tanks"))
                    {
                        // A null tank value gives a null entry under its key, not a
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
        }
    }
}
