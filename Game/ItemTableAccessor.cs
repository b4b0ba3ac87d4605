/// <summary>
/// Items, and the soldiers and parts as items ("Item" table): icon name in the "item_icon.png"
/// atlas, short name and description text ids, rarity.
/// </summary>
public class ItemTableAccessor : TableAccessor
{
    protected ItemTableAccessor() : base("Item")
    {
    }

    public string getIcon(string id) { return getString(id, "icon"); }
    public string getShortName(string id) { return getString(id, "short_name"); }
    public string getShortDesc(string id) { return getString(id, "short_desc"); }
    public float getRare(string id) { return (float)getNumber(id, "rare"); }
}
