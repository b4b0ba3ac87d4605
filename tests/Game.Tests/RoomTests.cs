/*
 * Tests the RTC network manager on top of PhotonNetwork. online builds a fresh manager, registers
 * five callbacks that write "event:status:player" lines to a shared log, joins the lobby as alice
 * and runs two frames. The tests follow lobby, room and member state through joining, leaving and
 * disconnecting, and check the debug output of the chat peer's authentication call.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoomTests
{
    private static void frames(int n)
    {
        for (int i = 0; i < n; i++) FrameRunner.Step();
    }

    private static RTC.NetManager online(List<string> log)
    {
        PhotonNetwork.Disconnect();
        FrameRunner.Reset();
        var nm = new GameObject("net").AddComponent<RTC.NetManager>();
        // A callback whose second argument is not a PhotonPlayer logs an empty name, as in
        // "disconnect:Ok:".
        Callback note(string what) => (s, r) => log.Add(what + ":" + s + ":" + (r as PhotonPlayer)?.name);
        nm.setup(note("add"), note("remove"), note("disconnect"), note("join"), note("fail"));
        Assert.True(nm.setup("v1", "alice"));
        frames(2);
        return nm;
    }

    [Fact]
    public void RtcManagerTracksTheRoomMember()
    {
        var log = new List<string>();
        var nm = online(log);
        Assert.True(nm.IsJoinLobby);
        Assert.Equal(99999, nm.View.viewID);

        nm.searchJoinRandomRoom(null, 4, null, (s, r) => log.Add("random:" + s));
        frames(2);
        nm.createRoom("r1", new RoomCreateOptions { MaxPlayers = 4 }, (s, r) => log.Add("room:" + s));
        frames(2);
        // The random join fails because no room is open; creating r1 then reports both its own
        // result and the join callback for alice.
        Assert.Equal(new[] { "random:Error", "room:Ok", "join:Ok:alice" }, log);
        var member = new RTC.Member(0);
        member.connect(PhotonNetwork.player);
        Assert.True(member.IsSelf && member.IsHost && member.IsOnline);
        Assert.Equal(0, nm.roomMemberId2GamePlayerId(PhotonNetwork.player.ID));

        nm.release();
        PhotonNetwork.Disconnect();
        frames(2);
        Assert.False(nm.IsJoinLobby);
        Assert.False(member.IsHost);
        Assert.Equal("disconnect:Ok:", log[log.Count - 1]);
    }

    [Fact]
    public void LeavingTheRoomResetsTheSyncStatus()
    {
        var nm = online(new List<string>());
        nm.createRoom("r2", new RoomCreateOptions(), null);
        frames(2);
        nm.updatePlayerSyncStatus(2);
        Assert.True(nm.IsSameAllSyncStatus(2));

        Assert.True(nm.leaveRoom());
        // Leaving resets alice's sync status to 0 at once, before any frame runs; the same room
        // name can then be created again.
        Assert.Equal(0, nm.GetPlayerSyncStatus("alice"));
        Assert.False(nm.IsSameAllSyncStatus(2));
        frames(2);
        Assert.True(nm.createRoom("r2", new RoomCreateOptions(), null));
        frames(2);
        Assert.Equal("r2", PhotonNetwork.room.name);
    }

    private class Listener : ExitGames.Client.Photon.IPhotonPeerListener
    {
        public readonly List<string> lines = new List<string>();
        public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message) { lines.Add(message); }
    }

    [Fact]
    public void ChatAuthenticationSendsOperation230WithTheSecretOnly()
    {
        var listener = new Listener();
        // The chat peer is created by reflection: it is found by full name in RoomTest's assembly,
        // and the listener collects its debug lines.
        var type = typeof(RoomTest).Assembly.GetType("ExitGames.Client.Photon.Chat.ChatPeer");
        var peer = (ExitGames.Client.Photon.PhotonPeer)System.Activator.CreateInstance(type, listener, ExitGames.Client.Photon.ConnectionProtocol.Udp);
        peer.DebugOut = ExitGames.Client.Photon.DebugLevel.ALL;
        var auth = new ExitGames.Client.Photon.Chat.AuthenticationValues { AuthType = ExitGames.Client.Photon.Chat.CustomAuthenticationType.Custom, Secret = "s", AuthParameters = "p" };
        Assert.True((bool)type.GetMethod("AuthenticateOnNameServer").Invoke(peer, new object[] { "app", "v1", "eu", "", auth }));
        // The secret "s" is sent, and the auth parameters "p" must not appear in the operation.
        Assert.Equal(new[] { "OpAuthenticate()", "OpCustom(230) 220=v1, 224=app, 210=eu, 217=0, 221=s" }, listener.lines);
    }
}
