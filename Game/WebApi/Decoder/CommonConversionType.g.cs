namespace WebApi.Decoder {
    public sealed class CommonConversionType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonConversionType(object json) : base(json) {}

        public string BeforeId { get { return asMapString("before_id", string.Empty); }}
        public double BeforeNum { get { return asMapNumber("before_num", 0); }}
        public System.Collections.Generic.Dictionary<string, string> AfterIds { get { return asMapMapString("after_ids"); }}
        public bool hasAfterIds() { return hasProperty("after_ids"); }
        public System.Collections.Generic.Dictionary<string, double> AfterNums { get { return asMapMapNumber("after_nums"); }}
        public bool hasAfterNums() { return hasProperty("after_nums"); }
    }
}
