/// <summary>
/// The raid bosses ("Raid_Enemy" table) and the AI script each one runs. A raid code has one row
/// per enemy level range; the row's HP runs from hp_min at its lowest level to hp_max at its highest.
/// </summary>
public class Raid_EnemyTableAccessor : BattleUnitTableAccessor
{
    public Raid_EnemyTableAccessor() : base("Raid_Enemy")
    {
    }

    public string getAi(string id) { return getString(id, "ai"); }
    public string getName(string id) { return getString(id, "name"); }
    public string getRaidCode(string id) { return getString(id, "raid_code"); }
    public float getHpMin(string id) { return (float)getNumber(id, "hp_min"); }
    public float getHpMax(string id) { return (float)getNumber(id, "hp_max"); }
    public float getEnemyLevelMin(string id) { return (float)getNumber(id, "enemy_level_min"); }
    public float getEnemyLevelMax(string id) { return (float)getNumber(id, "enemy_level_max"); }
}
