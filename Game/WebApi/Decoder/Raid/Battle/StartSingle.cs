/*
 * Decodes a response envelope whose result object carries a state, a deck id, a game id, an enemy
 * and resources, exposing each as a typed property over the wrapped JSON map. The outer class
 * reads the envelope fields (result code, error code, server time, session id, expiry). The nested
 * ResultType reads the result object and hands its enemy and resources sub-objects to
 * CommonRaidbossInfoType and CommonResourceType. Nothing is cached, so every property access reads
 * the map again.
 */
namespace WebApi.Decoder.Raid.Battle {

public sealed class StartSingle : JsonSchemaBakedClassGenerator.BakedBaseOuter<StartSingle> {
    public StartSingle(object json) : base(json) {}
    
    public StartSingle.ResultType Result {
        get {
            var o = AsMapAny["result"];
            // A new ResultType is built on every access, so callers that read several fields
            // should keep the returned object; a null result entry gives null rather than an empty
            // wrapper.
            return (null != o) ? new StartSingle.ResultType(o) : null;
        }
    }
    public double ResultCode {
        get { return asMapNumber("result_code", 0); }
    }
    public double ErrorCode {
        get { return asMapNumber("error_code", 0); }
    }
    /// <summary>
    /// ErrorCode is read with 0 as its second argument, so this check is how a caller tells an
    /// absent error_code from one present in the map.
    /// </summary>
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
        public double DeckId {
            get { return asMapNumber("deck_id", 0); }
        }
        public string GameId {
            get { return asMapString("game_id", string.Empty); }
        }
        /// <summary>
        /// Enemy has no has-check, unlike Resources, so a missing or null enemy shows up only as a
        /// null return.
        /// </summary>
        public CommonRaidbossInfoType Enemy {
            get {
                var o = AsMapAny["enemy"];
                return (null != o) ? new CommonRaidbossInfoType(o) : null;
            }
        }
        public CommonResourceType Resources {
            get {
                var o = AsMapAny["resources"];
                return (null != o) ? new CommonResourceType(o) : null;
            }
        }
        public bool hasResources() { return hasProperty("resources"); }
    }
}
}
