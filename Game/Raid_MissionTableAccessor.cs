/// <summary>
/// The raid missions ("Raid_Mission" table) by mission id: the raid code of its bosses and the AP a
/// battle costs the raid's owner and a helper.
/// </summary>
public class Raid_MissionTableAccessor : TableAccessor
{
    public Raid_MissionTableAccessor() : base("Raid_Mission")
    {
    }

    public string getRaidCode(string id) { return getString(id, "raid_code"); }
    public double getAp(string id) { return getNumber(id, "ap"); }
    public double getHelpAp(string id) { return getNumber(id, "help_ap"); }
}
