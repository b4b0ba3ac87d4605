/*
 * Decodes a response whose result holds a keyed collection of help requests next to the usual
 * envelope of result code, error code, server time, session id and expiry. The nested ResultType
 * turns the help_requests object into a Dictionary whose values are CommonRaidbossHelpType
 * wrappers. The dictionary is rebuilt on every read of the property.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Raid.Top {

public sealed class HelpInfo : JsonSchemaBakedClassGenerator.BakedBaseOuter<HelpInfo> {
    public HelpInfo(object json) : base(json) {}
    
    /// <summary>
    /// Each read builds a new ResultType around the result entry, or returns null when that entry
    /// is null.
    /// </summary>
    public HelpInfo.ResultType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new HelpInfo.ResultType(o) : null;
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
    
    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
        public ResultType(object json) : base(json) {}
    
        /// <summary>
        /// A new Dictionary is filled on every access, so changes made to a returned dictionary are
        /// not seen by later reads.
        /// </summary>
        public Dictionary<string, CommonRaidbossHelpType> HelpRequests {
            get {
                var r = new Dictionary<string, CommonRaidbossHelpType>();
                foreach(var item in asMapMapAny("help_requests")) {
                    // Null values are kept as null entries rather than dropped; for example
                    // help_requests holding key 12 with an object and key 15 with null yields two
                    // entries, the second null. Dictionary.Add throws ArgumentException if a key
                    // repeats.
                    r.Add(item.Key, (null != item.Value) ? new CommonRaidbossHelpType(item.Value) : null);
                }
                return r;
            }
        }
    }
}
}
