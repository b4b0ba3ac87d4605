namespace WebApi.Decoder {
    public sealed class CommonPresentType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonPresentType(object json) : base(json) {}

        public double Id { get { return asMapNumber("id", 0); }}
        public double UserId { get { return asMapNumber("user_id", 0); }}
        public double SenderUserId { get { return asMapNumber("sender_user_id", 0); }}
        public string ItemId { get { return asMapString("item_id", string.Empty); }}
        public double Num { get { return asMapNumber("num", 0); }}
        public double Level { get { return asMapNumber("level", 0); }}
        public bool hasLevel() { return hasProperty("level"); }
        public double SkillLevel { get { return asMapNumber("skill_level", 0); }}
        public bool hasSkillLevel() { return hasProperty("skill_level"); }
        public string MessageId { get { return asMapString("message_id", string.Empty); }}
        public string Message { get { return asMapString("message", string.Empty); }}
        public string CreatedAt { get { return asMapString("created_at", string.Empty); }}
    }
}
