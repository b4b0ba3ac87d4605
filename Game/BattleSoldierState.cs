/// <summary>
/// What a battle unit is doing, as the view and the other units see it.
/// </summary>
public enum BattleSoldierState
{
	Idling,
	Maneuvering,
	MainAttacking,
	Damaging,
	DamagingBeam,
	Stun,
	TankBeam,
	RidingTank,
	Dying,
	Dead,
	RaidDead,
	BattlePhaseEnd,
	WaitTank,
	MoveDefault,
	WaitMoveDefault,
	AllWaitTank,
	MoveNextPhase,
}
