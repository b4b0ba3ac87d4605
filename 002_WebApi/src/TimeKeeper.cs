/// <summary>
/// The battle clock: the game time one battle frame covers (0 while the battle is paused).
/// </summary>
public static class TimeKeeper
{
	public static float DeltaTime { get; set; }
}
