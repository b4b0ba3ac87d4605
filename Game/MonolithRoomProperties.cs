using ExitGames.Client.Photon;

/// <summary>
/// The room's custom properties: the room code and the lock status, the latter listed in the lobby
/// so that a random join can search on it.
/// </summary>
public class MonolithRoomProperties
{
	private const string KEY_ROOM_CODE = "RoomCode";
	private const string KEY_LOCK_STATUS = "LockStatus";

	public string	RoomCode { get; set; }
	public int		LockStatus { get; set; }
	public string	SQLFilter { get; set; }

	public void setParam(Hashtable hash)
	{
		if (hash == null)
		{
			return;
		}
		RoomCode = hash[KEY_ROOM_CODE] as string;
		LockStatus = hash[KEY_LOCK_STATUS] is int ? (int)hash[KEY_LOCK_STATUS] : 0;
	}

	public Hashtable CreateHash
	{
		get
		{
			Hashtable hash = SearchHash;
			hash[KEY_ROOM_CODE] = RoomCode;
			return hash;
		}
	}

	public Hashtable SearchHash
	{
		get
		{
			Hashtable hash = new Hashtable();
			hash[KEY_LOCK_STATUS] = LockStatus;
			return hash;
		}
	}

	public string[] ParamHashLobby
	{
		get { return new string[]{ KEY_LOCK_STATUS }; }
	}
}
