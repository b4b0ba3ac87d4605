namespace WebApi.Decoder {
    public sealed class CommonMaxResourceType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonMaxResourceType(object json) : base(json) {}

        public double Ap { get { return asMapNumber("ap", 0); }}
        public bool hasAp() { return hasProperty("ap"); }
        public double Gold { get { return asMapNumber("gold", 0); }}
        public bool hasGold() { return hasProperty("gold"); }
        public double GemF { get { return asMapNumber("gem_f", 0); }}
        public bool hasGemF() { return hasProperty("gem_f"); }
        public double GemP { get { return asMapNumber("gem_p", 0); }}
        public bool hasGemP() { return hasProperty("gem_p"); }
        public double Deck { get { return asMapNumber("deck", 0); }}
        public bool hasDeck() { return hasProperty("deck"); }
        public double Unit { get { return asMapNumber("unit", 0); }}
        public bool hasUnit() { return hasProperty("unit"); }
    }
}
