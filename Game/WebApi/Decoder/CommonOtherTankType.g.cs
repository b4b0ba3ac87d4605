namespace WebApi.Decoder {
    public sealed class CommonOtherTankType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonOtherTankType(object json) : base(json) {}

        public string MasterTankId { get { return asMapString("master_tank_id", string.Empty); }}
        public double Level { get { return asMapNumber("level", 0); }}
    }
}
