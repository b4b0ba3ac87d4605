/*
 * Wraps one owned unit: its ids, level and experience, base stats, a nested BonusParamType for
 * values that change only during battle, skill id, level and cost, affection values, and the lock,
 * new and immortal flags. Most getters have a has... companion that checks the same key. Fallbacks
 * differ by field: Level, MaxLevel, Hp, Atk, Aspd, SkillLevel and LoveRank pass 1, SkillId passes
 * "none", and the rest pass 0. Every fallback inside BonusParamType is 0.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonUnitType : JsonSchemaBakedClassGenerator.BakedBase
  {
    /// <summary>
    /// CommonRaidResultType.Units creates one of these for each non-null map entry.
    /// </summary>
    public CommonUnitType(object json):
      base(json)
    {
    }
    // 艦隊
    public double UnitId { get { return this.asMapNumber("unit_id", 0D); } }
    // 艦隊ID
    public string MasterUnitId { get { return this.asMapString("master_unit_id", string.Empty); } }
    // 強化値
    public double Level { get { return this.asMapNumber("level", 1D); } }
    /// <summary>
    /// Level falls back to 1, not 0, so hasLevel is the only way to tell a missing level from a
    /// real level 1.
    /// </summary>
    public bool hasLevel() { return this.hasProperty("level"); }
    // 経験値
    public double Exp { get { return this.asMapNumber("exp", 0D); } }
    /// <summary>
    /// Exp falls back to 0, unlike Level.
    /// </summary>
    public bool hasExp() { return this.hasProperty("exp"); }
    /// <summary>
    /// MaxLevel also falls back to 1, so when both keys are absent, Level and MaxLevel are both 1
    /// and a Level &gt;= MaxLevel check returns true.
    /// </summary>
    public double MaxLevel { get { return this.asMapNumber("max_level", 1D); } }
    /// <summary>
    /// hasMaxLevel checks the same key string that MaxLevel reads.
    /// </summary>
    public bool hasMaxLevel() { return this.hasProperty("max_level"); }
    // HP
    public double Hp { get { return this.asMapNumber("hp", 1D); } }
    /// <summary>
    /// Hp, Atk and Aspd fall back to 1, so a unit sent without them still reads as having nonzero
    /// stats; the has... checks show whether each key is present.
    /// </summary>
    public bool hasHp() { return this.hasProperty("hp"); }
    // 攻め
    public double Atk { get { return this.asMapNumber("atk", 1D); } }
    public bool hasAtk() { return this.hasProperty("atk"); }
    public double Aspd { get { return this.asMapNumber("aspd", 1D); } }
    public bool hasAspd() { return this.hasProperty("aspd"); }
    // 回避
    public double Flee { get { return this.asMapNumber("flee", 0D); } }
    /// <summary>
    /// Flee and the three defence values fall back to 0, not to 1 like Hp, Atk and Aspd.
    /// </summary>
    public bool hasFlee() { return this.hasProperty("flee"); }
    public double NormalDef { get { return this.asMapNumber("normal_def", 0D); } }
    public bool hasNormalDef() { return this.hasProperty("normal_def"); }
    public double SkillDef { get { return this.asMapNumber("skill_def", 0D); } }
    public bool hasSkillDef() { return this.hasProperty("skill_def"); }
    public double TankDef { get { return this.asMapNumber("tank_def", 0D); } }
    public bool hasTankDef() { return this.hasProperty("tank_def"); }
    // ボーナス威力（一時的に戦闘中だけ増減する威力）
    public CommonUnitType.BonusParamType BonusParam { get { object o = this.AsMapAny["bonus_param"]; return (o != null ? new CommonUnitType.BonusParamType(o) : null); } }
    /// <summary>
    /// BonusParam builds a new BonusParamType on every read and returns null when the stored value
    /// is null; hasBonusParam checks the key itself.
    /// </summary>
    public bool hasBonusParam() { return this.hasProperty("bonus_param"); }
    // 追加効果ID
    public string SkillId { get { return this.asMapString("skill_id", "none"); } }
    /// <summary>
    /// SkillId falls back to the string "none" rather than to string.Empty, so a no-skill test
    /// should compare against "none".
    /// </summary>
    public bool hasSkillId() { return this.hasProperty("skill_id"); }
    public double SkillLevel { get { return this.asMapNumber("skill_level", 1D); } }
    /// <summary>
    /// SkillLevel falls back to 1, while SkillCost falls back to 0.
    /// </summary>
    public bool hasSkillLevel() { return this.hasProperty("skill_level"); }
    // 追加効果消費量
    public double SkillCost { get { return this.asMapNumber("skill_cost", 0D); } }
    public bool hasSkillCost() { return this.hasProperty("skill_cost"); }
    // ケッコン状態
    public double LoveRank { get { return this.asMapNumber("love_rank", 1D); } }
    /// <summary>
    /// LoveRank falls back to 1, while AffectionPoint and AffectionTime fall back to 0.
    /// </summary>
    public bool hasLoveRank() { return this.hasProperty("love_rank"); }
    // ケッコン経験値
    public double AffectionPoint { get { return this.asMapNumber("affection_point", 0D); } }
    public bool hasAffectionPoint() { return this.hasProperty("affection_point"); }
    // ケッコン使用禁止時間
    public double AffectionTime { get { return this.asMapNumber("affection_time", 0D); } }
    public bool hasAffectionTime() { return this.hasProperty("affection_time"); }
    // ロックon
    public double Locked { get { return this.asMapNumber("locked", 0D); } }
    // 新規獲得on
    public double IsNew { get { return this.asMapNumber("is_new", 0D); } }
    // 不死flag
    public bool Immortal { get { return this.asMapBoolean("immortal", false); } }
    /// <summary>
    /// Immortal is a bool with a has... check, while Locked and IsNew are doubles without one, so
    /// those two must be tested against 0.
    /// </summary>
    public bool hasImmortal() { return this.hasProperty("immortal"); }
  #region Baked types
    /// <summary>アクセス不要</summary>
    public sealed class BonusParamType : JsonSchemaBakedClassGenerator.BakedBase
    {
      /// <summary>
      /// Uses the same stat keys as the outer unit, but every fallback here is 0. A missing bonus
      /// Hp therefore reads as 0, while a missing outer Hp reads as 1.
      /// </summary>
      public BonusParamType(object json):
        base(json)
      {
      }
      // HP
      public double Hp { get { return this.asMapNumber("hp", 0D); } }
      public bool hasHp() { return this.hasProperty("hp"); }
      // 攻め
      public double Atk { get { return this.asMapNumber("atk", 0D); } }
      public bool hasAtk() { return this.hasProperty("atk"); }
      public double Aspd { get { return this.asMapNumber("aspd", 0D); } }
      public bool hasAspd() { return this.hasProperty("aspd"); }
      // 回避
      public double Flee { get { return this.asMapNumber("flee", 0D); } }
      public bool hasFlee() { return this.hasProperty("flee"); }
      public double NormalDef { get { return this.asMapNumber("normal_def", 0D); } }
      public bool hasNormalDef() { return this.hasProperty("normal_def"); }
      public double SkillDef { get { return this.asMapNumber("skill_def", 0D); } }
      public bool hasSkillDef() { return this.hasProperty("skill_def"); }
      public double TankDef { get { return this.asMapNumber("tank_def", 0D); } }
      public bool hasTankDef() { return this.hasProperty("tank_def"); }
      // 追加効果消費量
      public double SkillCost { get { return this.asMapNumber("skill_cost", 0D); } }
      public bool hasSkillCost() { return this.hasProperty("skill_cost"); }
      // 追加効果ターン数
      public double SkillCooltime { get { return this.asMapNumber("skill_cooltime", 0D); } }
      /// <summary>
      /// SkillCooltime has no counterpart on the outer unit and exists only on the bonus values.
      /// </summary>
      public bool hasSkillCooltime() { return this.hasProperty("skill_cooltime"); }
    }
  #endregion
  }

}
