/// <summary>
/// The battle's shared numbers ("Battle_Common" table, field "value").
/// </summary>
public class Battle_CommonTableAccessor : TableAccessor
{
    protected Battle_CommonTableAccessor() : base("Battle_Common")
    {
    }

    public double getValue(string id) { return getNumber(id, "value"); }
}
