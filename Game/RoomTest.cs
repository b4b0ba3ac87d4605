/*
 * Runs a Unity test screen that drives MonolithNetManager through connecting, creating or joining
 * a room, kicking, leaving and marking ready, all with immediate-mode GUI buttons. Awake creates
 * the manager, Start generates a random player id, and each OnGUI pass first refreshes lineStatus_
 * from the lobby state. lineStatus_ and roomStatus_ are plain strings that isOnline and isInRoom
 * compare against, so the callbacks that set them decide which buttons show. Readiness travels as
 * a player sync status using the STATE constants, and Update checks every frame whether every
 * player is ready, switching to the "battle" prefab once all are.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ルーム確認テスト

public class RoomTest : MonoBehaviour, ScenePrefab {
	/// <summary>
	/// These values are both the player sync statuses sent through updatePlayerSyncStatus and the
	/// LockStatus values that MonolithNetManager.createRoom stores.
	/// </summary>
	public const int STATEOUTROOM = 0;
	public const int STATEINROOM = 1;
	public const int STATEREADY = 2;

	/// <summary>
	/// Mirrors the ready toggle; cleared when the lobby connection drops and in backToRoom.
	/// </summary>
	private bool	isReady_ = false;

	private string playerId_ = string.Empty;
	private string kickId_ = string.Empty;

	private 	MonolithNetManager	nm_ = null;

	private string	roomStatus_ = string.Empty;
	private string	lineStatus_ = string.Empty;

	private GUIStyle infoText_;

    /// <summary>
    /// Inspector flag that makes backToRoom leave the room instead of only resetting the status.
    /// </summary>
    [SerializeField]
    private bool forceRoomOut_ = false;

    public string PlayerId
    {
        get { return playerId_; }
    }

    public MonolithNetManager Nm
    {
        get { return nm_; }
    }

	private void setup(){
		// 文字色を設定
		infoText_ = new GUIStyle();
		infoText_.fontSize = 30;
		infoText_.normal = new GUIStyleState();
		infoText_.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		// Builds a three-character id from randomly chosen characters, which the user can edit in
		// the text field before pressing setup.
		playerId_ = Convert.ToChar(UnityEngine.Random.Range(97,97+25)).ToString() + Convert.ToChar(UnityEngine.Random.Range(97,97+25)) + Convert.ToChar(UnityEngine.Random.Range(97,97+25));
	}

	public void open(){
	}

	public void close(){
	}

    void FixedUpdate()
	{

	}

	// 初期化
	void Awake(){
		nm_ = MonolithNetManager.create();
	}

	void Start(){
		setup();
	}

    void Update()
    {
        readyToNextScene("battle");
    }

	// 終了
	void OnDestroy(){
	}

	private void autoResize(int screenWidth, int screenHeight) {
		// Scales the GUI matrix so layouts written for 960×540 stretch to the real screen; on
		// 1920×1080 the scale is (2, 2).
		var screenScale = new Vector2((float)Screen.width / screenWidth, (float)Screen.height / screenHeight);
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(screenScale.x, screenScale.y, 1));
	}

	// 表示
	void OnGUI(){
		autoResize(960,540);

		// Runs before every branch below, so the buttons always reflect the current lobby state.
		updateLineStat();
		if(!isOnline())
		{
			GUI.Label(new Rect(200,48,200,32), "enter playerId");
			String typedId = GUI.TextField(new Rect(200,64,200,64), playerId_);
			if(typedId != playerId_)
			{
				playerId_ = typedId;
			}
			// The setup button connects with the typed player id.
			if(GUI.Button(new Rect(64,64,128,64), "setup"))
	  		{
	  			connectPhoton(playerId_);
	  		}
		}

	  	if(isOnline()){
	  		if(!isInRoom()){
			  	if(GUI.Button(new Rect(64,128,128,64), "create room"))
			  	{
			  		RoomCreateOptions option =  new RoomCreateOptions();
			  		option.IsVisible = true;
        			option.IsOpen = true;
        			option.MaxPlayers = 4;
			  		createRoom(playerId_, option);
			  	}
			  	if(GUI.Button(new Rect(64,192,128,64), "join"))
			  	{
			  		RoomCreateOptions option =  new RoomCreateOptions();
			  		option.IsVisible = true;
        			option.IsOpen = true;
        			option.MaxPlayers = 4;
			  		joinRoom(option);
			  	}
			  	if(GUI.Button(new Rect(64,320,128,64), "disconnect"))
			  	{
			  		disconnectPhoton();
			  	}
		  	}else{
			  	if(GUI.Button(new Rect(64,256,128,64), "leave"))
			  	{
			  		leaveRoom();
			  	}
			  	if(GUI.Button(new Rect(64,320,128,64), "disconnect"))
			  	{
			  		disconnectPhoton();
			  	}
		  	}
	  	}

	  	// 部屋を作った人
	  	if(nm_.isRoomOwner(playerId_))
	  	{
	  		if(GUI.Button(new Rect(64,384,128,64), "kick"))
		  	{
		  		nm_.kickFromRoom(kickId_);
			}
		  	GUI.Label(new Rect(200,368,200,32), "enter playerId for kick");
		  	String typedId = GUI.TextField(new Rect(200,384,200,64), kickId_);
			if(typedId != kickId_)
			{
				kickId_ = typedId;
			}
	  	}

		GUI.Label(new Rect(64,16,128,64), lineStatus_, infoText_);
		GUI.Label(new Rect(440,30,128,64), roomStatus_, infoText_);
		List<NetPlayer> players = nm_.GamePlayerList;
		for(int idx=0; idx < players.Count; ++idx){
			int status = getPlayerStat(players[idx].name);
			GUI.Label(new Rect(440,60+idx*30,128,64), players[idx].actorID + " : " + players[idx].name + " : " + status, infoText_);
		}

		if(isInRoom()){
			// A change of the toggle is pushed at once as this player's sync status.
			bool isReadyToggled = GUI.Toggle(new Rect(600,30,200,64),isReady_, "準備できたらpress", "button");
			if(isReadyToggled!=isReady_)
			{
				isReady_ = isReadyToggled;
				setReadyToNext(isReady_);
			}
		}
	}

	public bool isOnline(){
		if(lineStatus_ == "online"){
			return true;
		}
		return false;
	}

	public void updateLineStat(){
        // Losing the lobby connection also clears the room status and the ready flag, which makes
        // isInRoom false.
        if (nm_.IsJoinLobby)
        {
			lineStatus_ = "online";
		}else{
			lineStatus_ = "offline";
			roomStatus_ = string.Empty;
			isReady_ = false;
		}
	}

	public int getPlayerStat(string playerid){
		return nm_.GetPlayerSyncStatus(playerid);
	}

	public bool connectPhoton(string playerId){
        bool ret = false;
        if (nm_ != null)
        {
            ret = nm_.setup(string.Empty, playerId);
        }
        return ret;
	}

    public bool createRoom(string playerId, RoomCreateOptions option)
    {
        bool ret = false;

        // Creating is allowed only while in the lobby and not already in a room; otherwise false
        // is returned without a request.
        if (nm_.IsJoinLobby && !nm_.IsInRoom)
        {
            ret = nm_.createRoom(playerId, option, createRoomCallBack);
        }

        return ret;
    }

	public bool joinRoom(RoomCreateOptions option)
    {
        bool ret = false;

		if(nm_.IsJoinLobby  && !nm_.IsInRoom)
        {
            // Both join and create report through createRoomCallBack.
            ret = nm_.searchJoinRandomRoom(option.Properties, 4, null, createRoomCallBack);
        }

        return ret;
    }

	void createRoomCallBack(NetCommStatus status, object result)
    {
        // On success this yields "room:Ok", the exact string isInRoom checks, so renaming the
        // status member would break the room checks.
        roomStatus_ = "room:" + status;
        if (status == NetCommStatus.Ok)
        {
            nm_.updatePlayerSyncStatus(RoomTest.STATEINROOM);
        }else
        {
            nm_.updatePlayerSyncStatus(RoomTest.STATEOUTROOM);
        }
    }

	public bool leaveRoom(){
        bool ret = false;

        if (nm_.IsInRoom)
        {
            ret = nm_.leaveRoom();
            // The status is set to STATEOUTROOM right after the leave request, and "left room"
            // makes isInRoom false.
            nm_.updatePlayerSyncStatus(RoomTest.STATEOUTROOM);
            roomStatus_ = "left room";
        }

        return ret;
    }

	public void disconnectPhoton(){
		if(nm_!=null)
		{
        // The manager is released before Photon disconnects, and clearing roomStatus_ hides the
        // room controls.
        nm_.release();
        PhotonNetwork.Disconnect();
        roomStatus_ = string.Empty;
	    }
    }

	public bool isInRoom(){
		if((lineStatus_ == "online") && (roomStatus_ == "room:Ok")){
			return true;
		}
		return false;
	}

	public void setReadyToNext(bool isReady){
        if (isInRoom())
        {

            if (!isReady)
            {
                nm_.updatePlayerSyncStatus(RoomTest.STATEINROOM);
            }
            else
            {
                nm_.updatePlayerSyncStatus(RoomTest.STATEREADY);
            }
        }
	}

	/// <summary>
	/// Called every frame from Update; the scene changes only when this player is READY and the
	/// manager reports every player at READY too.
	/// </summary>
	public bool readyToNextScene(string nextPrefab){
		bool ret = false;
		if(isInRoom())
		{
			int stat = nm_.GetPlayerSyncStatus(playerId_);
			if((stat == RoomTest.STATEREADY) && (nm_.IsSameAllSyncStatus(RoomTest.STATEREADY)))
			{
		      ret = ServiceLocator<ScenePrefabChanger>.Instance.changeScene(nextPrefab);
			}
		}

		return ret;
	}

    // 途中退場された際のリセット用
    public void backToRoom()
    {
        // Resets a player after someone leaves during the game: either leaves the room or stays in
        // it with status STATEINROOM, and the ready toggle is cleared in both cases.
        if (forceRoomOut_)
        {
            // 強制退出
            leaveRoom();
        }
        else
        {
            // ルーム状態維持でリセット
            nm_.updatePlayerSyncStatus(RoomTest.STATEINROOM);
        }
        isReady_ = false;
    }
}
