/// <summary>
/// Fixed logical tick rate of 60 frames per second, shared as a constant.
/// </summary>
public class BattleLogicalTimer {
	public static readonly int fps_g = 60;
}
