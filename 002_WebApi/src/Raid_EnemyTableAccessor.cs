/// <summary>
/// The raid bosses ("Raid_Enemy" table) and the AI script each one runs.
/// </summary>
public class Raid_EnemyTableAccessor : BattleUnitTableAccessor
{
    protected Raid_EnemyTableAccessor() : base("Raid_Enemy")
    {
    }

    public string getAi(string id) { return getString(id, "ai"); }
}
