namespace WebApi.Decoder.Account {
    public sealed class Handoff : JsonSchemaBakedClassGenerator.BakedBaseOuter<Handoff> {
        public Handoff(object json) : base(json) {}

        public Handoff.ResultType Result { get { object x = AsMapAny["result"]; return x != null ? new Handoff.ResultType(x) : null; }}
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

            public double State { get { return asMapNumber("state", 0); }}
            public double LoginId { get { return asMapNumber("login_id", 0); }}
            public string PassCode { get { return asMapString("pass_code", string.Empty); }}
            public double UserId { get { return asMapNumber("user_id", 0); }}
            public string Name { get { return asMapString("name", string.Empty); }}
            public double Level { get { return asMapNumber("level", 0); }}
        }
    }
}
