/// <summary>
/// Runs the events sent to the player's units.
/// </summary>
public class PlayerUnitManager : BaseUnitManager
{
}
