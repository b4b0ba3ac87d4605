/*
 * Decodes a response that carries only the envelope fields of result code, error code, server
 * time, session id and expiry, without a result object.
 */
namespace WebApi.Decoder.Session {

public sealed class Rotate : JsonSchemaBakedClassGenerator.BakedBaseOuter<Rotate> {
    public Rotate(object json) : base(json) {}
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
    /// <summary>
    /// hasSessionId tells an absent session_id apart from the string.Empty returned here.
    /// </summary>
    public string SessionId {
        get { return asMapString("session_id", string.Empty); }
    }
    public bool hasSessionId() { return hasProperty("session_id"); }
    public double ExpireAt {
        get { return asMapNumber("expire_at", 0); }
    }
    public bool hasExpireAt() { return hasProperty("expire_at"); }}
}
