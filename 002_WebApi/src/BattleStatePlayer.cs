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

	public EnemyCardEjector EnemyCardAutoEjector = new EnemyCardEjector();
}
