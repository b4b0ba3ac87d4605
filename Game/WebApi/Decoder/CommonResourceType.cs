/*
 * Wraps the player's resource totals: the current value and refill time for Ap, gold, two gem
 * balances, medals, fp and a monthly payment value. Every getter has a has... companion that
 * checks the same key, so callers can tell a sent field from the 0 fallback.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonResourceType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonResourceType(object json):
      base(json)
    {
    }
    // 現在の燃料
    public double Ap { get { return this.asMapNumber("ap", 0D); } }
    /// <summary>
    /// hasAp and Ap must use the same key string, and the same holds for every getter and has...
    /// pair below.
    /// </summary>
    public bool hasAp() { return this.hasProperty("ap"); }
    // 次の燃料回復までの所要時間
    public double ApTime { get { return this.asMapNumber("ap_time", 0D); } }
    public bool hasApTime() { return this.hasProperty("ap_time"); }
    public double Gold { get { return this.asMapNumber("gold", 0D); } }
    public bool hasGold() { return this.hasProperty("gold"); }
    /// <summary>
    /// GemF and GemP are read from separate keys, and nothing here combines them.
    /// </summary>
    public double GemF { get { return this.asMapNumber("gem_f", 0D); } }
    public bool hasGemF() { return this.hasProperty("gem_f"); }
    public double GemP { get { return this.asMapNumber("gem_p", 0D); } }
    public bool hasGemP() { return this.hasProperty("gem_p"); }
    public double Medal { get { return this.asMapNumber("medal", 0D); } }
    public bool hasMedal() { return this.hasProperty("medal"); }
    public double Fp { get { return this.asMapNumber("fp", 0D); } }
    public bool hasFp() { return this.hasProperty("fp"); }
    public double MonthlyPayment { get { return this.asMapNumber("monthly_payment", 0D); } }
    public bool hasMonthlyPayment() { return this.hasProperty("monthly_payment"); }
  }

}
