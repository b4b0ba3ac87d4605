/*
 * Decodes the outcome of one raid battle: the result state, the enemy to show, rewards, gold and
 * experience gains, raid point totals, bonus flags with their point values, and updated player
 * data such as resources, units, items and tanks. Nested objects are wrapped in their own decoder
 * types, and each map-valued getter copies its data into a new dictionary on every read. The
 * optional sections have has... checks that use the same key as their getter. Info wraps a
 * CommonRaidTopInfoType, so a result also carries the raid's top-screen state.
 */
using System.Collections.Generic;
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRaidResultType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonRaidResultType(object json):
      base(json)
    {
    }
    // 結果ID 詳細はCASEを参照
    public double State { get { return this.asMapNumber("state", 0D); } }
    // 表示する敵情報
    public CommonRaidbossInfoType Enemy { get { object o = this.AsMapAny["enemy"]; return (o != null ? new CommonRaidbossInfoType(o) : null); } }
    // 獲得した報酬一覧
    public System.Collections.Generic.Dictionary<string, CommonRaidResultType.RewardsType> Rewards { get {   System.Collections.Generic.Dictionary<string, CommonRaidResultType.RewardsType> dict = new System.Collections.Generic.Dictionary<string, CommonRaidResultType.RewardsType>();
        // Rewards is rebuilt on every access, and each non-null entry is wrapped in RewardsType.
        // It has no has... companion, so the returned dictionary is all a caller can inspect.
        foreach(KeyValuePair<string, object> kv in this.asMapMapAny("rewards")) {
          // A null entry stays in the dictionary as a null value and is not skipped.
          dict.Add(kv.Key, kv.Value == null ? null : new CommonRaidResultType.RewardsType(kv.Value));
        }
        return dict; } }
    /// <summary>
    /// Conversions follows the same rebuild-per-read pattern with CommonConversionType values.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, CommonConversionType> Conversions { get {   System.Collections.Generic.Dictionary<string, CommonConversionType> dict = new System.Collections.Generic.Dictionary<string, CommonConversionType>();
        foreach(KeyValuePair<string, object> kv in this.asMapMapAny("conversions")) {
          dict.Add(kv.Key, kv.Value == null ? null : new CommonConversionType(kv.Value));
        }
        return dict; } }
    /// <summary>
    /// Checks the same key string that Conversions reads, so a rename has to change both.
    /// </summary>
    public bool hasConversions() { return this.hasProperty("conversions"); }
    /// <summary>
    /// Gold, Exp, UnitExp and Fp pass 0 as the fallback and have no has... companion, so a caller
    /// cannot tell a real 0 from the fallback.
    /// </summary>
    public double Gold { get { return this.asMapNumber("gold", 0D); } }
    public double Exp { get { return this.asMapNumber("exp", 0D); } }
    public double UnitExp { get { return this.asMapNumber("unit_exp", 0D); } }
    public double Fp { get { return this.asMapNumber("fp", 0D); } }
    // 累積与ダメージ
    public double Damage { get { return this.asMapNumber("damage", 0D); } }
    // 実際に獲得したポイント
    public double NowRaidPoint { get { return this.asMapNumber("now_raid_point", 0D); } }
    // MVP報酬（獲得した場合のみ）
    public double MvpBonus { get { return this.asMapNumber("mvp_bonus", 0D); } }
    // 討伐ボーナス（獲得した場合のみ）
    public double BeatBonus { get { return this.asMapNumber("beat_bonus", 0D); } }
    // 更新後のレイド経験値
    public double ResultRaidPoint { get { return this.asMapNumber("result_raid_point", 0D); } }
    /// <summary>
    /// Count is a plain number with a 0 fallback and is not linked to any of the maps in this
    /// class.
    /// </summary>
    public double Count { get { return this.asMapNumber("count", 0D); } }
    // 所持経験値、所持資産
    public CommonResourceType Resources { get { object o = this.AsMapAny["resources"]; return (o != null ? new CommonResourceType(o) : null); } }
    /// <summary>
    /// hasResources tests the key itself, which is separate from the null check that Resources
    /// makes on the stored value.
    /// </summary>
    public bool hasResources() { return this.hasProperty("resources"); }
    // 各資産の所持制限
    public CommonMaxResourceType MaxResources { get { object o = this.AsMapAny["max_resources"]; return (o != null ? new CommonMaxResourceType(o) : null); } }
    /// <summary>
    /// Same pairing as hasResources: the key here must match the one MaxResources reads.
    /// </summary>
    public bool hasMaxResources() { return this.hasProperty("max_resources"); }
    // プロフィール情報
    public CommonProfileType Profile { get { object o = this.AsMapAny["profile"]; return (o != null ? new CommonProfileType(o) : null); } }
    // 獲得艦データ
    public System.Collections.Generic.Dictionary<string, CommonUnitType> Units { get {   System.Collections.Generic.Dictionary<string, CommonUnitType> dict = new System.Collections.Generic.Dictionary<string, CommonUnitType>();
        // Units rebuilds its dictionary on every read, keeps the source keys, and wraps each value
        // in CommonUnitType.
        foreach(KeyValuePair<string, object> kv in this.asMapMapAny("units")) {
          // Null entries are kept as null, so look-ups by unit key need a null check.
          dict.Add(kv.Key, kv.Value == null ? null : new CommonUnitType(kv.Value));
        }
        return dict; } }
    /// <summary>
    /// hasUnits checks the same key string that Units reads.
    /// </summary>
    public bool hasUnits() { return this.hasProperty("units"); }
    // 所持アイテム
    public System.Collections.Generic.Dictionary<string, double> Items { get { return this.asMapMapNumber("items"); } }
    /// <summary>
    /// Items comes straight from asMapMapNumber as plain doubles with no wrapper type; hasItems
    /// checks the same key.
    /// </summary>
    public bool hasItems() { return this.hasProperty("items"); }
    // 獲得戦車データ
    public System.Collections.Generic.Dictionary<string, CommonTankType> Tanks { get {   System.Collections.Generic.Dictionary<string, CommonTankType> dict = new System.Collections.Generic.Dictionary<string, CommonTankType>();
        // Tanks follows the same rebuild-per-read pattern, wrapping each value in CommonTankType.
        foreach(KeyValuePair<string, object> kv in this.asMapMapAny("tanks")) {
          dict.Add(kv.Key, kv.Value == null ? null : new CommonTankType(kv.Value));
        }
        return dict; } }
    /// <summary>
    /// hasTanks checks the same key string that Tanks reads.
    /// </summary>
    public bool hasTanks() { return this.hasProperty("tanks"); }
    // スペシャルモードボーナス
    public bool BonusSpFinish { get { return this.asMapBoolean("bonus_sp_finish", false); } }
    // 完全クリアボーナス
    public bool BonusAllSurvive { get { return this.asMapBoolean("bonus_all_survive", false); } }
    // 即時クリアボーナス
    public bool BonusClearTime { get { return this.asMapBoolean("bonus_clear_time", false); } }
    // スペシャルモードボーナス
    public double BonusSpFinishPt { get { return this.asMapNumber("bonus_sp_finish_pt", 0D); } }
    // 完全クリアボーナス
    public double BonusAllSurvivePt { get { return this.asMapNumber("bonus_all_survive_pt", 0D); } }
    // 即時クリアボーナス
    public double BonusClearTimePt { get { return this.asMapNumber("bonus_clear_time_pt", 0D); } }
    // クォータ報酬
    public bool HasQuotaReward { get { return this.asMapBoolean("has_quota_reward", false); } }
    // MVP
    public double MvpUserId { get { return this.asMapNumber("mvp_user_id", 0D); } }
    /// <summary>
    /// Tells whether mvp_user_id is present, which the 0 fallback of MvpUserId alone cannot show.
    /// </summary>
    public bool hasMvpUserId() { return this.hasProperty("mvp_user_id"); }
    // イベント基本情報
    public CommonRaidTopInfoType Info { get { object o = this.AsMapAny["info"]; return (o != null ? new CommonRaidTopInfoType(o) : null); } }
  #region Baked types
    /// <summary>アクセス不要</summary>
    public sealed class RewardsType : JsonSchemaBakedClassGenerator.BakedBase
    {
      /// <summary>
      /// One reward entry with a string Id and a numeric Num, using the same two keys as
      /// CommonRewardType.
      /// </summary>
      public RewardsType(object json):
        base(json)
      {
      }
      // 報酬ID
      public string Id { get { return this.asMapString("id", string.Empty); } }
      // 数量
      public double Num { get { return this.asMapNumber("num", 0D); } }
    }
  #endregion
  }

}
