/*
 * Wraps one serial-code history row with three strings: the execution time, the serial code and a
 * message. Time is a string here, not a number, so it must be parsed before any comparison.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonSerialCodeHistoryType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonSerialCodeHistoryType(object json):
      base(json)
    {
    }
    // 実行日時
    public string Time { get { return this.asMapString("time", string.Empty); } }
    // シリアルID
    public string SerialCode { get { return this.asMapString("serial_code", string.Empty); } }
    // コメント
    public string Message { get { return this.asMapString("message", string.Empty); } }
  }

}
