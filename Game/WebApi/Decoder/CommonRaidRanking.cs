/*
 * Wraps a raid ranking JSON object. RaidId, Total and State are read when called. The ranking map
 * becomes a new dictionary that keeps the source keys, with each non-null entry wrapped in the
 * nested RankingType.
 */
using System.Collections.Generic;
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRaidRanking : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonRaidRanking(object json):
      base(json)
    {
    }
    // レイドID
    public double RaidId { get { return this.asMapNumber("raid_id", 0D); } }
    // ランキング
    public System.Collections.Generic.Dictionary<string, CommonRaidRanking.RankingType> Ranking { get {   System.Collections.Generic.Dictionary<string, CommonRaidRanking.RankingType> dict = new System.Collections.Generic.Dictionary<string, CommonRaidRanking.RankingType>();
        // Each read of Ranking rebuilds the whole dictionary from asMapMapAny, so a caller that
        // loops over it more than once should keep the result instead of reading the property
        // again.
        foreach(KeyValuePair<string, object> kv in this.asMapMapAny("ranking")) {
          // Null entries are kept as null values rather than dropped, so consumers must null-check
          // each value; Dictionary.Add throws ArgumentException if the same key turns up twice.
          dict.Add(kv.Key, kv.Value == null ? null : new CommonRaidRanking.RankingType(kv.Value));
        }
        return dict; } }
    // プレイヤー数
    public double Total { get { return this.asMapNumber("total", 0D); } }
    // 開催状態
    public double State { get { return this.asMapNumber("state", 0D); } }
  #region Baked types
    /// <summary>アクセス不要</summary>
    public sealed class RankingType : JsonSchemaBakedClassGenerator.BakedBase
    {
      /// <summary>
      /// One ranking row. Rank, UserId, Level and Score come back as doubles, which hold whole
      /// numbers exactly only up to 2^53.
      /// </summary>
      public RankingType(object json):
        base(json)
      {
      }
      // 順位
      public double Rank { get { return this.asMapNumber("rank", 0D); } }
      // プレイヤーID
      public double UserId { get { return this.asMapNumber("user_id", 0D); } }
      // プレイヤー名
      public string Name { get { return this.asMapString("name", string.Empty); } }
      // プレイヤーレベル
      public double Level { get { return this.asMapNumber("level", 0D); } }
      // リーダー艦ID
      public string LeaderUnit { get { return this.asMapString("leader_unit", string.Empty); } }
      // レベル最大強化値
      public double UnitMaxLevel { get { return this.asMapNumber("unit_max_level", 0D); } }
      // 合計ポイント
      public double Score { get { return this.asMapNumber("score", 0D); } }
    }
  #endregion
  }

}
