/// <summary>
/// The soldiers ("Soldier" table).
/// </summary>
public class SoldierTableAccessor : BattleUnitTableAccessor
{
    protected SoldierTableAccessor() : base("Soldier")
    {
    }

    /// <summary>
    /// When the row or field is missing, these getters give an empty string, 0 or false.
    /// </summary>
    public string getBaseAttribute(string id) { return getString(id, "base_attribute"); }

    /// <summary>
    /// Passes id and kind straight to playVoice.
    /// </summary>
    public void playBattleVoiceRandom(string id, int kind) { playVoice(id, kind); }

    /// <summary>
    /// A numeric value counts as true when it is non-zero.
    /// </summary>
    public bool getIsDisplay(string id) { return getBool(id, "is_display"); }
    public double getPhase(string id) { return getNumber(id, "phase"); }
    public string getEvolutionId(string id) { return getString(id, "evolution_id"); }
    public double getIndex(string id) { return getNumber(id, "index"); }
    public string getLongName(string id) { return getString(id, "long_name"); }
    public string getLongDesc(string id) { return getString(id, "long_desc"); }
    public string getVoice(string id) { return getString(id, "voice"); }

    public System.Collections.Generic.List<string> getLoveEventScriptsEx(string id)
    {
        // Each element is cast to string, so a non-string entry such as a number throws
        // InvalidCastException; a missing field gives an empty list.
        return getList(id, "love_event_scripts").ConvertAll(x => (string)x);
    }
}
