/*
 * Decodes a server list response: the envelope gives result code, error code, server time, session
 * id and expiry, and the nested ResultType turns the server object into a Dictionary of ServerType
 * entries. Each ServerType exposes only string fields read with an empty-string fallback: an env
 * name, hosts and protocols for web, asset and back, a dev value and a multi value. Host and
 * protocol are kept in separate fields, so callers join them themselves. Nothing is cached.
 */
using System.Collections.Generic;

namespace WebApi.Decoder {

public sealed class Servers : JsonSchemaBakedClassGenerator.BakedBaseOuter<Servers> {
    public Servers(object json) : base(json) {}
    
    /// <summary>
    /// Gives null when the result entry is null, and a new ResultType on each read otherwise.
    /// </summary>
    public Servers.ResultType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new Servers.ResultType(o) : null;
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
        /// Fills a fresh Dictionary on every access; a key mapped to null keeps a null entry. No
        /// has-check is offered for server.
        /// </summary>
        public Dictionary<string, Servers.ResultType.ServerType> Server {
            get {
                var r = new Dictionary<string, Servers.ResultType.ServerType>();
                foreach(var item in asMapMapAny("server")) {
                    // Dictionary.Add throws ArgumentException if a key repeats in the enumerated
                    // map.
                    r.Add(item.Key, (null != item.Value) ? new Servers.ResultType.ServerType(item.Value) : null);
                }
                return r;
            }
        }
        
        /// <summary>
        /// Every field here is a string read with string.Empty as its fallback, so a missing key
        /// reads as empty.
        /// </summary>
        public sealed class ServerType : JsonSchemaBakedClassGenerator.BakedBase {
            public ServerType(object json) : base(json) {}
        
            /// <summary>
            /// Env has no has-check; an empty string is what callers see when it is absent.
            /// </summary>
            public string Env {
                get { return asMapString("env", string.Empty); }
            }
            /// <summary>
            /// webAPI
            /// </summary>
            public string Web {
                // Holds the host part only; WebProtocol is read separately.
                get { return asMapString("web", string.Empty); }
            }
            /// <summary>
            /// アセット
            /// </summary>
            public string Asset {
                get { return asMapString("asset", string.Empty); }
            }
            /// <summary>
            /// リソース
            /// </summary>
            public string Back {
                get { return asMapString("back", string.Empty); }
            }
            /// <summary>
            /// webAPIプロトコル
            /// </summary>
            public string WebProtocol {
                // Paired with Web; the two strings are returned as stored, with no joining or
                // checking here.
                get { return asMapString("web_protocol", string.Empty); }
            }
            /// <summary>
            /// アセットプロトコル
            /// </summary>
            public string AssetProtocol {
                // Paired with Asset, read the same way as WebProtocol.
                get { return asMapString("asset_protocol", string.Empty); }
            }
            /// <summary>
            /// リソースプロトコル
            /// </summary>
            public string BackProtocol {
                // Paired with Back, read the same way.
                get { return asMapString("back_protocol", string.Empty); }
            }
            /// <summary>
            /// デバッグするクライアントのIP
            /// </summary>
            public string Dev {
                // Read as a string, so any splitting or matching is left to callers.
                get { return asMapString("dev", string.Empty); }
            }
            /// <summary>
            /// マルチプレイエリアＩＤ
            /// </summary>
            public string Multi {
                // Kept as a string even though it names an id, so callers convert it if they need
                // a number.
                get { return asMapString("multi", string.Empty); }
            }
        }
    }
}
}
