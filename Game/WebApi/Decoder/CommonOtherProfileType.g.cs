namespace WebApi.Decoder {
    public sealed class CommonOtherProfileType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonOtherProfileType(object json) : base(json) {}

        public double UserId { get { return asMapNumber("user_id", 0); }}
        public string Name { get { return asMapString("name", string.Empty); }}
        public double Level { get { return asMapNumber("level", 0); }}
        public double State { get { return asMapNumber("state", 0); }}
        public double Fp { get { return asMapNumber("fp", 0); }}
        public bool hasFp() { return hasProperty("fp"); }
        public double Gold { get { return asMapNumber("gold", 0); }}
        public bool hasGold() { return hasProperty("gold"); }
        public double Locked { get { return asMapNumber("locked", 0); }}
        public bool hasLocked() { return hasProperty("locked"); }
        public global::WebApi.Decoder.CommonOtherUnitType LeaderUnit { get { object x = AsMapAny["leader_unit"]; return x != null ? new global::WebApi.Decoder.CommonOtherUnitType(x) : null; }}
        public global::WebApi.Decoder.CommonOtherTankType LeaderTank { get { object x = AsMapAny["leader_tank"]; return x != null ? new global::WebApi.Decoder.CommonOtherTankType(x) : null; }}
        public string Comment { get { return asMapString("comment", string.Empty); }}
        public bool hasComment() { return hasProperty("comment"); }
        public string LoginAt { get { return asMapString("login_at", string.Empty); }}
        public bool hasLoginAt() { return hasProperty("login_at"); }
    }
}
