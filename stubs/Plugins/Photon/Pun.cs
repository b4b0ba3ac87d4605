// Stand-in for Photon Unity Networking 1.x (classic, before PunRPC): the realtime cloud can't be had,
// so rooms live in this process. The local player connects, joins the lobby, creates a room (its
// master) or fails to find one to join, and sends RPCs by method name; the answers come as PUN's callbacks
// (OnJoinedLobby, OnJoinedRoom, OnPhotonCreateRoomFailed...) to every script on the next frame.
// RPCs to the local player run at once, their arguments passed through the registered serializers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }
public enum DisconnectCause { ExceptionOnConnect = 1023, DisconnectByServer = 1041, InvalidAuthentication = 32767, AuthenticationTicketExpired = 32753 }

public class PhotonPlayer
{
    public int ID { get; internal set; } = -1;
    public string name { get; set; }
    public bool isLocal { get; internal set; }
    public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender;
    public PhotonView photonView;
    public PhotonMessageInfo(PhotonPlayer player, PhotonView view) { sender = player; photonView = view; }
}

public class PhotonStream
{
    private readonly Queue<object> data_ = new Queue<object>();
    public void SendNext(object obj) { data_.Enqueue(obj); }
    public object ReceiveNext() { return data_.Dequeue(); }
}

public class RoomOptions
{
    public bool isVisible = true;
    public bool isOpen = true;
    public byte maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class Room
{
    public string name { get; internal set; }
    public Hashtable customProperties { get; } = new Hashtable();

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (var p in propertiesToSet) customProperties[p.Key] = p.Value;
        PhotonNetwork.send("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
    }
}

public static class PhotonNetwork
{
    private static bool connected_g, insideLobby_g;
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer { isLocal = true };
    public static Room room { get; private set; }
    public static PhotonPlayer masterClient { get; private set; }

    public static string playerName { get { return player.name; } set { player.name = value; } }
    public static bool inRoom { get { return room != null; } }
    public static bool isMasterClient { get { return inRoom && masterClient == player; } }
    /// <summary>
    /// Holds only the local player in this stub, while PUN lists every player in the room.
    /// </summary>
    public static PhotonPlayer[] playerList { get { return inRoom ? new[] { player } : new PhotonPlayer[0]; } }

    /// <summary>Connects, then joins the lobby (callbacks on the next frame).</summary>
    public static bool ConnectUsingSettings(string version)
    {
        if (connected_g)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected.");
            return false;
        }
        connected_g = true;
        FrameRunner.Post(() =>
        {
            if (!connected_g) return;
            broadcast("OnConnectedToMaster");
            insideLobby_g = true;
            broadcast("OnJoinedLobby");
        });
        return true;
    }

    public static void Disconnect()
    {
        if (!connected_g) return;
        if (inRoom) send("OnLeftRoom");
        leave();
        connected_g = insideLobby_g = false;
        send("OnDisconnectedFromPhoton");
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions)
    {
        if (!ready("CreateRoom")) return false;
        room = new Room { name = roomName ?? Guid.NewGuid().ToString() };
        if (roomOptions.customRoomProperties != null) foreach (var p in roomOptions.customRoomProperties) room.customProperties[p.Key] = p.Value;
        player.ID = 1;
        masterClient = player;
        insideLobby_g = false;
        send("OnCreatedRoom");
        send("OnJoinedRoom");
        return true;
    }

    /// <summary>Another room would need another player in this process, so a join finds none.</summary>
    public static bool JoinRoom(string roomName, bool createIfNotExists)
    {
        if (createIfNotExists) return CreateRoom(roomName, new RoomOptions());
        if (!ready("JoinRoom")) return false;
        send("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" });
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, string sqlLobbyFilter)
    {
        if (!ready("JoinRandomRoom")) return false;
        // This stub always fails with no match, whereas PUN asks the server for an open, visible
        // room that matches the given properties and player count.
        send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) return false;
        leave();
        FrameRunner.Post(() =>
        {
            broadcast("OnLeftRoom");
            if (!connected_g || inRoom) return;
            insideLobby_g = true;
            broadcast("OnJoinedLobby");
        });
        return true;
    }

    /// <summary>The master client makes a player leave the room.</summary>
    public static bool CloseConnection(PhotonPlayer kickPlayer)
    {
        if (!isMasterClient || kickPlayer == null) return false;
        if (kickPlayer.isLocal) return LeaveRoom();
        // Any player other than the local one gives false here, as this stub holds no remote
        // players; PUN would ask the server to remove that player.
        return false;
    }

    private static bool ready(string op)
    {
        if (connected_g && insideLobby_g && !inRoom) return true;
        Debug.LogError(op + " failed. Client is not on Master Server or not yet ready to call operations.");
        return false;
    }

    private static void leave()
    {
        room = null;
        masterClient = null;
        player.ID = -1;
    }

    /// <summary>Calls a PUN callback by name on every script, on the next frame.</summary>
    internal static void send(string method, object arg = null)
    {
        FrameRunner.Post(() => broadcast(method, arg));
    }

    private static void broadcast(string method, object arg = null)
    {
        foreach (var go in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Select(mb => ((MonoBehaviour)mb).gameObject).Distinct().ToList())
        {
            if (go) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public Component observed;
    public ViewSynchronization synchronization = ViewSynchronization.ReliableDeltaCompressed;

    /// <summary>Calls the [RPC] method of that name on this object's scripts for each target player in the room.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogWarning("RPC method '" + methodName + "' not sent: not in a room.");
            return;
        }
        // Others and OthersBuffered run nothing here, since there are no remote players. Buffered
        // targets are not kept for later joiners. The ViaServer targets run at once, unlike PUN,
        // which runs them only when the server sends them back.
        bool local = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer
            || target == PhotonTargets.AllBufferedViaServer || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        var args = (parameters ?? new object[0]).Select(PhotonPeer.RoundTrip).ToArray();
        if (local) execute(methodName, args, new PhotonMessageInfo(PhotonNetwork.player, this));
    }

    private void execute(string methodName, object[] args, PhotonMessageInfo info)
    {
        bool found = false;
        foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
        {
            var m = rpcMethod(mb.GetType(), methodName, args.Length);
            if (m == null) continue;
            found = true;
            var call = m.GetParameters().Length > args.Length ? args.Append(info).ToArray() : args;
            try { m.Invoke(mb, call); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        if (found) return;
        Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC] attribute that takes " + args.Length + " argument(s).");
    }

    private static MethodInfo rpcMethod(Type type, string name, int args)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var ps = m.GetParameters();
                if (m.Name == name && Attribute.IsDefined(m, typeof(RPC), true)
                    && (ps.Length == args || (ps.Length == args + 1 && ps[args].ParameterType == typeof(PhotonMessageInfo)))) return m;
            }
        }
        return null;
    }
}
