using System.Collections.Generic;

/// <summary>
/// The soldiers of one side standing in one strip of the world.
/// </summary>
public class BattleLogicalArea
{
    private readonly LinkedList<BattleLogicalSoldier> soldiers_ = new LinkedList<BattleLogicalSoldier>();

    public void add(BattleLogicalSoldier soldier)
    {
        if (soldier.AreaNode.List != null)
        {
            soldier.AreaNode.List.Remove(soldier.AreaNode);
        }
        soldiers_.AddLast(soldier.AreaNode);
    }

    public void clear()
    {
        soldiers_.Clear();
    }
}
