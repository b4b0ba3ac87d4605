/*
 * Decodes a response that carries only the envelope fields of result code, error code, server
 * time, session id and expiry, with no result object.
 */
namespace WebApi.Decoder.Roomcode {

public sealed class PushCode : JsonSchemaBakedClassGenerator.BakedBaseOuter<PushCode> {
    public PushCode(object json) : base(json) {}
    /// <summary>
    /// No Result property exists here, so the outcome is judged from ResultCode and ErrorCode
    /// alone.
    /// </summary>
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
    public bool hasExpireAt() { return hasProperty("expire_at"); }}
}
