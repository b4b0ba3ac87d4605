/// <summary>
/// A soldier unit as the deck selection refers to it (DeckSelectSoldierInfo).
/// </summary>
public class SoldierUnitInfo
{
}
