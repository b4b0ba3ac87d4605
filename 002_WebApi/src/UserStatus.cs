/// <summary>
/// The signed-in user's state that the screens share.
/// </summary>
public class UserStatus
{
	/// <summary>
	/// What the next battle is played with.
	/// </summary>
	public BattleExecParam BattleParam { get; set; }
}
