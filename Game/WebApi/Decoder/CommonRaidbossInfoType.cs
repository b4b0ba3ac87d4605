/*
 * Wraps the enemy details shown for a raid boss: mission id, enemy level, HP and time limit. It is
 * built by the Enemy getters of the raid result, top info and help request types.
 */
namespace WebApi.Decoder {
  /// <summary>アクセス不要</summary>
  public sealed class CommonRaidbossInfoType : JsonSchemaBakedClassGenerator.BakedBase
  {
    public CommonRaidbossInfoType(object json):
      base(json)
    {
    }
    // 進行ルート
    public string MissionId { get { return this.asMapString("mission_id", string.Empty); } }
    // 艦隊レベル
    public double EnemyLevel { get { return this.asMapNumber("enemy_level", 0D); } }
    // 敵HP
    public double Hp { get { return this.asMapNumber("hp", 0D); } }
    // 制限時間
    public double LimitTime { get { return this.asMapNumber("limit_time", 0D); } }
  }

}
