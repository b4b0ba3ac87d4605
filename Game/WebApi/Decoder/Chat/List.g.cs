namespace WebApi.Decoder.Chat {
    public sealed class List : JsonSchemaBakedClassGenerator.BakedBaseOuter<List> {
        public List(object json) : base(json) {}

        public global::WebApi.Decoder.CommonMessageType Result { get { object x = AsMapAny["result"]; return x != null ? new global::WebApi.Decoder.CommonMessageType(x) : null; }}
        public double ResultCode { get { return asMapNumber("result_code", 0); }}
        public double ErrorCode { get { return asMapNumber("error_code", 0); }}
        public bool hasErrorCode() { return hasProperty("error_code"); }
        public double ServerTime { get { return asMapNumber("server_time", 0); }}
        public string SessionId { get { return asMapString("session_id", string.Empty); }}
        public bool hasSessionId() { return hasProperty("session_id"); }
        public double ExpireAt { get { return asMapNumber("expire_at", 0); }}
        public bool hasExpireAt() { return hasProperty("expire_at"); }
    }
}
