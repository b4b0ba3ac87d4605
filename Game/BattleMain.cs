using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Owns and runs one battle (the "battle" scene prefab). It sets up the shared buffers, the logical
/// world and the soldier pools, spawns the player's deck from UserStatus.BattleParam and the
/// stage's enemies from the tables, and each frame ticks the units, the raid-boss AI, the damage
/// storage and the view until one side is gone or the time is up.
/// </summary>
public class BattleMain : MonoBehaviour, ScenePrefab
{
	public static bool isOnlineMode_g = false;

	/// <summary>
	/// Battle length in seconds.
	/// </summary>
	public const float timeLimit_g = 180f;

	private const int damageCount_g = 256;
	private const int logicalCommandCount_g = 1024;

	/// <summary>
	/// The logical pool, with the pass that lands the stored hits that are due.
	/// </summary>
	private class LogicalManager : BattleLogicalSoldierManager
	{
		public unsafe void applyDamage( float now )
		{
			for( int i=0 ; i<damageStorage_->maxCount ; i++ ) {
				BattleSharedObjectManager.Damage* damage = damageStorage_->damages + i;
				if( damage->targetHandle == -1 || damage->time > now ) {
					continue;
				}
				BattleLogicalSoldier soldier = getByHandle( damage->targetHandle );
				if( soldier != null ) {
					if( damage->range > 0 && damage->type == (int)BattleSharedObjectManager.DamageType.TYPE_TEIDAN ) {
						applyAreaDamage( ref *damage, soldier );
					} else {
						applySingleDamage( ref *damage, soldier );
					}
				}
				damage->clear();
				damageStorage_->count--;
			}
		}
	}

	private readonly List<IntPtr> buffers_ = new List<IntPtr>();
	private unsafe BattleSharedObjectManager.SharedInfo* sharedInfo_;
	private unsafe BattleSharedObjectManager.LogicalCommand* commands_;
	private float time_;
	private bool isEnd_;

	public BattleLogicalWorld LogicalWorld { get; private set; }
	public BattleLogicalSoldierManager LogicalSoldierManager { get; private set; }
	public BattleSoldierManager SoldierManager { get; private set; }
	public BattleEventManager EventMan { get; private set; }
	public BattleUI BattleUI { get; private set; }
	public BattleStatePlayer StatePlayer { get; private set; }
	public EnemyUnitManager EnemyUnitManager { get; private set; }
	public Dictionary<string, string> PrincessVoice { get; private set; }
	public Dictionary<int, List<BattleContinuousEffect>> StatusOnDead { get; private set; }
	public bool IsChainTimeMode { get; set; }
	public bool IsChainTimeAdditionalTime { get; set; }
	public bool IsAssociationStop { get; set; }
	public bool IsPause { get; set; }
	public bool Spawned { get; set; }
	public int MagicPower { get; set; }
	public int TankEnergy { get; private set; }
	public ParticlePlayerCore ParticlePlayer { get; private set; } = new ParticlePlayerCore();

	/// <summary>
	/// Plays the battle's screen effects; nothing is drawn here, a played effect is logged.
	/// </summary>
	public class ParticlePlayerCore
	{
		public void play( string name, Vector3 position, Vector3 scale, Color32 color, bool isLoop )
		{
			Debug.Log( "particle: " + name + " at " + position + ( isLoop ? " (loop)" : "" ) );
		}
	}

	/// <summary>
	/// How the battle ended ("win", "lose", "time up"), or null while it runs.
	/// </summary>
	public string Outcome { get; private set; }

	public float getTime() { return time_; }
	public float getReversTime() { return timeLimit_g - time_; }
	public void setReverseTime( float seconds ) { time_ = timeLimit_g - seconds; }
	public void tankEnergyGain( int energy ) { TankEnergy += energy; }
	/// <summary>
	/// A raid battle: its stage is a raid boss (a Raid_Enemy row).
	/// </summary>
	public bool isRaidMission() { return null != Singleton<Raid_EnemyTableAccessor>.Instance.get( ServiceLocator<UserStatus>.Instance.BattleParam.stageId ); }

	/// <summary>
	/// The local player's tank, or null without one.
	/// </summary>
	public BattleLogicalSoldier getMyTank()
	{
		int player = ProgressManager.Instance.MyPlayerId;
		return LogicalSoldierManager.searchFrontSoldier( sol => sol.isTank() && sol.isPlayerSide() && sol.getPlayerHash() == player );
	}

	/// <summary>
	/// The column enemies enter from: the frontmost player unit's.
	/// </summary>
	public int calcSpawnOffsetX()
	{
		BattleLogicalSoldier front = LogicalSoldierManager.searchFrontSoldier( sol => sol.isPlayerSide() );
		return null == front ? 0 : Mathf.RoundToInt( front.getLogicalPosition().x );
	}

	/// <summary>
	/// The enemies are pushed back from the front line.
	/// </summary>
	public void enemyMove()
	{
		LogicalSoldierManager.continueBack();
	}

	void Awake()
	{
		ServiceLocator<BattleMain>.set( this );
		// A battle opened from a room shares its events with the other members.
		isOnlineMode_g = PhotonNetwork.inRoom;
	}

	/// <summary>
	/// The connection to the room was lost: the battle ends where it stands.
	/// </summary>
	public void disconnect()
	{
		Outcome = "disconnected";
		isEnd_ = true;
		Debug.Log( "battle end: " + Outcome );
	}

	public void open() { }
	public void close() { }

	unsafe void Start()
	{
		int cells = BattleLogicalWorld.maxXCells_g * BattleLogicalWorld.maxZCells_g;
		LogicalWorld = new BattleLogicalWorld();
		LogicalWorld.setup( alloc( cells * sizeof(int) ), alloc( cells * sizeof(int) ), BattleLogicalWorld.maxXCells_g, BattleLogicalWorld.maxZCells_g );
		sharedInfo_ = (BattleSharedObjectManager.SharedInfo*)alloc( 1024 * sizeof(BattleSharedObjectManager.SharedInfo) );
		var storage = (BattleSharedObjectManager.DamageStorage*)alloc( sizeof(BattleSharedObjectManager.DamageStorage) );
		storage->maxCount = damageCount_g;
		storage->damages = (BattleSharedObjectManager.Damage*)alloc( damageCount_g * sizeof(BattleSharedObjectManager.Damage) );
		for( int i=0 ; i<damageCount_g ; i++ ) {
			storage->damages[i].clear();
		}
		commands_ = (BattleSharedObjectManager.LogicalCommand*)alloc( logicalCommandCount_g * sizeof(BattleSharedObjectManager.LogicalCommand) );
		LogicalSoldierManager = new LogicalManager();
		LogicalSoldierManager.setup( new[] { (IntPtr)sharedInfo_ }, new[] { (IntPtr)storage }, new[] { alloc( sizeof(BattleSharedObjectManager.EffectNameHash) ) },
			logicalCommandCount_g, new[] { (IntPtr)commands_ }, 1024 );
		LogicalSoldierManager.MaxMyUnit = 6;
		SoldierManager = new BattleSoldierManager();
		BattleUI = BattleUI.Instance = new BattleUI();
		StatePlayer = new BattleStatePlayer();
		PrincessVoice = new Dictionary<string, string>();
		StatusOnDead = new Dictionary<int, List<BattleContinuousEffect>>();
		EventMan = GetComponent<BattleEventManager>();
		EnemyUnitManager = GetComponent<EnemyUnitManager>();
		spawnPlayer();
		spawnEnemies();
		Spawned = true;
	}

	/// <summary>
	/// The player's tank, then the deck's soldiers ahead of it, each in its own row.
	/// </summary>
	private void spawnPlayer()
	{
		BattleExecParam param = ServiceLocator<UserStatus>.Instance.BattleParam;
		short player = (short)ProgressManager.Instance.MyPlayerId;
		Tank_PartsTableAccessor tanks = Singleton<Tank_PartsTableAccessor>.Instance;
		string tankId = param.playerParams[player].deckInfo.tankBaseId;
		Voice_PrincessTableAccessor voices = Singleton<Voice_PrincessTableAccessor>.Instance;
		foreach( string princess in voices.Keys ) {
			PrincessVoice[voices.getCountry( princess )] = princess;
		}
		spawn( tanks, tankId, 0, ObjID.calcUID2( 0, player ), player, 2, 8, true, false );
		SoldierTableAccessor soldiers = Singleton<SoldierTableAccessor>.Instance;
		for( int slot=0 ; slot<4 ; slot++ ) {
			string id = param.playerParams[player].getSoldierId( slot );
			if( id != string.Empty ) {
				spawn( soldiers, id, 0, ObjID.calcUID2( (byte)( slot + 1 ), player ), player, 6, 6 + slot, false, false );
			}
		}
	}

	/// <summary>
	/// The Enemy table's rows of the stage, at their own cells, or the raid's boss alone.
	/// </summary>
	private void spawnEnemies()
	{
		string stage = ServiceLocator<UserStatus>.Instance.BattleParam.stageId;
		if( isRaidMission() ) {
			spawn( Singleton<Raid_EnemyTableAccessor>.Instance, stage, 1, ObjID.calcUID2( 1, short.MaxValue ), 0, 40, 8, false, true );
			return;
		}
		EnemyTableAccessor enemies = Singleton<EnemyTableAccessor>.Instance;
		for( int i=0 ; i<enemies.Count ; i++ ) {
			string id = enemies.Keys[i];
			if( enemies.getStage( id ) == stage ) {
				// Enemies take the last player number, so no unit id is shared with a player's unit.
				spawn( enemies, id, 1, ObjID.calcUID2( (byte)( i + 1 ), short.MaxValue ), 0, enemies.getX( id ), enemies.getZ( id ), false, false );
			}
		}
	}

	/// <summary>
	/// Spawns a unit from its table row into the logical pool, the view and the world.
	/// </summary>
	public unsafe int spawn( BattleUnitTableAccessor table, string id, int side, int unitId, int player, int x, int z, bool isTank, bool isRaidBoss )
	{
		BattleSharedObjectManager.Specs specs = new BattleSharedObjectManager.Specs();
		specs.side = side;
		specs.sizeGrid = 1;
		specs.front = side == 0 ? 1 : -1;
		specs.unitId = unitId;
		specs.playerHash = player;
		specs.soldierHash = SoldierManager.getHash( id );
		// A raid's boss enters with the hp its raid quest holds; the rest comes from its table row.
		specs.life = isRaidBoss && isRaidMission() ? RaidManager.Instance.CurrentRaidQuest.enemyData.currentHp : table.getHp( id );
		specs.attack = table.getAttack( id );
		specs.attackRange = table.getRange( id );
		specs.speed = table.getSpeed( id );
		specs.knockbackSpeed = 8f;
		specs.attackInterval = table.getAttackInterval( id );
		specs.isTank = isTank;
		specs.isRaidBoss = isRaidBoss;
		if( table.getSkill( id ) != string.Empty ) {
			specs.skillNameHash[0] = SoldierManager.getHash( table.getSkill( id ) );
			specs.skillInterval[0] = table.getSkillInterval( id );
		}
		DamageParameter damage = new DamageParameter();
		damage.attack.attack = specs.attack;
		damage.attack.nockbackForce = table.getKnockback( id );
		damage.defense.normalDefense = table.getDefense( id );
		damage.eventParam.attackerSide = side == 0 ? Side.Type.Player : Side.Type.Enemy;
		BattleSharedObjectManager.Position3 position = new BattleSharedObjectManager.Position3 { x = x, z = z };
		int handle = LogicalSoldierManager.spawn( position, ref specs );
		if( handle == -1 ) {
			Debug.LogWarning( "spawn: no room for " + id + " at " + x + "," + z );
			return -1;
		}
		BattleSoldier view = SoldierManager.add( handle, id, damage, table.getModel( id ) );
		if( side == 1 ) {
			// An enemy carries the lock-on sight that a tap on it toggles.
			GameObject sight = (GameObject)Instantiate( Resources.Load( "prefabs/LockOnSight" ) );
			sight.name = id + "#" + handle;
			sight.transform.SetParent( view.Model.transform, false );
			view.PanzerLockOn = sight.GetComponentInChildren<PanzerLockOn>();
			view.PanzerLockOn.setup( handle );
		}
		LogicalWorld.add( LogicalSoldierManager.getByHandle( handle ) );
		Debug.Log( "spawn: " + id + "#" + handle + ( side == 0 ? " (player)" : " (enemy)" ) + " at " + x + "," + z + " life " + specs.life + " attack " + specs.attack + " range " + specs.attackRange );
		return handle;
	}

	unsafe void Update()
	{
		if( isEnd_ || IsPause || null == LogicalSoldierManager ) {
			TimeKeeper.DeltaTime = 0f;
			return;
		}
		TimeKeeper.DeltaTime = Time.deltaTime * TimeKeeper.Speed;
		time_ += TimeKeeper.DeltaTime;
		List<int> handles = LogicalSoldierManager.activeSoldierHandles( sol => true );
		foreach( int handle in handles ) {
			BattleLogicalSoldier soldier = LogicalSoldierManager.getByHandle( handle );
			if( soldier != null ) {
				soldier.update();
			}
		}
		foreach( AIUnitManager ai in GetComponents<AIUnitManager>() ) {
			ai.update();
		}
		( (LogicalManager)LogicalSoldierManager ).applyDamage( time_ );
		SoldierManager.update( commands_, logicalCommandCount_g, sharedInfo_, LogicalSoldierManager, TimeKeeper.DeltaTime );
		LogicalSoldierManager.clearLogicalCommand();
		foreach( int handle in handles ) {
			BattleLogicalSoldier soldier = LogicalSoldierManager.getByHandle( handle );
			if( soldier != null && soldier.getState() == BattleSoldierState.Dead ) {
				Debug.Log( "dead: " + SoldierManager.getSoldierId( soldier.getSoldierHash() ) + "#" + handle );
				LogicalSoldierManager.kill( handle );
				SoldierManager.remove( handle );
			}
		}
		int enemies = LogicalSoldierManager.countEnemyUnit();
		// A fallen raid boss stays active: the player units are counted by side.
		int players = LogicalSoldierManager.activeSoldierHandles( sol => sol.isPlayerSide() ).Count;
		if( enemies == 0 || players == 0 || time_ >= timeLimit_g ) {
			Outcome = enemies == 0 ? "win" : players == 0 ? "lose" : "time up";
			isEnd_ = true;
			StatePlayer.MissionProgressState = BattleStatePlayer.State.EndGame;
			Debug.Log( "battle end: " + Outcome + " at " + time_.ToString( "0.00" ) + " s, " + players + " player units and " + enemies + " enemies left" );
			if( isRaidMission() && null != RaidManager.Instance.CurrentRaidQuest ) {
				sendRaidEnd( RaidManager.Instance.CurrentRaidQuest );
			}
			SoldierManager.clear();
		}
	}

	/// <summary>
	/// Sends the damage dealt to the raid boss to the server, as the raid's result screen does.
	/// </summary>
	private void sendRaidEnd( RaidManager.RaidQuest quest )
	{
		int damage = 0;
		foreach( int handle in LogicalSoldierManager.activeSoldierHandles( sol => sol.isRaidBoss() ) ) {
			BattleLogicalSoldier boss = LogicalSoldierManager.getByHandle( handle );
			damage += boss.getLifeMax() - Math.Max( 0, boss.getLife() );
		}
		var param = new Dictionary<string, object> { { "target_user_id", (long)quest.id }, { "damage", damage } };
		WebApi.Caller.raid_battle_end_single( param, dec => Debug.Log( "raid battle end: state " + dec.Result.State + ", damage " + dec.Result.Damage + ", raid point " + dec.Result.NowRaidPoint ) );
	}

	/// <summary>
	/// The battle's head-up line: time left and the units of each side, then the outcome.
	/// </summary>
	void OnGUI()
	{
		if( null == LogicalSoldierManager ) {
			return;
		}
		int enemies = LogicalSoldierManager.countEnemyUnit();
		GUILayout.Label( null != Outcome ? "battle end: " + Outcome : "time " + Mathf.CeilToInt( getReversTime() ) + "  player units " + ( LogicalSoldierManager.countActiveUnit() - enemies ) + "  enemies " + enemies + "  magic " + MagicPower + "  tank energy " + TankEnergy + "  speed x" + TimeKeeper.Speed );
	}

	void OnDestroy()
	{
		if( ServiceLocator<BattleMain>.InstanceOrNull == this ) {
			ServiceLocator<BattleMain>.set( null );
		}
		foreach( IntPtr buffer in buffers_ ) {
			Marshal.FreeHGlobal( buffer );
		}
		buffers_.Clear();
	}

	/// <summary>
	/// A zeroed unmanaged buffer, freed with the battle.
	/// </summary>
	private IntPtr alloc( int size )
	{
		IntPtr buffer = Marshal.AllocHGlobal( size );
		unsafe {
			new Span<byte>( (void*)buffer, size ).Clear();
		}
		buffers_.Add( buffer );
		return buffer;
	}
}
