/// <summary>
/// The affection ranks ("Soldier_Affection_Growth" table, keyed by rank).
/// </summary>
public class SoldierAffectionGrowthTableAccessor : TableAccessor
{
    protected SoldierAffectionGrowthTableAccessor() : base("Soldier_Affection_Growth")
    {
    }
}
