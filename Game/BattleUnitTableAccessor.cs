using UnityEngine;

/// <summary>
/// The battle numbers every unit table (Soldier, Enemy, Raid_Enemy, Tank_Parts) holds by unit id.
/// </summary>
public class BattleUnitTableAccessor : TableAccessor
{
    protected BattleUnitTableAccessor(string tableName) : base(tableName)
    {
    }

    public int getHp(string id) { return (int)getNumber(id, "hp"); }
    public int getAttack(string id) { return (int)getNumber(id, "attack"); }
    public int getRange(string id) { return (int)getNumber(id, "range"); }
    public float getSpeed(string id) { return (float)getNumber(id, "speed"); }
    public float getAttackInterval(string id) { return (float)getNumber(id, "attack_interval"); }
    public float getKnockback(string id) { return (float)getNumber(id, "knockback"); }
    public float getDefense(string id) { return (float)getNumber(id, "defense"); }
    public string getSkill(string id) { return getString(id, "skill"); }
    public float getSkillInterval(string id) { return (float)getNumber(id, "skill_interval"); }
    /// <summary>The unit's model: its assets are "&lt;model&gt;_1tex.png", "&lt;model&gt;.gmbnrf.bytes", "_2.png" (face), "_3.png" (bust-up).</summary>
    public string getModel(string id) { return getString(id, "model"); }
    /// <summary>The asset bundle holding the unit's model.</summary>
    public string getAsset(string id) { return getString(id, "asset"); }

    /// <summary>
    /// Plays one of the row's voices of the kind ("voice_&lt;kind&gt;" lists), picked at random.
    /// </summary>
    protected void playVoice(string id, int kind)
    {
        var voices = getList(id, "voice_" + kind);
        if (0 < voices.Count)
        {
            Debug.Log("voice: " + voices[Random.Range(0, voices.Count)]);
        }
    }
}
