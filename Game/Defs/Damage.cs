/*
 * Lists the damage kinds, from plain hits and recovery to buffs, debuffs, stun and special shots.
 */
namespace Defs
{
	public static class Damage
	{
		public enum Kind
		{
			Normal,
			Recover,
			Fix,
			Knockback,
			HpMaxBuff,
			AtkBuff,
			AtkSpdBuff,
			AvdBuff,
			HpMaxDebuff,
			AtkDebuff,
			AtkSpdDebuff,
			AvdDebuff,
			Stun,
			Panzer,
			SkillShot,
			Gatling,
		}
	}
}
