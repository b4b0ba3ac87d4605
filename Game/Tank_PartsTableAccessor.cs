/// <summary>
/// The tanks ("Tank_Parts" table) and the country each one is built in.
/// </summary>
public class Tank_PartsTableAccessor : BattleUnitTableAccessor
{
    protected Tank_PartsTableAccessor() : base("Tank_Parts")
    {
    }

    public string getBaseCountry(string id) { return getString(id, "country"); }
    /// <summary>The asset bundle holding the tank's model.</summary>
    public string getModelAsset(string id) { return getString(id, "model_asset"); }
}
