/// <summary>
/// The enemies' skills ("Enemy_Skill" table).
/// </summary>
public class Enemy_SkillTableAccessor : TableAccessor
{
    protected Enemy_SkillTableAccessor() : base("Enemy_Skill")
    {
    }

    public float getCastTime(string id) { return (float)getNumber(id, "cast_time"); }
}
