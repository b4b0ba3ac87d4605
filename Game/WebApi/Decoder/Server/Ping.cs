/*
 * Decodes a response whose result is a plain string rather than an object, together with the
 * envelope fields of result code, error code, server time, session id and expiry.
 */
namespace WebApi.Decoder.Server {

/// <summary>
/// トラフィックピング用 
/// </summary>
public sealed class Ping : JsonSchemaBakedClassGenerator.BakedBaseOuter<Ping> {
    public Ping(object json) : base(json) {}
    
    public string Result {
        // Unlike the other decoders, result is read directly as a string with string.Empty as its
        // fallback, so no wrapper type is built.
        get { return asMapString("result", string.Empty); }
    }
    /// <summary>
    /// 結果コード
    /// </summary>
    public double ResultCode {
        get { return asMapNumber("result_code", 0); }
    }
    /// <summary>
    /// エラーコード
    /// </summary>
    public double ErrorCode {
        get { return asMapNumber("error_code", 0); }
    }
    public bool hasErrorCode() { return hasProperty("error_code"); }
    /// <summary>
    /// サーバーTimeStamp
    /// </summary>
    public double ServerTime {
        get { return asMapNumber("server_time", 0); }
    }
    /// <summary>
    /// セッションID
    /// </summary>
    public string SessionId {
        get { return asMapString("session_id", string.Empty); }
    }
    public bool hasSessionId() { return hasProperty("session_id"); }
    /// <summary>
    /// セッションIDの有効期限
    /// </summary>
    public double ExpireAt {
        get { return asMapNumber("expire_at", 0); }
    }
    public bool hasExpireAt() { return hasProperty("expire_at"); }
}
}
