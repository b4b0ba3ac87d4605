/*
 * Wraps one quest-status JSON object, and each getter reads its key when called, with 0 as the
 * fallback. SlotFlags comes back as a double, so testing bits 0 to 2 needs an integer cast first;
 * for example, 5 sets bits 0 and 2.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonQuestStatusType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonQuestStatusType(object json):
      base(json)
    {
    }
    // ベストスコア
    public double Score { get { return this.asMapNumber("score", 0D); } }
    // 開放状態
    public double OpenStatus { get { return this.asMapNumber("open_status", 0D); } }
    // スロット使用可能フラグ (bit0 - bit2)
    public double SlotFlags { get { return this.asMapNumber("slot_flags", 0D); } }
    // プレイ回数
    public double PlayCount { get { return this.asMapNumber("play_count", 0D); } }
    // クリア回数
    public double ClearCount { get { return this.asMapNumber("clear_count", 0D); } }
  }

}
