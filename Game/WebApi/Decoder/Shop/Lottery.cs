/*
 * Decodes a response whose result holds resources, a keyed set of units, a keyed set of item
 * counts and a success flag, beside the envelope fields of result code, error code, server time,
 * session id and expiry. Units are wrapped as CommonUnitType per key, while items come back as
 * plain numbers from asMapMapNumber. Resources, units and items each have a has-check; Success
 * does not.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Shop {

/// <summary>
/// 教授欠片を使って教授を会得する
/// </summary>
public sealed class Lottery : JsonSchemaBakedClassGenerator.BakedBaseOuter<Lottery> {
    public Lottery(object json) : base(json) {}
    
    /// <summary>
    /// Null for a null result entry; otherwise a new ResultType built on each read.
    /// </summary>
    public Lottery.ResultType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new Lottery.ResultType(o) : null;
        }
    }
    public double ResultCode {
        get { return asMapNumber("result_code", 0); }
    }
    public double ErrorCode {
        get { return asMapNumber("error_code", 0); }
    }
    public bool hasErrorCode() { return hasProperty("error_code"); }
    public double ServerTime {
        get { return asMapNumber("server_time", 0); }
    }
    public string SessionId {
        get { return asMapString("session_id", string.Empty); }
    }
    public bool hasSessionId() { return hasProperty("session_id"); }
    public double ExpireAt {
        get { return asMapNumber("expire_at", 0); }
    }
    public bool hasExpireAt() { return hasProperty("expire_at"); }
    
    /// <summary>
    /// 教授欠片を使って教授を会得する
    /// </summary>
    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
        public ResultType(object json) : base(json) {}
    
        /// <summary>
        /// Returns null when resources is null; hasResources tells that apart from a missing key.
        /// </summary>
        public CommonResourceType Resources {
            get {
                var o = AsMapAny["resources"];
                return (null != o) ? new CommonResourceType(o) : null;
            }
        }
        public bool hasResources() { return hasProperty("resources"); }
        /// <summary>
        /// 会得した教授一覧
        /// </summary>
        public Dictionary<string, CommonUnitType> Units {
            get {
                // A new Dictionary is built per call; null values stay as null entries, so two
                // keys, one of them null, give two entries.
                var r = new Dictionary<string, CommonUnitType>();
                foreach(var item in asMapMapAny("units")) {
                    // Dictionary.Add throws ArgumentException on a repeated key.
                    r.Add(item.Key, (null != item.Value) ? new CommonUnitType(item.Value) : null);
                }
                return r;
            }
        }
        public bool hasUnits() { return hasProperty("units"); }
        /// <summary>
        /// アイテム一覧
        /// </summary>
        public Dictionary<string, double> Items {
            // Numbers come straight from asMapMapNumber with no per-key wrapper, as doubles.
            get { return asMapMapNumber("items"); }
        }
        public bool hasItems() { return hasProperty("items"); }
        /// <summary>
        /// アイテム交換成功判定
        /// </summary>
        public bool Success {
            // Read with false as its second argument, and with no has-check, so an absent success
            // key looks like a failure.
            get { return asMapBoolean("success", false); }
        }
    }
}
}
