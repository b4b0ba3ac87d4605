/*
 * Decodes an escape response: the envelope carries result code, error code, server time, session
 * id and expiry, and the nested ResultType reads two numbers, a state and an encount cost. Each
 * property reads the map anew on every access.
 */
namespace WebApi.Decoder.Raid.Top {

public sealed class Escape : JsonSchemaBakedClassGenerator.BakedBaseOuter<Escape> {
    public Escape(object json) : base(json) {}
    
    /// <summary>
    /// Returns null for a null result entry, and a freshly built ResultType otherwise.
    /// </summary>
    public Escape.ResultType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new Escape.ResultType(o) : null;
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
        /// Read as a double with 0 as the second argument to asMapNumber, so a missing key and a
        /// cost of zero read alike here.
        /// </summary>
        public double EncountCost {
            get { return asMapNumber("encount_cost", 0); }
        }
    }
}
}
