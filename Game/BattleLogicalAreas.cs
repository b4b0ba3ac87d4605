/*
 * Keeps one soldier bucket per area index, up to BattleLogicalWorld.maxArea_g. A soldier's area
 * comes from its x cell alone. Removal goes through the soldier's own AreaNode instead of an area
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleLogicalAreas
{
    // 逻辑场景区域
    private List<BattleLogicalArea> areas_;

    public BattleLogicalAreas()
    {
        areas_ = new List<BattleLogicalArea>(BattleLogicalWorld.maxArea_g);
        for (int i = 0; i < BattleLogicalWorld.maxArea_g; i++)
        {
            areas_.Add(new BattleLogicalArea());
        }
    }

    public void clear()
    {
        for (int i = 0; i < areas_.Count; i++)
        {
            areas_[i].clear();
        }
    }

    public int calcAreaIndex(int x, int z)
    {
        // z is ignored, so areas are vertical strips along x; with 10 cells per area, x=25 gives
        // area 2.
        return x / BattleLogicalWorld.xCellsInArea_g;
    }

    public void add(int areaIndex, BattleLogicalSoldier soldier)
    {
        areas_[areaIndex].add(soldier);
    }

    public void remove(BattleLogicalSoldier soldier)
    {
        LinkedListNode<BattleLogicalSoldier> node = soldier.AreaNode;
        LinkedList<BattleLogicalSoldier> list = node.List;
        // A node that is already detached has no list, so removing a soldier twice does nothing.
        if (list == null)
        {
            return;
        }
        list.Remove(node);
    }

    public BattleLogicalArea get(int areaIndex)
    {
        return areas_[areaIndex];
    }
}
