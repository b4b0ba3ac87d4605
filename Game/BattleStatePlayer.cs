/// <summary>
/// The mission's progress: whether the game has ended and which enemy wave is on the field.
/// </summary>
public class BattleStatePlayer
{
	public enum State
	{
		Playing,
		EndGame,
	}

	public class EnemyCardEjector
	{
		public int NowWave;
		public int RealWave;
		public int WaveCount = 1;
	}

	public State MissionProgressState = State.Playing;

	/// <summary>
	/// Tutorial gates of the tank's lock-on: none at all, or only while the tutorial waits for one.
	/// </summary>
	public bool IsTutorialNoLockOn { get; set; }
	public bool IsTutorialWaitLockOn { get; set; }

	public EnemyCardEjector EnemyCardAutoEjector = new EnemyCardEjector();
}
