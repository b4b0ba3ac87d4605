using UnityEngine;

/// <summary>
/// Runs the events sent to the enemies, including the raid-boss AI's attack orders.
/// </summary>
public class EnemyUnitManager : BaseUnitManager
{
	/// <summary>
	/// True while enemies stand on the field.
	/// </summary>
	public bool IsBattlePhase
	{
		get { return 0 < ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.countEnemyUnit(); }
	}

	protected override void doAction(BattleEventQueue e)
	{
		if (e.action != (int)BattleEvent.Type.AI_Command)
		{
			base.doAction(e);
			return;
		}
		BattleLogicalSoldier own = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.searchLogicalUnitFromObjid(e.Sender.UniqueId);
		if (own != null)
		{
			own.setNextAction(BattleLogicalSoldier.NextAction.Attack, e);
		}
	}
}
