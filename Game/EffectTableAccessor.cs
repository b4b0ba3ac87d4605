/// <summary>
/// The attack effects ("Effect" table).
/// </summary>
public class EffectTableAccessor : TableAccessor
{
    protected EffectTableAccessor() : base("Effect")
    {
    }

    /// <summary>
    /// Each getter reads one column of the effect's row by id, casting the table's number to float.
    /// </summary>
    public float getMoveSpeed(string id) { return (float)getNumber(id, "move_speed"); }
    /// <summary>
    /// Reads the "knockback" column, as the unit tables do.
    /// </summary>
    public float getNockbackAttackForce(string id) { return (float)getNumber(id, "knockback"); }
    public bool getIsSkill(string id) { return getBool(id, "is_skill"); }
}
