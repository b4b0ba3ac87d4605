namespace WebApi.Decoder {
    public sealed class CommonOtherUnitType : JsonSchemaBakedClassGenerator.BakedBase {
        public CommonOtherUnitType(object json) : base(json) {}

        public string MasterUnitId { get { return asMapString("master_unit_id", string.Empty); }}
        public double Level { get { return asMapNumber("level", 0); }}
        public double MaxLevel { get { return asMapNumber("max_level", 0); }}
        public double Hp { get { return asMapNumber("hp", 0); }}
        public double Atk { get { return asMapNumber("atk", 0); }}
        public string SkillId { get { return asMapString("skill_id", string.Empty); }}
        public bool hasSkillId() { return hasProperty("skill_id"); }
        public double SkillLevel { get { return asMapNumber("skill_level", 0); }}
        public bool hasSkillLevel() { return hasProperty("skill_level"); }
        public double SkillCost { get { return asMapNumber("skill_cost", 0); }}
        public bool hasSkillCost() { return hasProperty("skill_cost"); }
    }
}
