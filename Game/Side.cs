/// <summary>
/// Marks which side something belongs to: the player's, the enemy's, or None.
/// </summary>
public static class Side
{
	public enum Type
	{
		None,
		Player,
		Enemy,
	}
}
