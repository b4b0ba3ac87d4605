namespace WebApi.Decoder {
    public sealed class CommonProfileType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonProfileType(object json) : base(json) {}

        public double UserId { get { return asMapNumber("user_id", 0); }}
        public bool hasUserId() { return hasProperty("user_id"); }
        public string Name { get { return asMapString("name", string.Empty); }}
        public bool hasName() { return hasProperty("name"); }
        public string NameTextId { get { return asMapString("name_text_id", string.Empty); }}
        public bool hasNameTextId() { return hasProperty("name_text_id"); }
        public double Level { get { return asMapNumber("level", 0); }}
        public bool hasLevel() { return hasProperty("level"); }
        public double Exp { get { return asMapNumber("exp", 0); }}
        public bool hasExp() { return hasProperty("exp"); }
        public double TutorialState { get { return asMapNumber("tutorial_state", 0); }}
        public bool hasTutorialState() { return hasProperty("tutorial_state"); }
        public double InviteCode { get { return asMapNumber("invite_code", 0); }}
        public bool hasInviteCode() { return hasProperty("invite_code"); }
        public string PlayerId { get { return asMapString("player_id", string.Empty); }}
        public bool hasPlayerId() { return hasProperty("player_id"); }
        public double MainUnitUid { get { return asMapNumber("main_unit_uid", 0); }}
        public bool hasMainUnitUid() { return hasProperty("main_unit_uid"); }
        public string Comment { get { return asMapString("comment", string.Empty); }}
        public bool hasComment() { return hasProperty("comment"); }
        public string CommentTextId { get { return asMapString("comment_text_id", string.Empty); }}
        public bool hasCommentTextId() { return hasProperty("comment_text_id"); }
    }
}
