/*
 * Decodes the raid's top-screen state: the raid state, the enemy shown, per-enemy results, the
 * player's raid point, rank and damage, the sortie cost, and maps of help requests and battle
 * logs. Each map getter builds a new dictionary on every read and wraps the non-null entries in
 * EnemyResultsType, CommonRaidbossHelpType or CommonRaidbossLogType. CommonRaidResultType reaches
 * this type through its Info getter.
 */
using System.Collections.Generic;
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRaidTopInfoType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonRaidTopInfoType(object json):
      base(json)
    {
    }
    // レイド開催状態
    public double State { get { return this.asMapNumber("state", 0D); } }
    // 表示する敵情報
    public CommonRaidbossInfoType Enemy { get { object o = this.AsMapAny["enemy"]; return (o != null ? new CommonRaidbossInfoType(o) : null); } }
    // 討伐状況
    public System.Collections.Generic.Dictionary<string, CommonRaidTopInfoType.EnemyResultsType> EnemyResults { get {   System.Collections.Generic.Dictionary<string, CommonRaidTopInfoType.EnemyResultsType> dict = new System.Collections.Generic.Dictionary<string, CommonRaidTopInfoType.EnemyResultsType>();
        // EnemyResults, HelpRequests and Logs each rebuild from asMapMapAny on every access, so
        // read each one once and keep the dictionary when iterating.
        foreach(KeyValuePair<string, object> kv in this.asMapMapAny("enemy_results")) {
          // Null values are stored as null rather than skipped, so a look-up by key needs a null
          // check.
          dict.Add(kv.Key, kv.Value == null ? null : new CommonRaidTopInfoType.EnemyResultsType(kv.Value));
        }
        return dict; } }
    // レイド経験値
    public double RaidPoint { get { return this.asMapNumber("raid_point", 0D); } }
    // ランキング
    public double Rank { get { return this.asMapNumber("rank", 0D); } }
    // 累積与ダメージ
    public double MaxDamage { get { return this.asMapNumber("max_damage", 0D); } }
    // 出撃消費資金
    public double EncountCost { get { return this.asMapNumber("encount_cost", 0D); } }
    // 救援要請一覧
    public System.Collections.Generic.Dictionary<string, CommonRaidbossHelpType> HelpRequests { get {   System.Collections.Generic.Dictionary<string, CommonRaidbossHelpType> dict = new System.Collections.Generic.Dictionary<string, CommonRaidbossHelpType>();
        // Each help request carries its own Enemy, built as a CommonRaidbossInfoType just like the
        // Enemy getter above.
        foreach(KeyValuePair<string, object> kv in this.asMapMapAny("help_requests")) {
          dict.Add(kv.Key, kv.Value == null ? null : new CommonRaidbossHelpType(kv.Value));
        }
        return dict; } }
    // 討伐ログ
    public System.Collections.Generic.Dictionary<string, CommonRaidbossLogType> Logs { get {   System.Collections.Generic.Dictionary<string, CommonRaidbossLogType> dict = new System.Collections.Generic.Dictionary<string, CommonRaidbossLogType>();
        // Log keys are copied as they are from the source map; Dictionary.Add throws
        // ArgumentException if a key repeats.
        foreach(KeyValuePair<string, object> kv in this.asMapMapAny("logs")) {
          dict.Add(kv.Key, kv.Value == null ? null : new CommonRaidbossLogType(kv.Value));
        }
        return dict; } }
  #region Baked types
    /// <summary>アクセス不要</summary>
    public sealed class EnemyResultsType : JsonSchemaBakedClassGenerator.BakedBase
    {
      /// <summary>
      /// Per-enemy win tally. MissionId and EnemyLevel use the same keys as CommonRaidbossInfoType,
      /// so the two can be matched on those fields.
      /// </summary>
      public EnemyResultsType(object json):
        base(json)
      {
      }
      // 進行ルート
      public string MissionId { get { return this.asMapString("mission_id", string.Empty); } }
      // 艦隊レベル
      public double EnemyLevel { get { return this.asMapNumber("enemy_level", 0D); } }
      // 回数
      public double WinCount { get { return this.asMapNumber("win_count", 0D); } }
    }
  #endregion
  }

}
