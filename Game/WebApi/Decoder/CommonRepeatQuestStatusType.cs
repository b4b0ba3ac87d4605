/*
 * Wraps repeat-quest status: open state, play and clear counts, sort order and condition flags,
 * each a double with 0 as the fallback. The keys are the same as those of
 * CommonVentureQuestStatusType.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRepeatQuestStatusType : JsonSchemaBakedClassGenerator.BakedBase
  {
    /// <summary>
    /// ConditionFlags comes back as a double, so bit tests on it need a cast to an integer type
    /// first.
    /// </summary>
    public CommonRepeatQuestStatusType(object json):
      base(json)
    {
    }
    // 開放状態
    public double OpenStatus { get { return this.asMapNumber("open_status", 0D); } }
    // プレイ回数
    public double PlayCount { get { return this.asMapNumber("play_count", 0D); } }
    // クリア回数
    public double ClearCount { get { return this.asMapNumber("clear_count", 0D); } }
    // クエストのソート順
    public double SortOrder { get { return this.asMapNumber("sort_order", 0D); } }
    // クリア条件フラグ
    public double ConditionFlags { get { return this.asMapNumber("condition_flags", 0D); } }
  }

}
