/// <summary>
/// The enemies of the stages ("Enemy" table): each row names its stage and its spawn cell.
/// </summary>
public class EnemyTableAccessor : BattleUnitTableAccessor
{
    protected EnemyTableAccessor() : base("Enemy")
    {
    }

    public string getStage(string id) { return getString(id, "stage"); }
    public int getX(string id) { return (int)getNumber(id, "x"); }
    public int getZ(string id) { return (int)getNumber(id, "z"); }
}
