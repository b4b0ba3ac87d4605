/// <summary>
/// Runs the events sent to the player's units.
/// </summary>
public class PlayerUnitManager : BaseUnitManager
{
	protected override void panzerLockOn(BattleEventQueue e)
	{
		setPanzerLockOn(e, true);
	}

	protected override void panzerUnLock(BattleEventQueue e)
	{
		setPanzerLockOn(e, false);
	}

	/// <summary>
	/// A tank's lock-on as its player sent it: the tank takes it and the target's sight follows.
	/// </summary>
	void setPanzerLockOn(BattleEventQueue e, bool isLockOn)
	{
		BattleMain main = ServiceLocator<BattleMain>.InstanceOrNull;
		BattleLogicalSoldier tank = main.LogicalSoldierManager.searchLogicalUnitFromObjid(e.Sender.UniqueId);
		if (null == tank)
		{
			return;
		}
		tank.setPanzerLockOn(e.arg0, isLockOn);
		BattleSoldier target = main.SoldierManager.getByHandle(e.arg0);
		if (null == target || null == target.PanzerLockOn)
		{
			return;
		}
		if (isLockOn)
		{
			target.PanzerLockOn.lockOnCursor(tank.getPlayerHash());
		}
		else
		{
			target.PanzerLockOn.unLockOnCursor(tank.getPlayerHash());
		}
	}
}
