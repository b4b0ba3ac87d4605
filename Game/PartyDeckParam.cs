using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A deck's page on the deck edit screen: its name, and the tank button.
/// </summary>
public class PartyDeckParam : MonoBehaviour
{
    public Button tankButton;

    public void init(DeckInfo deck)
    {
        WindowController.findItem<Text>(this.gameObject, "deckName").text = deck.name;
    }
}
