using System.Collections.Generic;

/// <summary>
/// The areas of one world, a table per world named by its area quest id: each area's mission ids
/// and name text id. Empty until setUp.
/// </summary>
public class AreaWorldTableAccessor : JsonTableAccessorCore
{
    public void setUp(string areaQuestId)
    {
        reset(ServiceLocator<TableResources>.Instance.getTable(areaQuestId), areaQuestId);
    }

    public List<object> getMissionId(string id) { return getList(id, "mission_id"); }
    public string getName(string id) { return getString(id, "name"); }
}
