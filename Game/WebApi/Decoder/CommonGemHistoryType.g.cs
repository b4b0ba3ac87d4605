namespace WebApi.Decoder {
    public sealed class CommonGemHistoryType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonGemHistoryType(object json) : base(json) {}

        public double State { get { return asMapNumber("state", 0); }}
        public double Num { get { return asMapNumber("num", 0); }}
        public string Time { get { return asMapString("time", string.Empty); }}
    }
}
