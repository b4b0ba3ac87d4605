/*
 * Decodes a response whose result object holds a single room code string, next to the envelope
 * fields of result code, error code, server time, session id and expiry.
 */
namespace WebApi.Decoder.Roomcode {

public sealed class PopCode : JsonSchemaBakedClassGenerator.BakedBaseOuter<PopCode> {
    public PopCode(object json) : base(json) {}
    
    /// <summary>
    /// Each read wraps the result entry in a new ResultType, or gives null when the entry is null.
    /// </summary>
    public PopCode.ResultType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new PopCode.ResultType(o) : null;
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
        /// Read as a string with string.Empty as the second argument, so an absent roomcode and an
        /// empty one look the same to callers.
        /// </summary>
        public string Roomcode {
            get { return asMapString("roomcode", string.Empty); }
        }
    }
}
}
