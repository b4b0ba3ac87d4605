/// <summary>
/// Animation ids of a battle unit's model; Invalid clears the queue.
/// </summary>
public enum BattleSoldierAnimationTypes
{
	Invalid = -1,
	Idling = 0,
	Moving,
	Dash,
	Attack,
	Skill,
	PreSkill,
	PreSkill2,
	PreSkill3,
	Skill3,
	Dying,
	Glad,
	SlipStop,
	VictoryGladStart,
	VictoryGladLoop,
	WeakIdling,
	Damage,
	DamageInMoving = 16,
}
