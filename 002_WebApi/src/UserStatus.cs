/// <summary>
/// The player's state as the server last gave it: the login fills it, the menus, raids and battles
/// read it.
/// </summary>
public class UserStatus
{
    public class PlayerInfo
    {
        public double userId;
        public string name = string.Empty;
        public string comment = string.Empty;
    }

    public PlayerInfo Player { get; private set; } = new PlayerInfo();

    public int TutorialState { get; set; }

    /// <summary>
    /// What the next battle is played with.
    /// </summary>
    public BattleExecParam BattleParam { get; set; }
}
