using UnityEngine;

/// <summary>
/// A unit slot of a deck page (the deck edit screen keeps none yet).
/// </summary>
public class DeckUnitItem : MonoBehaviour
{
}
