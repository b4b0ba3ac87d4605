/*
 * Wraps one raid battle log entry: the player's id and name, the mission and enemy level, the end
 * state, the damage dealt, a message, and when the battle happened.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRaidbossLogType : JsonSchemaBakedClassGenerator.BakedBase
  {
    /// <summary>
    /// Time here is a double, while CommonSerialCodeHistoryType.Time is a string, so the two cannot
    /// be compared without conversion.
    /// </summary>
    public CommonRaidbossLogType(object json):
      base(json)
    {
    }
    // ユーザーid
    public double UserId { get { return this.asMapNumber("user_id", 0D); } }
    // ユーザー名
    public string Name { get { return this.asMapString("name", string.Empty); } }
    // 進行ルート
    public string MissionId { get { return this.asMapString("mission_id", string.Empty); } }
    // 艦隊レベル
    public double EnemyLevel { get { return this.asMapNumber("enemy_level", 0D); } }
    // 終了ステータス
    public double State { get { return this.asMapNumber("state", 0D); } }
    // 累積ダメージ
    public double Damage { get { return this.asMapNumber("damage", 0D); } }
    // 挑戦者への期待コメント
    public string Message { get { return this.asMapString("message", string.Empty); } }
    // 挑戦日時
    public double Time { get { return this.asMapNumber("time", 0D); } }
  }

}
