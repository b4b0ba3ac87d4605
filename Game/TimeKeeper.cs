/// <summary>
/// The battle clock: the game time one battle frame covers (0 while the battle is paused), run at
/// Speed times the frame time.
/// </summary>
public static class TimeKeeper
{
	public static float DeltaTime { get; set; }

	public static float Speed { get; private set; } = 1f;

	public static void speedUp() { Speed *= 2f; }
	public static void speedDown() { Speed *= 0.5f; }
	public static void speedReset() { Speed = 1f; }
}
