/*
 * Copies one decoded server deck into editable fields, with its unit ids put in slot order, and
 * toParam turns it back into a dictionary for saving.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One deck: its units (unit ids in slot order) and its tank.
/// </summary>
public class DeckInfo
{
    public int deckId;
    public string name;
    public List<double> unitIds;
    public string tankId;
    public string tankBase;
    public string tankArmor;
    public string tankOption;

    public DeckInfo(WebApi.Decoder.CommonDeckType deck)
    {
        this.deckId = (int)deck.DeckId;
        this.name = deck.Name;
        // The keys are slot numbers as text, sorted as numbers so "10" comes after "9"; a key that
        // is not a number makes int.Parse throw.
        this.unitIds = deck.UnitIds.OrderBy(p => int.Parse(p.Key)).Select(p => p.Value).ToList();
        this.tankId = deck.TankId;
        this.tankBase = deck.TankBase;
        this.tankArmor = deck.TankArmor;
        this.tankOption = deck.TankOption;
    }

    /// <summary>
    /// The deck as deck/modify takes it.
    /// </summary>
    public Dictionary<string, object> toParam()
    {
        // unit_ids goes out as a List<object> holding the same doubles, still in slot order.
        return new Dictionary<string, object>
        {
            { "deck_id", this.deckId }, { "name", this.name }, { "unit_ids", this.unitIds.Cast<object>().ToList() },
            { "tank_id", this.tankId }, { "tank_base", this.tankBase }, { "tank_armor", this.tankArmor }, { "tank_option", this.tankOption },
        };
    }
}
