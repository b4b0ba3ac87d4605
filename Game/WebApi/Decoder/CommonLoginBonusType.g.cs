namespace WebApi.Decoder {
    public sealed class CommonLoginBonusType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonLoginBonusType(object json) : base(json) {}

        public double TotalLogin { get { return asMapNumber("total_login", 0); }}
        public string ItemId { get { return asMapString("item_id", string.Empty); }}
        public double ItemNum { get { return asMapNumber("item_num", 0); }}
        public string NextItemId { get { return asMapString("next_item_id", string.Empty); }}
        public double NextItemNum { get { return asMapNumber("next_item_num", 0); }}
        public double RemainingDays { get { return asMapNumber("remaining_days", 0); }}
        public string SpecialBonusItemId { get { return asMapString("special_bonus_item_id", string.Empty); }}
        public double SpecialBonusItemNum { get { return asMapNumber("special_bonus_item_num", 0); }}
    }
}
