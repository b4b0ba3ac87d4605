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

        public class PointInfo
        {
            public int NowPoint;
        }

        /// <summary>
        /// AP: what battles cost.
        /// </summary>
        public PointInfo BattlePoint { get; private set; } = new PointInfo();

        public int Gold { get; set; }

        public double UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string PlayerName
        {
            get { return name; }
        }
    }

    public PlayerInfo Player { get; private set; } = new PlayerInfo();

    public int TutorialState { get; set; }

    /// <summary>
    /// What the next battle is played with.
    /// </summary>
    public BattleExecParam BattleParam { get; set; }

    /// <summary>
    /// Takes the resources a reply gives.
    /// </summary>
    public void updateResources(WebApi.Decoder.CommonResourceType resources)
    {
        if (resources.hasGold())
        {
            Player.Gold = (int)resources.Gold;
        }
        if (resources.hasAp())
        {
            Player.BattlePoint.NowPoint = (int)resources.Ap;
        }
    }
}
