public static class BattleEvent
{
	/// <summary>
	/// Event actions beyond BaseUnitManager.ACTION.
	/// </summary>
	public enum Type
	{
		AI_Command = 100,
	}
}
