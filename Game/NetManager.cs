/*
 * Wraps Photon's PhotonNetwork for the game: setup connects once, and the room requests (create,
 * join, random join) each store one pending callback that the first room result from Photon
 * answers, joined or failed. The seven system callbacks report member changes, disconnects,
 * connection failures, room property changes and leaving. Each member's integer sync status is
 * kept by player name, set locally and pushed to the others by RPC, and a newcomer is sent every
 * existing member's status. Actor ids are kept in order of entry to give game player numbers, and
 * leaving or disconnecting clears both.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The result's type depends on the event: the room, a PhotonPlayer, Photon's code-and-message
/// array, a DisconnectCause as int, a property Hashtable or null.
/// </summary>
public delegate void Callback(NetCommStatus status, object result);

public enum NetCommStatus
{
	Ok,
	Error,
}

/// <summary>
/// A room member as the game sees it.
/// </summary>
public class NetPlayer
{
	public string	name;
	public int		actorID;
}

/// <summary>
/// Options of a new room (PUN's RoomOptions).
/// </summary>
public class RoomCreateOptions
{
	public bool		IsVisible = true;
	public bool		IsOpen = true;
	public int		MaxPlayers;
	public Hashtable	Properties;
	public string[]	PropertyForLobby;
}

/// <summary>
/// Photon connection, lobby and room with the game's callbacks, RPCs and a sync status per player
/// (keyed by player name) that every member shares.
/// </summary>
public class NetManager : Photon.MonoBehaviour
{
	protected bool	isSetup_ = false;
	/// <summary>
	/// A name with no entry reads as status 0; other members' entries arrive only through
	/// rpcUpdateSyncStatus.
	/// </summary>
	protected Dictionary<string, int>	sameStatus_ = new Dictionary<string, int>();

	/// <summary>
	/// Any of these may be null; call skips a null one.
	/// </summary>
	private Callback	addMember_, removeMember_, disconnect_, joinMember_, connectionFail_, updateRoomProperty_, leaveRoom_;
	/// <summary>
	/// Only one request waits at a time, so a new create or join replaces an unanswered callback,
	/// and only the latest caller hears the result.
	/// </summary>
	private Callback	roomCallback_;
	private bool		isJoinLobby_;
	/// <summary>
	/// Actor ids in order of entry; a member who leaves stays listed, so later members keep their
	/// numbers.
	/// </summary>
	private List<int>	actors_ = new List<int>();

	public string MyPlayerId { get; private set; }
	public bool IsDispSameStatus { get; set; }
	public bool IsJoinLobby { get { return isJoinLobby_; } }
	public bool IsInRoom { get { return PhotonNetwork.inRoom; } }
	public bool IsRoomMaster { get { return PhotonNetwork.isMasterClient; } }

	/// <summary>
	/// The room members in order of entry.
	/// </summary>
	public List<NetPlayer> GamePlayerList
	{
		get { return PhotonNetwork.playerList.OrderBy(p => p.ID).Select(p => new NetPlayer { name = p.name, actorID = p.ID }).ToList(); }
	}

	protected virtual void Update()
	{
	}

	protected virtual void OnDestroy()
	{
		release();
	}

	void OnGUI()
	{
		if (!IsDispSameStatus)
		{
			return;
		}
		int y = 0;
		foreach (var status in sameStatus_)
		{
			GUI.Label(new Rect(0, 20 * y++, 300, 20), status.Key + " : " + status.Value);
		}
	}

	public virtual bool setup(string versionKey = "", string userId = null)
	{
		// Returns false without connecting when already set up; release or a disconnect clears
		// isSetup_.
		return !isSetup_ && setupMain(versionKey, userId);
	}

	protected bool setupMain(string ver, string userId)
	{
		MyPlayerId = userId;
		PhotonNetwork.playerName = userId;
		// isSetup_ records whether the connect call started, so a failed start lets setup try
		// again.
		isSetup_ = PhotonNetwork.ConnectUsingSettings(ver);
		return isSetup_;
	}

	public void setSystemCallback(Callback addMember, Callback removeMember, Callback disconnect, Callback joinMember,
								Callback connectionFail, Callback updateRoomProperty, Callback leaveRoom)
	{
		addMember_ = addMember;
		removeMember_ = removeMember;
		disconnect_ = disconnect;
		joinMember_ = joinMember;
		connectionFail_ = connectionFail;
		updateRoomProperty_ = updateRoomProperty;
		leaveRoom_ = leaveRoom;
	}

	/// <summary>
	/// Leaves the room and lets setup connect again.
	/// </summary>
	public void release()
	{
		leaveRoom();
		isSetup_ = false;
	}

	public bool createRoom(string roomName, RoomCreateOptions options, Callback callback)
	{
		roomCallback_ = callback;
		RoomOptions roomOptions = new RoomOptions();
		roomOptions.isVisible = options.IsVisible;
		roomOptions.isOpen = options.IsOpen;
		// Cast to byte, so only 0 to 255 pass unchanged; 300 would become 44.
		roomOptions.maxPlayers = (byte)options.MaxPlayers;
		roomOptions.customRoomProperties = options.Properties;
		roomOptions.customRoomPropertiesForLobby = options.PropertyForLobby;
		return PhotonNetwork.CreateRoom(roomName, roomOptions);
	}

	public bool joinRoom(string roomName, bool createIfNotExists, Callback callback)
	{
		roomCallback_ = callback;
		return PhotonNetwork.JoinRoom(roomName, createIfNotExists);
	}

	public bool searchJoinRandomRoom(Hashtable expectedProperties, int maxPlayers, string sqlFilter, Callback callback)
	{
		roomCallback_ = callback;
		return PhotonNetwork.JoinRandomRoom(expectedProperties, (byte)maxPlayers, sqlFilter);
	}

	public virtual bool joinRandomRoom(MonolithRoomProperties property, Callback callback)
	{
		// A max player count of 0 lets the random join match rooms of any size.
		return searchJoinRandomRoom(property.SearchHash, 0, property.SQLFilter, callback);
	}

	public void setRoomProperty(Hashtable properties, Callback callback)
	{
		// Outside a room the callback hears Error at once; otherwise Ok comes back in the same
		// call, with whatever customProperties holds right after setting.
		if (!PhotonNetwork.inRoom)
		{
			callback(NetCommStatus.Error, null);
			return;
		}
		PhotonNetwork.room.SetCustomProperties(properties);
		callback(NetCommStatus.Ok, PhotonNetwork.room.customProperties);
	}

	/// <summary>
	/// Leaves the room; every member's sync status is forgotten.
	/// </summary>
	public bool leaveRoom()
	{
		// Cleared before leaving so no statuses or actor numbers carry into the next room;
		// leaveRoom_ is called later from OnLeftRoom.
		sameStatus_.Clear();
		actors_.Clear();
		return PhotonNetwork.LeaveRoom();
	}

	public void commRPC(string methodName, PhotonTargets target, object[] parameters)
	{
		// Outside a room the RPC is dropped without notice.
		if (PhotonNetwork.inRoom)
		{
			photonView.RPC(methodName, target, parameters);
		}
	}

	/// <summary>
	/// The game's player number of a Photon actor: its place in the order of entry into the room
	/// (kept after it leaves), -1 when never a member.
	/// </summary>
	public int roomMemberId2GamePlayerId(int actorId)
	{
		// With actors_ holding 1, 2 and 5, actor 5 gives 2 and actor 7 gives -1.
		return actors_.IndexOf(actorId);
	}

	public bool isRoomOwner(string playerId)
	{
		return PhotonNetwork.inRoom && PhotonNetwork.masterClient != null && PhotonNetwork.masterClient.name == playerId;
	}

	public bool kickFromRoom(string playerId)
	{
		PhotonPlayer player = PhotonNetwork.playerList.FirstOrDefault(p => p.name == playerId);
		return IsRoomMaster && player != null && PhotonNetwork.CloseConnection(player);
	}

	public int GetPlayerSyncStatus(string playerId)
	{
		int status;
		// A null id is looked up as the empty string, the same key updatePlayerSyncStatus uses for
		// a null own id.
		return sameStatus_.TryGetValue(playerId ?? string.Empty, out status) ? status : 0;
	}

	/// <summary>
	/// Sets this player's sync status and tells the other members.
	/// </summary>
	public void updatePlayerSyncStatus(int status)
	{
		sameStatus_[MyPlayerId ?? string.Empty] = status;
		commRPC("rpcUpdateSyncStatus", PhotonTargets.Others, new object[]{status});
	}

	[RPC]
	private void rpcUpdateSyncStatus(int status, PhotonMessageInfo info)
	{
		// Keyed by the sender's name, so two members with the same name share one entry.
		sameStatus_[info.sender.name] = status;
	}

	/// <summary>
	/// Whether every room member reports this status.
	/// </summary>
	public bool IsSameAllSyncStatus(int status)
	{
		// A member who never reported reads as 0, so IsSameAllSyncStatus(0) holds for them;
		// outside a room the result is false.
		return PhotonNetwork.inRoom && PhotonNetwork.playerList.All(p => GetPlayerSyncStatus(p.name) == status);
	}

	// Photon callbacks
	void OnJoinedLobby()
	{
		isJoinLobby_ = true;
	}

	void OnJoinedRoom()
	{
		// Rebuilt from the members present, sorted by actor id, whenever this client joins.
		actors_ = PhotonNetwork.playerList.Select(p => p.ID).OrderBy(id => id).ToList();
		// The requester is answered before joinMember_ is told about this player.
		answerRoom(NetCommStatus.Ok, PhotonNetwork.room);
		call(joinMember_, NetCommStatus.Ok, PhotonNetwork.player);
	}

	void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		answerRoom(NetCommStatus.Error, codeAndMsg);
	}

	void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		answerRoom(NetCommStatus.Error, codeAndMsg);
	}

	void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		answerRoom(NetCommStatus.Error, codeAndMsg);
	}

	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		// the newcomer learns this player's status
		commRPC("rpcUpdateSyncStatus", PhotonTargets.Others, new object[]{GetPlayerSyncStatus(MyPlayerId)});
		actors_.Add(player.ID);
		call(addMember_, NetCommStatus.Ok, player);
		call(joinMember_, NetCommStatus.Ok, player);
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		// Only the status is dropped; the actor id stays in actors_ so the numbers do not shift.
		sameStatus_.Remove(player.name);
		call(removeMember_, NetCommStatus.Ok, player);
	}

	void OnLeftRoom()
	{
		call(leaveRoom_, NetCommStatus.Ok, null);
	}

	void OnDisconnectedFromPhoton()
	{
		isJoinLobby_ = false;
		// Lets setup connect again after a disconnect.
		isSetup_ = false;
		sameStatus_.Clear();
		actors_.Clear();
		call(disconnect_, NetCommStatus.Ok, null);
	}

	void OnConnectionFail(DisconnectCause cause)
	{
		call(connectionFail_, NetCommStatus.Error, (int)cause);
	}

	void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		call(connectionFail_, NetCommStatus.Error, (int)cause);
	}

	void OnPhotonCustomRoomPropertiesChanged(Hashtable changed)
	{
		call(updateRoomProperty_, NetCommStatus.Ok, changed);
	}

	private void answerRoom(NetCommStatus status, object result)
	{
		// Cleared before the call so that a room request made inside the callback keeps its own
		// callback.
		Callback callback = roomCallback_;
		roomCallback_ = null;
		call(callback, status, result);
	}

	private static void call(Callback callback, NetCommStatus status, object result)
	{
		if (callback != null)
		{
			callback(status, result);
		}
	}
}
