/// <summary>
/// The quests' manager; its multiplayer handler is there while this player is in a room.
/// </summary>
public class QuestManager
{
	public static QuestManager Instance { get; } = new QuestManager();

	private readonly MultiPlayUIHandler handler_ = new MultiPlayUIHandler();

	public MultiPlayUIHandler MPHandlerInstanceOrNull
	{
		get
		{
			var net = ServiceLocator<MonolithNetManager>.InstanceOrNull;
			return null != net && net.IsInRoom ? handler_ : null;
		}
	}
}

/// <summary>
/// The multiplayer screen's side of the room.
/// </summary>
public class MultiPlayUIHandler
{
	/// <summary>
	/// Ends the room: this player leaves it and the room is gone.
	/// </summary>
	public void shutdownRoom()
	{
		UnityEngine.Debug.Log("room shutdown");
		ServiceLocator<MonolithNetManager>.Instance.leaveRoom();
	}
}
