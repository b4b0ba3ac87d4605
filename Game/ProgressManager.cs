using UnityEngine;

/// <summary>
/// The battle's progress: the phase the field is in and the scroll of the view. Its events come
/// through BattleEventManager like the units' own.
/// </summary>
public class ProgressManager : BaseUnitManager
{
	public enum Phase
	{
		Move,
		Stop,
		Boss,
	}

	/// <summary>
	/// How far the view has scrolled, in view units.
	/// </summary>
	public static float scrollPoint_g = 0f;

	public static ProgressManager Instance { get; private set; }

	public Phase NowPhase { get; set; }

	/// <summary>
	/// What is left of the scroll's acceleration; a wave entry waits until it is about zero.
	/// </summary>
	public float Accel { get; set; }

	public int MyPlayerId { get; set; }

	/// <summary>
	/// Whether the logical grid is shown (there is no view here: a change is logged).
	/// </summary>
	public bool DispGridModelStatus { get; private set; }

	public void setDispGridModel(bool isDisp)
	{
		DispGridModelStatus = isDisp;
		Debug.Log("grid model: " + (isDisp ? "on" : "off"));
	}

	/// <summary>
	/// Gives every living unit of this player the order, through the battle's events.
	/// </summary>
	public void setOrderPlayerAll(ACTION action)
	{
		BattleMain main = ServiceLocator<BattleMain>.InstanceOrNull;
		foreach (int handle in main.LogicalSoldierManager.activeSoldierHandles(sol => 0 < sol.getLife() && sol.isPlayerSide() && sol.getPlayerHash() == MyPlayerId))
		{
			main.EventMan.addBattleEventQueue(0f, new ObjID(ObjID.OBJTYPE.Player, main.LogicalSoldierManager.getByHandle(handle).getUnitId()).ToInt(), (int)action, 0, 0f, 0, 0, 0, 0);
		}
		Debug.Log("order all: " + action);
	}

	void Awake()
	{
		Instance = this;
	}
}
