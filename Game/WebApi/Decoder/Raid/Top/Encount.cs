/*
 * Decodes an encounter response: the envelope gives result code, error code, server time, session
 * id and expiry, and the nested ResultType reads a numeric state plus resources and enemy
 * sub-objects. Both sub-objects are wrapped in shared common types, CommonResourceType and
 * CommonRaidbossInfoType. Each getter reads the underlying map on every call.
 */
namespace WebApi.Decoder.Raid.Top {

public sealed class Encount : JsonSchemaBakedClassGenerator.BakedBaseOuter<Encount> {
    public Encount(object json) : base(json) {}
    
    /// <summary>
    /// A null result entry gives null; otherwise a new ResultType wraps the same JSON object each
    /// time this property is read.
    /// </summary>
    public Encount.ResultType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new Encount.ResultType(o) : null;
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
    
        public double State {
            get { return asMapNumber("state", 0); }
        }
        /// <summary>
        /// Resources has a has-check so callers can tell a missing key from a null value; Enemy has
        /// none.
        /// </summary>
        public CommonResourceType Resources {
            get {
                var o = AsMapAny["resources"];
                return (null != o) ? new CommonResourceType(o) : null;
            }
        }
        public bool hasResources() { return hasProperty("resources"); }
        /// <summary>
        /// Enemy comes back null when its entry is null, and a new CommonRaidbossInfoType is made
        /// on each read.
        /// </summary>
        public CommonRaidbossInfoType Enemy {
            get {
                var o = AsMapAny["enemy"];
                return (null != o) ? new CommonRaidbossInfoType(o) : null;
            }
        }
    }
}
}
