using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's decks and what the deck screens share: setup takes a local copy of the decks and
/// the current deck from UserStatus, updateUserStatusDecks saves them (deck/modify) and writes the
/// server's answer back.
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

    /// <summary>
    /// Deck id -> deck, as edited.
    /// </summary>
    public Dictionary<int, DeckInfo> LocalDeckInfos { get; private set; }

    public int CurrentDeckIndex { get; set; }

    public DeckInfo CurrentDeck
    {
        get { return this.LocalDeckInfos[this.CurrentDeckIndex]; }
    }

    /// <summary>
    /// The deck slot being chosen on the unit select screen (-1: none).
    /// </summary>
    public int SelectUnitNo { get; private set; } = -1;

    public void setup()
    {
        var status = ServiceLocator<UserStatus>.Instance;
        this.LocalDeckInfos = status.Decks.Values.Select(d => new DeckInfo(d)).OrderBy(d => d.deckId).ToDictionary(d => d.deckId);
        this.CurrentDeckIndex = this.LocalDeckInfos.ContainsKey(status.ActiveDeckId) ? status.ActiveDeckId : this.LocalDeckInfos.Keys.FirstOrDefault();
    }

    public void cleanup()
    {
        this.LocalDeckInfos = null;
        this.cleanUpSelectUnitData();
    }

    /// <summary>
    /// The tank edit screen's parts list is not in this build: there is nothing to clear.
    /// </summary>
    public void cleanupTankPartsInfoList()
    {
    }

    public void cleanUpSelectUnitData()
    {
        this.SelectUnitNo = -1;
    }

    /// <summary>
    /// The sum of the levels of the deck's units.
    /// </summary>
    public double getPartyBattleLevel(DeckInfo deck)
    {
        var units = ServiceLocator<UserStatus>.Instance.Units;
        WebApi.Decoder.CommonUnitType unit;
        return deck.unitIds.Sum(id => units.TryGetValue(id.ToString(), out unit) ? unit.Level : 0);
    }

    /// <summary>
    /// Saves the decks and the current deck; callback runs once answered.
    /// </summary>
    public void updateUserStatusDecks(Action callback)
    {
        var active = this.CurrentDeckIndex;
        var param = new Dictionary<string, object>
        {
            { "decks", this.LocalDeckInfos.Values.Select(d => (object)d.toParam()).ToList() },
            { "active_deck_id", active },
        };
        WebApi.Caller.deck_modify(param, dec =>
        {
            if (0 == dec.ResultCode && 0 == dec.ErrorCode && null != dec.Result)
            {
                var status = ServiceLocator<UserStatus>.Instance;
                status.Decks = dec.Result.Decks;
                status.ActiveDeckId = active;
            }
            else
            {
                Debug.LogWarning("deck/modify failed: " + dec.ErrorCode);
            }
            callback();
        });
    }
}
