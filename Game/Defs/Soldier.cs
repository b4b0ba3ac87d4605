/*
 * Soldier attack range classes, from none through near and middle to far.
 */
namespace Defs
{
	public static class Soldier
	{
		public enum AttackRange
		{
			None,
			Near,
			Middle,
			Far,
		}
	}
}
