/*
 * Wraps one help request: the requesting player's id and name, the target raid's state, and the
 * enemy to show. The enemy is wrapped as a CommonRaidbossInfoType, or is null when its stored
 * value is null.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRaidbossHelpType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonRaidbossHelpType(object json):
      base(json)
    {
    }
    // プレイヤーID
    public double UserId { get { return this.asMapNumber("user_id", 0D); } }
    // プレイヤー名
    public string Name { get { return this.asMapString("name", string.Empty); } }
    // 対象レイドの討伐状態
    public double State { get { return this.asMapNumber("state", 0D); } }
    // 表示する敵情報
    public CommonRaidbossInfoType Enemy { get { object o = this.AsMapAny["enemy"]; return (o != null ? new CommonRaidbossInfoType(o) : null); } }
  }

}
