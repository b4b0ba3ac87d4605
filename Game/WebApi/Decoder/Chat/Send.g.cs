namespace WebApi.Decoder.Chat {
    public sealed class Send : JsonSchemaBakedClassGenerator.BakedBaseOuter<Send> {
        public Send(object json) : base(json) {}

        public Send.ResultType Result { get { object x = AsMapAny["result"]; return x != null ? new Send.ResultType(x) : null; }}
        public double ResultCode { get { return asMapNumber("result_code", 0); }}
        public double ErrorCode { get { return asMapNumber("error_code", 0); }}
        public bool hasErrorCode() { return hasProperty("error_code"); }
        public double ServerTime { get { return asMapNumber("server_time", 0); }}
        public string SessionId { get { return asMapString("session_id", string.Empty); }}
        public bool hasSessionId() { return hasProperty("session_id"); }
        public double ExpireAt { get { return asMapNumber("expire_at", 0); }}
        public bool hasExpireAt() { return hasProperty("expire_at"); }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object json) : base(json) {}

            public bool Success { get { return asMapBoolean("success", false); }}
            public global::WebApi.Decoder.CommonMessageType Latest { get { object x = AsMapAny["latest"]; return x != null ? new global::WebApi.Decoder.CommonMessageType(x) : null; }}
        }
    }
}
