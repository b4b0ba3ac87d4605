using System.Collections.Generic;

/// <summary>
/// A raid's point rewards: the table the raid schedule names, one row per raid point reached
/// ("beat_point"), repeating when "loop_flag" is set.
/// </summary>
public class RaidRewardContributeTableAccessor : TableAccessor
{
    public RaidRewardContributeTableAccessor() : base("RaidRewardContribute")
    {
    }

    public void setup(string tableName) { setUpTable(tableName); }
    public double getBeatPoint(string id) { return getNumber(id, "beat_point"); }
    public bool getLoopFlag(string id) { return getBool(id, "loop_flag"); }
    public List<object> getItemIds(string id) { return getList(id, "item_ids"); }
    public List<object> getItemCounts(string id) { return getList(id, "item_counts"); }
}
