namespace WebApi.Decoder.Account {
    public sealed class Login : JsonSchemaBakedClassGenerator.BakedBaseOuter<Login> {
        public Login(object json) : base(json) {}

        public Login.ResultType Result { get { object x = AsMapAny["result"]; return x != null ? new Login.ResultType(x) : null; }}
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

            public double UserId { get { return asMapNumber("user_id", 0); }}
            public double TutorialState { get { return asMapNumber("tutorial_state", 0); }}
            public bool hasTutorialState() { return hasProperty("tutorial_state"); }
            public double AssetVersion { get { return asMapNumber("asset_version", 0); }}
        }
    }
}
