/*
 * Decodes a server health response: the envelope holds result code, error code, server time,
 * session id and expiry, and the nested ResultType reads a memory usage string plus two keyed
 * collections. db_status entries become DbStatusType and redis_status entries become
 * RedisStatusType. Both nested types read the same two string fields, status and elapsed_time.
 * Each dictionary is rebuilt from the map on every access.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Server {

public sealed class Status : JsonSchemaBakedClassGenerator.BakedBaseOuter<Status> {
    public Status(object json) : base(json) {}
    
    /// <summary>
    /// Returns null for a null result entry and a new ResultType on each read otherwise.
    /// </summary>
    public Status.ResultType Result {
        get {
            var o = AsMapAny["result"];
            return (null != o) ? new Status.ResultType(o) : null;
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
        /// Kept as a string, so any numeric use needs parsing by the caller.
        /// </summary>
        public string MemoryUsage {
            get { return asMapString("memory_usage", string.Empty); }
        }
        /// <summary>
        /// Builds a new Dictionary per call; a key whose value is null keeps a null entry. For
        /// example db_status with keys a and b gives two DbStatusType wrappers.
        /// </summary>
        public Dictionary<string, Status.ResultType.DbStatusType> DbStatus {
            get {
                var r = new Dictionary<string, Status.ResultType.DbStatusType>();
                foreach(var item in asMapMapAny("db_status")) {
                    // Dictionary.Add throws ArgumentException on a repeated key, so the loop
                    // relies on distinct keys in the source map.
                    r.Add(item.Key, (null != item.Value) ? new Status.ResultType.DbStatusType(item.Value) : null);
                }
                return r;
            }
        }
        /// <summary>
        /// Checks the key only, so a present but empty db_status gives true here and an empty
        /// dictionary from DbStatus.
        /// </summary>
        public bool hasDbStatus() { return hasProperty("db_status"); }
        /// <summary>
        /// Same loop as DbStatus over redis_status, producing RedisStatusType values.
        /// </summary>
        public Dictionary<string, Status.ResultType.RedisStatusType> RedisStatus {
            get {
                var r = new Dictionary<string, Status.ResultType.RedisStatusType>();
                foreach(var item in asMapMapAny("redis_status")) {
                    r.Add(item.Key, (null != item.Value) ? new Status.ResultType.RedisStatusType(item.Value) : null);
                }
                return r;
            }
        }
        public bool hasRedisStatus() { return hasProperty("redis_status"); }
        
        /// <summary>
        /// DBの状態の確認結果
        /// </summary>
        public sealed class DbStatusType : JsonSchemaBakedClassGenerator.BakedBase {
            /// <summary>
            /// Reads status and elapsed_time as strings, each falling back to string.Empty.
            /// </summary>
            public DbStatusType(object json) : base(json) {}
        
            /// <summary>
            /// DBの現状
            /// </summary>
            public string Status {
                // A string, not a code number; callers compare its text.
                get { return asMapString("status", string.Empty); }
            }
            /// <summary>
            /// エラー発生と実行時間
            /// </summary>
            public string ElapsedTime {
                get { return asMapString("elapsed_time", string.Empty); }
            }
        }
        
        /// <summary>
        /// Redisの状態の確認結果
        /// </summary>
        public sealed class RedisStatusType : JsonSchemaBakedClassGenerator.BakedBase {
            /// <summary>
            /// Same two fields and fallbacks as DbStatusType, kept as a separate type.
            /// </summary>
            public RedisStatusType(object json) : base(json) {}
        
            /// <summary>
            /// DBの現状
            /// </summary>
            public string Status {
                // Read with string.Empty as the fallback, so a missing status and an empty one
                // read the same.
                get { return asMapString("status", string.Empty); }
            }
            /// <summary>
            /// エラー発生と実行時間
            /// </summary>
            public string ElapsedTime {
                get { return asMapString("elapsed_time", string.Empty); }
            }
        }
    }
}
}
