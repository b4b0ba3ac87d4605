/// <summary>
/// The princesses' voices ("Voice_Princess" table), by princess id, each with its tank country.
/// </summary>
public class Voice_PrincessTableAccessor : BattleUnitTableAccessor
{
    protected Voice_PrincessTableAccessor() : base("Voice_Princess")
    {
    }

    public string getCountry(string id) { return getString(id, "country"); }

    public void playVoiceRandom(string id, int kind) { playVoice(id, kind); }
}
