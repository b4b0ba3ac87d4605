/// <summary>
/// The worlds of a quest kind (e.g. "world_single"): category "normal" or "event", the area quest
/// table it leads to, and its name text id.
/// </summary>
public class WorldTableAccessor : TableAccessor
{
    public WorldTableAccessor(string tableName) : base(tableName)
    {
    }

    public string getCategory(string id) { return getString(id, "category"); }
    public string getAreaQuestId(string id) { return getString(id, "area_quest_id"); }
    public string getName(string id) { return getString(id, "name"); }
}
