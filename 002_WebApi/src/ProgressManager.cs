/// <summary>
/// The battle's progress: the phase the field is in and the scroll of the view. Its events come
/// through BattleEventManager like the units' own.
/// </summary>
public class ProgressManager : BaseUnitManager
{
	public enum Phase
	{
		Move,
		Stop,
		Boss,
	}

	/// <summary>
	/// How far the view has scrolled, in view units.
	/// </summary>
	public static float scrollPoint_g = 0f;

	public static ProgressManager Instance { get; private set; }

	public Phase NowPhase { get; set; }

	/// <summary>
	/// What is left of the scroll's acceleration; a wave entry waits until it is about zero.
	/// </summary>
	public float Accel { get; set; }

	public int MyPlayerId { get; set; }

	void Awake()
	{
		Instance = this;
	}
}
