/*
 * Wraps a raid schedule entry: the raid id, reward and script values as strings, start, end and
 * notify times as numbers, and a string-to-string Missions map read through asMapMapString.
 */
using System.Collections.Generic;
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRaidScheduleType : JsonSchemaBakedClassGenerator.BakedBase
  {
    /// <summary>
    /// StartAt, EndAt and NotifyAt are doubles with 0 as the fallback, so an unset time reads as 0
    /// and never as null.
    /// </summary>
    public CommonRaidScheduleType(object json):
      base(json)
    {
    }
    // レイドid
    public double RaidId { get { return this.asMapNumber("raid_id", 0D); } }
    // ランキング報酬
    public string RankingReward { get { return this.asMapString("ranking_reward", string.Empty); } }
    // 開催終了後獲得できるポイント報酬
    public string PointReward { get { return this.asMapString("point_reward", string.Empty); } }
    // 導入ストーリー
    public string EventScript { get { return this.asMapString("event_script", string.Empty); } }
    // レイド開始日時
    public double StartAt { get { return this.asMapNumber("start_at", 0D); } }
    // レイド終了日時
    public double EndAt { get { return this.asMapNumber("end_at", 0D); } }
    // 終了通知日時
    public double NotifyAt { get { return this.asMapNumber("notify_at", 0D); } }
    // 報酬獲得条件一覧
    public System.Collections.Generic.Dictionary<string, string> Missions { get { return this.asMapMapString("missions"); } }
  }

}
