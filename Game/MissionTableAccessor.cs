/// <summary>
/// The missions ("Mission" table): start and end script, name text id, category ("singleNormal",
/// "multiNormal" ...) and whether it is enabled.
/// </summary>
public class MissionTableAccessor : TableAccessor
{
    public MissionTableAccessor() : base("Mission")
    {
    }

    public string getStartScript(string id) { return getString(id, "start_script"); }
    public string getEndScript(string id) { return getString(id, "end_script"); }
    public string getName(string id) { return getString(id, "name"); }
    public string getCategory(string id) { return getString(id, "category"); }
    public bool getEnable(string id) { return getBool(id, "enable"); }
}
