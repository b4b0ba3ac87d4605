/// <summary>
/// One raid-boss AI script. The "AiRaidBoss" table file holds one script per AI type at its top
/// level; a script's rows are keyed "0", "1", ... in the order they run.
/// </summary>
public class AiRaidBossTableAccessor : TableAccessor
{
    public AiRaidBossTableAccessor(string aiType) : base("AiRaidBoss")
    {
        reset(ServiceLocator<TableResources>.Instance.getTable("AiRaidBoss"), aiType);
    }

    public string getFunc(string id) { return getString(id, "func"); }
    public string getLabel(string id) { return getString(id, "label"); }
    public string getArg1(string id) { return getString(id, "arg1"); }
    public string getArg2(string id) { return getString(id, "arg2"); }
    public string getArg3(string id) { return getString(id, "arg3"); }
    public string getArg4(string id) { return getString(id, "arg4"); }
}
