/*
 * Wraps repeat-quest progress: daily and weekly points, the weekly stamp, the end times of the day
 * and the week, and whether the week is switching over. Its keys match those of
 * CommonVentureInfoType one for one.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRepeatQuestInfoType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonRepeatQuestInfoType(object json):
      base(json)
    {
    }
    /// <summary>
    /// Falls back to string.Empty, so check for an empty string rather than null.
    /// </summary>
    public string MissionConditionId { get { return this.asMapString("mission_condition_id", string.Empty); } }
    // デイリーポイント
    public double DailyPoint { get { return this.asMapNumber("daily_point", 0D); } }
    // ウィークリーポイント
    public double WeeklyPoint { get { return this.asMapNumber("weekly_point", 0D); } }
    // ウィークリースタンプ
    public double WeeklyStamp { get { return this.asMapNumber("weekly_stamp", 0D); } }
    // デイリー終了時間
    public double DayEndAt { get { return this.asMapNumber("day_end_at", 0D); } }
    // ウィークリー終了時間
    public double WeekEndAt { get { return this.asMapNumber("week_end_at", 0D); } }
    // ウィークリー切り替え中on
    public bool IsWeekSwitched { get { return this.asMapBoolean("is_week_switched", false); } }
  }

}
