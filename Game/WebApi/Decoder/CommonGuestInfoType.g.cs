namespace WebApi.Decoder {
    public sealed class CommonGuestInfoType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonGuestInfoType(object json) : base(json) {}

        public global::WebApi.Decoder.CommonProfileType Profile { get { object x = AsMapAny["profile"]; return x != null ? new global::WebApi.Decoder.CommonProfileType(x) : null; }}
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonUnitType> Units { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonUnitType>(); foreach (var kv in asMapMapAny("units")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonUnitType(kv.Value) : null);} return retval; }}
        public bool hasUnits() { return hasProperty("units"); }
        public System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonTankType> Tanks { get { var retval = new System.Collections.Generic.Dictionary<string, global::WebApi.Decoder.CommonTankType>(); foreach (var kv in asMapMapAny("tanks")){ retval.Add(kv.Key, kv.Value != null ? new global::WebApi.Decoder.CommonTankType(kv.Value) : null);} return retval; }}
        public bool hasTanks() { return hasProperty("tanks"); }
    }
}
