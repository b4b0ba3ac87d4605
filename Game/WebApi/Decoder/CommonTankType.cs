/*
 * Wraps one tank's stats: master id, level, experience, combat values, special attack fields, cost
 * and recovery values, and a combined power figure. Every stat is a double with 0 as the fallback,
 * and none has a has... check, so a missing stat and a real 0 read the same.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonTankType : JsonSchemaBakedClassGenerator.BakedBase
  {
    /// <summary>
    /// CommonRaidResultType.Tanks creates one of these for each non-null map entry.
    /// </summary>
    public CommonTankType(object json):
      base(json)
    {
    }
    // 元になる戦艦ID
    public string MasterTankId { get { return this.asMapString("master_tank_id", string.Empty); } }
    // 強化値
    public double Level { get { return this.asMapNumber("level", 0D); } }
    // 経験値
    public double Exp { get { return this.asMapNumber("exp", 0D); } }
    // 耐久力
    public double Hp { get { return this.asMapNumber("hp", 0D); } }
    // 対艦攻撃力
    public double Atk { get { return this.asMapNumber("atk", 0D); } }
    // 行動力
    public double Aspd { get { return this.asMapNumber("aspd", 0D); } }
    /// <summary>
    /// BlowAtk through Capacity carry no comment of their own; each key is the snake_case form of
    /// its getter name.
    /// </summary>
    public double BlowAtk { get { return this.asMapNumber("blow_atk", 0D); } }
    public double BlowDef { get { return this.asMapNumber("blow_def", 0D); } }
    public double NormalDef { get { return this.asMapNumber("normal_def", 0D); } }
    public double SkillDef { get { return this.asMapNumber("skill_def", 0D); } }
    public double AtkRange { get { return this.asMapNumber("atk_range", 0D); } }
    public double AtkScope { get { return this.asMapNumber("atk_scope", 0D); } }
    public double Capacity { get { return this.asMapNumber("capacity", 0D); } }
    // 特殊攻撃（アビリティ）
    public double SpecialAtk { get { return this.asMapNumber("special_atk", 0D); } }
    // 特殊攻撃発動の必要戦力
    public double SpecialCharge { get { return this.asMapNumber("special_charge", 0D); } }
    /// <summary>
    /// MaxCost and RideRecovery follow the same pattern, a double with 0 as the fallback.
    /// </summary>
    public double MaxCost { get { return this.asMapNumber("max_cost", 0D); } }
    public double RideRecovery { get { return this.asMapNumber("ride_recovery", 0D); } }
    // 総合戦力
    public double Comprehensive { get { return this.asMapNumber("comprehensive", 0D); } }
  }

}
