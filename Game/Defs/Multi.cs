/*
 * Holds a single read-only constant capping the number of players.
 */
namespace Defs
{
	public static class Multi
	{
		public static readonly int PlayerNumMax = 4;
	}
}
