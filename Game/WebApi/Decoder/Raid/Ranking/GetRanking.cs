/*
 * Decodes a ranking response whose result object is handed whole to CommonRaidRanking, alongside
 * the shared envelope fields of result code, error code, server time, session id and expiry.
 */
namespace WebApi.Decoder.Raid.Ranking {

public sealed class GetRanking : JsonSchemaBakedClassGenerator.BakedBaseOuter<GetRanking> {
    public GetRanking(object json) : base(json) {}
    
    /// <summary>
    /// Every call wraps the result entry in a new CommonRaidRanking, and a null entry yields null.
    /// </summary>
    public CommonRaidRanking Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new CommonRaidRanking(o) : null;
        }
    }
    /// <summary>
    /// Presence of the result key is tested apart from its value, so a null value makes this true
    /// while Result returns null.
    /// </summary>
    public bool hasResult() { return hasProperty("result"); }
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
