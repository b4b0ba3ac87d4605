/*
 * Wraps one venture-quest reward tier: the Threshold to reach, then the reward Id and Num, using
 * the same keys as the other reward-tier types.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonVentureQuestRewardsType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonVentureQuestRewardsType(object json):
      base(json)
    {
    }
    // 到達ポイント
    public double Threshold { get { return this.asMapNumber("threshold", 0D); } }
    // 報酬ID
    public string Id { get { return this.asMapString("id", string.Empty); } }
    // 数量
    public double Num { get { return this.asMapNumber("num", 0D); } }
  }

}
