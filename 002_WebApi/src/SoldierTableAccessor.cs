/// <summary>
/// The soldiers ("Soldier" table).
/// </summary>
public class SoldierTableAccessor : BattleUnitTableAccessor
{
    protected SoldierTableAccessor() : base("Soldier")
    {
    }

    public string getBaseAttribute(string id) { return getString(id, "base_attribute"); }

    public void playBattleVoiceRandom(string id, int kind) { playVoice(id, kind); }
}
