/// <summary>
/// The player's decks and what the deck screens share.
/// </summary>
public class DeckManager
{
    public static DeckManager Instance
    {
        get { return Singleton<DeckManager>.Instance; }
    }

    public SoldierAffectionGrowthTableAccessor SoldierAffectionGrowthTableAccessor
    {
        get { return Singleton<SoldierAffectionGrowthTableAccessor>.Instance; }
    }
}
