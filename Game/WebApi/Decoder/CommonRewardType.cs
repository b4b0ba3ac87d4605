/*
 * Wraps a single reward: an Id string with an empty-string fallback and a Num count with a 0
 * fallback.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRewardType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonRewardType(object json):
      base(json)
    {
    }
    // 報酬ID
    public string Id { get { return this.asMapString("id", string.Empty); } }
    // 数量
    public double Num { get { return this.asMapNumber("num", 0D); } }
  }

}
