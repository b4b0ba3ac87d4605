namespace WebApi.Decoder {
    public sealed class CommonDeckType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonDeckType(object json) : base(json) {}

        public double DeckId { get { return asMapNumber("deck_id", 0); }}
        public string Name { get { return asMapString("name", string.Empty); }}
        public bool hasName() { return hasProperty("name"); }
        public string TankId { get { return asMapString("tank_id", string.Empty); }}
        public bool hasTankId() { return hasProperty("tank_id"); }
        public string TankBase { get { return asMapString("tank_base", string.Empty); }}
        public string TankArmor { get { return asMapString("tank_armor", string.Empty); }}
        public string TankOption { get { return asMapString("tank_option", string.Empty); }}
        public System.Collections.Generic.Dictionary<string, double> UnitIds { get { return asMapMapNumber("unit_ids"); }}
    }
}
