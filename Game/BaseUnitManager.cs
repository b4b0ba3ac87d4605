/*
 * Keeps timed battle events in a 128-slot ring buffer sorted by due time, and passes each one to a
 * virtual handler once the manager's elapsed time reaches it. Start puts an FSM into stateSetup.
 * That state retries each frame until BattleMain exposes a SoldierManager, then calls setup to
 * reset the clock and build the unit id table, and switches to stateUpdate. On each unpaused
 * frame, stateUpdate advances time_ and runs every due event at the head through doAction and then
 * eraseTop. The move, idle, attack, battle, skill and dying handlers give the event to the
 * sender's logical soldier as its next action, the aether cannon handlers drive the battle UI, and
 * the other handlers are empty.
 */
using System;
using UnityEngine;

//////////////////////////////////////////////////////////////////////////////
// ユニットをコントロールするためのマネージャ
public class BaseUnitManager : MonoBehaviour
{
	/// <summary>
	/// The size must be a power of two so that MASK can wrap an index with a single AND.
	/// </summary>
	private const int		QUEUESIZE	= (1 << 7);	// 必ず2のべき乗
	/// <summary>
	/// With QUEUESIZE at 128 this is 127, so index 130 &amp; 127 gives 2 and index 128 wraps to 0.
	/// </summary>
	private const int		MASK		= (QUEUESIZE - 1);	// AND演算

	/// <summary>
	/// doAction compares these values with the whole action field, so an event whose SubAction bits
	/// are set matches none of them and runs no handler.
	/// </summary>
	public enum ACTION : int
	{
		None,		// なにもしない
		Spawn,		// 生成
		Move,		// 移動
		Attack,		// 攻撃
		Idle,		// 待機
		Battle,		// 戦闘
		Skill,		// スキル発動
		Dying,		// 生存不可能な瀕死状態
		TankPreBeam,
		TankBeam,
		ChainValue,		// チェインタイム用アニメ
		RideTank,		// 搭乗
		GetOffTank,		// 降車
		AetherCannonReady,	// エーテルキャノン使用準備アイコン
		AetherCannonEnd,	// エーテルキャノンアイコン終了
		LockOn,				// パンツァーがロックオンを始める時
		UnLock,				// パンツァーがロックオンをやめた時
		BossDamage,		// ボスが受けたダメージ
		AutoLockOn,		// パンツァー自動ロックオン発動中
		PlayerDisconnect, // プレイヤー切断時
	}

	/// <summary>
	/// Set only by setup and cleared in OnDestroy.
	/// </summary>
	protected BattleSoldierManager	man_;			// ユニットの一括管理しているやつへの参照
	/// <summary>
	/// Ring buffer storage, created on demand by setupQueue from setup, appendEvent or peekEvent;
	/// the slots from top_ up to bottom_ are kept in ascending time order.
	/// </summary>
	private BattleEventQueue[]		eventQueue_;	// 命令する事項用Queue
	/// <summary>
	/// Index of the earliest pending event; only eraseTop advances it.
	/// </summary>
	private int				top_;		// 先頭
	/// <summary>
	/// Index of the slot appendEvent writes next, one past the latest-timed event.
	/// </summary>
	private int				bottom_;	// 末尾
	/// <summary>
	/// Clock that event times are compared against; setup resets it to 0 and only stateUpdate
	/// advances it.
	/// </summary>
	private	float			time_;		// 経過時間
	/// <summary>
	/// Lookup table built by setup from the enemy, soldier and raid enemy tables, and cleared in
	/// OnDestroy.
	/// </summary>
	protected string[] 		unitId_;
	/// <summary>
	/// Created in Start, or in Update if it is still null; Update drives it on each unpaused frame.
	/// </summary>
	protected FSM 			fsm_;


	//############################################################
	// ステートマシン
	//############################################################

	//============================================================
	// マネージャ制御用FSM
	//============================================================
	protected class FSM : FSMBase
	{
		/// <summary>
		/// Adds nothing to FSMBase.transition; it only forwards the call.
		/// </summary>
		public override void transition( State state )
		{
			base.transition( state );
		}
	}

	//##########################################################################
	// プライベート関数
	//##########################################################################
	// キューの初期化
	private void setupQueue()
	{
		eventQueue_ = new BattleEventQueue[QUEUESIZE];
		for (int i = 0; i < eventQueue_.Length; i++)
		{
			// Array elements are structs, so this is a copy; clearEvent changes the copy and the
			// assignment below writes it back, and without that assignment the slot would stay as
			// it was.
			BattleEventQueue tempEvent = eventQueue_[i];
			tempEvent.clearEvent();
			eventQueue_[i] = tempEvent;
		}
		// Both indices start at 0, so the queue starts empty with every slot zeroed.
		top_ = 0;
		bottom_ = 0;
	}

	/// <summary>
	/// Binds the soldier manager and resets the clock; the queue is created only if absent, so
	/// events appended before setup are kept.
	/// </summary>
	public virtual void setup(BattleSoldierManager soliderMan )
	{
		man_ = soliderMan;
		//---------------------------------
		if (eventQueue_ == null)
		{
			setupQueue();
		}
		// Events appended earlier keep their stored times, which are now measured against a clock
		// that restarts at 0.
		time_ = 0f;

		// The Count and Keys of these three singleton tables fix the size and order of unitId_.
		SoldierTableAccessor soldierTbl = Singleton<SoldierTableAccessor>.Instance;
		EnemyTableAccessor enemytbl = Singleton<EnemyTableAccessor>.Instance;
		Raid_EnemyTableAccessor raid_enemytbl = Singleton<Raid_EnemyTableAccessor>.Instance;
		
		// Slot 0 is left null; enemy keys come next, then soldier keys, then raid enemy keys.
		// Example: 10 enemies, 20 soldiers and 5 raid enemies give 36 slots.
		unitId_				= new string[enemytbl.Count + 1 + soldierTbl.Count + raid_enemytbl.Count];
		unitId_[0]		= null;
		for (int i = 0; i < enemytbl.Count; i++)
		{
			unitId_[i + 1] = enemytbl.Keys[i];
		}
		for (int i = 0; i < soldierTbl.Count; i++)
		{
			// Soldier keys follow the enemy keys; with 10 enemies, soldier key 0 lands at index
			// 11.
			unitId_[i + 1 + enemytbl.Count] = soldierTbl.Keys[i];
		}
		for (int i = 0; i < raid_enemytbl.Count; i++)
		{
			// Raid enemy keys come last, offset by both earlier tables; with 10 enemies and 20
			// soldiers, raid key 0 lands at index 31.
			unitId_[i + 1 + enemytbl.Count + soldierTbl.Count] = raid_enemytbl.Keys[i];
		}
	}

	protected virtual void Start()
	{
		fsm_ = new FSM();
		// Setup waits in stateSetup until BattleMain and its SoldierManager exist.
		fsm_.transition(new FSMBase.State(stateSetup));
	}

	/// <summary>
	/// ENTER and UPDATE are handled the same way, so setup runs at once if BattleMain is ready on
	/// entry and is otherwise retried each frame. setup is called before the transition so
	/// stateUpdate starts with the queue and clock in place.
	/// </summary>
	protected virtual int stateSetup(int signal)
	{
		const int SIGNAL_ENTER = -3;
		const int SIGNAL_UPDATE = -2;
		const int SIGNAL_EXIT = -1;
		// A null result is simply waited out on later frames.
		BattleMain main = ServiceLocator<BattleMain>.InstanceOrNull;
		switch(signal)
		{
		case SIGNAL_ENTER:
			if (main != null && main.SoldierManager != null)
			{
				setup(main.SoldierManager);
				fsm_.transition(new FSMBase.State(stateUpdate));
			}	/* end if */
			break;
		case SIGNAL_UPDATE:
			if (main != null && main.SoldierManager != null)
			{
				setup(main.SoldierManager);
				fsm_.transition(new FSMBase.State(stateUpdate));
			}	/* end if */
			break;
		case SIGNAL_EXIT:
			break;
		}
		return 0;
	}
	
	/// <summary>
	/// ENTER and EXIT do nothing; all the work happens on UPDATE.
	/// </summary>
	protected virtual int stateUpdate(int signal)
	{
		const int SIGNAL_ENTER = -3;
		const int SIGNAL_UPDATE = -2;
		const int SIGNAL_EXIT = -1;
		switch(signal)
		{
		case SIGNAL_ENTER:
			break;
		case SIGNAL_UPDATE:
			// Only this state advances time_, so no event is run before setup has completed.
			time_ += TimeKeeper.DeltaTime;
			BattleEventQueue e = peekEvent();
			// The queue is kept sorted by time, so every event that is due runs in this frame. An
			// empty slot has sender type None, which ends the loop.
			while (e.Sender.Type != ObjID.OBJTYPE.None && e.time <= time_)
			{
				// The handler runs before eraseTop clears the slot, so it reads the event intact.
				doAction(e);
				eraseTop();
				e = peekEvent();
			}
			break;
		case SIGNAL_EXIT:
			break;
		}	/* end switch */
		return 0;
	}

	//--------------------------------------
	// アクションリストに基づいて処理
	//--------------------------------------
	protected virtual void doAction(BattleEventQueue e)
	{
		// Each ACTION value is checked in turn; None and any value not listed fall through with no
		// effect.
		if (e.action == ((int)ACTION.Spawn))
		{
			spawn(e);
		}
		else if (e.action == ((int)ACTION.Move))
		{
			move(e);
		}
		else if (e.action == ((int)ACTION.Attack))
		{
			attack(e);
		}
		else if (e.action == ((int)ACTION.Idle))
		{
			idle(e);
		}
		else if (e.action == ((int)ACTION.Battle))
		{
			battle(e);
		}
		else if (e.action == ((int)ACTION.Skill))
		{
			skill(e);
		}
		else if (e.action == ((int)ACTION.Dying))
		{
			dying(e);
		}
		else if (e.action == ((int)ACTION.TankPreBeam))
		{
			tankPreBeam(e);
		}
		else if (e.action == ((int)ACTION.TankBeam))
		{
			tankBeam(e);
		}
		else if (e.action == ((int)ACTION.ChainValue))
		{
			chainValue(e);
		}
		else if (e.action == ((int)ACTION.RideTank))
		{
			rideTank(e);
		}
		else if (e.action == ((int)ACTION.GetOffTank))
		{
			getOffTank(e);
		}
		else if (e.action == ((int)ACTION.AetherCannonReady))
		{
			readyAetherCannonIcon(e);
		}
		else if (e.action == ((int)ACTION.AetherCannonEnd))
		{
			endAetherCannonIcon(e);
		}
		else if (e.action == ((int)ACTION.LockOn))
		{
			panzerLockOn(e);
		}
		else if (e.action == ((int)ACTION.UnLock))
		{
			panzerUnLock(e);
		}
		else if (e.action == ((int)ACTION.BossDamage))
		{
			bossDamage(e);
		}
		else if (e.action == ((int)ACTION.AutoLockOn))
		{
			panzerAutoLockOn(e);
		}
		else if (e.action == ((int)ACTION.PlayerDisconnect))
		{
			doDisconnectPlayer(e);
		}
	}
	
	//--------------------------------
	// 毎フレーム更新
	//--------------------------------
	protected virtual void Update()
	{
		BattleMain main = ServiceLocator<BattleMain>.InstanceOrNull;
		// Without a BattleMain nothing runs, not even the creation of the FSM.
		if (null == main)
		{
			return;
		}
		// While paused, the FSM is not updated and time_ does not advance, so queued events are
		// held back.
		if (main.IsPause)
		{
			return;
		}
		// If fsm_ is still null here, a new FSM is started in stateSetup instead of being updated
		// on this frame.
		if (fsm_ != null)
		{
			fsm_.update();
		}
		else
		{
			fsm_ = new FSM();
			fsm_.transition(new FSMBase.State(stateSetup));
		}
	}

	void OnDestroy()
	{
		// Drops every reference, so nothing in the queue or the id table is held after the
		// component is destroyed.
		man_			= null;
		eventQueue_		= null;
		if (unitId_ != null)
		{
			for (int i = 0; i < unitId_.Length; i++)
			{
				unitId_[i] = null;
			}
		}
		unitId_ = null;
		fsm_ = null;
	}

	//##########################################################################
	// セッター
	//##########################################################################
	protected virtual int getEventCount()
	{
		// top_ equal to bottom_ can mean empty or full; the head slot tells them apart, because
		// eraseTop zeroes every slot it frees.
		if (bottom_ == top_)
		{
			if (peekEvent().Sender.Id == 0)
			{
				return 0;
			}
			else
			{
				return QUEUESIZE;
			}
		}
		else if (bottom_ > top_)
		{
			// Unwrapped case: top_ 5 and bottom_ 9 give 4 events.
			return (bottom_ - top_);
		}
		else
		{
			// bottom_ has wrapped past the end: top_ 120 and bottom_ 3 give 3 - 120 + 128 = 11
			// events.
			return (bottom_ - top_ + QUEUESIZE);
		}
	}
	
	//----------------------
	// 命令を追加する
	//----------------------
	public virtual bool appendEvent(BattleEventQueue e)
	{
		// Events can be appended before setup, so the queue is created on demand.
		if (eventQueue_ == null)
		{
			setupQueue();
		}
		// A full queue rejects the event and returns false; nothing is overwritten and the caller
		// gets no other signal.
		if(getEventCount() == QUEUESIZE)
		{
			return false;
		}
		// Insertion sort step: the new event moves back past later-timed events. Events with equal
		// times keep their arrival order.
		eventQueue_[bottom_] = e;
		// The new event starts in the free slot and is swapped toward top_ until an event with an
		// earlier or equal time is in front of it.
		int searchEnd		= bottom_;
		if (bottom_ < top_)
		{
			// Unwraps the index so the loop can count down to top_. Each position is wrapped back
			// with MASK when it is used.
			searchEnd += QUEUESIZE;
		}
		// Example: with pending times 1, 3, 5 and a new 2 at bottom_, the 2 swaps past 5, then
		// past 3, and stops behind 1, leaving 1, 2, 3, 5.
		for(int i = searchEnd; i > top_; i--)
		{
			int now		= i			& MASK;
			int back	= (i - 1)	& MASK;
			if(eventQueue_[back].time > eventQueue_[now].time)
			{
				BattleEventQueue temp = eventQueue_[back];
				eventQueue_[back] = eventQueue_[now];
				eventQueue_[now] = temp;
			}
			else
			{
				break;
			}
		}
		// キューの最後尾からはみ出る場合は0に戻る
		bottom_ = ((bottom_ + 1) & MASK);
		return true;
	}
	//---------------------------------------------------
	// リングバッファの先頭を除去する
	//---------------------------------------------------
	public virtual void eraseTop()
	{
		// The freed slot is zeroed because getEventCount reads a head with Id 0 as empty; it is
		// copied out, cleared and written back because the elements are structs.
		BattleEventQueue tempEvent = eventQueue_[top_];
		tempEvent.clearEvent();			// やっぱ0で初期化する
		eventQueue_[top_] = tempEvent;
		
		// キューの先頭からはみ出る場合は0に戻る
		top_ = ((top_ + 1) & MASK);
	}

	//##########################################################################
	// ゲッター
	//##########################################################################
	//---------------------------------------------------
	// Queueの先頭の命令を取得する
	//---------------------------------------------------
	public virtual BattleEventQueue peekEvent()
	{
		// Returns a copy of the head struct; on an empty queue this is a zeroed slot, not a
		// missing value.
		if (eventQueue_ == null)
		{
			setupQueue();
		}
		return eventQueue_[top_];
	}
	
	//---------------------------------------------------
	// 一番古い命令を取り出す
	//---------------------------------------------------
	protected virtual BattleEventQueue dequeueEvent()
	{
		// The head is copied before eraseTop clears the slot, so the returned value keeps its
		// fields.
		BattleEventQueue e = eventQueue_[top_];
		eraseTop();
		return e;
	}
	
	//---------------------------------------------------
	// 一番最後に登録したEventQueueを取得する
	//---------------------------------------------------
	public virtual BattleEventQueue getLastEvent()
	{
		// Adding QUEUESIZE before subtracting 1 keeps the index from going below zero when bottom_
		// is 0.
		return (eventQueue_[((bottom_ + QUEUESIZE) - 1) & MASK]);
	}
	
	//---------------------------------------------------
	// Queueの先頭にある処理を強制的にやらせたい場合
	//---------------------------------------------------
	public virtual void forceEvent()
	{
		// Runs the head event even if its time is not yet due.
		BattleEventQueue tempEvent = peekEvent();
		// As in stateUpdate, the handler runs before eraseTop, so it reads the slot before it is
		// cleared.
		doAction(tempEvent);
		eraseTop();
	}
	
	//--------------------------
	// BattleEventQueueを追加
	//--------------------------
	protected virtual bool enqueueEvent(BattleEventQueue e)
	{
		// Gives the same result as appendEvent, including false when the queue is full.
		return appendEvent(e);
	}
	
	//---------------------------------------------------
	// Damageを記録
	//---------------------------------------------------
	public virtual void storeDamage(int srcHandle, int targetHandle, int damage,
			BattleSharedObjectManager.DamageType type = BattleSharedObjectManager.DamageType.Normal,
			int range = 0, Vector3 origin = default(Vector3),
			float force = 0.0f, float delay=0.0f, float viewDelay=0.0f,
			uint damageHash=0, int advantage = 0)
	{
		// Looks up the logical soldier manager through BattleMain on every call.
		BattleLogicalSoldierManager logici = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
		// Without a logical manager the damage is discarded with no error.
		if (logici == null) return;
		// Only damage and force are passed on; the type, hash and advantage arguments are not used
		// to build the hit.
		DamageParameter.HitParameter param = DamageParameter.buildFixDamageParameter(damage, force);
		// The handles, type, range, origin and both delays are forwarded unchanged, and the hit
		// parameter is passed by ref.
		logici.storeDamage(srcHandle, targetHandle, type, ref param, range, origin, delay, viewDelay);
	}
	

	//-------------------------------------------------------
	// Spawn
	//-------------------------------------------------------
	protected virtual void spawn(BattleEventQueue e)
	{
	}
	
	//-------------------------------------------------------
	// Move
	//-------------------------------------------------------
	protected virtual void move(BattleEventQueue e)
	{
		BattleLogicalSoldierManager logici = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
		// The sender's UniqueId selects the logical soldier; if none is found, the event has no
		// effect.
		BattleLogicalSoldier own = logici.searchLogicalUnitFromObjid(e.Sender.UniqueId);

		// Logic側のNextActionを移動に書き換える
		if (own != null) own.setNextAction(BattleLogicalSoldier.NextAction.Move, e);
	}

	//-------------------------------------------------------
	// Tankの攻撃
	//-------------------------------------------------------
	protected virtual void tankAttack(BattleEventQueue e)
	{
	}
	//-------------------------------------------------------
	// TankのPreBeam
	//-------------------------------------------------------
	protected virtual void tankPreBeam(BattleEventQueue e)
	{
	}
	//-------------------------------------------------------
	// TankのBeam
	//-------------------------------------------------------
	protected virtual void tankBeam(BattleEventQueue e)
	{
	}
	//-------------------------------------------------------
	// Chain
	//-------------------------------------------------------
	protected virtual void chainValue(BattleEventQueue e)
	{
	}
	//-------------------------------------------------------
	// RideTank
	//-------------------------------------------------------
	protected virtual void rideTank(BattleEventQueue e)
	{
	}
	//-------------------------------------------------------
	// GetOffTank
	//-------------------------------------------------------
	protected virtual void getOffTank(BattleEventQueue e)
	{
	}
	//-------------------------------------------------------
	// ReadyAetherCannon
	//-------------------------------------------------------
	protected virtual void readyAetherCannonIcon(BattleEventQueue e)
	{
		BattleUI UI = BattleUI.Instance;
		// arg0 is passed to the UI as it is, and endAetherCannonIcon sends the same field to the
		// matching inactive call.
		UI.activeAetherCannonReady(e.arg0);
	}
	//-------------------------------------------------------
	// EndAetherCannon
	//-------------------------------------------------------
	protected virtual void endAetherCannonIcon(BattleEventQueue e)
	{
		BattleUI UI = BattleUI.Instance;
		UI.inactiveAetherCannonReady(e.arg0);
	}

	//-------------------------------------------------------
	// PanzerLockOn
	//-------------------------------------------------------
	protected virtual void panzerLockOn(BattleEventQueue e)
	{
	}

	//-------------------------------------------------------
	// PanzerUnLock
	//-------------------------------------------------------
	protected virtual void panzerUnLock(BattleEventQueue e)
	{
	}

	//-------------------------------------------------------
	// Boss ダメージ演出
	//-------------------------------------------------------
	protected virtual void bossDamage(BattleEventQueue e)
	{
	}

	//-------------------------------------------------------
	// PanzerAutoLockOn
	//-------------------------------------------------------
	// 演出でのみ使用する関数です
	protected virtual void panzerAutoLockOn(BattleEventQueue e)
	{
	}

	//-------------------------------------------------------
	// DisconnectPlayer
	//-------------------------------------------------------
	protected virtual void doDisconnectPlayer(BattleEventQueue e)
	{
	}
	//-------------------------------------------------------
	// Idle
	//-------------------------------------------------------
	protected virtual void idle(BattleEventQueue e)
	{
		BattleLogicalSoldierManager logici = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
		// Uses the same sender lookup as move; only the NextAction value differs.
		BattleLogicalSoldier own = logici.searchLogicalUnitFromObjid(e.Sender.UniqueId);

		// Logic側のNextActionを待機に書き換える
		if (own != null) own.setNextAction(BattleLogicalSoldier.NextAction.Idle, e);
	}

	//-------------------------------------------------------
	// Attack
	//-------------------------------------------------------
	protected virtual void attack(BattleEventQueue e)
	{
		BattleLogicalSoldierManager logici = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
		// Uses the same sender lookup as move, setting Attack.
		BattleLogicalSoldier own = logici.searchLogicalUnitFromObjid(e.Sender.UniqueId);

		// Logic側のNextActionを攻撃に書き換える
		if (own != null) own.setNextAction(BattleLogicalSoldier.NextAction.Attack, e);
	}
	
	//-------------------------------------------------------
	// Battle
	//-------------------------------------------------------
	protected virtual void battle(BattleEventQueue e)
	{
		BattleLogicalSoldierManager logici = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
		// Uses the same sender lookup as move, setting Battle.
		BattleLogicalSoldier own = logici.searchLogicalUnitFromObjid(e.Sender.UniqueId);

		// Logic側のNextActionを戦闘に書き換える
		if (own != null) own.setNextAction(BattleLogicalSoldier.NextAction.Battle, e);
	}

	//-------------------------------------------------------
	// Skill
	//-------------------------------------------------------
	protected virtual void skill(BattleEventQueue e)
	{
		BattleLogicalSoldierManager logici = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
		// Uses the same sender lookup as move, setting Skill.
		BattleLogicalSoldier own = logici.searchLogicalUnitFromObjid(e.Sender.UniqueId);

		// Logic側のNextActionをスキルに書き換える
		if (own != null) own.setNextAction(BattleLogicalSoldier.NextAction.Skill, e);
	}

	//-------------------------------------------------------
	// Dying
	//-------------------------------------------------------
	protected virtual void dying(BattleEventQueue e)
	{
		BattleLogicalSoldierManager logici = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
		// Uses the same sender lookup as move, setting Dying.
		BattleLogicalSoldier own = logici.searchLogicalUnitFromObjid(e.Sender.UniqueId);

		// Logic側のNextActionを瀕死に書き換える
		if (own != null) own.setNextAction(BattleLogicalSoldier.NextAction.Dying, e);
	}
}
