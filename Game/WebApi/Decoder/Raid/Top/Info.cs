/*
 * Decodes a top-info response whose result object is wrapped whole in CommonRaidTopInfoType, next
 * to the envelope fields of result code, error code, server time, session id and expiry.
 */
namespace WebApi.Decoder.Raid.Top {

public sealed class Info : JsonSchemaBakedClassGenerator.BakedBaseOuter<Info> {
    public Info(object json) : base(json) {}
    
    /// <summary>
    /// A null result entry returns null; otherwise a new CommonRaidTopInfoType is built per call,
    /// with no has-check offered for this key.
    /// </summary>
    public CommonRaidTopInfoType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new CommonRaidTopInfoType(o) : null;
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
    public bool hasExpireAt() { return hasProperty("expire_at"); }}
}
