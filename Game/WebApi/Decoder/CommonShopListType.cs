/*
 * Wraps one shop product: its id, display index, name, description, price, and the two gem counts
 * it grants.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonShopListType : JsonSchemaBakedClassGenerator.BakedBase
  {
    /// <summary>
    /// Index, CostAmount and both gem counts are doubles, so using any of them as an array index or
    /// integer count needs a cast.
    /// </summary>
    public CommonShopListType(object json):
      base(json)
    {
    }
    // 商品ID
    public string Id { get { return this.asMapString("id", string.Empty); } }
    // 表示順序
    public double Index { get { return this.asMapNumber("index", 0D); } }
    // 商品名
    public string Name { get { return this.asMapString("name", string.Empty); } }
    // 商品説明
    public string Desc { get { return this.asMapString("desc", string.Empty); } }
    // 料金（日本円）
    public double CostAmount { get { return this.asMapNumber("cost_amount", 0D); } }
    // 獲得（有償）船石数
    public double GemCount { get { return this.asMapNumber("gem_count", 0D); } }
    // 獲得（無償）船石数
    public double GemCountFree { get { return this.asMapNumber("gem_count_free", 0D); } }
  }

}
