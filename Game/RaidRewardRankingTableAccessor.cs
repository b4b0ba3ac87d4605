using System.Collections.Generic;

/// <summary>
/// A raid's ranking rewards: the table the raid schedule names, one row per rank range ("range"
/// [min, max]) with the item ids and counts given.
/// </summary>
public class RaidRewardRankingTableAccessor : TableAccessor
{
    protected RaidRewardRankingTableAccessor() : base("RaidRewardRanking")
    {
    }

    public void setUp(string tableName) { setUpTable(tableName); }
    public List<object> getRange(string id) { return getList(id, "range"); }
    public List<object> getItemIds(string id) { return getList(id, "item_ids"); }
    public List<object> getItemCounts(string id) { return getList(id, "item_counts"); }
}
