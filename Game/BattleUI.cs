using UnityEngine;

/// <summary>
/// The battle's icons. Nothing is drawn here; the changes are logged.
/// </summary>
public class BattleUI
{
	public static BattleUI Instance { get; set; }

	public void activeAetherCannonReady(int player)
	{
		Debug.Log("ui: aether cannon ready " + player);
	}

	public void inactiveAetherCannonReady(int player)
	{
		Debug.Log("ui: aether cannon end " + player);
	}

	public void setGetOnTankIcon(int slot)
	{
		Debug.Log("ui: get on tank " + slot);
	}

	public void renewalUiRidingMember(short player, byte slot, bool riding)
	{
		Debug.Log("ui: player " + player + " slot " + slot + (riding ? " rides" : " gets off"));
	}
}
