namespace Defs
{
	public static class BattleContinuousEffect
	{
		/// <summary>
		/// The codes of Defs.Battle.ContinuousEffectType that DamageParameter updates.
		/// </summary>
		public enum Kind
		{
			ATTACK = Battle.ContinuousEffectType.AtkRatio,
			ATK_SPEED = Battle.ContinuousEffectType.AtkSpeed,
			KNOCKBACK = Battle.ContinuousEffectType.KnockBack,
			HP_MAX = Battle.ContinuousEffectType.HpMax,
			AVOID = Battle.ContinuousEffectType.Avoid,
		}
	}
}
