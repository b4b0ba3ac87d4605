/*
 * Keeps a single Photon-backed network manager alive and adds the game's room, lobby and
 * per-player data on top of the NetManager base. create builds or reuses the instance through
 * ServiceLocator and gives it a PhotonView. Awake registers the custom serializers and wires the
 * base callbacks, and setup builds the version string before setupMain connects. Player data goes
 * out as RPCs to every member, the sender included, and most receiving handlers store it in a
 * dictionary keyed by the sender's name. Read-side properties then filter those dictionaries by
 * GamePlayerList, while the create and join methods clear PlayerSettings so entries from an
 * earlier room do not remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class MonolithNetManager : NetManager
{

	/// <summary>
	/// Init is 0 and each later member counts up by one from there, so GameMainSync ends at 14
	/// while None sits below the range at -1.
	/// </summary>
	public enum SyncIdx:int
	{
		None = -1,
		Init = 0,
		NotReady,
		Ready,
		GameWait,
		GameIdErase,
		GameStartReady,
		GameUnitReady,
		Game,
		MoveWait,
		MoveStart,
		CollectWait,
		CollectResult,
		Restart,
		GameFinish,
		GameMainSync,
	}

	/// <summary>
	/// Prefix of the version string that setup builds before it hands the string to setupMain.
	/// </summary>
	private const string NET_VERSION = "V0.2";

	private MonolithStampChatManager	stampChatMan_ = null;

	public	MonolithStampChatManager StampChatMan
	{
		get{ return stampChatMan_; }
	}

	// ロビー
	private string	nowGameId_;
	/// <summary>
	/// Local copy of the room's custom properties, refreshed from PhotonNetwork.room whenever the
	/// room property callback fires or setRoomProperty completes.
	/// </summary>
	private MonolithRoomProperties	properties_ = new MonolithRoomProperties();
	/// <summary>
	/// Deck index this client last broadcast, kept so joinMemberCallback can resend it when someone
	/// joins.
	/// </summary>
	private	int	nowDeckIndex_ = 1;
	/// <summary>
	/// Deck index per player name, filled only by rpcUpdateDeckIndex, so the local player's entry
	/// appears only after its own RPC comes back.
	/// </summary>
	private	Dictionary<string, int>	deckStatus_ = new Dictionary<string, int>();

	// ゲーム記憶
	// ルール設定
	private	MonolithRuleSetting			ruleSetting_ = new MonolithRuleSetting();

	// プレイヤー設定
	private	MonolithPlayerSetting		myPlayerSetting_ = new MonolithPlayerSetting();
	/// <summary>
	/// Keyed by sender name, cleared when a room is created or joined, and pruned in
	/// removeMemberCallback when a member leaves.
	/// </summary>
	private	Dictionary<string, MonolithPlayerSetting>	playerSetting_ =  new Dictionary<string, MonolithPlayerSetting>();
	private string	gameId_ = string.Empty;

	// レイドダメージ
	private	Dictionary<string, BattleDamageStockInfo>	raidDamageInfoList_ = new Dictionary<string, BattleDamageStockInfo>();

	public static MonolithNetManager create()
	{
		// Reuses the registered instance when there is one, so repeated calls return the same
		// object and only the first one builds a GameObject.
		MonolithNetManager netManager = ServiceLocator<MonolithNetManager>.InstanceOrNull;
		if( null==netManager )
		{
			GameObject gameObject = new GameObject();
			if(null==gameObject)
			{
				return null;
			}
			gameObject.name = "MonolithNetManager";

			netManager = gameObject.AddComponent<MonolithNetManager>();
			ServiceLocator<MonolithNetManager>.set(netManager);
            Debug.Log("create MonolithNetManager");
		}

		// A PhotonView is added only when missing, and the manager itself is set as the observed
		// component so the view serves this object's RPCs.
		if(null==netManager.photonView)
		{
			PhotonView photonView = netManager.gameObject.AddComponent<PhotonView>();
			photonView.viewID = 2;
			photonView.observed = netManager;
		}

		return netManager;
	}

	public static void destroy()
	{
		MonolithNetManager netManager = ServiceLocator<MonolithNetManager>.InstanceOrNull;
		if( null!=netManager )
		{
			// The locator entry is cleared before the object is destroyed, so a later create
			// builds a fresh manager instead of returning the dying one.
			ServiceLocator<MonolithNetManager>.clear();
			Destroy(netManager.gameObject);
		}
	}

	void Awake(){
		gameId_ = string.Empty;

		// Custom types must be registered before any RPC that carries a BattleEventQueue, rule
		// setting, player setting or damage info is sent or received.
		register();

		// The final callback slot is passed as null, and the added-member and disconnect handlers
		// are empty bodies.
		setSystemCallback(this.addMemberCallback, this.removeMemberCallback, this.disconnectCallback,this.joinMemberCallback,this.connectionFailCallback,this.updateRoomPropertyCallback, null);

		stampChatMan_ = new MonolithStampChatManager();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	protected override void Update()
	{
		base.Update();
	}

	public override bool setup( String versionKey = "", string userId = null )
	{
		// A second call returns false without reconnecting.
		if( isSetup_ )
		{
			return false;
		}

		// With an empty versionKey the result is "V0.2_norm_rel"; with versionKey "a" it is
		// "V0.2a_norm_rel".
		String tmpVersion = NET_VERSION + versionKey;
		tmpVersion += "_norm";
		tmpVersion += "_rel";

		return setupMain( tmpVersion, userId );
	}

	void addMemberCallback(NetCommStatus status, object result){
	}

	void removeMemberCallback(NetCommStatus status, object result){
		// 再接続の正式決定
		PhotonPlayer player = (PhotonPlayer)result;

		BattleMain main = ServiceLocator<BattleMain>.InstanceOrNull;
		if(null != main)
		{
			// Converts the room member id to the game's player number before it is sent on;
			// SendMessage with DontRequireReceiver raises no error when BattleMain has no
			// playerDisconnect handler.
			int playerNo = roomMemberId2GamePlayerId(player.ID);
			main.SendMessage("playerDisconnect", playerNo, SendMessageOptions.DontRequireReceiver);
		}

		// Settings are keyed by player name, matching the key that rpcUpdatePlayerSetting uses.
		if(PlayerSettings.ContainsKey(player.name))
		{
			PlayerSettings.Remove(player.name);
		}
	}

	void joinMemberCallback(NetCommStatus status, object result){
		// Only the room master rebroadcasts the rule setting, so the newcomer receives one copy,
		// while every member resends its own deck index and player setting.
		if(IsRoomMaster)
		{
			sendRuleSetting(RuleSetting);
		}

		updatePlayerDeckIndex(nowDeckIndex_);
		sendPlayerSetting(myPlayerSetting_);
	}

	void disconnectCallback(NetCommStatus status, object result){
	}

	void connectionFailCallback(NetCommStatus status, object result){
		if(result != null){
			try{
				// The boxed result is unboxed as int and then converted to the enum; a result of
				// any other type throws, and the empty catch then skips the BattleMain disconnect
				// as well.
				DisconnectCause dc = (DisconnectCause)(int)result;
				if(dc == DisconnectCause.AuthenticationTicketExpired){
					Debug.Log("AuthenticationTicketExpired");
					// 認証エラーの場合
					// ログイン前のエラーのためここでは特に何もしない
				}

				// Runs after the ticket-expiry check too, so an authentication failure still
				// disconnects an active battle.
				BattleMain main = ServiceLocator<BattleMain>.InstanceOrNull;
				if(main!=null)
				{
					main.disconnect();
				}
			}catch{
			}
		}
	}

	void updateRoomPropertyCallback(NetCommStatus status, object result){

		Debug.Log( "== updateRoomPropertyCallback ==" );
		properties_.setParam(PhotonNetwork.room.customProperties);
	}

	private static void register(){
		Debug.Log("===== photon custom setting start!! =====");
		// Each type gets its own type code, and every client must register the same code for the
		// same type, or payloads cannot be read on the receiving side.
		bool registered = PhotonPeer.RegisterType(
			typeof(BattleEventQueue),
			(byte)66,
			SerializeBattleEventQueue,
			DeserializeBattleEventQueue);
		if(!registered)
		{
			Debug.Log("BattleEventQueue is already registered");
		}

		registered = PhotonPeer.RegisterType(
			typeof(MonolithRuleSetting),
			(byte)82,
			MonolithRuleSetting.Serialize,
			MonolithRuleSetting.Deserialize);
		if(!registered)
		{
			Debug.Log("MonolithRuleSetting is already registered");
		}
		
		registered = PhotonPeer.RegisterType(
			typeof(MonolithPlayerSetting),
			(byte)76,
			MonolithPlayerSetting.Serialize,
			MonolithPlayerSetting.Deserialize);
		if(!registered)
		{
			Debug.Log("MonolithPlayerSetting is already registered");
		}

		registered = PhotonPeer.RegisterType(
			typeof(BattleDamageStockInfo),
			(byte)77,
			SerializeBattleDamageStockInfo,
			DeserializeBattleDamageStockInfo);
		if(!registered)
		{
			Debug.Log("BattleDamageStockInfo is already registered");
		}

		Debug.Log("===== photon custom setting end!! =====");
	}

	private static byte[] SerializeBattleEventQueue(object customobject) {
		BattleEventQueue value = (BattleEventQueue)customobject;
		// Sized for nine 4-byte values written in field order, so index moves 0, 4, …, 32 and ends
		// at 36; DeserializeBattleEventQueue must read the fields in exactly the same order.
		byte[] bytes = new byte[9*4] ;
		int index = 0;
		Protocol.Serialize(value.time, bytes, ref index);
		Protocol.Serialize(value.order, bytes, ref index);
		Protocol.Serialize(value.action, bytes, ref index);
		Protocol.Serialize(value.arg0, bytes, ref index);
		Protocol.Serialize(value.arg1, bytes, ref index);
		Protocol.Serialize(value.arg2, bytes, ref index);
		Protocol.Serialize(value.arg3, bytes, ref index);
		Protocol.Serialize(value.arg4, bytes, ref index);
		Protocol.Serialize(value.arg5, bytes, ref index);
		return bytes;
	}

	private static object DeserializeBattleEventQueue(byte[] bytes) {

		BattleEventQueue value = new BattleEventQueue();

		int index = 0;
		Protocol.Deserialize(out value.time, bytes, ref index);
		Protocol.Deserialize(out value.order, bytes, ref index);
		Protocol.Deserialize(out value.action, bytes, ref index);
		Protocol.Deserialize(out value.arg0, bytes, ref index);
		Protocol.Deserialize(out value.arg1, bytes, ref index);
		Protocol.Deserialize(out value.arg2, bytes, ref index);
		Protocol.Deserialize(out value.arg3, bytes, ref index);
		Protocol.Deserialize(out value.arg4, bytes, ref index);
		Protocol.Deserialize(out value.arg5, bytes, ref index);
		return value;
	}

	private static byte[] SerializeBattleDamageStockInfo(object customobject) {
		BattleDamageStockInfo value = (BattleDamageStockInfo)customobject;
		// Ten 4-byte values give 40 bytes; the read order in DeserializeBattleDamageStockInfo must
		// match this write order field for field.
		byte[] bytes = new byte[10*4] ;
		int index = 0;
		Protocol.Serialize(value.totalDamage, bytes, ref index);
		Protocol.Serialize(value.attackMax, bytes, ref index);
		Protocol.Serialize(value.attackMin, bytes, ref index);
		Protocol.Serialize(value.attackCount, bytes, ref index);
		Protocol.Serialize(value.skillMax, bytes, ref index);
		Protocol.Serialize(value.skillMin, bytes, ref index);
		Protocol.Serialize(value.skillCount, bytes, ref index);
		Protocol.Serialize(value.spMax, bytes, ref index);
		Protocol.Serialize(value.spMin, bytes, ref index);
		Protocol.Serialize(value.spCount, bytes, ref index);
		return bytes;
	}
	
	private static object DeserializeBattleDamageStockInfo(byte[] bytes) {
		BattleDamageStockInfo value = new BattleDamageStockInfo();
		
		int index = 0;
		Protocol.Deserialize(out value.totalDamage, bytes, ref index);
		Protocol.Deserialize(out value.attackMax, bytes, ref index);
		Protocol.Deserialize(out value.attackMin, bytes, ref index);
		Protocol.Deserialize(out value.attackCount, bytes, ref index);
		Protocol.Deserialize(out value.skillMax, bytes, ref index);
		Protocol.Deserialize(out value.skillMin, bytes, ref index);
		Protocol.Deserialize(out value.skillCount, bytes, ref index);
		Protocol.Deserialize(out value.spMax, bytes, ref index);
		Protocol.Deserialize(out value.spMin, bytes, ref index);
		Protocol.Deserialize(out value.spCount, bytes, ref index);
		return value;
	}

    // 部屋作り
    public bool createRoom( string roomName, int maxPlayer, bool isOpen, MonolithRoomProperties property, Callback callback = null)
    {
        // Clears settings left over from a previous room before the new one is created.
        PlayerSettings.Clear();

        RoomCreateOptions roomOptions = new RoomCreateOptions();
        roomOptions.IsVisible = true;
        roomOptions.IsOpen = isOpen;
        roomOptions.MaxPlayers = maxPlayer;
        roomOptions.Properties = property.CreateHash;
        roomOptions.PropertyForLobby = property.ParamHashLobby;

        string createRoomName = roomName;
        // A non-empty RoomCode replaces the given name, so rooms with a code are created under
        // that code.
        if (property.RoomCode != null && property.RoomCode != string.Empty)
        {
            createRoomName = property.RoomCode;
        }
        return base.createRoom(createRoomName, roomOptions, callback);
    }

    // 部屋作り
    public bool createRoom(string roomName, int maxPlayer, bool isVisible, bool isOpen, MonolithRoomProperties property, Callback callback = null)
    {
        PlayerSettings.Clear();

        // Mutates the caller's property object: isVisible true stores STATEOUTROOM (0), false
        // stores STATEINROOM (1), while roomOptions.IsVisible stays true, so the room remains
        // listed either way.
        property.LockStatus = isVisible?RoomTest.STATEOUTROOM:RoomTest.STATEINROOM;

        RoomCreateOptions roomOptions = new RoomCreateOptions();
        roomOptions.IsVisible = true;
        roomOptions.IsOpen = isOpen;
        roomOptions.MaxPlayers = maxPlayer;
        roomOptions.Properties = property.CreateHash;
        roomOptions.PropertyForLobby = property.ParamHashLobby;

        string createRoomName = roomName;
        if(property.RoomCode!=null && property.RoomCode!=string.Empty)
        {
            createRoomName = property.RoomCode;
        }
        return base.createRoom(createRoomName, roomOptions, callback);
    }

    // 部屋参加
    public bool joinRoom(string keyName, Callback callback)
    {
        PlayerSettings.Clear();
        // The wrapper calls callback unconditionally, so a null callback throws when the join
        // completes.
        return base.joinRoom(keyName, false, (NetCommStatus status, object result)=>{
            // ルーム情報
            callback(status, result);
        });
    }

    // ランダムで部屋参加
    public bool searchJoinRandomRoom(MonolithRoomProperties property, Callback callback)
    {
        PlayerSettings.Clear();
        return base.searchJoinRandomRoom(property.SearchHash, 0, property.SQLFilter, (NetCommStatus status, object result)=>{
            // ルーム情報
            callback(status, result);
        });
    }

    // ランダムで部屋参加
    public override bool joinRandomRoom(MonolithRoomProperties property, Callback callback)
    {
        PlayerSettings.Clear();
        // Clears PlayerSettings and then delegates, and searchJoinRandomRoom clears it once more.
        return searchJoinRandomRoom(property, callback);
    }

    // 部屋ロビー情報更新
    public void setRoomProperty(MonolithRoomProperties property, Callback callback)
    {
        // The local cache is reloaded from the room's custom properties before the caller's
        // callback runs, whatever the status.
        base.setRoomProperty(property.CreateHash, (NetCommStatus status, object result)=>{
            properties_.setParam(PhotonNetwork.room.customProperties);
            callback(status, result);                                    // ロビー情報
        });
    }

    public MonolithRoomProperties RoomProperties
    {
        get
        {
            return properties_;
        }
    }

	public virtual void updatePlayerDeckIndex(int deckIndex){
		nowDeckIndex_ = deckIndex;
		// The local index is stored here, but the deckStatus_ entry is written only when the RPC
		// arrives back at this client.
		commRPC("rpcUpdateDeckIndex", PhotonTargets.All, new object[]{deckIndex});
	}
	[RPC]
	protected virtual void rpcUpdateDeckIndex(int deckIndex, PhotonMessageInfo info){
		// Messages with no sender or an empty sender name are dropped, since the name is the
		// dictionary key.
		if(info == null || info.sender == null){
			return;
		}
		string playerId = info.sender.name;
		if(playerId == null || string.Empty == playerId){
			return;
		}
		deckStatus_[playerId] = deckIndex;
	}
	public int getDeckIndex(string playerId){
		// A player with no recorded index reports 1.
		if(!deckStatus_.ContainsKey(playerId)){
			return 1;
		}
		return deckStatus_[playerId];
	}
	/// <summary>
	/// Only players present in GamePlayerList and with a recorded deck index are included, so a
	/// player whose RPC has not arrived is missing. Add throws if GamePlayerList holds two entries
	/// with the same name.
	/// </summary>
	public Dictionary<string, int> DeckIndexList{
		get{
			Dictionary<string, int> ret = new Dictionary<string, int>();
			List<NetPlayer> players = GamePlayerList;
			for(int idx=0; idx < players.Count; ++idx){
				string id = players[idx].name;
				if(!deckStatus_.ContainsKey(id)){
					continue;
				}
				ret.Add(id, deckStatus_[id]);
			}
			return ret;
		}
	}

	public Dictionary<String,int> DeckIndexListWithoutSelf
	{
		get{
			Dictionary<string, int> ret = new Dictionary<string, int>();
			List<NetPlayer> players = GamePlayerList;
			for(int idx=0; idx < players.Count; ++idx){
				string id = players[idx].name;
				if(!deckStatus_.ContainsKey(id)){
					continue;
				}
				if(id == MyPlayerId)
				{
					continue;
				}
				ret.Add(id, deckStatus_[id]);
			}
			return ret;
		}
	}

	/// <summary>
	/// Same filter as DeckIndexListWithoutSelf, but returns only the names, in GamePlayerList
	/// order.
	/// </summary>
	public List<string> GuestIds{
		get{
			List<string> guestIds = new List<string>();
			List<NetPlayer> players = GamePlayerList;
			for(int idx=0; idx < players.Count; ++idx){
				string id = players[idx].name;
				if(!deckStatus_.ContainsKey(id)){
					continue;
				}
				// 自分は除く
				if(id == MyPlayerId){
					continue;
				}
				guestIds.Add(id);
			}
			return guestIds;
		}
	}

	public MonolithRuleSetting RuleSetting
	{
		get
		{
			return ruleSetting_;
		}
	}

	public virtual void sendRuleSetting(MonolithRuleSetting rule){
		// Sent to all members including this one, so ruleSetting_ changes here only when the RPC
		// returns and never directly.
		commRPC("rpcUpdateRuleSetting", PhotonTargets.All, new object[]{rule});
	}
	[RPC]
	protected virtual void rpcUpdateRuleSetting(MonolithRuleSetting rule, PhotonMessageInfo info){
		if(info == null || info.sender == null){
			return;
		}
		Debug.Log("update rule setting");
		// The whole rule object is replaced rather than merged.
		ruleSetting_ = rule;
		Debug.Log("update mission: "+RuleSetting.MissionId);
	}

	public	MonolithPlayerSetting	MyPlayerSetting
	{
		get
		{
			return myPlayerSetting_;
		}
	}

	public	Dictionary<string, MonolithPlayerSetting>	PlayerSettings
	{
		get
		{
			return playerSetting_;
		}
	}

	public virtual void sendPlayerSetting(MonolithPlayerSetting player)
	{
		// Only the RPC fills playerSetting_, so this client's own entry in PlayerSettings appears
		// after its RPC comes back; MyPlayerSetting stays the local copy.
		commRPC("rpcUpdatePlayerSetting", PhotonTargets.All, new object[]{player});
	}
	[RPC]
	protected virtual void rpcUpdatePlayerSetting(MonolithPlayerSetting player, PhotonMessageInfo info){
		if(info == null || info.sender == null){
			return;
		}
		Debug.Log("update player setting: "+info.sender.name);
		playerSetting_[info.sender.name] = player;
	}

	public virtual void updateGameId(string gameId){
		// nowGameId_ is set immediately, while gameId_, which GameId exposes, changes only when
		// the RPC arrives.
		nowGameId_ = gameId;
		commRPC("rpcUpdateGameId", PhotonTargets.All, new object[]{nowGameId_});
	}
	[RPC]
	protected virtual void rpcUpdateGameId(string gameId, PhotonMessageInfo info){
		if(info == null || info.sender == null){
			return;
		}
		gameId_ = gameId;
	}
	public string GameId
	{
		get{ return gameId_; }
	}
	/// <summary>
	/// Clears only this client's copy; other members keep theirs.
	/// </summary>
	public void clearGameId()
	{
		gameId_ = string.Empty;
	}

	public virtual void sendStampChat(int chatId){
		commRPC("rpcSendStampChat", PhotonTargets.All, new object[]{chatId});
	}
	[RPC]
	protected virtual void rpcSendStampChat(int chatId, PhotonMessageInfo info){
		if(info == null || info.sender == null){
			return;
		}
		// The sender's name is passed along so the chat manager can tell who sent the stamp.
		stampChatMan_.addStampChat(info.sender.name, chatId);
	}


	public virtual void sendMyRaidDamageInfo(BattleDamageStockInfo damage){
		commRPC("rpcSendRaidDamageInfo", PhotonTargets.All, new object[]{damage});
	}
	[RPC]
	protected virtual void rpcSendRaidDamageInfo(BattleDamageStockInfo damage, PhotonMessageInfo info){
		if(info == null || info.sender == null){
			return;
		}
		// A later report from the same sender overwrites the earlier one, so
		// clearAllRaidDamageInfo should run before a new round is collected.
		raidDamageInfoList_[info.sender.name] = damage;
	}
	public void clearAllRaidDamageInfo(){
		raidDamageInfoList_.Clear();
	}
	public bool IsGetAllRaidDamageInfo{
		get{
			List<NetPlayer> players = GamePlayerList;
			int allGetCounter = 0;
			// Counts players in GamePlayerList that have reported. With three players and two
			// reports it returns false; with an empty player list it returns true, since 0 equals
			// 0.
			for(int idx=0; idx < players.Count; ++idx){
				string id = players[idx].name;
				if(raidDamageInfoList_.ContainsKey(id)){
					allGetCounter++;
				}
			}
			return players.Count == allGetCounter;
		}
	}
	public Dictionary<string,BattleDamageStockInfo> RaidDamageInfoList{
		get{
			Dictionary<string, BattleDamageStockInfo> ret = new Dictionary<string, BattleDamageStockInfo>();
			List<NetPlayer> players = GamePlayerList;
			for(int idx=0; idx < players.Count; ++idx){
				string id = players[idx].name;
				if(!raidDamageInfoList_.ContainsKey(id)){
					continue;
				}
				ret.Add(id, raidDamageInfoList_[id]);
			}
			return ret;
		}
	}
	public int[] RaidDamageIndexList{
		get{
			// The array follows GamePlayerList order, with 0 for players who have not reported:
			// players A, B, C with A = 500 and C = 300 give [500, 0, 300].
			List<NetPlayer> players = GamePlayerList;
			int[] retarr = new int[players.Count];
			for(int idx=0; idx < players.Count; ++idx){
				string id = players[idx].name;
				if(!raidDamageInfoList_.ContainsKey(id)){
					retarr[idx] = 0;
					continue;
				}
				retarr[idx] = raidDamageInfoList_[id].totalDamage;
			}
			return retarr;
		}
	}

	// Info取得用
	public Dictionary<string,object> RaidDamageStockDic{
		get{
			List<NetPlayer> players = GamePlayerList;
			Dictionary<string,object> dic = new Dictionary<string, object>();
			// Keys are each player's position in GamePlayerList as text, so gaps can appear: with
			// B missing above, the keys are "0" and "2".
			for(int idx=0; idx < players.Count; ++idx){
				string id = players[idx].name;
				BattleDamageStockInfo info = new BattleDamageStockInfo();
				if(!raidDamageInfoList_.TryGetValue(id, out info)){
					continue;
				}
				dic.Add(idx.ToString(), info.ParamDic);
			}
			return dic;
		}
	}

    public bool isSameAllSyncStatus()
    {
        // Outside a room this returns true and only logs a warning.
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogWarning("not inRoom");
            return true;
        }

        PhotonPlayer[] roomPlayers = PhotonNetwork.playerList;
        int	firstStatus = 0;
        // Each room player needs a sameStatus_ entry equal to the first player's; statuses A = 2,
        // B = 2, C = 1 give false, any player without an entry gives false, and an empty list
        // gives true.
        for (int i = 0; i < roomPlayers.Length; i++)
        {
            string name = roomPlayers[i].name;
            if (!sameStatus_.ContainsKey(name))
            {
                return false;
            }
            else if (i == 0)
            {
                firstStatus = sameStatus_[name];
            }
            else if (sameStatus_[name] != firstStatus)
            {
                return false;
            }
        }
        return true;
    }
}
