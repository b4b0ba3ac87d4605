namespace WebApi.Decoder.Account {
    public sealed class Create : JsonSchemaBakedClassGenerator.BakedBaseOuter<Create> {
        public Create(object json) : base(json) {}

        public Create.ResultType Result { get { object x = AsMapAny["result"]; return x != null ? new Create.ResultType(x) : null; }}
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

            public double LoginId { get { return asMapNumber("login_id", 0); }}
            public string PassCode { get { return asMapString("pass_code", string.Empty); }}
            public double UserId { get { return asMapNumber("user_id", 0); }}
            public double TutorialState { get { return asMapNumber("tutorial_state", 0); }}
            public bool hasTutorialState() { return hasProperty("tutorial_state"); }
            public double AssetVersion { get { return asMapNumber("asset_version", 0); }}
        }
    }
}
