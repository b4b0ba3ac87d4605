/*
 * Decodes a maintenance status response: the envelope holds result code, error code, server time,
 * session id and expiry, and the nested ResultType reads a state, an end time, a version string,
 * asset and web version numbers and a review mode flag. Version is a string, while asset and web
 * versions are doubles. All values are read straight from the map on each access.
 */
namespace WebApi.Decoder.Server {

public sealed class MaintenanceStatus : JsonSchemaBakedClassGenerator.BakedBaseOuter<MaintenanceStatus> {
    public MaintenanceStatus(object json) : base(json) {}
    
    /// <summary>
    /// Null for a null result entry; otherwise a new ResultType built on each call.
    /// </summary>
    public MaintenanceStatus.ResultType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new MaintenanceStatus.ResultType(o) : null;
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
        /// A double read with 0 as its second argument; no has-check exists, so a missing state is
        /// not told apart from 0.
        /// </summary>
        public double State {
            get { return asMapNumber("state", 0); }
        }
        /// <summary>
        /// ISO8601
        /// </summary>
        public string EndAt {
            // Returned as the raw string with no parsing, so callers must parse the timestamp
            // themselves and handle the empty string.
            get { return asMapString("end_at", string.Empty); }
        }
        public string Version {
            get { return asMapString("version", string.Empty); }
        }
        /// <summary>
        /// Numeric, unlike Version which is a string, so comparisons against it are numeric.
        /// </summary>
        public double AssetVersion {
            get { return asMapNumber("asset_version", 0); }
        }
        /// <summary>
        /// webAPI
        /// </summary>
        public double WebVersion {
            get { return asMapNumber("web_version", 0); }
        }
        /// <summary>
        /// A number, not a bool; the meaning of its values is left to callers.
        /// </summary>
        public double ReviewMode {
            get { return asMapNumber("review_mode", 0); }
        }
    }
}
}
