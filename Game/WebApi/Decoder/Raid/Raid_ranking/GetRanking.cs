/*
 * Decodes a ranking response whose result object is handed whole to CommonRaidRanking, next to the
 * usual envelope fields of result code, error code, server time, session id and expiry.
 */
namespace WebApi.Decoder.Raid.Raid_ranking {

public sealed class GetRanking : JsonSchemaBakedClassGenerator.BakedBaseOuter<GetRanking> {
    public GetRanking(object json) : base(json) {}
    
    /// <summary>
    /// Returns null when the result entry is null; otherwise a fresh CommonRaidRanking wraps it on
    /// each call.
    /// </summary>
    public CommonRaidRanking Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new CommonRaidRanking(o) : null;
        }
    }
    /// <summary>
    /// Checks only whether the result key is present, so it can be true while Result still returns
    /// null for a null value.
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
