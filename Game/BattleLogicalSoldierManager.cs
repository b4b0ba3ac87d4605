/*
 * Keeps a fixed pool of 1024 logical soldiers and hands out handles for them through
 * BattleHandleIssuer. Each handle maps back to a slot index, and free slot indexes are kept as a
 * stack. setup must run before spawn, storeDamage or any command push, because it binds raw
 * pointers into shared memory for per-soldier info, damage entries, effect name hashes and the
 * logical command array. The play, stop and set helpers each fill one LogicalCommand and append it
 * through pushLogicalCommand. Postponed view commands come from a pool of 1024 that move between a
 * free linked list and an active linked list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BattleLogicalSoldierManager
{
	public BattleLogicalSoldierManager()
	{
		// Orders soldiers by travel distance, largest first, and breaks ties by the larger handle;
		// for example a=3 and b=5 give value 2, so the result is 1 and a sorts after b.
		travelDistanceComparison_ = (BattleLogicalSoldier a, BattleLogicalSoldier b) => {
			float value = b.getTravelDistance() - a.getTravelDistance ();
			if( value == 0.0f ) {
				return b.Handle - a.Handle;
			} else if( 0.0f < value ) {
				return 1;
			} else {
				return -1;
			}
		};

		// Every soldier object is allocated once here, and spawn and kill only reuse these slots.
		soldiers_ = new BattleLogicalSoldier[maxSoldierCount_g];
		for( int i=0 ; i<maxSoldierCount_g ; i++ ) {
			soldiers_[i] = new BattleLogicalSoldier();
		}
		soldierHandleIssuer_ = new BattleHandleIssuer();
		activeSoldiers_ = new List<BattleLogicalSoldier>( maxSoldierCount_g );
		freeSoldierIndexes_ = new List<int>( maxSoldierCount_g );
		// Indexes are pushed in order 0 to 1023 and spawn pops from the end, so the first spawn
		// takes slot 1023.
		for( int i=0 ; i<maxSoldierCount_g ; i++ ) {
			freeSoldierIndexes_.Add( i );
		}

		// The pool is filled up to Capacity (1024). Each command creates its own list node, so it
		// can move between the free and active lists without allocating.
		postponedCommandList_ = new List<PostponedViewCommand>( 1024 );
		postponedCommandFreeList_ = new LinkedList<PostponedViewCommand>();
		postponedCommandActiveList_ = new LinkedList<PostponedViewCommand>();
		for( int i=0 ; i<postponedCommandList_.Capacity ; i++ ) {
			PostponedViewCommand command = new PostponedViewCommand();
			postponedCommandList_.Add( command );
		}
	}

	protected static readonly int maxSoldierCount_g = 1024;

	public int MaxMyUnit
	{
		get { return maxMyUnit_; }
		set { maxMyUnit_ = value; }
	}

	/// <summary>
	/// Becomes true once setup has stored the shared info pointer, and becomes false again after
	/// destroy.
	/// </summary>
	public unsafe bool IsInitialized { get { return !(sharedInfo_==null); } }


	/// <summary>
	/// Only the first element of each IntPtr array is used as a base pointer. The damage count is
	/// reset, every pooled command goes back to the free list so any pending ones are dropped, and
	/// the command count is cleared.
	/// </summary>
	public virtual unsafe void setup( IntPtr[] sharedInfo, IntPtr[] damageStorage, IntPtr[] effectNameHash, int logicalCommandSize, IntPtr[] logicalCommandArray, int maxSoldierCount )
	{
		sharedInfo_ = (BattleSharedObjectManager.SharedInfo*)sharedInfo[0];
		damageStorage_ = (BattleSharedObjectManager.DamageStorage*)damageStorage[0];
		damageStorage_->count = 0;
		effectNameHash_ = (BattleSharedObjectManager.EffectNameHash*)effectNameHash[0];
		logicalCommandSize_ = logicalCommandSize;
		logicalCommandArray_ = (BattleSharedObjectManager.LogicalCommand*)logicalCommandArray[0];

		postponedCommandActiveList_.Clear();
		postponedCommandFreeList_.Clear();
		for( int i=0 ; i<postponedCommandList_.Capacity ; i++ ) {
			PostponedViewCommand command = postponedCommandList_[i];
			postponedCommandFreeList_.AddLast( command.Node );
		}

		clearLogicalCommand();
	}

	/// <summary>
	/// Afterwards soldiers_ and both lists are null, so spawn, kill and the search methods cannot
	/// be used until a new manager is built.
	/// </summary>
	public virtual unsafe void destroy()
	{
		for( int i=0 ; i<soldiers_.Length ; i++ ) {
			soldiers_[i] = null;
		}
		soldiers_ = null;
		activeSoldiers_.Clear();
		activeSoldiers_ = null;
		freeSoldierIndexes_.Clear();
		freeSoldierIndexes_ = null;
		soldierHandleIssuer_ = null;
		effectNameHash_ = null;
		logicalCommandArray_ = null;
		sharedInfo_ = null;
		damageStorage_ = null;
	}

	/// <summary>
	/// Returns -1 when no slot is free or when the footprint is not space for the side. Position
	/// components are truncated to grid cells, so x=3.7 checks cell 3.
	/// </summary>
	public virtual unsafe int spawn( BattleSharedObjectManager.Position3 position, ref BattleSharedObjectManager.Specs specs )
	{
		if( freeSoldierIndexes_.Count == 0 ) {
			return -1;
		}
		BattleLogicalWorld logicalWorld = ServiceLocator<BattleMain>.InstanceOrNull.LogicalWorld;
		int gridX=(int)position.x;
		int gridZ=(int)position.z;
		if( !logicalWorld.LocationMap.isSpace( -1, specs.side, gridX, gridZ, specs.sizeGrid ) ) {
			return -1;
		}

		int index = freeSoldierIndexes_[freeSoldierIndexes_.Count-1];
		freeSoldierIndexes_.RemoveAt( freeSoldierIndexes_.Count-1 );
		BattleLogicalSoldier soldier = soldiers_[index];
		activeSoldiers_.Add( soldier );
		int handle = soldierHandleIssuer_.issue( index );

		// Shared info is a contiguous array indexed by slot; for slot 2 the pointer is the base
		// plus twice the struct size.
		IntPtr ptr = (IntPtr)( (Byte*)sharedInfo_ + index * sizeof(BattleSharedObjectManager.SharedInfo) );
		soldier.setup( (BattleSharedObjectManager.SharedInfo*)ptr, handle, position, specs );

		return handle;
	}

	/// <summary>
	/// A stale handle whose slot has since been reissued fails the Handle comparison and is
	/// ignored. The freed index is pushed back, so the next spawn reuses this slot first.
	/// </summary>
	public virtual void kill( int handle )
	{
		int index = soldierHandleIssuer_.handleToIndex( handle );
		if( index == -1 || handle != soldiers_[index].Handle ) {
			return;
		}

		// Linear search, since active soldiers are kept in spawn order rather than by index.
		int activeIndex = activeSoldiers_.FindIndex( (BattleLogicalSoldier soldier) => { return soldier.Handle == handle; } );
		if( activeIndex == -1 ) {
			return;
		}

		activeSoldiers_[activeIndex].clear();
		activeSoldiers_.RemoveAt( activeIndex );
		freeSoldierIndexes_.Add( index );
	}

	public virtual int handleToIndex( int handle )
	{
		return soldierHandleIssuer_.handleToIndex( handle );
	}

	/// <summary>
	/// Returns null for -1 or when the slot now carries a different handle.
	/// </summary>
	public virtual BattleLogicalSoldier getByHandle( int handle )
	{
		if( handle == -1 ) {
			return null;
		}

		int index = soldierHandleIssuer_.handleToIndex( handle );
		BattleLogicalSoldier soldier = soldiers_[index];
		if( soldier.Handle != handle ) {
			return null;
		}
		return soldier;
	}


	/// <summary>
	/// The entry is silently dropped when the storage is full. The source soldier is looked up to
	/// fill the four damage hashes; a source that is gone (or -1) gives hashes of 0.
	/// </summary>
	public virtual unsafe void storeDamage( int srcHandle, int targetHandle, BattleSharedObjectManager.DamageType type, ref DamageParameter.HitParameter damage, int range, Vector3 origin, float delay, float viewDelay )
	{
		if( damageStorage_->count == damageStorage_->maxCount ) {
			return;
		}
		BattleLogicalSoldier soldier = getByHandle( srcHandle );
		BattleSharedObjectManager.Position3 origin_pos;
		origin_pos.x = origin.x;
		origin_pos.y = origin.y;
		origin_pos.z = origin.z;
		// A targetHandle of -1 marks a free entry, and the first such entry is filled. The stored
		// time is the current battle time plus delay.
		for( int i=0 ; i<damageStorage_->maxCount ; i++ ) {
			BattleSharedObjectManager.Damage* dps = damageStorage_->damages;
			BattleSharedObjectManager.Damage* dp = dps + i;
			int tgtHandle = dp->targetHandle;
			if( tgtHandle == -1 ) {
				*dp = new BattleSharedObjectManager.Damage( srcHandle, targetHandle, type, ref damage, range,
					origin_pos, ServiceLocator<BattleMain>.Instance.getTime() + delay, viewDelay,
					soldier == null ? 0 : soldier.getDamageHash(0), soldier == null ? 0 : soldier.getDamageHash(1),
					soldier == null ? 0 : soldier.getDamageHash(2), soldier == null ? 0 : soldier.getDamageHash(3) );
				damageStorage_->count++;
				break;
			}
		}
	}

	/// <summary>
	/// NONE and unhandled types report success. SPAWN reports failure when spawn returns -1,
	/// meaning the pool is full or the cell is occupied.
	/// </summary>
	protected virtual bool processViewCommand( ref BattleSharedObjectManager.ViewCommand command )
	{
		switch( command.none.type ) {
		case BattleSharedObjectManager.ViewCommand.Type.NONE:
			break;
		case BattleSharedObjectManager.ViewCommand.Type.SPAWN:
			int handle = spawn( command.spawn.position, ref command.spawn.specs );
			if( handle == -1 ) {
				return false;
			}
			break;
		}
		return true;
	}

	public virtual unsafe BattleSharedObjectManager.EffectNameHash* getEffectNameHash()
	{
		return effectNameHash_;
	}

	public virtual bool isTick()
	{
		return true;
	}

	/// <summary>
	/// A zero hash is rejected before anything is queued. The default handle of -1 leaves the sound
	/// unbound to a soldier.
	/// </summary>
	public virtual bool playSe( uint hash, Int32 soldierHandle=-1 )
	{
		if( hash == 0 ) {
			return false;
		}

		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.se.clear();
		command.se.seHash = hash;
		command.se.soldierHandle = soldierHandle;
		return pushLogicalCommand( ref command );
	}

	/// <summary>
	/// Rejects a zero hash or a missing target soldier.
	/// </summary>
	public virtual bool playEffect( int handle, uint hash, int attachNode, int targetSoldierHandle, int targetNode, bool isTail, Vector3 targetPosition, int callbackNum=-1 )
	{
		if( hash == 0 || targetSoldierHandle == -1 ) {
			return false;
		}

		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.effect.clear();
		command.effect.soldierHandle = handle;
		command.effect.effectHash = hash;
		command.effect.attachNode = attachNode;
		command.effect.targetSoldierHandle = targetSoldierHandle;
		command.effect.targetNode = targetNode;
		command.effect.isTail = isTail;
		command.effect.callbackNum = callbackNum;
		command.effect.targetPosition.fromVector3( ref targetPosition );
		return pushLogicalCommand( ref command );
	}

	/// <summary>
	/// Position-only variant, where the target soldier and node keep the values set by clear().
	/// </summary>
	public virtual bool playEffect( int handle, uint hash, int attachNode, Vector3 targetPosition, bool isTail, int callbackNum=-1 )
	{
		if( hash == 0 ) {
			return false;
		}

		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.effect.clear();
		command.effect.soldierHandle = handle;
		command.effect.effectHash = hash;
		command.effect.attachNode = attachNode;
		command.effect.targetPosition.fromVector3( ref targetPosition );
		command.effect.isTail = isTail;
		command.effect.callbackNum = callbackNum;
		return pushLogicalCommand( ref command );
	}

	/// <summary>
	/// Same as the targeted playEffect, except that isBuff is set.
	/// </summary>
	public virtual bool playBuffEffect( int handle, uint hash, int attachNode, int targetSoldierHandle, int targetNode, bool isTail, Vector3 targetPosition, int callbackNum=-1 )
	{
		if( hash == 0 || targetSoldierHandle == -1 ) {
			return false;
		}

		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.effect.clear();
		command.effect.soldierHandle = handle;
		command.effect.effectHash = hash;
		command.effect.attachNode = attachNode;
		command.effect.targetSoldierHandle = targetSoldierHandle;
		command.effect.targetNode = targetNode;
		command.effect.isTail = isTail;
		command.effect.callbackNum = callbackNum;
		command.effect.targetPosition.fromVector3( ref targetPosition );
		command.effect.isBuff = true;
		return pushLogicalCommand( ref command );
	}

	public virtual bool playBuffEffect( int handle, uint hash, int attachNode, Vector3 targetPosition, bool isTail, int callbackNum=-1 )
	{
		if( hash == 0 ) {
			return false;
		}

		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.effect.clear();
		command.effect.soldierHandle = handle;
		command.effect.effectHash = hash;
		command.effect.attachNode = attachNode;
		command.effect.targetPosition.fromVector3( ref targetPosition );
		command.effect.isTail = isTail;
		command.effect.callbackNum = callbackNum;
		command.effect.isBuff = true;
		return pushLogicalCommand( ref command );
	}

	/// <summary>
	/// attachNode -1 pairs with an explicit world position.
	/// </summary>
	public virtual bool playParticle( int handle, uint hash, Vector3 position, bool isLoop )
	{
		if( hash == 0 ) {
			return false;
		}

		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.particle.clear();
		command.particle.soldierHandle = handle;
		command.particle.position.fromVector3( ref position );
		command.particle.effectHash = hash;
		command.particle.attachNode = -1;
		command.particle.isLoop = isLoop;
		return pushLogicalCommand( ref command );
	}

	/// <summary>
	/// Attaches to a node instead of a position, which stays as clear() left it.
	/// </summary>
	public virtual bool playParticle( int handle, uint hash, int attachNode, bool isLoop )
	{
		if( hash == 0 ) {
			return false;
		}

		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.particle.clear();
		command.particle.soldierHandle = handle;
		command.particle.effectHash = hash;
		command.particle.attachNode = attachNode;
		command.particle.isLoop = isLoop;
		return pushLogicalCommand( ref command );
	}

	/// <summary>
	/// A one-shot particle on the soldier's own node.
	/// </summary>
	public virtual bool playParticle( int handle, uint hash )
	{
		return playParticle( handle, hash, 0, false );
	}

	/// <summary>
	/// A particle command with hash 0 means stop; the play methods never queue hash 0, so the two
	/// cannot be confused.
	/// </summary>
	public virtual bool stopParticle( int handle )
	{
		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.particle.clear();
		command.particle.soldierHandle = handle;
		command.particle.effectHash = 0;
		command.particle.isLoop = false;
		return pushLogicalCommand( ref command );
	}

	public virtual bool setAnimationId( Int32 soldierHandle, Int32 animationId, bool isLoop, bool isOverwrite )
	{
		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.animation.clear();
		command.animation.soldierHandle = soldierHandle;
		command.animation.animationId = animationId;
		command.animation.isLoop = isLoop;
		command.animation.isOverwrite = isOverwrite;
		return pushLogicalCommand( ref command );
	}

	public virtual bool playDamage( int handle, int damage, int advantage )
	{
		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.damageView.clear();
		command.damageView.soldierHandle = handle;
		command.damageView.damage = damage;
		command.damageView.advantage = advantage;
		return pushLogicalCommand( ref command );
	}

	public virtual bool playSkillMiss( int handle )
	{
		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.skillMiss.clear();
		command.skillMiss.soldierHandle = handle;
		return pushLogicalCommand( ref command );
	}

	public virtual bool playAvoid( int handle )
	{
		BattleSharedObjectManager.LogicalCommand command = new BattleSharedObjectManager.LogicalCommand();
		command.avoid.clear();
		command.avoid.soldierHandle = handle;
		return pushLogicalCommand( ref command );
	}



	/// <summary>
	/// Refuses once the count reaches size-1, so one slot is never written by a push. With a size
	/// of 8, at most 7 commands fit, and a refused command is lost.
	/// </summary>
	public virtual unsafe bool pushLogicalCommand( ref BattleSharedObjectManager.LogicalCommand command )
	{
		unsafe {
			if( logicalCommandSize_-1 == logicalCommandCount_ ) {
				return false;
			}
			BattleSharedObjectManager.LogicalCommand* commands = logicalCommandArray_;
			*(commands + logicalCommandCount_) = command;
			logicalCommandCount_++;
			return true;
		}
	}

	/// <summary>
	/// Besides zeroing the count, clears the first entry so it no longer holds the previous frame's
	/// command.
	/// </summary>
	public virtual unsafe void clearLogicalCommand()
	{
		unsafe {
			logicalCommandCount_ = 0;
			logicalCommandArray_[0].none.clear();
		}
	}

	/// <summary>
	/// Pending commands are cleared first. Then every postponed command returns to the free list;
	/// next is read before Remove because Remove detaches the node.
	/// </summary>
	public void killAll()
	{
		clearLogicalCommand();

		var node = postponedCommandActiveList_.First;
		while(node!=null) {
			var next = node.Next;
			postponedCommandActiveList_.Remove( node );
			postponedCommandFreeList_.AddLast( node );
			node = next;
		}

		// Iterates backward because kill removes entries from activeSoldiers_. Each soldier leaves
		// the world grid before its slot is freed.
		for( int i=activeSoldiers_.Count-1 ; 0<=i ; i-- ) {
			BattleLogicalSoldier soldier = activeSoldiers_[i];
			ServiceLocator<BattleMain>.InstanceOrNull.LogicalWorld.remove( soldier );
			kill( soldier.Handle );
		}
	}

	/// <summary>
	/// Single-target and area damage currently apply the same way; both are virtual hooks that
	/// subclasses can separate.
	/// </summary>
	protected virtual void applySingleDamage( ref BattleSharedObjectManager.Damage damage, BattleLogicalSoldier soldier )
	{
		soldier.applyDamage( ref damage );
	}
	protected virtual void applyAreaDamage( ref BattleSharedObjectManager.Damage damage, BattleLogicalSoldier soldier )
	{
		soldier.applyDamage( ref damage );
	}

	/// <summary>
	/// When all 1024 pooled commands are in use, the command is dropped with a warning. Otherwise
	/// one is taken from the free list's tail, the command is copied into it, and it is appended to
	/// the active list.
	/// </summary>
	protected virtual void postponeViewCommand( ref BattleSharedObjectManager.ViewCommand command )
	{
		if( postponedCommandFreeList_.Count == 0 ) {
			Debug.LogWarning( "error: postponedCommand is used to limit" );
			return;
		}
		var node = postponedCommandFreeList_.Last;
		postponedCommandFreeList_.RemoveLast();
		node.Value.viewCommand = command;
		postponedCommandActiveList_.AddLast( node.Value.Node );
	}

	///<summary>
	/// オブジェクトIDでロジックオブジェクトを検索する
	///</summary>
	public BattleLogicalSoldier searchLogicalUnitFromObjid(int objid)
	{
		// Returns the first active soldier with a matching unit id, or null after destroy.
		if (activeSoldiers_ == null)
			return null;
		return activeSoldiers_.Find((BattleLogicalSoldier x) =>
				{
				return x.getUnitId() == objid ;
				});
	}

	public int countActiveUnit()
	{
		return activeSoldiers_.Count;
	}

	/// <summary>
	/// In raid missions, enemies in the RaidDead state are not counted; otherwise every enemy-side
	/// soldier counts.
	/// </summary>
	public int countEnemyUnit()
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		if( battleMain.isRaidMission() ) {
			int count=0;
			for( int i=0 ; i<activeSoldiers_.Count ; i++ ) {
				BattleLogicalSoldier soldier = activeSoldiers_[i];
				if( soldier.isEnemySide() && soldier.getState() != BattleSoldierState.RaidDead ) {
					count++;
				}
			}
			return count;
		} else {
			int count = 0;
			for( int i=0 ; i<activeSoldiers_.Count ; i++ ) {
				if( activeSoldiers_[i].isEnemySide() ) {
					count++;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// Results follow activeSoldiers_ order, which is spawn order with killed entries removed.
	/// </summary>
	public List<Int32> activeSoldierHandles( LogicalSoldierFilter filterFunc )
	{
		List<Int32> list = new List<Int32>();
		for( int i=0,m=activeSoldiers_.Count ; i<m ; i++ ) {
			if(filterFunc(activeSoldiers_[i])) {
			list.Add( activeSoldiers_[i].Handle );
			}
		}
		return list;
	}


	//敵出現中判定に使用
	public bool isFindBattlingUnit()
	{
		//ロジックのキャラが戦闘中のものがいるかどうか調査する（ボスゲージONOFFに使用）
		//プレイヤーサイド/(攻撃中or被ダメ中)が存在すれば敵が出現していることにする。
		BattleLogicalSoldier battling = activeSoldiers_.Find(
		(BattleLogicalSoldier x) => {
			return (x.isPlayerSide() && (x.getState() == BattleSoldierState.MainAttacking || x.getState() == BattleSoldierState.Damaging));
		});
		if (battling != null)
			return true;
		return false;
	}


	///<summary>
	/// 先頭に位置するキャラを返す
	///</summary>
	public BattleLogicalSoldier searchFrontSoldier(LogicalSoldierFilter filter)
	{
		// "Front" here means the first match in active-list order; no position is compared.
		for (int i=0,m=activeSoldiers_.Count;i<m;++i)
		{
			if (filter(activeSoldiers_[i]))
				return activeSoldiers_[i];
		}
		return null;
	}

	///<summary>
	/// 最後尾に位置するキャラを返す
	///</summary>
	public BattleLogicalSoldier searchBackSoldier(LogicalSoldierFilter filter)
	{
		// Returns the last match in active-list order, or null when nothing matches.
		List<BattleLogicalSoldier> list = new List<BattleLogicalSoldier>();
		BattleLogicalSoldier back = null;
		for (int i=0,m=activeSoldiers_.Count;i<m;++i)
		{
			if (filter(activeSoldiers_[i]))
				list.Add(activeSoldiers_[i]);
		}
		if (list.Count>0)
			back = list[list.Count-1];
			
		list = null;
		return back;
	}
	
	public delegate bool LogicalSoldierFilter(BattleLogicalSoldier logicalSoldier);

	public void clearLastEnemy()
	{
		LastEnemyPosition = Vector3.zero;
	}

	public Vector3 LastEnemyPosition
	{
		get { return lastEnemyPosition_; }
		set { lastEnemyPosition_ = value; }
	}

	/// <summary>
	/// Builds an object id for each setup index below MaxMyUnit and skips units not found. Returns
	/// true when every unit found has withdrawn, which includes the case where none are found or
	/// MaxMyUnit is 0.
	/// </summary>
	public bool hasWithdrawn()
	{
		short player_uid = new ObjID( ProgressManager.Instance.MyPlayerId ).UID;
		for( int setupIndex=0 ; setupIndex<MaxMyUnit ; setupIndex++ ) {
			int unitId = ObjID.calcUID2((byte)setupIndex, player_uid);
			ObjID id = new ObjID( ObjID.OBJTYPE.Player, unitId );
			BattleLogicalSoldier logical_solder = searchLogicalUnitFromObjid( id.UniqueId );
			if( logical_solder == null ) {
				continue;
			}
			if( !logical_solder.hasWithdrawn() ) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Living enemies are walked in reverse active order. Each is pushed back a distance of 10,
	/// unless it stands left of base_x; then the distance is base_x minus its rounded x plus
	/// offset_x. For example, base 20 and x 12.4 give 20-12+10=18.
	/// </summary>
	public void continueBack()
	{
		int base_x = ServiceLocator<BattleMain>.Instance.calcSpawnOffsetX();
		int offset_x = 10;
		if( BattleMain.isOnlineMode_g ) {
			offset_x = 14;
		}
		List<int> enemies = activeSoldierHandles( (LogicalSoldierFilter)( (BattleLogicalSoldier sol ) => {
			return sol.isEnemySide() && 0 < sol.getLife();
		} ) );
		enemies.Reverse();
		foreach( int handle in enemies ) {
			BattleLogicalSoldier soldier = getByHandle( handle );
			int dist = 10;
			Vector3 pos = soldier.getLogicalPosition();
			if( Mathf.RoundToInt(pos.x) < base_x ) {
				dist = base_x - Mathf.RoundToInt( soldier.getLogicalPosition().x ) + offset_x;
			}
			soldier.setContinueBack( dist );
		}
	}

	/// <summary>
	/// Handles are collected before any die() call, and each is resolved again through getByHandle.
	/// </summary>
	public void killAllySoldiers()
	{
		List<int> allies = activeSoldierHandles( (LogicalSoldierFilter)((BattleLogicalSoldier sol ) => {
			return sol.isPlayerSide();
		}) );
		foreach( int handle in allies ) {
			BattleLogicalSoldier soldier = getByHandle( handle );
			soldier.die();
		}
	}


	/// <summary>
	/// Owns a single list node, created once with itself as the value, which is moved between the
	/// free and active lists.
	/// </summary>
	protected class PostponedViewCommand
	{
		public PostponedViewCommand()
		{
			Node = new LinkedListNode<PostponedViewCommand>( this );
		}

		public LinkedListNode<PostponedViewCommand> Node { get; private set; }

		public BattleSharedObjectManager.ViewCommand viewCommand;
	}

protected unsafe BattleSharedObjectManager.SharedInfo* sharedInfo_;
protected unsafe BattleSharedObjectManager.DamageStorage* damageStorage_;
protected unsafe BattleSharedObjectManager.EffectNameHash* effectNameHash_;
protected unsafe BattleSharedObjectManager.LogicalCommand* logicalCommandArray_;
private BattleLogicalSoldier[] soldiers_;
private List<BattleLogicalSoldier> activeSoldiers_;
protected List<int> freeSoldierIndexes_;
protected BattleHandleIssuer soldierHandleIssuer_;
protected int logicalCommandSize_;		// ポインタ配列に書き込む数
/// <summary>
/// Number of commands written since the last clearLogicalCommand; it is also the next write index.
/// </summary>
protected int logicalCommandCount_;

private int maxMyUnit_;

private Vector3 lastEnemyPosition_;	// 倒された敵の位置


protected List<PostponedViewCommand> postponedCommandList_;
protected LinkedList<PostponedViewCommand> postponedCommandFreeList_;
protected LinkedList<PostponedViewCommand> postponedCommandActiveList_;
protected Comparison<BattleLogicalSoldier> travelDistanceComparison_;
}
