/*
 * Runs the battle behaviour of one unit, whether soldier, tank, enemy or raid boss, as two nested
 * state machines: fsm_ holds the unit's action (idling, maneuvering, attacking, knockback, dying,
 * tank riding, wave changes) and fsmSub_ holds the step inside it. Each state is a method that
 * answers the ON_ENTER, ON_UPDATE and ON_EXIT signals and returns 0. setup() must run before
 * update(), which first fires due entries of delayedEffects_ and then advances fsm_ by one step.
 * Events reach the unit through setNextAction, whose handlers only queue a state in StateNext for
 * idling, interval and step checks to take, while direct calls such as applyDamage or
 * setStateWithdraw transition at once. logicalPosition_ is the grid cell claimed in the logical
 * world, position_ is the drawn position eased toward it with the shared elapsed_/arrive_ timer,
 * and many states wait for the view's animationLoopCount, read through sharedInfo_, to turn
 * nonzero after setAnimationId zeroes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Instances are reused: clear() empties a unit and setup() fills it again from a slot of the
/// shared buffer, and between the two every spec accessor reads through sharedInfo_.
/// </summary>
public class BattleLogicalSoldier
{
	/// <summary>
	/// A decision sub-state run inside stateMainAttack. ON_ENTER does nothing, and the first
	/// ON_UPDATE picks between attacking on the move and attacking in place, then hands fsmSub_ to
	/// that choice, so this state lasts one update.
	/// </summary>
	private int stateMainAttackAction(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			break;
		case FSM.ON_UPDATE:
		{
			BattleMain battleMain = ServiceLocator<BattleMain>.Instance;
			BattleLogicalSoldier referenceSoldier = null;
			// A tank measures against the rearmost soldier of its own player that is neither a
			// tank nor riding one; any other unit measures against the foremost unit of its side
			// that has an opponent in reach.
			if (this.isTank())
			{
				referenceSoldier = battleMain.LogicalSoldierManager.searchBackSoldier(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => !sol.isTank() && sol.isPlayerSide() && this.getPlayerHash() == sol.getPlayerHash() && !sol.isRidingTank()));
			}
			else
			{
				referenceSoldier = battleMain.LogicalSoldierManager.searchFrontSoldier(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) =>
				{
					// searchTargetEnemy runs for every candidate the manager tests, so a candidate
					// is kept only while it has some opponent in reach.
					int target = sol.searchTargetEnemy();
					return sol.isSide(this.getSide()) && target != -1;
				}));
			}
			BattleLogicalSoldier targetEnemy = battleMain.LogicalSoldierManager.getByHandle(this.targetEnemyHandle_);
			// Moving is chosen only when all of these hold: a reference other than this unit
			// exists, that reference stands at least DefX cells ahead of its own tank, this unit
			// is locked on, and the stored target is alive but outside attack range. With DefX 4,
			// a reference 5 cells ahead of its tank lets a locked-on unit with range 2 close in on
			// a target 3 columns away; any failed test leads to attacking in place.
			if (referenceSoldier != null && referenceSoldier != this && referenceSoldier.diffTank() >= referenceSoldier.DefX && this.isLockOn_ && targetEnemy != null && targetEnemy.getLife() > 0 && !this.isTargetInBattleRange(targetEnemy))
			{
				this.fsmSub_.transition(new FSMBase.State(this.stateMainAttackActionWithMoving));
			}
			else
			{
				this.fsmSub_.transition(new FSMBase.State(this.stateMainAttackActionWithStanding));
			}
			break;
		}
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Attacks from the current cell. ON_ENTER strikes once if canAttack allows and no attack is
	/// already running; ON_UPDATE counts counter_ down and, once it is below zero, returns to
	/// maneuvering either when the attack animation has reported a loop or when no attack was made.
	/// </summary>
	private unsafe int stateMainAttackActionWithStanding(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			// The state_ test keeps a re-entered standing attack from striking a second time while
			// the first strike is still marked as running.
			if (this.canAttack() && this.state_ != BattleSoldierState.MainAttacking)
			{
				this.state_ = BattleSoldierState.MainAttacking;
				this.execAttack(this.targetEnemyHandle_);
				// Only non-tank units of the player side add to the chain, and only while
				// chain-time mode is on.
				if (this.isPlayerSide() && !this.isTank() && ServiceLocator<BattleMain>.InstanceOrNull.IsChainTimeMode)
				{
					this.addChain();
				}
			}
			break;
		case FSM.ON_UPDATE:
		{
			// execAttackCore sets counter_ to 1, so after a strike this reaches -1 on the second
			// update; from there the animation test decides when to leave.
			this.counter_--;
			// setAnimationId writes 0 here before each new animation, so a nonzero value means the
			// count has changed since the current animation was started.
			int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
			if (this.counter_ < 0 && (animationLoopCount != 0 || this.state_ != BattleSoldierState.MainAttacking))
			{
				if (this.isTank())
				{
					this.setTankSmoke();
				}
				// Idling is set before the transition so that stateManeuvering and the unit logic
				// no longer see the unit as attacking.
				this.state_ = BattleSoldierState.Idling;
				this.setIdlingAnimation();
				// This switches the main machine, not fsmSub_: stateMainAttack's ON_EXIT parks
				// fsmSub_ in stateEmpty and stateManeuvering's ON_ENTER starts it again at
				// stateManeuveringInterval.
				this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
			}
			break;
		}
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Steps one cell toward the front while attacking. ON_ENTER claims the next cell and sets the
	/// step time, ON_UPDATE strikes whenever canAttack allows and eases the drawn position across
	/// the step, and on arrival the unit either ends at the goal column or returns to maneuvering;
	/// ON_EXIT snaps a living unit onto its cell.
	/// </summary>
	private unsafe int stateMainAttackActionWithMoving(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case FSM.ON_ENTER:
		{
			// The slide starts from the cell the unit holds, not from its drawn position.
			this.workPosition_ = this.logicalPosition_;
			// specs.front is added to the column, so the wanted cell is one step in the unit's
			// facing: column 10 with front 1 asks for column 11.
			int x = Mathf.RoundToInt(this.logicalPosition_.x + (float)(*this.sharedInfo_).specs.front);
			int z = Mathf.RoundToInt(this.logicalPosition_.z);
			int targetHandle = this.searchTargetEnemy();
			// With no opponent in reach there is nothing to attack on the way, so the stored
			// target becomes -1 and the unit returns to plain maneuvering.
			if (targetHandle == -1)
			{
				this.targetEnemyHandle_ = targetHandle;
				this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
			}
			else
			{
				// preMove may shift the wanted cell to a neighbouring row, or fall back to the
				// unit's own cell when every candidate is taken; that own-cell result is what the
				// next comparison catches.
				this.preMove(ref x, ref z);
				if (x == Mathf.RoundToInt(this.logicalPosition_.x) && z == Mathf.RoundToInt(this.logicalPosition_.z))
				{
					this.fsmSub_.transition(new FSMBase.State(this.stateMainAttackActionWithStanding));
				}
				else
				{
					// sideMoveTo can still fail when the world refuses every row; the unit then
					// attacks in place instead.
					if (!this.sideMoveTo(x, z))
					{
						this.fsmSub_.transition(new FSMBase.State(this.stateMainAttackActionWithStanding));
					}
					else
					{
						float moveSpeed = this.getMoveSpeed();
						// The step is timed as a straight step even when preMove moved it to
						// another row, and uses the modified move speed rather than the spec
						// speed.
						this.decideMoveTime(false, moveSpeed);
						// If an attack is already marked as running, its animation is left alone.
						if (this.state_ != BattleSoldierState.MainAttacking)
						{
							this.state_ = BattleSoldierState.Maneuvering;
							this.setNextAnimationId(BattleSoldierAnimationTypes.Moving, true);
						}
					}
				}
			}
			break;
		}
		case FSM.ON_UPDATE:
		{
			// The same single-strike rule as the standing attack: a new strike starts only when
			// canAttack allows and the previous one is no longer marked as running.
			if (this.canAttack() && this.state_ != BattleSoldierState.MainAttacking)
			{
				this.state_ = BattleSoldierState.MainAttacking;
				this.execAttack(this.targetEnemyHandle_);
				if (this.isPlayerSide() && !this.isTank() && battleMain.IsChainTimeMode)
				{
					this.addChain();
				}
			}
			this.counter_--;
			int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
			// The attack pose gives way to the moving loop only when counter_ has run out, the
			// attack animation has reported a loop, and neither chain time nor its additional time
			// is running; during chain time the unit keeps the attack pose while it slides.
			if (this.counter_ <= 0 && this.state_ == BattleSoldierState.MainAttacking && animationLoopCount != 0 && !battleMain.IsChainTimeMode && !battleMain.IsChainTimeAdditionalTime)
			{
				this.state_ = BattleSoldierState.Maneuvering;
				this.setNextAnimationId(BattleSoldierAnimationTypes.Moving, true);
			}
			// elapsed_ and arrive_ come from decideMoveTime in ON_ENTER; arrive_ 0.5 with elapsed_
			// 0.25 draws the unit halfway between workPosition_ and the new cell.
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.position_ = this.calcElapsedPosition(this.workPosition_, this.logicalPosition_);
			// The drawn row is pinned to the logical row after interpolation, so only x is eased
			// during this step.
			this.avoidancePosition();
			if (this.elapsed_ >= this.arrive_)
			{
				// Reaching the side's goal column ends the unit through stateDying; x is truncated
				// to int for the comparison.
				if (battleMain.LogicalWorld.getGoalX(this.getSide()) == (int)this.logicalPosition_.x)
				{
					this.fsm_.transition(new FSMBase.State(this.stateDying));
				}
				else
				{
					if (this.isTank())
					{
						this.setTankSmoke();
					}
					// state_ becomes Idling only when the current animation has reported a loop;
					// otherwise it carries MainAttacking or Maneuvering into stateManeuvering.
					if ((*this.sharedInfo_).view.animationLoopCount != 0)
					{
						this.state_ = BattleSoldierState.Idling;
					}
					this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
				}
			}
			break;
		}
		case FSM.ON_EXIT:
			// A unit leaving alive is snapped onto its cell; a dead one keeps its drawn position.
			if (0 < this.life_)
			{
				this.position_ = this.logicalPosition_;
			}
			break;
		}
		return 0;
	}

	/// <summary>
	/// Dies because another unit's death takes it along: it leaves the logical world, slides 16
	/// units toward negative x over 2 seconds while the dying animation plays, plays a voice line,
	/// and then becomes dead.
	/// </summary>
	private int stateAssociateDying(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.state_ = BattleSoldierState.Dying;
			// Removing the unit from the logical world frees its cell at once, before the slide is
			// shown.
			battleMain.LogicalWorld.remove(this);
			battleMain.SoldierManager.getByHandle(this.Handle).resetTarget();
			this.elapsed_ = 0f;
			this.arrive_ = 2f;
			this.savedPosition_ = this.Position;
			// The slide heads toward negative x, 16 units from the drawn position, whatever the
			// unit's side or facing.
			this.workPosition_ = this.Position - new Vector3(16f, 0f, 0f);
			battleMain.SoldierManager.getByHandle(this.Handle).backward();
			this.cancelAnimation();
			this.setNextAnimationId(BattleSoldierAnimationTypes.Dying, true);
			// For a tank this queues Dying events for every riding unit of its player, so riders
			// die with it; for other units the call returns at once.
			this.addAssociateDyingEventQueue();
			if (this.isTank())
			{
				BattleExecParam battleParam = ServiceLocator<UserStatus>.InstanceOrNull.BattleParam;
				string tankBaseId = battleParam.playerParams[this.getPlayerHash()].deckInfo.tankBaseId;
				Tank_PartsTableAccessor tankParts = Singleton<Tank_PartsTableAccessor>.Instance;
				Voice_PrincessTableAccessor princessVoice = Singleton<Voice_PrincessTableAccessor>.Instance;
				// The voice set is picked by the base country of the tank base id in the player's
				// deck.
				princessVoice.playVoiceRandom(battleMain.PrincessVoice[tankParts.getBaseCountry(tankBaseId)], 0x10);
			}
			else
			{
				SoldierTableAccessor soldierTable = Singleton<SoldierTableAccessor>.Instance;
				BattleExecParam battleParam = ServiceLocator<UserStatus>.InstanceOrNull.BattleParam;
				ObjID objID = new ObjID(this.getUnitId());
				// UID0 counts slots from 1, so slot is zero-based: UID0 3 gives slot 2 and reads
				// the player's third soldier, while any slot of 4 or more uses the stage's support
				// unit id.
				int slot = objID.UID0 - 1;
				string soldierId;
				if (slot < 4)
				{
					soldierId = battleParam.playerParams[this.getPlayerHash()].getSoldierId(slot);
				}
				else
				{
					soldierId = battleParam.SingleStartStageResult.SupportUnit.MasterUnitId;
				}
				soldierTable.playBattleVoiceRandom(soldierId, 6);
			}
			break;
		case FSM.ON_UPDATE:
			this.elapsed_ += TimeKeeper.DeltaTime;
			// savedPosition_ is the drawn position at the start and workPosition_ the end, so
			// after 1 of the 2 seconds the unit is drawn 8 units back.
			this.position_ = this.calcElapsedPosition(this.savedPosition_, this.workPosition_);
			if (this.elapsed_ >= this.arrive_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDead));
			}
			break;
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Leaves the field after reaching the goal column: life drops to 0, the unit leaves the
	/// logical world, and it plays the glad animation for at least count_ updates before becoming
	/// dead.
	/// </summary>
	private unsafe int stateGladDying(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.state_ = BattleSoldierState.Dying;
			this.life_ = 0;
			this.count_ = 10;
			this.counter_ = 0;
			this.elapsed_ = 0f;
			// setAnimationId zeroes animationLoopCount, so the later test waits for this glad
			// animation rather than whatever ran before.
			this.setAnimationId(BattleSoldierAnimationTypes.Glad, false, true);
			ServiceLocator<BattleMain>.InstanceOrNull.LogicalWorld.remove(this);
			break;
		case FSM.ON_UPDATE:
		{
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.counter_++;
			int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
			// With count_ 10 and counter_ starting at 0, the earliest exit is the tenth update,
			// later if the glad animation has not reported a loop by then.
			if (this.counter_ >= this.count_ && animationLoopCount != 0)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDead));
			}
			break;
		}
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Final state of a normal unit. ON_ENTER ends berserk, saves the continuous effects of one of
	/// the local player's own units so they can be found after death, and drops the unit's AI;
	/// ON_UPDATE and ON_EXIT do nothing, so the unit stays here until it is set up again.
	/// </summary>
	private int stateDead(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.state_ = BattleSoldierState.Dead;
			if (this.IsBerserk)
			{
				this.saveBerserkTime();
				this.finishBerserk();
			}
			if (this.isOwned())
			{
				BattleSoldier battleSoldier = battleMain.SoldierManager.getByHandle(this.Handle);
				// Effects are stored only when there is at least one, in a new List that copies
				// the current entries, keyed by unit id and replacing any earlier entry for that
				// id.
				if (0 < battleSoldier.DamageParameter.baseParam.status.Count)
				{
					int unitId = this.getUnitId();
					battleMain.StatusOnDead[unitId] = new List<BattleContinuousEffect>(battleSoldier.DamageParameter.baseParam.status);
				}
			}
			// Only raid bosses get an AI in setup; ai_ is nulled in every case, so a later
			// isValidAi sees none.
			if (this.ai_ != null)
			{
				this.ai_.delete();
				global::UnityEngine.Object.Destroy(battleMain.gameObject.GetComponent<AIUnitManager>());
			}
			this.ai_ = null;
			break;
		case FSM.ON_UPDATE:
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Takes a withdrawing unit off the field: it leaves the logical world at once, fades out over
	/// arrive_ seconds and then becomes dead, after which hasWithdrawn reports true.
	/// </summary>
	private int stateDisconnectOut(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case FSM.ON_ENTER:
			// fsmSub_ is parked first so no maneuvering or attack step keeps running under this
			// state.
			this.fsmSub_.transition(new FSMBase.State(this.stateEmpty));
			this.state_ = BattleSoldierState.Dying;
			this.life_ = 0;
			this.elapsed_ = 0f;
			this.arrive_ = 1f;
			// Pending Damage and Effect entries are dropped; pending Se and Particle entries stay
			// and still play.
			this.removeAttackDelayedEffect();
			battleMain.LogicalWorld.remove(this);
			battleMain.SoldierManager.getByHandle(this.Handle).resetTarget();
			battleMain.SoldierManager.getByHandle(this.Handle).shadowOn();
			break;
		case FSM.ON_UPDATE:
		{
			BattleSoldier battleSoldier = battleMain.SoldierManager.getByHandle(this.Handle);
			this.fadeOutAlpha(this.elapsed_, this.arrive_);
			// The view object may be gone; then only the colour is skipped and the timer still
			// runs on to stateDead.
			if (battleSoldier != null)
			{
				// The colour is taken before elapsed_ grows, so the first update draws at full
				// alpha; elapsed_ 0.25 of arrive_ 1 gives fadeOutAlpha 0.75 and alpha 191.
				byte alpha = (byte)(this.fadeOutAlpha(this.elapsed_, this.arrive_) * 255f);
				battleSoldier.setColor(new Color32(alpha, alpha, alpha, alpha));
			}
			this.elapsed_ += TimeKeeper.DeltaTime;
			if (this.elapsed_ >= this.arrive_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDead));
			}
			break;
		}
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Walks to the cell a Move event put in moving_. The cell must be free exactly, with no
	/// neighbouring row tried, and on failure the unit returns to maneuvering; the step takes 1 /
	/// spec speed seconds, 0.5 s at speed 2.
	/// </summary>
	private int stateMove(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			if (this.moveTo(this.moving_.x, this.moving_.z))
			{
				// A unit with zero or negative speed still gets the cell, but arrive_ 0 makes the
				// next update snap it there.
				if (this.getSpecSpeed() > 0f)
				{
					this.arrive_ = 1f / this.getSpecSpeed();
					this.elapsed_ = 0f;
					this.workPosition_ = this.position_;
					this.setMoveAnimation();
				}
				else
				{
					this.arrive_ = 0f;
					this.elapsed_ = 0f;
					this.workPosition_ = this.position_;
					this.setIdlingAnimation();
				}
			}
			else
			{
				this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
			}
			break;
		case FSM.ON_UPDATE:
			this.elapsed_ += TimeKeeper.DeltaTime;
			// On arrival both positions are set to the cell before returning to maneuvering, so
			// the next step starts from it.
			if (this.elapsed_ >= this.arrive_)
			{
				this.workPosition_ = this.logicalPosition_;
				this.position_ = this.logicalPosition_;
				this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
			}
			else
			{
				this.position_ = this.calcElapsedPosition(this.workPosition_, this.logicalPosition_);
			}
			break;
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// The player-side skill: it lands on ON_ENTER through execSkillUse, which sets counter_ to 1,
	/// and the state then waits until counter_ is 0 or less and the skill animation has reported a
	/// loop.
	/// </summary>
	private unsafe int stateSkill(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.execSkillUse();
			this.fsmSub_.transition(new FSMBase.State(this.stateEmpty));
			break;
		case FSM.ON_UPDATE:
		{
			this.counter_--;
			int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
			if (0 >= this.counter_ && animationLoopCount != 0)
			{
				this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
			}
			break;
		}
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Pushes a hit unit back. ON_ENTER moves its cell up to knockbackDistance_ steps against its
	/// facing and sets the slide time to 1 / knockbackSpeed, and ON_UPDATE slides toward
	/// savedPosition_ and then returns through returnPreviousState; a unit already at 0 life goes
	/// to stateDying instead.
	/// </summary>
	private unsafe int stateKnockBack(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case FSM.ON_ENTER:
		{
			// The left edge of the screen in view coordinates: the negative of the current scroll
			// point.
			float screenLeftX = -ProgressManager.scrollPoint_g;
			BattleSoldierManager soldierManager = battleMain.SoldierManager;
			if (0 >= this.life_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDying));
			}
			else
			{
				int i = 0;
				BattleLogicalSoldier.Moving moving;
				moving.x = Mathf.RoundToInt(this.logicalPosition_.x);
				moving.z = Mathf.RoundToInt(this.logicalPosition_.z);
				// Each try targets the original column minus i steps of front, so successful tries
				// walk one cell further each time, and the move is tried before the distance test.
				// With distance 3, columns x-1, x-2 and x-3 are claimed and i ends at 3; with
				// distance 1, only x-1 and i is 1. A refused try stops the loop at that i.
				for (i = 1; this.sideMoveTo(Mathf.RoundToInt((float)moving.x - (float)i * (*this.sharedInfo_).specs.front), moving.z) && i < this.knockbackDistance_; i++)
				{
					Vector3 viewPosition = soldierManager.getViewPositionFromLogicalPosition(this.logicalPosition_, this.getSide());
					// Once the unit's cell is drawn left of the screen edge, no further cells are
					// tried.
					if (viewPosition.x < screenLeftX)
					{
						break;
					}
				}
				// knockbackSpeed 4 makes the slide last 0.25 s, however many cells it covers.
				this.arrive_ = 1f / (*this.sharedInfo_).specs.knockbackSpeed;
				this.elapsed_ = 0f;
				// preKnockback_ is set by any earlier knockback or stun and only clear() resets
				// it; from then on the target is offset from the previous savedPosition_, keeping
				// its z, instead of from the drawn position.
				if (this.preKnockback_)
				{
					this.savedPosition_.x = this.savedPosition_.x - (float)i * (*this.sharedInfo_).specs.front;
				}
				else
				{
					this.savedPosition_.x = this.position_.x - (float)i * (*this.sharedInfo_).specs.front;
					this.savedPosition_.z = this.position_.z;
				}
				// The slide starts from the current drawn position, so a knockback that lands
				// mid-step starts mid-step.
				this.workPosition_ = this.position_;
				this.preKnockback_ = true;
			}
			break;
		}
		case FSM.ON_UPDATE:
			this.elapsed_ += TimeKeeper.DeltaTime;
			if (this.elapsed_ >= this.arrive_)
			{
				this.workPosition_ = this.logicalPosition_;
				// The drawn position ends at savedPosition_, while workPosition_ takes the logical
				// cell for the next state.
				this.position_ = this.savedPosition_;
				this.returnPreviousState();
			}
			else
			{
				this.position_ = this.calcElapsedPosition(this.workPosition_, this.savedPosition_);
			}
			break;
		case FSM.ON_EXIT:
			// isKnockback_ is set by applyDamage before this state and cleared whenever this state
			// is left.
			this.isKnockback_ = false;
			break;
		}
		return 0;
	}

	/// <summary>
	/// Holds a stunned unit in the weak idling pose for stunTime_ seconds, taken by applyDamage
	/// from the hit's volume, then returns through returnPreviousState; a unit already at 0 life
	/// goes to stateDying.
	/// </summary>
	private int stateStun(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			if (0 >= this.life_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDying));
			}
			else
			{
				this.state_ = BattleSoldierState.Stun;
				// A stun marks preKnockback_ too, so a knockback that follows offsets
				// savedPosition_ rather than the drawn position.
				this.preKnockback_ = true;
				this.cancelAnimation();
				this.setNextAnimationId(BattleSoldierAnimationTypes.WeakIdling, true);
			}
			break;
		case FSM.ON_UPDATE:
			this.stunTime_ -= TimeKeeper.DeltaTime;
			if (this.stunTime_ <= 0f)
			{
				this.returnPreviousState();
			}
			break;
		case FSM.ON_EXIT:
			this.isKnockback_ = false;
			break;
		}
		return 0;
	}

	/// <summary>
	/// Ends a knockback or stun. An enemy whose cast was cut off (preSkill_ set and alreadySkill_
	/// not) goes straight to its skill state, skipping the rest of the cast; any other unit
	/// advances its AI and idles.
	/// </summary>
	private void returnPreviousState()
	{
		if (this.preSkill_ && !this.alreadySkill_)
		{
			if (this.isRaidBoss())
			{
				this.fsm_.transition(new FSMBase.State(this.stateRaidBossSkill));
			}
			else
			{
				this.fsm_.transition(new FSMBase.State(this.stateEnemySkill));
			}
		}
		else
		{
			this.aiToNext();
			this.state_ = BattleSoldierState.Idling;
			this.cancelAnimation();
			this.setIdlingAnimation();
			this.fsm_.transition(new FSMBase.State(this.stateIdling));
		}
	}

	/// <summary>
	/// Wind-up of a tank beam, queued by a TankPreBeam event. It marks the unit TankBeam, parks
	/// fsmSub_ and times the wind-up in beamTime_ by the phase rules below before moving to
	/// stateTankBeam.
	/// </summary>
	private unsafe int stateTankBeamFire(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.state_ = BattleSoldierState.TankBeam;
			this.fsmSub_.transition(new FSMBase.State(this.stateEmpty));
			this.beamTime_ = 0f;
			this.arrive_ = 0f;
			this.beamPhase_ = 1;
			break;
		case FSM.ON_UPDATE:
		{
			this.beamTime_ += TimeKeeper.DeltaTime;
			Tank_PartsTableAccessor tankParts = Singleton<Tank_PartsTableAccessor>.Instance;
			// The base country is looked up from the soldier id on every update; the timings below
			// depend on it.
			string soldierId = battleMain.SoldierManager.getSoldierId(this.getSoldierHash());
			string baseCountry = tankParts.getBaseCountry(soldierId);
			// beamPhase_ holds the phase. 1 is the wind-up; turbinia waits 0.3 seconds, and the
			// other countries wait 0.1 seconds and then start Skill3. 2 waits arrive_, which is
			// 0.1 or 0.9 seconds, before firing.
			if (this.beamPhase_ == 1)
			{
				// Worked totals: turbinia waits 0.3 s and then 0.1 s, 0.4 s in all, without
				// changing animation; other countries wait 0.1 s, queue Skill3 and wait 0.9 s
				// more, 1.0 s in all.
				if (baseCountry == "turbinia")
				{
					if (this.beamTime_ >= 0.3f)
					{
						this.beamPhase_ = 2;
						this.arrive_ = 0.1f;
						this.beamTime_ = 0f;
					}
				}
				else if (this.beamTime_ >= 0.1f)
				{
					this.cancelAnimation();
					this.setNextAnimationId(BattleSoldierAnimationTypes.Skill3, false);
					this.beamPhase_ = 2;
					this.arrive_ = 0.9f;
					this.beamTime_ = 0f;
				}
			}
			else if (baseCountry == "organum")
			{
				// organum also waits for animationLoopCount, which the cancelAnimation in phase 1
				// set to 0, so its beam waits for a loop as well as for arrive_.
				int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
				if (this.beamTime_ >= this.arrive_ && animationLoopCount != 0)
				{
					this.fsm_.transition(new FSMBase.State(this.stateTankBeam));
				}
			}
			else if (this.beamTime_ >= this.arrive_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateTankBeam));
			}
			break;
		}
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Fires the tank beam and plays out its recovery. ON_ENTER lands the beam at once through
	/// tankBeam, ON_UPDATE walks beamPhase_ from 3 to 5 and returns the tank to maneuvering, and
	/// ON_EXIT withdraws CanCorpsAttack.
	/// </summary>
	private unsafe int stateTankBeam(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		BattleLogicalSoldierManager logicalSoldierManager = battleMain.LogicalSoldierManager;
		Tank_PartsTableAccessor tankParts = Singleton<Tank_PartsTableAccessor>.Instance;
		string soldierId = battleMain.SoldierManager.getSoldierId(this.getSoldierHash());
		string baseCountry = tankParts.getBaseCountry(soldierId);
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.state_ = BattleSoldierState.TankBeam;
			this.fsmSub_.transition(new FSMBase.State(this.stateEmpty));
			// counter_ 4 is the least number of phase-4 updates before the recovery animation can
			// start.
			this.counter_ = 4;
			this.beamPhase_ = 3;
			this.beamTime_ = 0f;
			this.tankBeam();
			break;
		case FSM.ON_UPDATE:
		{
			this.beamTime_ += TimeKeeper.DeltaTime;
			if (this.beamPhase_ == 3)
			{
				// Phase 3 only holds turbinia for 0.3 s before Skill3; other countries pass to
				// phase 4 on the first update, and since the next test is a separate if, counter_
				// starts counting in that same update.
				if (baseCountry == "turbinia")
				{
					if (this.beamTime_ >= 0.3f)
					{
						this.cancelAnimation();
						this.setNextAnimationId(BattleSoldierAnimationTypes.Skill3, false);
						this.beamPhase_ = 4;
					}
				}
				else
				{
					this.beamPhase_ = 4;
				}
			}
			if (this.beamPhase_ == 4)
			{
				this.counter_--;
				int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
				// The recovery starts once at least 4 phase-4 updates have passed, the animation
				// has reported a loop and chain time is off; chain time keeps the tank in phase 4.
				if (0 >= this.counter_ && animationLoopCount != 0 && !battleMain.IsChainTimeMode)
				{
					this.cancelAnimation();
					this.setNextAnimationId(BattleSoldierAnimationTypes.PreSkill3, true);
					this.beamPhase_ = 5;
					this.beamTime_ = 0f;
					// beamTime_ is zeroed with it, so arrive_ counts from the start of phase 5:
					// 2.3 s, or 2.0 s for turbinia.
					this.arrive_ = 2.3f;
					if (baseCountry == "turbinia")
					{
						this.arrive_ -= 0.3f;
					}
					logicalSoldierManager.stopParticle(this.Handle);
				}
			}
			else if (this.beamPhase_ == 5 && this.beamTime_ >= this.arrive_)
			{
				// The particles are stopped again before the tank leaves, and setTankSmoke starts
				// the looping smoke.
				logicalSoldierManager.stopParticle(this.Handle);
				this.cancelAnimation();
				this.setNextAnimationId(BattleSoldierAnimationTypes.PreSkill, false);
				this.setNextAnimationId(BattleSoldierAnimationTypes.Moving, true);
				this.setTankSmoke();
				this.state_ = BattleSoldierState.Maneuvering;
				this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
			}
			break;
		}
		case FSM.ON_EXIT:
			this.CanCorpsAttack = false;
			break;
		}
		return 0;
	}

	/// <summary>
	/// Stops the unit's particles, lands the skill on every opponent in range through skillUse,
	/// then calls BattleMain.enemyMove.
	/// </summary>
	private void tankBeam()
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		BattleLogicalSoldierManager logicalSoldierManager = battleMain.LogicalSoldierManager;
		logicalSoldierManager.stopParticle(this.Handle);
		this.skillUse();
		battleMain.enemyMove();
	}

	/// <summary>
	/// Enemy skill cast. aiBeginPreSkill starts the AI step and sets counter_ to the cast time in
	/// frames; each update counts one frame and keeps lock-on set, and the skill follows when the
	/// count reaches 0. A unit at 0 life dies instead.
	/// </summary>
	private int stateEnemyPreSkill(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.aiBeginPreSkill();
			break;
		case FSM.ON_UPDATE:
			if (this.life_ == 0)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDying));
			}
			else
			{
				this.counter_--;
				this.elapsed_ += TimeKeeper.DeltaTime;
				// Lock-on is set on every frame of the cast; enemySkillStepUpElapseStanding clears
				// it once the skill lands.
				this.setLockOn(this.elapsed_);
				if (0 >= this.counter_)
				{
					this.fsm_.transition(new FSMBase.State(this.stateEnemySkill));
				}
			}
			break;
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Plays an enemy's skill: ON_ENTER starts the skill animation, which zeroes the loop count,
	/// and each update asks enemySkillStepUpElapseStanding to land the skill once that animation
	/// has looped and then go to stateManeuvering.
	/// </summary>
	private int stateEnemySkill(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.enemySkillStepUpPreset();
			break;
		case FSM.ON_UPDATE:
			if (this.life_ == 0)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDying));
			}
			else
			{
				this.elapsed_ += TimeKeeper.DeltaTime;
				this.enemySkillStepUpElapseStanding(new FSMBase.State(this.stateManeuvering));
			}
			break;
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Wave end for one player unit: it stops (a tank smokes, others idle) and waits until no other
	/// active player unit is still busy, then starts forming up through stateDefaultFormation.
	/// </summary>
	private int stateBattlePhaseEnd(int signal)
	{
		BattleLogicalSoldierManager logicalSoldierManager = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.state_ = BattleSoldierState.BattlePhaseEnd;
			if (this.isTank())
			{
				this.setTankSmoke();
			}
			else
			{
				this.setIdlingAnimation();
			}
			this.fsmSub_.transition(new FSMBase.State(this.stateEmpty));
			break;
		case FSM.ON_UPDATE:
		{
			// Only player-side units are listed, but those of every player, not only this one's.
			List<int> playerHandles = logicalSoldierManager.activeSoldierHandles(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => sol.isPlayerSide()));
			int index = 0;
			// The loop breaks on the first other active player unit that still has a queued state,
			// is not riding a tank, and has not reached a wave-end state. Only when no such unit
			// is found does index reach playerHandles.Count, and the formation begins.
			for (index = 0; index < playerHandles.Count; index++)
			{
				BattleLogicalSoldier other = logicalSoldierManager.getByHandle(playerHandles[index]);
				if (other != null)
				{
					if (!other.Equals(this))
					{
						if (other.hasNextFsm())
						{
							if (!other.isRidingTank())
							{
								if (!this.isNowWaveEnd(other.getState()))
								{
									break;
								}
							}
						}
					}
				}
			}
			// index equals the count only when the loop ran to the end; an empty list gives 0 == 0
			// and moves on at once.
			if (index == playerHandles.Count)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDefaultFormation));
			}
			break;
		}
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// The six states a unit can be in once its wave is over; any other state counts as still
	/// fighting.
	/// </summary>
	private bool isNowWaveEnd(BattleSoldierState nowState)
	{
		return nowState == BattleSoldierState.BattlePhaseEnd || nowState == BattleSoldierState.WaitTank || nowState == BattleSoldierState.MoveDefault || nowState == BattleSoldierState.WaitMoveDefault || nowState == BattleSoldierState.AllWaitTank || nowState == BattleSoldierState.MoveNextPhase;
	}

	public bool isNowWaveEnd()
	{
		return this.isNowWaveEnd(this.getState());
	}

	/// <summary>
	/// Chooses the wave-end path on its first update: tanks wait for their soldiers in
	/// stateWaitMoveDefault, a soldier already DefX or more cells ahead of its side's front tank
	/// waits in stateWaitTank, and any other soldier steps forward in stateMoveDefault. With DefX
	/// 4, a soldier at column 10 facing front 1 with that tank at 6 is 4 ahead and waits.
	/// </summary>
	private int stateDefaultFormation(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			break;
		case FSM.ON_UPDATE:
			if (this.isTank())
			{
				this.fsm_.transition(new FSMBase.State(this.stateWaitMoveDefault));
			}
			else if (this.diffTopTank() >= this.DefX)
			{
				this.fsm_.transition(new FSMBase.State(this.stateWaitTank));
			}
			else
			{
				this.cancelAnimation();
				this.fsm_.transition(new FSMBase.State(this.stateMoveDefault));
			}
			break;
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// A soldier parked at the formation line. It moves on to stateMoveNextPhase once the phase is
	/// Move and every active tank, of either side, is in MoveNextPhase, and with no active tank the
	/// counts are both 0 and match; until then a queued state is discarded rather than entered.
	/// </summary>
	private int stateWaitTank(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.state_ = BattleSoldierState.WaitTank;
			this.setIdlingAnimation();
			break;
		case FSM.ON_UPDATE:
		{
			List<int> tankHandles = battleMain.LogicalSoldierManager.activeSoldierHandles(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => sol.isTank()));
			List<int> movingOnTankHandles = battleMain.LogicalSoldierManager.activeSoldierHandles(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => sol.isTank() && sol.getState() == BattleSoldierState.MoveNextPhase));
			if (ProgressManager.Instance.NowPhase == ProgressManager.Phase.Move && tankHandles.Count == movingOnTankHandles.Count)
			{
				this.cancelAnimation();
				this.fsm_.transition(new FSMBase.State(this.stateMoveNextPhase));
			}
			else if (this.StateNext != null)
			{
				this.shiftNextFsm();
			}
			break;
		}
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Steps a soldier forward one cell at a time until it is DefX cells ahead of its side's front
	/// tank. An opponent in reach turns the step into an attack, a refused cell into waiting, and
	/// after each step the state transitions to itself for the next one; ON_EXIT snaps both
	/// positions onto the cell.
	/// </summary>
	private unsafe int stateMoveDefault(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
		{
			this.state_ = BattleSoldierState.MoveDefault;
			// Unlike the moving attack, this slide starts from the drawn position.
			this.workPosition_ = this.position_;
			int x = Mathf.RoundToInt(this.logicalPosition_.x + (float)(*this.sharedInfo_).specs.front);
			int z = Mathf.RoundToInt(this.logicalPosition_.z);
			int targetHandle = this.searchTargetEnemy();
			if (targetHandle != -1)
			{
				this.targetEnemyHandle_ = targetHandle;
				this.fsm_.transition(new FSMBase.State(this.stateMainAttack));
			}
			else
			{
				this.preMove(ref x, ref z);
				bool crossing = false;
				// A step is diagonal only when both column and row changed; decideMoveTime then
				// counts sqrt(2) cells, 0.707 s instead of 0.5 s at speed 2.
				if (x != Mathf.RoundToInt(this.logicalPosition_.x) && z != Mathf.RoundToInt(this.logicalPosition_.z))
				{
					crossing = true;
				}
				if (!this.sideMoveTo(x, z))
				{
					this.fsm_.transition(new FSMBase.State(this.stateWaitTank));
				}
				else
				{
					float specSpeed = this.getSpecSpeed();
					// A unit without speed keeps its new cell with arrive_ 0, so the next update
					// ends the step at once.
					if (specSpeed > 0f)
					{
						this.decideMoveTime(crossing, specSpeed);
						this.setMoveAnimation();
					}
					else
					{
						this.elapsed_ = 0f;
						this.arrive_ = 0f;
						this.setIdlingAnimation();
					}
				}
			}
			break;
		}
		case FSM.ON_UPDATE:
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.position_ = this.calcElapsedPosition(this.workPosition_, this.logicalPosition_);
			if (this.elapsed_ >= this.arrive_)
			{
				// The distance test runs after every step: with DefX 4, a soldier 3 ahead that
				// stepped one more cell waits at 4.
				if (this.diffTopTank() >= this.DefX)
				{
					this.fsm_.transition(new FSMBase.State(this.stateWaitTank));
				}
				else
				{
					this.fsm_.transition(new FSMBase.State(this.stateMoveDefault));
				}
			}
			break;
		case FSM.ON_EXIT:
			this.position_ = this.logicalPosition_;
			this.workPosition_ = this.logicalPosition_;
			break;
		}
		return 0;
	}

	/// <summary>
	/// A tank's wait for its own soldiers at wave end. It checks slots 1 to MaxMyUnit-1 of its
	/// player and moves on only when each unit found is in WaitTank or is riding with its view
	/// inactive; at the end of the game it goes to the victory pose instead.
	/// </summary>
	private int stateWaitMoveDefault(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		BattleLogicalSoldierManager logicalSoldierManager = battleMain.LogicalSoldierManager;
		BattleSoldierManager soldierManager = battleMain.SoldierManager;
		byte playerHash = this.getPlayerHash();
		switch (signal)
		{
		case FSM.ON_ENTER:
			break;
		case FSM.ON_UPDATE:
		{
			ObjID objID = new ObjID((int)playerHash);
			short uniqueId = objID.UID;
			int slot = 1;
			for (slot = 1; slot < logicalSoldierManager.MaxMyUnit; slot++)
			{
				// The slot and the player's UID together give the unit id for each slot; slots
				// with no unit are skipped.
				int unitId = ObjID.calcUID2((byte)slot, uniqueId);
				ObjID unitObjId = new ObjID(ObjID.OBJTYPE.Player, unitId);
				BattleLogicalSoldier unit = logicalSoldierManager.searchLogicalUnitFromObjid(unitObjId.UniqueId);
				if (unit != null)
				{
					if (unit.getState() != BattleSoldierState.WaitTank)
					{
						// A unit not in WaitTank blocks the tank unless it rides and its view
						// object is inactive, as stateWaitGetOffTank leaves it.
						if (!unit.isRidingTank() || soldierManager.getByHandle(unit.Handle).IsActive)
						{
							break;
						}
					}
				}
			}
			// slot reaches MaxMyUnit only when no unit broke the loop.
			if (slot == logicalSoldierManager.MaxMyUnit)
			{
				if (battleMain.StatePlayer.MissionProgressState == BattleStatePlayer.State.EndGame)
				{
					this.fsm_.transition(new FSMBase.State(this.stateGladStart));
				}
				else
				{
					this.fsm_.transition(new FSMBase.State(this.stateTankMoveDefault));
				}
			}
			break;
		}
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Moves a tank DefX cells behind the rearmost free soldier of its player, or behind the front
	/// tank when there is none, and then waits in stateAllTankWait. ON_ENTER claims the cell and
	/// times the slide; ON_EXIT snaps both positions onto the cell.
	/// </summary>
	private unsafe int stateTankMoveDefault(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
		{
			BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
			BattleLogicalSoldier referenceSoldier = battleMain.LogicalSoldierManager.searchBackSoldier(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => !sol.isTank() && sol.isPlayerSide() && this.getPlayerHash() == sol.getPlayerHash() && !sol.isRidingTank()));
			if (referenceSoldier == null)
			{
				// The fallback accepts any tank; when it yields this tank or none, no cell is
				// claimed and gap stays 0.
				referenceSoldier = battleMain.LogicalSoldierManager.searchFrontSoldier(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => sol.isTank()));
			}
			int gap = 0;
			if (referenceSoldier != null && referenceSoldier != this)
			{
				// The target column is DefX less than the reference's: a reference at 12 with DefX
				// 4 gives 8, and a tank at 5 then has a gap of 3.
				int x = Mathf.RoundToInt(referenceSoldier.logicalPosition_.x - (float)referenceSoldier.DefX);
				gap = Mathf.RoundToInt((float)x - this.logicalPosition_.x);
				this.sideMoveTo(x, Mathf.RoundToInt(this.logicalPosition_.z));
			}
			this.workPosition_ = this.Position;
			this.elapsed_ = 0f;
			// Gaps over 2 cells use knockbackSpeed instead of the spec speed: the gap of 3 above
			// with knockbackSpeed 6 takes 0.5 s.
			if (gap > 2)
			{
				this.arrive_ = Mathf.Abs((this.logicalPosition_.x - this.workPosition_.x) / (*this.sharedInfo_).specs.knockbackSpeed);
			}
			else
			{
				this.arrive_ = Mathf.Abs((this.logicalPosition_.x - this.workPosition_.x) / this.getSpecSpeed());
			}
			break;
		}
		case FSM.ON_UPDATE:
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.position_ = this.calcElapsedPosition(this.workPosition_, this.logicalPosition_);
			if (this.elapsed_ >= this.arrive_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateAllTankWait));
			}
			break;
		case FSM.ON_EXIT:
			this.position_ = this.logicalPosition_;
			this.workPosition_ = this.logicalPosition_;
			break;
		}
		return 0;
	}

	/// <summary>
	/// Tanks hold here, marked AllWaitTank, until the phase becomes Move.
	/// </summary>
	private int stateAllTankWait(int signal)
	{
		switch (signal)
		{
		case FSM.ON_ENTER:
			this.state_ = BattleSoldierState.AllWaitTank;
			break;
		case FSM.ON_UPDATE:
			if (ProgressManager.Instance.NowPhase == ProgressManager.Phase.Move)
			{
				this.fsm_.transition(new FSMBase.State(this.stateMoveNextPhase));
			}
			break;
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Carries a unit into the next wave. ON_ENTER ends in the victory pose after the last wave,
	/// and otherwise starts the dash and either attacks an opponent in reach or claims one cell
	/// forward and times the step; ON_UPDATE repeats steps until the battle phase starts.
	/// </summary>
	private unsafe int stateMoveNextPhase(int signal)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
		EnemyUnitManager enemyUnitManager = battleMain.EnemyUnitManager;
		switch (signal)
		{
		case FSM.ON_ENTER:
		{
			this.state_ = BattleSoldierState.MoveNextPhase;
			int realWave = battleMain.StatePlayer.EnemyCardAutoEjector.RealWave;
			// RealWave equal to WaveCount means the last wave is over, so the unit celebrates
			// instead of dashing.
			if (realWave == battleMain.StatePlayer.EnemyCardAutoEjector.WaveCount)
			{
				this.fsm_.transition(new FSMBase.State(this.stateGladStart));
				break;
			}
			this.cancelAnimation();
			this.setNextAnimationId(BattleSoldierAnimationTypes.Dash, true);
			BattleLogicalSoldierManager logicalSoldierManager = battleMain.LogicalSoldierManager;
			BattleSoldierManager soldierManager = battleMain.SoldierManager;
			if (this.isTank())
			{
				// The dash particle is started as a loop, with a different particle for tanks.
				logicalSoldierManager.playParticle(this.Handle, soldierManager.getEffectHash("efp2_04_006_01.bin"), 0, true);
			}
			else
			{
				logicalSoldierManager.playParticle(this.Handle, soldierManager.getEffectHash("efp2_02_013_01.bin"), 0, true);
			}
			this.workPosition_ = this.position_;
			int targetHandle = this.searchTargetEnemy();
			if (targetHandle != -1)
			{
				this.targetEnemyHandle_ = targetHandle;
				this.fsm_.transition(new FSMBase.State(this.stateMainAttack));
			}
			else
			{
				int x = Mathf.RoundToInt(this.logicalPosition_.x + (float)(*this.sharedInfo_).specs.front);
				int z = Mathf.RoundToInt(this.logicalPosition_.z);
				this.preMove(ref x, ref z);
				bool crossing = false;
				// A move is tried only when preMove left a different cell; with no move the timer
				// still runs and the unit stays put for the step time.
				if (x != (int)this.logicalPosition_.x || z != (int)this.logicalPosition_.z)
				{
					if (x != Mathf.RoundToInt(this.logicalPosition_.x) && z != Mathf.RoundToInt(this.logicalPosition_.z))
					{
						crossing = true;
					}
					this.sideMoveTo(x, z);
				}
				float specSpeed = this.getSpecSpeed();
				// The first wave (NowWave 0) uses the spec speed; later waves use the modified
				// move speed.
				if (battleMain.StatePlayer.EnemyCardAutoEjector.NowWave != 0)
				{
					specSpeed = this.getMoveSpeed();
				}
				this.decideMoveTime(crossing, specSpeed);
				this.count_ = 0;
			}
			break;
		}
		case FSM.ON_UPDATE:
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.position_ = this.calcElapsedPosition(this.workPosition_, this.logicalPosition_);
			// In wave 0 each step is finished before the battle phase is checked; in later waves
			// the battle phase stops the dash at once, even mid-step, and leads into
			// stateWaitIntoNewWave.
			if (battleMain.StatePlayer.EnemyCardAutoEjector.NowWave == 0)
			{
				if (this.elapsed_ >= this.arrive_)
				{
					if (enemyUnitManager.IsBattlePhase)
					{
						this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
					}
					else
					{
						this.fsm_.transition(new FSMBase.State(this.stateMoveNextPhase));
					}
				}
			}
			else if (enemyUnitManager.IsBattlePhase)
			{
				this.fsm_.transition(new FSMBase.State(this.stateWaitIntoNewWave));
			}
			else if (this.elapsed_ >= this.arrive_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateMoveNextPhase));
			}
			break;
		case FSM.ON_EXIT:
			break;
		}
		return 0;
	}
    /// <summary>
    /// The machine type for fsm_ and fsmSub_; transition only passes the state on to FSMBase.
    /// </summary>
    protected class FSM : FSMBase{
        public FSM() {
        }
        public override void transition(FSMBase.State state) {
            base.transition(state);
        }
    }
    /// <summary>
    /// A target cell in grid columns and rows, filled by Move and GetOffTank events.
    /// </summary>
    struct Moving {
        public int x;
        public int z;
    }
    /// <summary>
    /// A sound, particle or other effect waiting for a battle time. Each instance owns the
    /// LinkedListNode that links it into delayedEffects_, so it can sit in only one list at a time.
    /// </summary>
    protected class DelayedEffect
    {
        public enum Type
        {
            None, Se, Effect, Particle, Damage, SkillMiss, BuffEffect, Avoid
        };
        public Type type;
        public uint hash;
        public float eventAt;
        public int attachNode;
        public int targetHandle;
        public int targetNode;
        public UnityEngine.Vector3 targetPosition;
        public bool isTail;
        public int damage;
        public int advantage;
        public bool isLoop;
        public int callBackNum;
        public LinkedListNode<DelayedEffect> node;
        /// <summary>
        /// A new entry starts empty: type None, -1 for attachNode, targetHandle, targetNode and
        /// callBackNum, zero or false elsewhere.
        /// </summary>
        public DelayedEffect() {
            clear();
            node = new LinkedListNode<DelayedEffect>(this);
        }
        public void clear() {
            type = Type.None;
            hash = 0;
            eventAt = 0f;
            attachNode = -1;
            targetHandle = -1;
            targetNode = -1;
            targetPosition = UnityEngine.Vector3.zero;
            isTail = false;
            damage = 0;
            isLoop = false;
            callBackNum = -1;
        }
        public void register(Type type, uint hash, float eventAt, int attachNode, int targetHandle, int targetNode, UnityEngine.Vector3 targetPosition, bool isTail, bool isLoop = false, int callBackNum=-1) {
            this.type = type;
            this.hash = hash;
            this.eventAt = eventAt;
            this.attachNode = attachNode;
            this.targetHandle = targetHandle;
            this.targetNode = targetNode;
            this.targetPosition = targetPosition;
            this.isTail = isTail;
            this.isLoop = isLoop;
            this.callBackNum = callBackNum;
        }
        /// <summary>
        /// The short register methods set only the fields their type uses; the rest keep what they
        /// held before.
        /// </summary>
        public void registerSe(uint hash, float eventAt) {
            this.type = Type.Se;
            this.hash = hash;
            this.eventAt = eventAt;
        }
        public void registerEffect(uint hash, float eventAt, int attachNode, int targetHandle, int targetNode, UnityEngine.Vector3 targetPosition, bool isTail,int callBackNum) {
            register(Type.Effect, hash, eventAt, attachNode, targetHandle, targetNode, targetPosition, isTail, false, callBackNum);
        }
        public void registerBuffEffect(uint hash, float eventAt, int attachNode, int targetHandle, int targetNode, UnityEngine.Vector3 targetPosition, bool isTail) {
            // Buff effects carry no finish callback.
            register(Type.BuffEffect, hash, eventAt, attachNode, targetHandle, targetNode, targetPosition, isTail, false, (int)EffectFinishCallback.NONE);
        }
        /// <summary>
        /// Particles are attached at the tail, target no other unit and carry no finish callback.
        /// </summary>
        public void registerParticle(uint hash, float eventAt, int attachNode, bool isLoop = false) {
            register(Type.Particle, hash, eventAt, attachNode, -1, -1, UnityEngine.Vector3.zero, true, isLoop, (int)EffectFinishCallback.NONE);
        }
        public void registerDamage(int damage, int advantage, float eventAt)
        {
            this.type = Type.Damage;
            this.damage = damage;
            this.advantage = advantage;
            this.eventAt = eventAt;
        }
        public void registerSkillMiss(float eventAt)
        {
            this.type = Type.SkillMiss;
            this.eventAt = eventAt;
        }
        public void registerAvoid(float eventAt)
        {
            this.type = Type.Avoid;
            this.eventAt = eventAt;
        }
    }
    /// <summary>
    /// clear() sets every capability to true.
    /// </summary>
    public struct Capabilities
    {
        public bool movable;
        public bool movingAttackable;
        public bool avoidable;
        public bool directAttackable;
        public void clear()
        {
            this.movable = true;
            this.movingAttackable = true;
            this.avoidable = true;
            this.directAttackable = true;
        }
    }
    /// <summary>
    /// NONE (-1) is also the callBackNum that DelayedEffect.clear() sets.
    /// </summary>
    private enum EffectFinishCallback
    {
        NONE = -1,
        SPATTACK = 0,
        BERSERK = 1,
        BUFF = 2,
    }
    /// <summary>
    /// Waits between waves. ON_ENTER discards any queued state and sets preIntoWave_, and the unit
    /// moves on to stateIntoNewWave when the phase reaches Stop.
    /// </summary>
    int stateWaitIntoNewWave(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            shiftNextFsm();
            preIntoWave_ = true;
            break;
        case FSM.ON_UPDATE:
            if (ProgressManager.Instance.NowPhase == ProgressManager.Phase.Stop) {
                fsm_.transition(stateIntoNewWave);
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// The dash ends in a slipping stop: the slip animation and a stop particle start on entry, and
    /// after at least 4 updates, once ProgressManager's Accel is below 0.0001, the particles stop,
    /// the unit idles and pauses in stateStopForAWhile.
    /// </summary>
    int stateIntoNewWave(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleLogicalSoldierManager logicalSoldierManager = battleMain.LogicalSoldierManager;
        BattleSoldierManager soldierManager = battleMain.SoldierManager;
        switch (signal) {
        case FSM.ON_ENTER:
            cancelAnimation();
            setNextAnimationId(BattleSoldierAnimationTypes.SlipStop, true);
            if (isTank()) {
                logicalSoldierManager.playParticle(Handle, soldierManager.getEffectHash("efp2_04_007_01.bin"));
            } else {
                logicalSoldierManager.playParticle(Handle, soldierManager.getEffectHash("efp2_02_014_01.bin"));
            }
            counter_ = 4;
            break;
        case FSM.ON_UPDATE:
            counter_ -= 1;
            if (counter_ <= 0 && ProgressManager.Instance.Accel < 0.0001f) {
                if (isTank()) {
                    setTankSmoke();
                }
                logicalSoldierManager.stopParticle(Handle);
                cancelAnimation();
                setIdlingAnimation();
                fsm_.transition(stateStopForAWhile);
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// A 0.5 s pause, timed by elapsed_, before stateIdling takes over.
    /// </summary>
    int stateStopForAWhile(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            arrive_ = 0.5f;
            elapsed_ = 0f;
            break;
        case FSM.ON_UPDATE:
            elapsed_ += TimeKeeper.DeltaTime;
            if (elapsed_ >= arrive_) {
                fsm_.transition(stateIdling);
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// A unit hit by a tank beam. ON_ENTER plays the damage loop with a hit particle and sound,
    /// ON_UPDATE repeats them every 10 frames' worth of seconds at the target frame rate while
    /// chain time lasts, and once neither chain time nor its additional time runs the unit goes
    /// into stateBeamDamaging.
    /// </summary>
    int stateBeamBackward(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        switch (signal) {
        case FSM.ON_ENTER:
            state_ = BattleSoldierState.DamagingBeam;
            cancelAnimation();
            setNextAnimationId(BattleSoldierAnimationTypes.DamageInMoving, true);
            elapsed_ = 0f;
            // A targetFrameRate of 60 gives 10 / 60 = 0.167 s between hits.
            arrive_ = 10.0f / UnityEngine.Application.targetFrameRate;
            // Delay 0 makes the entry due at once, but it is registered during fsm_.update, after
            // update() has scanned the delayed list, so it plays on the next update.
            registerDelayedParticle(battleMain.SoldierManager.getEffectHash("efp2_02_002_02.bin"), 0.0f);
            registerDelayedSE(battleMain.SoldierManager.getSeHash("b_canon_hit_01"), 0.0f);
            break;
        case FSM.ON_UPDATE:
            {
                elapsed_ += TimeKeeper.DeltaTime;
                if (elapsed_ >= arrive_) {
                    elapsed_ = 0f;

                    cancelAnimation();
                    setNextAnimationId(BattleSoldierAnimationTypes.DamageInMoving, true);
                    registerDelayedParticle(battleMain.SoldierManager.getEffectHash("efp2_02_002_02.bin"), 0.0f);
                    registerDelayedSE(battleMain.SoldierManager.getSeHash("b_canon_hit_01"), 0.0f);
                }
                // This test comes after the repeat, so without chain time the unit leaves on its
                // first update having shown only the hit from ON_ENTER.
                if (!battleMain.IsChainTimeMode &&
                    !battleMain.IsChainTimeAdditionalTime) {
                    state_ = BattleSoldierState.Damaging;
                    fsm_.transition(stateBeamDamaging);
                    break;
                }
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// The beam's after-effect: the unit stays Damaging for 3.5 s and then idles.
    /// </summary>
    int stateBeamDamaging(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            elapsed_ = 0f;
            arrive_ = 3.5f;
            break;
        case FSM.ON_UPDATE:
            elapsed_ += TimeKeeper.DeltaTime;
            if (elapsed_ > arrive_) {
                fsm_.transition(stateIdling);
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// Starts a soldier boarding its tank. It is marked RidingTank, which target searches and wave
    /// checks skip, its buff effects are hidden, and it turns backward when at or ahead of its
    /// tank; after 1/12 s it leaves the logical world and jumps in.
    /// </summary>
    int stateRideTank(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleSoldier battleSoldier = battleMain.SoldierManager.getByHandle(Handle);
        switch (signal) {
        case FSM.ON_ENTER:
            {
                state_ = BattleSoldierState.RidingTank;
                battleSoldier.setBuffEffectVisible(false);
                
                // diffTank is 0 without a tank, so a soldier with no tank turns backward too.
                if (diffTank() >= 0) {
                    battleSoldier.backward();
                }
                arrive_ = 1f/12f;
                elapsed_ = 0f;
                workPosition_ = position_;
                cancelAnimation();
                setNextAnimationId(BattleSoldierAnimationTypes.PreSkill2, true);
            }
            break;
        case FSM.ON_UPDATE:
            elapsed_ += TimeKeeper.DeltaTime;
            if (elapsed_ >= arrive_){
                // The cell is freed only at the end of the lead-in, so the soldier blocks it until
                // then.
                battleMain.LogicalWorld.remove(this);
                fsm_.transition(stateJumpIntoTank);
            } else {
                position_ = calcElapsedPosition(workPosition_, logicalPosition_);
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// Jumps into the tank over 0.25 s, easing from the drawn position to the tank's cell, then
    /// waits there. savedPosition_ keeps the cell it left.
    /// </summary>
    int stateJumpIntoTank(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            {
                savedPosition_ = logicalPosition_;
                workPosition_ = Position;
                elapsed_ = 0f;
                arrive_ = 0.25f;
            }
            break;
        case FSM.ON_UPDATE:
            {
                BattleLogicalSoldier ownerTank = getOwnerTank();
                // Time stands still while the owner tank cannot be found, so the jump neither
                // advances nor ends.
                if (ownerTank != null) {
                    elapsed_ += TimeKeeper.DeltaTime;
                    if (elapsed_ >= arrive_) {
                        fsm_.transition(stateWaitGetOffTank);
                    } else {
                        position_ = calcElapsedPosition(workPosition_, ownerTank.getLogicalPosition());
                    }
                }
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// Puts a rider back on the field beside its tank. It updates the UI icon for this unit's slot,
    /// claims the first free cell at or behind the tank's column in the row kept in moving_, then
    /// fades in over 1 s while sliding from the tank to that cell before stateGetOffTank.
    /// </summary>
    int stateRefuseTank(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleSoldier battleSoldier = battleMain.SoldierManager.getByHandle(Handle);
        BattleLogicalSoldier tank = getOwnerTank();
        switch (signal) {
        case FSM.ON_ENTER:
            {
                BattleLogicalSoldier ownerTank = getOwnerTank();
                int index = (int)new ObjID(getUnitId()).UID0;
                battleMain.BattleUI.setGetOnTankIcon(index);

                moving_.x = (int)ownerTank.logicalPosition_.x;
                int x;
                // Columns are tried from the tank's own column backward, one less each time, until
                // moveTo succeeds.
                for (x = 0; !moveTo(this.moving_.x - x, this.moving_.z); ++x) {
                }

                elapsed_ = 0;
                arrive_ = 1f;
                battleSoldier.IsActive = true;
                battleSoldier.forward();
                battleSoldier.shadowOn();
            }
            break;
        case FSM.ON_UPDATE:
            elapsed_ += TimeKeeper.DeltaTime;
            if (elapsed_ >= arrive_) {
                fsm_.transition(stateGetOffTank);
            } else {
                position_ = calcElapsedPosition(tank.getLogicalPosition(), logicalPosition_);
                byte alpha = (byte)(fadeInAlpha(elapsed_, arrive_) * 255);
                battleSoldier.setColor(new UnityEngine.Color32(alpha, alpha, alpha, alpha));
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// Gets a rider off its tank; moving_ holds the tank cell that the GetOffTank handler copied
    /// from savedPosition_. ON_ENTER picks the landing cell, and ON_UPDATE waits 1/6 s and hands
    /// over to stateGetOffTank.
    /// </summary>
    int stateJumpOutTank(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleSoldier battleSoldier = battleMain.SoldierManager.getByHandle(Handle);
        ObjID objId = new ObjID((int)getPlayerHash());

        switch (signal) {
        case FSM.ON_ENTER:
            {
                battleMain.BattleUI.renewalUiRidingMember(objId.UID, new ObjID(getUnitId()).UID0, false);
                cancelAnimation();
                setNextAnimationId(BattleSoldierAnimationTypes.PreSkill3, false);
                workPosition_.x = moving_.x;
                // logicalPosition_.x is written directly, not through the logical world, so the
                // loop below measures from the tank's column.
                logicalPosition_.x = workPosition_.x;
                int x;
                // Cells are tried forward from 3 past the tank until the unit is DefX ahead: with
                // the tank at 10 and DefX 4 it tries 13, then 14, and stops there; if 14 is taken
                // it stays on 13.
                for (x = 0; (logicalPosition_.x - workPosition_.x) < DefX && sideMoveTo(moving_.x + 2 + 1 + x, moving_.z); ++x) {
                }
                // When even 3 past the tank is taken nothing was claimed, and the search runs
                // backward from the tank's column instead.
                if ((logicalPosition_.x - workPosition_.x) < 1) {
                    logicalPosition_.x = moving_.x;
                    for (x = 0; !sideMoveTo(moving_.x - x, moving_.z); ++x) {
                    }
                }
                elapsed_ = 0;
                arrive_ = 1f/6f;
                battleSoldier.forward();

                battleSoldier.setBuffEffectVisible(true);
            }
            break;
        case FSM.ON_UPDATE:
            elapsed_ += TimeKeeper.DeltaTime;
            if (elapsed_ >= arrive_) {
                fsm_.transition(stateGetOffTank);
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// Finishes getting off: the unit starts from its tank's drawn position, or from moving_ when
    /// the tank is gone or dead, is made fully visible and active, and slides onto its cell over
    /// 0.25 s; once the animation has also looped it walks on in stateManeuvering.
    /// </summary>
    unsafe int stateGetOffTank(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleSoldier battleSoldier = battleMain.SoldierManager.getByHandle(Handle);
        switch (signal) {
        case FSM.ON_ENTER:
            {
                BattleLogicalSoldier ownerTank = getOwnerTank();
                if (ownerTank != null && ownerTank.getLife() > 0) {
                    workPosition_ = ownerTank.position_;
                } else {
                    workPosition_.x = moving_.x;
                    workPosition_.z = moving_.z;
                }
                battleSoldier.setColor(new UnityEngine.Color32(255, 255, 255, 255));
                battleSoldier.shadowOn();
                battleSoldier.IsActive = true;
                elapsed_ = 0;
                arrive_ = 1f/4f;
            }
            break;
        case FSM.ON_UPDATE:
            elapsed_ += TimeKeeper.DeltaTime;
            if (elapsed_ >= arrive_ && sharedInfo_->view.animationLoopCount != 0) {
                cancelAnimation();
                setNextAnimationId(BattleSoldierAnimationTypes.Moving, true);
                // Setting Maneuvering ends RidingTank, so target searches and wave checks see the
                // unit again.
                state_ = BattleSoldierState.Maneuvering;
                fsm_.transition(stateManeuvering);
            } else {
                // Past arrive_ the interpolation is clamped, so while waiting for the animation
                // the unit stays on its cell.
                position_ = calcElapsedPosition(workPosition_, logicalPosition_);
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// The victory pose. Nothing here leaves the state, so the unit stays until another transition
    /// is forced on it.
    /// </summary>
    int stateGladStart(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            cancelAnimation();
            setAnimationId(BattleSoldierAnimationTypes.VictoryGladStart, effectVisibility: true);
            setAnimationId(BattleSoldierAnimationTypes.VictoryGladLoop, true);
            break;
        case FSM.ON_UPDATE:
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// Pushes a unit back after a continue: setContinueBack claims the new cell and enters this
    /// state, which shows the damage loop while sliding from savedPosition_ to that cell over 1 s
    /// and then idles.
    /// </summary>
    int stateContinueBack(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            state_ = BattleSoldierState.Damaging;
            elapsed_ = 0f;
            arrive_ = 1f;
            count_ = 0;
            cancelAnimation();
            setNextAnimationId(BattleSoldierAnimationTypes.DamageInMoving, true);
            break;
        case FSM.ON_UPDATE:
            // The DamageInMoving id is compared directly. Any other id puts the damage-in-motion loop
            // back in place.
            if (ServiceLocator<BattleMain>.InstanceOrNull.SoldierManager.getByHandle(Handle).getRealAnimationId() != (int)BattleSoldierAnimationTypes.DamageInMoving) {
                cancelAnimation();
                setNextAnimationId(BattleSoldierAnimationTypes.DamageInMoving, true);
            }
            elapsed_ += TimeKeeper.DeltaTime;
            position_ = calcElapsedPosition(savedPosition_, logicalPosition_);
            if (elapsed_ >= arrive_) {
                cancelAnimation();
                setIdlingAnimation();
                fsm_.transition(stateIdling);
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// Runs in fsmSub_ while the Boss phase lasts, with the Invalid animation queued; once the
    /// phase changes it returns to stateManeuveringMoving, and its exit restores the move
    /// animation.
    /// </summary>
    int stateWaitBoss(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            setNextAnimationId(BattleSoldierAnimationTypes.Invalid, true);
            break;
        case FSM.ON_UPDATE:
            if (ProgressManager.Instance.NowPhase != ProgressManager.Phase.Boss) {
                fsmSub_.transition(stateManeuveringMoving);
            }
            break;
        case FSM.ON_EXIT:
            cancelAnimation();
            setMoveAnimation();
            break;
        }
        return 0;
    }
    /// <summary>
    /// Actions an event can ask for; setNextAction matches them by value against toNextActions_, so
    /// Max has no handler and asking for it changes nothing.
    /// </summary>
    public enum NextAction
    {
        Idle,
        Move,
        Battle,
        Skill,
        Dying,
        TankPreBeam,
        TankBeam,
        TankBackBeam,
        RideTank,
        GetOffTank,
        Attack,
        BossDamage,
        Max,
    }
    /// <summary>
    /// A handler receives the event that asked for the action.
    /// </summary>
    delegate void voidFunc_(BattleEventQueue e);
    struct ToNextAction
    {
        public NextAction act;
        public voidFunc_ func;
    }
    void aiBegin() {
        if (isValidAi()) {
            ai_.begin();
        }
    }
    void aiToNext() {
        if (isValidAi()) {
            ai_.toNext();
        }
    }
    /// <summary>
    /// An AI counts only when one exists and its AiType is neither "none" nor empty; every AI call
    /// here goes through this test.
    /// </summary>
    public bool isValidAi() {
        return ai_ != null && ai_.AiType != "none" && ai_.AiType != string.Empty;
    }
    /// <summary>
    /// -1 stands for no target, as in searchTargetEnemy.
    /// </summary>
    public int aiTarget() {
        if (isValidAi()) {
            return ai_.Target;
        }
        return -1;
    }
    /// <summary>
    /// A Skill event for a raid boss acts at once rather than queueing: the AI attack count is
    /// zeroed, any queued state is dropped and the boss enters stateRaidBossPreSkill.
    /// </summary>
    void setForcedStateRaidBossPreSkill() {
        UnityEngine.Debug.Log("Forced Skill Use!");
        aiAttackTimes_ = 0;
        shiftNextFsm();
        fsm_.transition(stateRaidBossPreSkill);
    }
    public bool isTargetInBattleRange(BattleLogicalSoldier opponent) {
        return isTargetInRange(opponent, getAttackRange());
    }
    /// <summary>
    /// Wraps the AI-ordered attack in fsmSub_; ON_EXIT forgets the target and parks fsmSub_. Unlike
    /// stateMainAttack it has no life check of its own.
    /// </summary>
    int stateMainAttackFromAI(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            fsmSub_.transition(stateMainAttackActionFromAI);
            break;
        case FSM.ON_UPDATE:
            fsmSub_.update();
            break;
        case FSM.ON_EXIT:
            targetEnemyHandle_ = -1;
            fsmSub_.transition(stateEmpty);
            break;
        }
        return 0;
    }
    /// <summary>
    /// The raid boss's maneuvering: as stateManeuvering, but with the raid boss sub-states, and 0
    /// life leads to stateDying.
    /// </summary>
    int stateManeuveringRaidBoss(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            fsmSub_.transition(stateManeuveringIntervalRaidBoss);
            break;
        case FSM.ON_UPDATE:
            if (life_ == 0) {
                fsm_.transition(stateDying);
            } else {
                fsmSub_.update();
            }
            break;
        case FSM.ON_EXIT:
            fsmSub_.transition(stateEmpty);
            break;
        }
        return 0;
    }
    int stateManeuveringIntervalRaidBoss(int signal) {
        BattleMain battleMain =ServiceLocator<BattleMain>.InstanceOrNull;
        switch (signal) {
        case FSM.ON_ENTER:
            break;
        case FSM.ON_UPDATE:
            // During the Boss phase the boss does nothing here, not even the withdraw check.
            if (ProgressManager.Instance.NowPhase == ProgressManager.Phase.Boss) {
            } else if (needWithdraw()) {
                fsm_.transition(stateDying);
            } else {
                if (battleMain.LogicalSoldierManager.isTick()) {
                    // Decisions are made only on a manager tick and while association is not
                    // stopped; between ticks the boss waits in this sub-state.
                    if (!battleMain.IsAssociationStop) {
                        if (hasNextFsm()) {
                            // StateNext is passed to the transition before shiftNextFsm clears it;
                            // in the other order the transition would get null.
                            fsm_.transition(StateNext);
                            shiftNextFsm();
                        } else if (logic_.doManeuveringInterval()) {
                        } else {
                            // With nothing queued and no logic decision, the boss starts a step
                            // forward.
                            fsmSub_.transition(stateManeuveringMovingRaidBoss);
                        }
                    }
                }
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// The raid boss's cast, as stateEnemyPreSkill but with fsmSub_ parked; the skill follows when
    /// counter_ reaches 0.
    /// </summary>
    int stateRaidBossPreSkill(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            aiBeginPreSkill();
            fsmSub_.transition(stateEmpty);
            break;
        case FSM.ON_UPDATE:
            if (life_ == 0) {
                fsm_.transition(stateDying);
                break;
            }
            --counter_;
            elapsed_ += TimeKeeper.DeltaTime;
            setLockOn(elapsed_);
            if (0 >= counter_) {
                fsm_.transition(stateRaidBossSkill);
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }

    /// <summary>
    /// The raid boss's skill, as stateEnemySkill but returning to stateManeuveringRaidBoss.
    /// </summary>
    int stateRaidBossSkill(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            enemySkillStepUpPreset();
            break;
        case FSM.ON_UPDATE:
            if (life_ == 0) {
                fsm_.transition(stateDying);
                break;
            }
            elapsed_ += TimeKeeper.DeltaTime;
            enemySkillStepUpElapseStanding(new FSMBase.State(stateManeuveringRaidBoss));
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// Final state of a raid boss: as stateDead it removes the AI, but it saves no status effects
    /// and does not end berserk.
    /// </summary>
    int stateRaidDead(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        switch (signal) {
        case FSM.ON_ENTER:
            state_ = BattleSoldierState.RaidDead;
            if (ai_ != null) {
                ai_.delete();
                UnityEngine.Object.Destroy(battleMain.gameObject.GetComponent<AIUnitManager>());
            }
            ai_ = null;
            break;
        case FSM.ON_UPDATE:
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// aiBegin runs first, so the AI step has started before setPreSkill sets the cast counter and
    /// animation.
    /// </summary>
    void aiBeginPreSkill() {
        aiBegin();
        setPreSkill();
    }
    /// <summary>
    /// Sends an AI attack order through the event bus rather than acting directly: the order names
    /// this unit as an enemy object, arg0 carries the target's unit id looked up from its handle,
    /// and arg2 the number of hits.
    /// </summary>
    public void changeAiAttackTarget(int target, int times) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleLogicalSoldierManager logicalSoldierManager = battleMain.LogicalSoldierManager;
        BattleLogicalSoldier targetSoldier = logicalSoldierManager.getByHandle(target);
        BattleEventQueue e = new BattleEventQueue();
        e.order = new ObjID(ObjID.OBJTYPE.Enemy, getUnitId()).ToInt();
        e.action = (byte)BattleEvent.Type.AI_Command;
        e.arg0 = targetSoldier.getUnitId();
        e.arg2 = times;
        battleMain.EventMan.addBattleEventQueue(e);       
    }
    /// <summary>
    /// Each AI strike uses up one of aiAttackTimes_, after the hit has been stored.
    /// </summary>
    void execAttackRaidBoss(int target) {
        state_ = BattleSoldierState.MainAttacking;
        UnityEngine.Debug.Log("ai normal attack " + aiAttackTimes_);
        execAttackCore(target);
        aiAttackTimes_--;
    }
    /// <summary>
    /// As checkUnitMovingDone, but with nothing else to do the boss takes another step at once
    /// instead of pausing in an interval sub-state.
    /// </summary>
    void checkRaidBossMovingDone() {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;

        if (elapsed_ >= arrive_) {
            if (battleMain.LogicalWorld.getGoalX(getSide()) == (int)logicalPosition_.x) {
                fsm_.transition(stateGladDying);
            } else if (hasNextFsm()) {
                cancelAnimation();
                fsm_.transition(StateNext);
                shiftNextFsm();
            } else if (logic_.doManeuveringMoving()) {
            } else {
                fsmSub_.transition(stateManeuveringMovingRaidBoss);
            }
        }
    }

    void bwe() {
        fsmSub_.transition(stateManeuveringInterval);
    }
    void bwf() {
        checkUnitMovingDone();
    }
    void bwg() {
        checkUnitMovingDone();
    }
    void bwh() {
        checkUnitMovingDone();
    }
    void bwp() {
        fsmSub_.transition(stateManeuveringIntervalRaidBoss);
    }
    void bwq() {
        checkRaidBossMovingDone();
    }
    void bwr() {
        checkRaidBossMovingDone();
    }
    // The unit's own data: its shared slot, cells and timers, and the two state machines (fsm_ for
    // the action, fsmSub_ for the step inside it).
    FSM fsm_;
    FSM fsmSub_;
    /// <summary>
    /// Only raid bosses get an AI, in setup; the dead states remove it.
    /// </summary>
    AIUnitManager ai_;
    /// <summary>
    /// PlayerUnitLogic for the player side, a plain UnitLogic otherwise; its do methods return true
    /// when they have taken over the step.
    /// </summary>
    BattleBalance.UnitLogic logic_;
    /// <summary>
    /// Points into the shared buffer slot handed to setup and is null after clear, so spec
    /// accessors need a set-up unit.
    /// </summary>
    unsafe BattleSharedObjectManager.SharedInfo* sharedInfo_;
    BattleSoldierState state_;
    /// <summary>
    /// -1 while the unit is not set up.
    /// </summary>
    int handle_ = -1;
    int life_;
    /// <summary>
    /// A per-state count in updates: attack and skill recovery, cast frames, beam phase 4, the
    /// start of a new wave and the glad exit.
    /// </summary>
    int counter_;
    /// <summary>
    /// 1 and 2 in stateTankBeamFire, 3 to 5 in stateTankBeam.
    /// </summary>
    int beamPhase_;
    /// <summary>
    /// The least number of updates in stateGladDying; stateMoveNextPhase zeroes it.
    /// </summary>
    int count_;
    /// <summary>
    /// Handle of the opponent being attacked, or -1.
    /// </summary>
    int targetEnemyHandle_ = -1;
    /// <summary>
    /// Cells to be pushed back, rounded from the hit's knockback force.
    /// </summary>
    int knockbackDistance_;
    /// <summary>
    /// Hits left in an AI-ordered attack.
    /// </summary>
    int aiAttackTimes_;
    /// <summary>
    /// Seconds into the current timed step; with arrive_ it drives calcElapsedPosition and the
    /// fades, and most states reset the pair on entry.
    /// </summary>
    float elapsed_;
    /// <summary>
    /// Length in seconds of the current timed step; 0 ends the step at once.
    /// </summary>
    float arrive_;
    /// <summary>
    /// Seconds within the current beam phase.
    /// </summary>
    float beamTime_;
    /// <summary>
    /// Seconds of stun left.
    /// </summary>
    float stunTime_;
    /// <summary>
    /// Battle time of the last stored attack, compared with the attack interval in canAttack.
    /// </summary>
    float lastAttackTime_;
    /// <summary>
    /// The drawn position, eased between cells.
    /// </summary>
    Vector3 position_;
    /// <summary>
    /// The cell held in the logical world, whole numbers kept in floats; moveTo changes it only
    /// when the world accepts the cell.
    /// </summary>
    Vector3 logicalPosition_;
    /// <summary>
    /// Start point of the current slide.
    /// </summary>
    Vector3 workPosition_;
    /// <summary>
    /// A second stored point: the end of a knockback slide, the start of dying and continue slides,
    /// and the tank's cell while riding.
    /// </summary>
    Vector3 savedPosition_;
    Moving moving_;
    /// <summary>
    /// Set by the first knockback or stun; see stateKnockBack.
    /// </summary>
    bool preKnockback_;
    /// <summary>
    /// True from a knockback hit until stateKnockBack or stateStun is left.
    /// </summary>
    bool isKnockback_;
    /// <summary>
    /// preSkill_ marks a cast in progress and alreadySkill_ a skill that has landed;
    /// returnPreviousState resumes a cut-off cast from the pair.
    /// </summary>
    bool preSkill_;
    bool alreadySkill_;
    /// <summary>
    /// Set when the unit starts waiting for a new wave.
    /// </summary>
    bool preIntoWave_;
    /// <summary>
    /// Set by setLockOn during casts and by lock-on events, cleared when an enemy skill lands.
    /// </summary>
    bool isLockOn_;
    /// <summary>
    /// Set by setStateWithdraw; interval states read it through needWithdraw.
    /// </summary>
    bool withdraw_;
    /// <summary>
    /// Kept in insertion order, not time order; update() scans the whole list.
    /// </summary>
    readonly LinkedList<DelayedEffect> delayedEffects_ = new LinkedList<DelayedEffect>();
    /// <summary>
    /// One handler for each NextAction but Max, built in the constructor.
    /// </summary>
    readonly ToNextAction[] toNextActions_;
    /// <summary>
    /// A soldier keeps this many cells ahead of its own tank before it waits for it.
    /// </summary>
    const int defX_g = 4;

    public int Handle { get { return handle_; } }
    public Vector3 Position { get { return position_; } }
    public int DefX { get { return defX_g; } }
    /// <summary>
    /// The queued state, or null. setNextAction handlers fill it; takeNextFsm, the step checks and
    /// the interval states enter it, and shiftNextFsm alone drops it.
    /// </summary>
    public FSMBase.State StateNext { get; private set; }
    public bool IsBerserk { get; private set; }
    /// <summary>
    /// Withdrawn when a tank beam ends.
    /// </summary>
    public bool CanCorpsAttack { get; set; }
    /// <summary>
    /// A node whose value is this unit, made once in the constructor so the unit can be linked into
    /// a LinkedList without a new node.
    /// </summary>
    public LinkedListNode<BattleLogicalSoldier> AreaNode { get; private set; }

    /// <summary>
    /// Builds what lives across reuse: the area node and the action handlers, which capture this
    /// unit so each one works on the unit that received the event.
    /// </summary>
    public BattleLogicalSoldier() {
        AreaNode = new LinkedListNode<BattleLogicalSoldier>(this);
        // One handler a NextAction, in enum order; each queues the state the action starts.
        toNextActions_ = new ToNextAction[] {
            toNext(NextAction.Idle, e => StateNext = stateIdling),
            toNext(NextAction.Move, e => { moving_.x = e.arg2; moving_.z = e.arg3; StateNext = stateMove; }),
            toNext(NextAction.Battle, e => StateNext = isRaidBoss() ? new FSMBase.State(stateManeuveringRaidBoss) : stateManeuvering),
            toNext(NextAction.Skill, e => {
                // A raid boss acts on a Skill event at once; other units only queue their skill
                // state, the cast for enemies and the player skill otherwise.
                if (isRaidBoss()) {
                    setForcedStateRaidBossPreSkill();
                } else {
                    StateNext = isEnemySide() ? new FSMBase.State(stateEnemyPreSkill) : stateSkill;
                }
            }),
            toNext(NextAction.Dying, e => StateNext = stateAssociateDying),
            toNext(NextAction.TankPreBeam, e => StateNext = stateTankBeamFire),
            toNext(NextAction.TankBeam, e => StateNext = stateTankBeam),
            toNext(NextAction.TankBackBeam, e => StateNext = stateBeamBackward),
            toNext(NextAction.RideTank, e => StateNext = stateRideTank),
            toNext(NextAction.GetOffTank, e => { moving_.x = (int)savedPosition_.x; moving_.z = (int)savedPosition_.z; StateNext = stateJumpOutTank; }),
            toNext(NextAction.Attack, e => {
                // arg0 is looked up as a unit id; a unit not found leaves the target at -1, so the
                // attack state finds nothing to hit and returns to maneuvering.
                BattleLogicalSoldier target = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.searchLogicalUnitFromObjid(e.arg0);
                targetEnemyHandle_ = target == null ? -1 : target.Handle;
                aiAttackTimes_ = e.arg2;
                StateNext = stateMainAttackFromAI;
            }),
            toNext(NextAction.BossDamage, e => { }),
        };
    }
    /// <summary>
    /// Pairs an action with its handler for the table.
    /// </summary>
    static ToNextAction toNext(NextAction act, voidFunc_ func) {
        ToNextAction t;
        t.act = act;
        t.func = func;
        return t;
    }

    /// <summary>
    /// Takes a pooled soldier into battle: its slot in the shared buffer gets the specs, the
    /// soldier stands idle on the spawn cell. The caller adds it to the logical world.
    /// </summary>
    public unsafe void setup(BattleSharedObjectManager.SharedInfo* sharedInfo, int handle, BattleSharedObjectManager.Position3 position, BattleSharedObjectManager.Specs specs) {
        // clear() runs first so nothing of the unit's last use survives.
        clear();
        sharedInfo_ = sharedInfo;
        // The specs are copied into the shared slot and the loop count zeroed before any accessor
        // reads them.
        sharedInfo_->specs = specs;
        sharedInfo_->view.animationLoopCount = 0;
        handle_ = handle;
        life_ = specs.life;
        // x and z are cast to int, dropping the fraction toward zero, so the unit starts on a
        // whole cell: (3.7, 0.5, 2.2) becomes (3, 0.5, 2).
        position_ = new Vector3((int)position.x, position.y, (int)position.z);
        logicalPosition_ = position_;
        workPosition_ = position_;
        savedPosition_ = position_;
        // The last attack is placed one spec interval in the past, so the unit need not wait a
        // whole interval before its first strike.
        lastAttackTime_ = -specs.attackInterval;
        // isPlayerSide reads sharedInfo_, which is why this follows the specs copy.
        logic_ = isPlayerSide() ? new PlayerUnitLogic() : new BattleBalance.UnitLogic();
        logic_.setup(this);
        fsm_ = new FSM();
        fsmSub_ = new FSM();
        if (isRaidBoss()) {
            ai_ = ServiceLocator<BattleMain>.InstanceOrNull.gameObject.AddComponent<AIUnitManager>();
            ai_.setup(this);
        }
        setIdlingAnimation();
        // Raid bosses start maneuvering at once; other units start idle and wait for events or
        // their logic.
        fsm_.transition(isRaidBoss() ? new FSMBase.State(stateManeuveringRaidBoss) : stateIdling);
    }
    /// <summary>
    /// Returns the unit to its empty state; positions and timers are left as they are, since setup
    /// overwrites them.
    /// </summary>
    public unsafe void clear() {
        handle_ = -1;
        sharedInfo_ = null;
        fsm_ = null;
        fsmSub_ = null;
        ai_ = null;
        logic_ = null;
        state_ = BattleSoldierState.Idling;
        life_ = 0;
        targetEnemyHandle_ = -1;
        StateNext = null;
        IsBerserk = false;
        CanCorpsAttack = false;
        preKnockback_ = isKnockback_ = preSkill_ = alreadySkill_ = preIntoWave_ = isLockOn_ = withdraw_ = false;
        delayedEffects_.Clear();
    }
    /// <summary>
    /// One logical tick: due delayed effects fire, then the state machine runs.
    /// </summary>
    public void update() {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        for (LinkedListNode<DelayedEffect> node = delayedEffects_.First; node != null;) {
            // next is read first because Remove detaches the node and clears its links.
            LinkedListNode<DelayedEffect> next = node.Next;
            DelayedEffect d = node.Value;
            // An entry is due when its time is at or before the battle time; every due entry is
            // removed, and only Se and Particle entries produce output here.
            if (d.eventAt <= battleMain.getTime()) {
                delayedEffects_.Remove(node);
                if (d.type == DelayedEffect.Type.Se) {
                    battleMain.LogicalSoldierManager.playSe(d.hash, Handle);
                } else if (d.type == DelayedEffect.Type.Particle) {
                    battleMain.LogicalSoldierManager.playParticle(Handle, d.hash, d.attachNode, d.isLoop);
                }
            }
            node = next;
        }
        // The state machine runs after the effects, so effects a state registers now play on the
        // next update.
        fsm_.update();
    }
    /// <summary>
    /// Takes a hit from the damage storage: heals, buffs, stuns, or loses life and is knocked back
    /// by the hit's force in cells.
    /// </summary>
    public unsafe void applyDamage(ref BattleSharedObjectManager.Damage damage) {
        // A unit at 0 life ignores every hit, buffs and stuns included.
        if (life_ <= 0) {
            return;
        }
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        DamageParameter param = battleMain.SoldierManager.getByHandle(Handle).DamageParameter;
        // Volume is rounded to whole points: 12.4 becomes 12.
        int volume = Mathf.RoundToInt(damage.damage.volume);
        switch ((Defs.Damage.Kind)damage.damage.kind) {
        case Defs.Damage.Kind.Recover:
            life_ = Mathf.Min(getLifeMax(), life_ - volume);
            return;
        case Defs.Damage.Kind.AtkBuff:
        case Defs.Damage.Kind.AtkDebuff:
            // A buff raises attack by the volume and a debuff lowers it, against the current
            // attack value.
            param.updateAtkStatus(damage.damage.kind == (int)Defs.Damage.Kind.AtkBuff ? volume : -volume, 0f, param.attack.attack);
            return;
        case Defs.Damage.Kind.AtkSpdBuff:
        case Defs.Damage.Kind.AtkSpdDebuff:
            // A faster attack is a shorter interval.
            param.updateAtkSpeedStatus(damage.damage.kind == (int)Defs.Damage.Kind.AtkSpdBuff ? -volume : volume, 0f, sharedInfo_->specs.attackInterval);
            // The speed change is applied against the spec attack interval, which canAttack reads
            // back through getAttackInterval.
            return;
        case Defs.Damage.Kind.Stun:
            // The stun length is the raw volume in seconds, not the rounded one.
            stunTime_ = damage.damage.volume;
            fsm_.transition(stateStun);
            return;
        case Defs.Damage.Kind.Knockback:
            // A knockback carries no damage: it skips the dodge roll, shows 0 damage and leaves
            // the rest to the knockback test below.
            volume = 0;
            break;
        }
        // Only damaging hits can be dodged; the roll is 0 to 100, so an avoid of 25 dodges about a
        // quarter of them, and a dodged hit changes nothing else.
        if (volume > 0 && UnityEngine.Random.Range(0f, 100f) < param.getAvoid()) {
            battleMain.LogicalSoldierManager.playAvoid(Handle);
            return;
        }
        // Life never drops below 0: a hit of 30 on 20 life leaves 0.
        life_ = Mathf.Max(0, life_ - volume);
        battleMain.LogicalSoldierManager.playDamage(Handle, volume, 0);
        Debug.Log("damage: " + battleMain.SoldierManager.getSoldierId(getSoldierHash()) + "#" + Handle + " takes " + volume + " from #" + damage.srcHandle + ", life " + life_ + "/" + getLifeMax());
        if (life_ == 0) {
            // A unit already dying or dead is not sent into stateDying again.
            if (state_ != BattleSoldierState.Dying && state_ != BattleSoldierState.Dead) {
                fsm_.transition(stateDying);
            }
        } else if (damage.damage.nockbackForce > 0f && !isTank() && !isRaidBoss()) {
            // Only survivors that are neither tanks nor raid bosses are pushed back; a force of
            // 2.6 gives 3 cells.
            knockbackDistance_ = Mathf.RoundToInt(damage.damage.nockbackForce);
            isKnockback_ = true;
            fsm_.transition(stateKnockBack);
            Debug.Log("knockback: #" + Handle + " to cell " + logicalPosition_.x + "," + logicalPosition_.z);
        }
    }
    /// <summary>
    /// Queues the state an event's action starts. Move takes its cell from arg2/arg3; Attack takes
    /// the target's unit id from arg0 and the number of hits from arg2, as changeAiAttackTarget
    /// sends them.
    /// </summary>
    public void setNextAction(NextAction act, BattleEventQueue e) {
        // The table is searched by action value, so handler order does not matter; an action with
        // no handler is ignored.
        for (int i = 0; i < toNextActions_.Length; ++i) {
            if (toNextActions_[i].act == act) {
                toNextActions_[i].func(e);
                return;
            }
        }
    }
    /// <summary>
    /// Marks the unit and takes it off the field at once through stateDisconnectOut, ending in
    /// stateDead.
    /// </summary>
    public void setStateWithdraw() {
        withdraw_ = true;
        fsm_.transition(stateDisconnectOut);
    }
    public void setStateManeuvering() {
        fsm_.transition(stateManeuvering);
    }
    /// <summary>
    /// Attacks the given handle at once, bypassing the queue.
    /// </summary>
    public void setStateMainAttack(int target) {
        targetEnemyHandle_ = target;
        fsm_.transition(stateMainAttack);
    }
    /// <summary>
    /// Switches only the sub-state: the unit starts a step while keeping its current main state.
    /// </summary>
    public void setStateManeuveringMoving() {
        fsmSub_.transition(stateManeuveringMoving);
    }
    /// <summary>
    /// Pushed back dist cells away from its front (enemies at a continue), then slides there.
    /// </summary>
    public unsafe void setContinueBack(int dist) {
        // The slide starts from the drawn position, kept in savedPosition_ for stateContinueBack.
        savedPosition_ = position_;
        int x = Mathf.RoundToInt(logicalPosition_.x);
        // Each try is the original column minus i steps of front, stopping at the first refused
        // cell: dist 3 at column 10 with front 1 tries 9, 8 and 7.
        for (int i = 1; i <= dist && sideMoveTo(x - i * sharedInfo_->specs.front, Mathf.RoundToInt(logicalPosition_.z)); ++i) {
        }
        fsm_.transition(stateContinueBack);
    }
    /// <summary>
    /// Forces death whatever the current state.
    /// </summary>
    public void die() {
        life_ = 0;
        fsm_.transition(stateDying);
    }
    /// <summary>
    /// True only once a withdrawal has reached stateDead.
    /// </summary>
    public bool hasWithdrawn() {
        return withdraw_ && state_ == BattleSoldierState.Dead;
    }

    public float getTravelDistance() {
        // Columns from the side's start column, in either direction.
        return Mathf.Abs(logicalPosition_.x - ServiceLocator<BattleMain>.InstanceOrNull.LogicalWorld.getStartX(getSide()));
    }
    public unsafe uint getDamageHash(int index) { return sharedInfo_->specs.damageHash[index]; }
    public unsafe int getGridSize() { return sharedInfo_->specs.sizeGrid; }
    public Vector3 getLogicalPosition() { return logicalPosition_; }
    public unsafe int getSide() { return sharedInfo_->specs.side; }
    public bool isSide(int side) { return getSide() == side; }
    /// <summary>
    /// Only the low 24 bits of the stored id count as the unit id.
    /// </summary>
    public unsafe int getUnitId() { return sharedInfo_->specs.unitId & 0xFFFFFF; }
    public unsafe byte getPlayerHash() { return (byte)sharedInfo_->specs.playerHash; }
    public unsafe uint getSoldierHash() { return sharedInfo_->specs.soldierHash; }
    public BattleSoldierState getState() { return state_; }
    public int getLife() { return life_; }
    public unsafe int getLifeMax() { return sharedInfo_->specs.life; }
    public unsafe int getAttack() { return sharedInfo_->specs.attack; }
    public unsafe int getAttackRange() { return sharedInfo_->specs.attackRange; }
    public unsafe uint getSkillNameHash1() { return sharedInfo_->specs.skillNameHash[0]; }
    public unsafe uint getSkillNameHash2() { return sharedInfo_->specs.skillNameHash[1]; }
    public unsafe uint getSkillNameHash3() { return sharedInfo_->specs.skillNameHash[2]; }
    public unsafe float getSkillInterval1() { return sharedInfo_->specs.skillInterval[0]; }
    public unsafe float getSkillInterval2() { return sharedInfo_->specs.skillInterval[1]; }
    public unsafe float getSkillInterval3() { return sharedInfo_->specs.skillInterval[2]; }
    /// <summary>
    /// The tank of this soldier's player, or null.
    /// </summary>
    public BattleLogicalSoldier getOwnerTank() {
        // Only player-side tanks of the same player qualify, so an enemy unit has no owner tank
        // and its diffTank is 0.
        return ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.searchFrontSoldier(sol => sol.isTank() && sol.isPlayerSide() && sol.getPlayerHash() == getPlayerHash());
    }
    public unsafe bool isTank() { return sharedInfo_->specs.isTank; }
    /// <summary>
    /// state_ stays RidingTank through the jump and the wait in the tank, until stateGetOffTank
    /// sets Maneuvering.
    /// </summary>
    public bool isRidingTank() { return state_ == BattleSoldierState.RidingTank; }
    /// <summary>
    /// Side 0 is the player and side 1 the enemy.
    /// </summary>
    public bool isPlayerSide() { return getSide() == 0; }
    public bool isEnemySide() { return getSide() == 1; }
    /// <summary>
    /// The local player's own units, matched against ProgressManager's MyPlayerId.
    /// </summary>
    public bool isOwned() { return isPlayerSide() && getPlayerHash() == ProgressManager.Instance.MyPlayerId; }
    public unsafe bool isRaidBoss() { return sharedInfo_->specs.isRaidBoss; }
    public bool needWithdraw() { return withdraw_; }
    /// <summary>
    /// The target lives, is in range, and the attack interval has passed since the last attack.
    /// </summary>
    public unsafe bool canAttack() {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleLogicalSoldier target = battleMain.LogicalSoldierManager.getByHandle(targetEnemyHandle_);
        // The interval comes from the unit's DamageParameter given its spec interval, so attack
        // speed buffs change it.
        float interval = battleMain.SoldierManager.getByHandle(Handle).DamageParameter.getAttackInterval(sharedInfo_->specs.attackInterval);
        return target != null && target.getLife() > 0 && isTargetInBattleRange(target) && battleMain.getTime() - lastAttackTime_ >= interval;
    }
    public bool hasNextFsm() { return StateNext != null; }
    /// <summary>
    /// Drops the queued state without entering it.
    /// </summary>
    public void shiftNextFsm() { StateNext = null; }
    /// <summary>
    /// Moves on to the queued state, if one is queued.
    /// </summary>
    bool takeNextFsm() {
        // StateNext is cleared before the transition, so a state queued while the new state enters
        // is kept.
        FSMBase.State next = StateNext;
        if (next == null) {
            return false;
        }
        shiftNextFsm();
        fsm_.transition(next);
        return true;
    }
    /// <summary>
    /// The nearest living opponent within attack range (the AI's target for a boss, the lock-on
    /// target for a locked-on unit), or -1.
    /// </summary>
    public int searchTargetEnemy() {
        BattleLogicalSoldierManager manager = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
        // The AI's target holds while that unit is there.
        if (isValidAi() && manager.getByHandle(aiTarget()) != null) {
            return aiTarget();
        }
        // A locked-on unit takes its lock-on target while that unit is there and alive.
        BattleLogicalSoldier locked = manager.getByHandle(Target);
        if (isLockOn_ && locked != null && locked.getLife() > 0) {
            return Target;
        }
        int found = -1;
        float nearest = float.MaxValue;
        // Candidates are living opponents in attack range that are not riding a tank; ties keep
        // the first one listed, since only a strictly nearer one replaces it.
        foreach (int handle in manager.activeSoldierHandles(sol => !sol.isSide(getSide()) && sol.getLife() > 0 && !sol.isRidingTank() && isTargetInBattleRange(sol))) {
            // Nearness is column distance alone: from column 10, opponents at 12 and 9 give 2 and
            // 1, so the one at 9 wins.
            float distance = Mathf.Abs(manager.getByHandle(handle).logicalPosition_.x - logicalPosition_.x);
            if (distance < nearest) {
                nearest = distance;
                found = handle;
            }
        }
        return found;
    }
    public bool isTargetInRange(BattleLogicalSoldier opponent, int range) {
        // Rows are ignored and both columns rounded: at column 5 with range 2, an opponent at 7 is
        // in range and one at 8 is not.
        return Mathf.Abs(Mathf.RoundToInt(opponent.logicalPosition_.x) - Mathf.RoundToInt(logicalPosition_.x)) <= range;
    }
    /// <summary>
    /// Cells this unit stands ahead of its own tank (0 without one).
    /// </summary>
    public unsafe int diffTank() {
        BattleLogicalSoldier tank = getOwnerTank();
        // Multiplying by front gives distance in the unit's facing: at 10 with the tank at 6 and
        // front 1 the result is 4, and at 6 facing front -1 with the tank at 10 it is also 4.
        return tank == null ? 0 : Mathf.RoundToInt((logicalPosition_.x - tank.logicalPosition_.x) * sharedInfo_->specs.front);
    }
    /// <summary>
    /// As diffTank, but measured from the foremost tank of the unit's side, whoever owns it.
    /// </summary>
    public unsafe int diffTopTank() {
        BattleLogicalSoldier tank = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.searchFrontSoldier(sol => sol.isTank() && sol.isSide(getSide()));
        return tank == null ? 0 : Mathf.RoundToInt((logicalPosition_.x - tank.logicalPosition_.x) * sharedInfo_->specs.front);
    }

    /// <summary>
    /// Moves the unit's cell in the logical world; false when the cell is outside or taken.
    /// </summary>
    public bool moveTo(int x, int z) {
        // Cells outside the grid are refused before the world is asked.
        if (x < 0 || x >= BattleLogicalWorld.maxXCells_g || z < 0 || z >= BattleLogicalWorld.maxZCells_g) {
            return false;
        }
        if (!ServiceLocator<BattleMain>.InstanceOrNull.LogicalWorld.moveTo(this, x, z)) {
            return false;
        }
        // logicalPosition_ changes only after the world has accepted the cell.
        logicalPosition_.x = x;
        logicalPosition_.z = z;
        return true;
    }
    /// <summary>
    /// Like moveTo, but steps into a neighbouring row when the cell itself is taken.
    /// </summary>
    public bool sideMoveTo(int x, int z) {
        // Rows are tried in the order z, z+1, z-1 and the first accepted one is kept; on row 0 the
        // last try falls outside the grid.
        return moveTo(x, z) || moveTo(x, z + 1) || moveTo(x, z - 1);
    }
    /// <summary>
    /// Keeps the wanted cell inside the world; an occupied cell gives way to a free one beside it,
    /// or to the unit's own cell when both are taken.
    /// </summary>
    public void preMove(ref int x, ref int z) {
        // Clamping first keeps the wanted cell on the grid: column -1 becomes 0.
        x = Mathf.Clamp(x, 0, BattleLogicalWorld.maxXCells_g - 1);
        z = Mathf.Clamp(z, 0, BattleLogicalWorld.maxZCells_g - 1);
        BattleLogicalLocationMap map = ServiceLocator<BattleMain>.InstanceOrNull.LogicalWorld.LocationMap;
        for (int dz = 0; dz < 3; ++dz) {
            // dz 0, 1, 2 maps to rows z, z+1 and z-1, the same order as sideMoveTo.
            int tz = z + (dz == 2 ? -1 : dz);
            if (tz >= 0 && tz < BattleLogicalWorld.maxZCells_g && map.isSpace(Handle, getSide(), x, tz, 1)) {
                z = tz;
                return;
            }
        }
        // With no free row the wanted cell becomes the unit's own, which callers compare against
        // to see that no move is possible.
        x = Mathf.RoundToInt(logicalPosition_.x);
        z = Mathf.RoundToInt(logicalPosition_.z);
    }
    /// <summary>
    /// Time for one step: a diagonal step is sqrt(2) cells long.
    /// </summary>
    public void decideMoveTime(bool crossing, float speed) {
        elapsed_ = 0f;
        // Speed 2 gives 0.5 s straight and 0.707 s diagonal; speed 0 gives 0 s, so the step ends
        // at once.
        arrive_ = speed > 0f ? (crossing ? 1.41421356f : 1f) / speed : 0f;
    }
    public Vector3 calcElapsedPosition(Vector3 from, Vector3 to) {
        // The fraction is clamped to 0..1, so positions never overshoot; with arrive_ 0 the result
        // is the end point.
        return Vector3.Lerp(from, to, arrive_ > 0f ? Mathf.Clamp01(elapsed_ / arrive_) : 1f);
    }
    /// <summary>
    /// Keeps a unit drawn in mid-step on its own row.
    /// </summary>
    public void avoidancePosition() {
        position_.z = logicalPosition_.z;
    }
    public unsafe float getSpecSpeed() { return sharedInfo_->specs.speed; }
    public float getMoveSpeed() {
        // Spec speed scaled by the current move speed modifier: spec speed 2 with a modifier of
        // 1.5 gives 3.
        return getSpecSpeed() * ServiceLocator<BattleMain>.InstanceOrNull.SoldierManager.getByHandle(Handle).DamageParameter.baseParam.moveSpeed;
    }
    /// <summary>
    /// elapsed 0.25 of arrive 1 gives 0.25 here and 0.75 from fadeOutAlpha; arrive 0 gives full
    /// fade-in at once.
    /// </summary>
    public float fadeInAlpha(float elapsed, float arrive) { return arrive > 0f ? Mathf.Clamp01(elapsed / arrive) : 1f; }
    public float fadeOutAlpha(float elapsed, float arrive) { return 1f - fadeInAlpha(elapsed, arrive); }

    /// <summary>
    /// Drops the animations queued for this unit.
    /// </summary>
    public void cancelAnimation() {
        // Done by playing the Invalid animation at once, which also zeroes animationLoopCount.
        setAnimationId(BattleSoldierAnimationTypes.Invalid);
    }
    /// <summary>
    /// Plays the animation at once, replacing the current one.
    /// </summary>
    public unsafe void setAnimationId(BattleSoldierAnimationTypes type, bool isLoop = false, bool effectVisibility = false) {
        // Zeroing the loop count is what lets states wait for this new animation to report a loop.
        sharedInfo_->view.animationLoopCount = 0;
        ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.setAnimationId(Handle, (int)type, isLoop, true);
    }
    /// <summary>
    /// Queues the animation after the current one.
    /// </summary>
    public void setNextAnimationId(BattleSoldierAnimationTypes type, bool isLoop) {
        // Queueing leaves animationLoopCount alone, so waits after it still refer to the animation
        // last set directly.
        ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.setAnimationId(Handle, (int)type, isLoop, false);
    }
    public void setIdlingAnimation() { setAnimationId(BattleSoldierAnimationTypes.Idling, true); }
    public void setMoveAnimation() { setAnimationId(BattleSoldierAnimationTypes.Moving, true); }
    /// <summary>
    /// The smoke particle loops on node 0 and starts after the idling animation.
    /// </summary>
    public void setTankSmoke() {
        setIdlingAnimation();
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        battleMain.LogicalSoldierManager.playParticle(Handle, battleMain.SoldierManager.getEffectHash("tank_smoke"), 0, true);
    }

    /// <summary>
    /// Plays the attack and lands the hit on the target.
    /// </summary>
    public void execAttack(int target) {
        // cancelAnimation first, so nothing queued follows the attack pose.
        cancelAnimation();
        setAnimationId(BattleSoldierAnimationTypes.Attack);
        execAttackCore(target);
    }
    /// <summary>
    /// Stores a hit built from this unit's DamageParameter for the target; it lands at once.
    /// </summary>
    public void execAttackCore(int target) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleLogicalSoldier opponent = battleMain.LogicalSoldierManager.getByHandle(target);
        if (opponent == null) {
            return;
        }
        // The hit is built from the attacker's current DamageParameter, with its range set to the
        // unit's attack range.
        DamageParameter.HitParameter hit = DamageParameter.buildHitParameter(battleMain.SoldierManager.getByHandle(Handle).DamageParameter);
        hit.range = getAttackRange();
        battleMain.LogicalSoldierManager.storeDamage(Handle, target, BattleSharedObjectManager.DamageType.Normal, ref hit, hit.range, position_, 0f, 0f);
        // The time stamp and counter_ 1 are what canAttack and the attack states check next.
        lastAttackTime_ = battleMain.getTime();
        counter_ = 1;
        Debug.Log("attack: " + battleMain.SoldierManager.getSoldierId(getSoldierHash()) + "#" + Handle + " attacks " + battleMain.SoldierManager.getSoldierId(opponent.getSoldierHash()) + "#" + target);
    }
    /// <summary>
    /// Plays the skill and uses it.
    /// </summary>
    public void execSkillUse() {
        // The skill lands in the same call that starts its animation; stateSkill then counts
        // counter_ down.
        cancelAnimation();
        setAnimationId(BattleSoldierAnimationTypes.Skill);
        skillUse();
        counter_ = 1;
    }
    /// <summary>
    /// A skill hits every living opponent in attack range with the unit's skill power.
    /// </summary>
    public void skillUse() {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        DamageParameter param = battleMain.SoldierManager.getByHandle(Handle).DamageParameter;
        DamageParameter.HitParameter hit = DamageParameter.buildSkillHitParameter(param, false);
        // The volume is multiplied by skillPower once and the same hit is stored for each target;
        // with no opponent in range nothing is stored.
        hit.volume *= param.attack.skillPower;
        foreach (int handle in battleMain.LogicalSoldierManager.activeSoldierHandles(sol => !sol.isSide(getSide()) && sol.getLife() > 0 && isTargetInBattleRange(sol))) {
            battleMain.LogicalSoldierManager.storeDamage(Handle, handle, BattleSharedObjectManager.DamageType.Normal, ref hit, getAttackRange(), position_, 0f, 0f);
        }
        Debug.Log("skill: " + battleMain.SoldierManager.getSoldierId(getSoldierHash()) + "#" + Handle);
    }
    /// <summary>
    /// Nothing in this build reads the chain or berserk timings.
    /// </summary>
    public void addChain() { }
    public bool IsLockOn { get { return isLockOn_; } }
    /// <summary>
    /// The unit a tank is locked on, as the last lock-on event set it.
    /// </summary>
    public int Target { get; private set; } = -1;
    /// <summary>
    /// A tank's lock-on goes to every player's game through the event bus and takes when it arrives.
    /// </summary>
    public void setPanzerLockOnTargetSend(int target) { sendPanzerLockOn(BaseUnitManager.ACTION.LockOn, target); }
    /// <summary>
    /// The release sends the current Target, so it names the unit that was locked.
    /// </summary>
    public void resetPanzerUnLockOnTargetSend() { sendPanzerLockOn(BaseUnitManager.ACTION.UnLock, Target); }
    public void setPanzerLockOn(int target, bool isLockOn) {
        // Target keeps its value on release as well.
        Target = target;
        isLockOn_ = isLockOn;
        Debug.Log("lock-on: #" + Handle + (isLockOn ? " locks on #" : " releases #") + target);
    }
    void sendPanzerLockOn(BaseUnitManager.ACTION action, int target) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        // The event carries this unit's player object id, the action and the target handle,
        // stamped with the current battle time.
        battleMain.EventMan.addBattleEventQueue(battleMain.getTime(), new ObjID(ObjID.OBJTYPE.Player, getUnitId()).ToInt(), (int)action, target, 0f, 0, 0, 0, 0);
    }
    /// <summary>
    /// The time argument is not read; the flag is simply set.
    /// </summary>
    public void setLockOn(float time) { isLockOn_ = true; }
    /// <summary>
    /// Starts an enemy's skill cast: the cast time of its first skill in frames.
    /// </summary>
    public void setPreSkill() {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        preSkill_ = true;
        alreadySkill_ = false;
        elapsed_ = 0f;
        // The cast time comes from the enemy skill table for the unit's first skill name.
        float cast = Singleton<Enemy_SkillTableAccessor>.Instance.getCastTime(battleMain.SoldierManager.getSkillName(getSkillNameHash1()));
        // Seconds become frames with a floor of 1: a 1.5 s cast at a frame rate of 30 gives 45,
        // and a cast of 0 still gives 1.
        counter_ = Mathf.Max(1, Mathf.RoundToInt(cast * FrameRunner.FrameRate));
        cancelAnimation();
        setNextAnimationId(BattleSoldierAnimationTypes.PreSkill, true);
    }
    /// <summary>
    /// Starts the skill animation directly, zeroing the loop count that
    /// enemySkillStepUpElapseStanding waits on.
    /// </summary>
    public void enemySkillStepUpPreset() {
        elapsed_ = 0f;
        cancelAnimation();
        setAnimationId(BattleSoldierAnimationTypes.Skill);
    }
    /// <summary>
    /// Once the skill animation has played, the skill lands and the unit moves on to next.
    /// </summary>
    public unsafe void enemySkillStepUpElapseStanding(FSMBase.State next) {
        // Nothing happens until the skill animation has reported a loop; callers call again on
        // every update.
        if (sharedInfo_->view.animationLoopCount == 0) {
            return;
        }
        skillUse();
        // The flags change after the skill lands, so returnPreviousState no longer sees a cut-off
        // cast.
        alreadySkill_ = true;
        preSkill_ = false;
        isLockOn_ = false;
        aiToNext();
        setIdlingAnimation();
        fsm_.transition(next);
    }
    public void saveBerserkTime() { }
    public void finishBerserk() { IsBerserk = false; }
    /// <summary>
    /// Units riding this tank die with it.
    /// </summary>
    public void addAssociateDyingEventQueue() {
        if (!isTank()) {
            return;
        }
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        // Riders are found by their RidingTank state and the same player, and each gets a Dying
        // event at the current time.
        foreach (int handle in battleMain.LogicalSoldierManager.activeSoldierHandles(sol => sol.isRidingTank() && sol.getPlayerHash() == getPlayerHash())) {
            battleMain.EventMan.addBattleEventQueue(battleMain.getTime(), new ObjID(ObjID.OBJTYPE.Player, battleMain.LogicalSoldierManager.getByHandle(handle).getUnitId()).ToInt(), (int)BaseUnitManager.ACTION.Dying, 0, 0f, 0, 0, 0, 0);
        }
    }
    /// <summary>
    /// Drops pending Damage and Effect entries and leaves sounds and particles to play; dying and
    /// withdrawing units call it.
    /// </summary>
    public void removeAttackDelayedEffect() {
        for (LinkedListNode<DelayedEffect> node = delayedEffects_.First; node != null;) {
            LinkedListNode<DelayedEffect> next = node.Next;
            if (node.Value.type == DelayedEffect.Type.Damage || node.Value.type == DelayedEffect.Type.Effect) {
                delayedEffects_.Remove(node);
            }
            node = next;
        }
    }
    public void registerDelayedParticle(uint hash, float delay) {
        DelayedEffect d = new DelayedEffect();
        // The particle is attached at node 0 and falls due delay seconds after the current battle
        // time.
        d.registerParticle(hash, ServiceLocator<BattleMain>.InstanceOrNull.getTime() + delay, 0);
        delayedEffects_.AddLast(d.node);
    }
    public void registerDelayedSE(uint hash, float delay) {
        DelayedEffect d = new DelayedEffect();
        d.registerSe(hash, ServiceLocator<BattleMain>.InstanceOrNull.getTime() + delay);
        delayedEffects_.AddLast(d.node);
    }
    /// <summary>
    /// After a step: the goal column ends the unit, a queued state comes next, else the logic
    /// decides or the unit looks for the next step.
    /// </summary>
    void checkUnitMovingDone() {
        // Nothing is decided until the step's time has passed.
        if (elapsed_ < arrive_) {
            return;
        }
        // The goal column ends the unit in stateGladDying rather than stateDying.
        if (ServiceLocator<BattleMain>.InstanceOrNull.LogicalWorld.getGoalX(getSide()) == (int)logicalPosition_.x) {
            fsm_.transition(stateGladDying);
        } else if (hasNextFsm()) {
            cancelAnimation();
            // As elsewhere, StateNext is handed over before shiftNextFsm clears it.
            fsm_.transition(StateNext);
            shiftNextFsm();
        } else if (logic_.doManeuveringMoving()) {
        } else {
            // With nothing queued and no logic decision, the unit pauses in the interval sub-state
            // before its next step.
            fsmSub_.transition(stateManeuveringInterval);
        }
    }

    /// <summary>
    /// Does nothing for any signal; fsmSub_ is parked here while the main state needs no step.
    /// </summary>
    int stateEmpty(int signal) {
        return 0;
    }
    /// <summary>
    /// The waiting state: fsmSub_ is parked, 0 life leads to stateDying, and on a manager tick
    /// outside association stop a queued state is entered or else the unit logic decides.
    /// </summary>
    int stateIdling(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        switch (signal) {
        case FSM.ON_ENTER:
            state_ = BattleSoldierState.Idling;
            fsmSub_.transition(stateEmpty);
            break;
        case FSM.ON_UPDATE:
            if (life_ <= 0) {
                fsm_.transition(stateDying);
            } else if (battleMain.LogicalSoldierManager.isTick() && !battleMain.IsAssociationStop) {
                if (!takeNextFsm()) {
                    logic_.doIdling();
                }
            }
            break;
        }
        return 0;
    }
    /// <summary>
    /// Parent of the step sub-states: it starts fsmSub_ at the interval, runs it each update, hands
    /// over to stateDying at 0 life, and parks fsmSub_ on exit.
    /// </summary>
    int stateManeuvering(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            fsmSub_.transition(stateManeuveringInterval);
            break;
        case FSM.ON_UPDATE:
            if (life_ <= 0) {
                fsm_.transition(stateDying);
            } else {
                fsmSub_.update();
            }
            break;
        case FSM.ON_EXIT:
            fsmSub_.transition(stateEmpty);
            break;
        }
        return 0;
    }
    /// <summary>
    /// Only ON_UPDATE acts: a withdrawing unit dies; otherwise on a tick a queued state comes
    /// first, then the unit logic, and only when both decline does a step start.
    /// </summary>
    int stateManeuveringInterval(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        if (signal == FSM.ON_UPDATE) {
            if (needWithdraw()) {
                fsm_.transition(stateDying);
            } else if (battleMain.LogicalSoldierManager.isTick() && !battleMain.IsAssociationStop) {
                if (!takeNextFsm() && !logic_.doManeuveringInterval()) {
                    fsmSub_.transition(stateManeuveringMoving);
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// One step toward the front; while the boss phase lasts the unit waits instead.
    /// A unit without speed stays on its cell.
    /// </summary>
    unsafe int stateManeuveringMoving(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            if (ProgressManager.Instance.NowPhase == ProgressManager.Phase.Boss) {
                // The step is postponed, not dropped: stateWaitBoss returns here when the phase
                // changes.
                fsmSub_.transition(stateWaitBoss);
                break;
            }
            stepForward();
            break;
        case FSM.ON_UPDATE:
            elapsed_ += TimeKeeper.DeltaTime;
            position_ = calcElapsedPosition(workPosition_, logicalPosition_);
            // checkUnitMovingDone does nothing until elapsed_ reaches arrive_.
            checkUnitMovingDone();
            break;
        }
        return 0;
    }
    unsafe int stateManeuveringMovingRaidBoss(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            // Unlike other units, the raid boss steps even during the Boss phase.
            stepForward();
            break;
        case FSM.ON_UPDATE:
            elapsed_ += TimeKeeper.DeltaTime;
            position_ = calcElapsedPosition(workPosition_, logicalPosition_);
            checkRaidBossMovingDone();
            break;
        }
        return 0;
    }
    /// <summary>
    /// Claims the next cell forward and times the step. A refused cell or a positive speed that
    /// cannot move still gets a straight step time, so the unit waits that long in place: speed 2
    /// and blocked means 0.5 s.
    /// </summary>
    unsafe void stepForward() {
        workPosition_ = position_;
        int x = Mathf.RoundToInt(logicalPosition_.x + sharedInfo_->specs.front);
        int z = Mathf.RoundToInt(logicalPosition_.z);
        preMove(ref x, ref z);
        // Diagonal only when both column and row changed.
        bool crossing = x != Mathf.RoundToInt(logicalPosition_.x) && z != Mathf.RoundToInt(logicalPosition_.z);
        if (getMoveSpeed() > 0f && sideMoveTo(x, z)) {
            decideMoveTime(crossing, getMoveSpeed());
            // The move animation starts only when the unit was not already maneuvering, so a walk
            // of many steps does not restart it.
            if (state_ != BattleSoldierState.Maneuvering) {
                state_ = BattleSoldierState.Maneuvering;
                setMoveAnimation();
            }
        } else {
            decideMoveTime(false, getMoveSpeed());
        }
    }
    /// <summary>
    /// Parent of the attack sub-states: it starts fsmSub_ at stateMainAttackAction, runs it each
    /// update, dies at 0 life, and parks fsmSub_ on exit.
    /// </summary>
    int stateMainAttack(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            fsmSub_.transition(stateMainAttackAction);
            break;
        case FSM.ON_UPDATE:
            if (life_ <= 0) {
                fsm_.transition(stateDying);
            } else {
                fsmSub_.update();
            }
            break;
        case FSM.ON_EXIT:
            fsmSub_.transition(stateEmpty);
            break;
        }
        return 0;
    }
    /// <summary>
    /// The boss's attack ordered by its AI: aiAttackTimes_ hits, one each animation.
    /// </summary>
    unsafe int stateMainAttackActionFromAI(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            // Starting as Idling lets the first update strike.
            state_ = BattleSoldierState.Idling;
            break;
        case FSM.ON_UPDATE:
            if (canAttack() && state_ != BattleSoldierState.MainAttacking) {
                cancelAnimation();
                setAnimationId(BattleSoldierAnimationTypes.Attack);
                execAttackRaidBoss(targetEnemyHandle_);
            } else if (state_ == BattleSoldierState.MainAttacking && --counter_ < 0 && sharedInfo_->view.animationLoopCount != 0) {
                // A strike is over once counter_, set to 1 by the attack, has dropped below zero
                // and the animation has looped.
                state_ = BattleSoldierState.Idling;
                setIdlingAnimation();
            }
            BattleLogicalSoldier target = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.getByHandle(targetEnemyHandle_);
            // While idle between strikes, the order ends when the hits are used up or the target
            // is gone or out of range; the AI then moves on and the boss returns to maneuvering.
            if (state_ == BattleSoldierState.Idling && (aiAttackTimes_ <= 0 || target == null || !isTargetInBattleRange(target))) {
                aiToNext();
                fsm_.transition(stateManeuveringRaidBoss);
            }
            break;
        }
        return 0;
    }
    /// <summary>
    /// Life is gone: the unit leaves the grid and plays its death, then is dead.
    /// </summary>
    unsafe int stateDying(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        switch (signal) {
        case FSM.ON_ENTER:
            state_ = BattleSoldierState.Dying;
            life_ = 0;
            // fsmSub_ is parked and pending attack effects dropped before the unit leaves the
            // grid.
            fsmSub_.transition(stateEmpty);
            removeAttackDelayedEffect();
            battleMain.LogicalWorld.remove(this);
            battleMain.SoldierManager.getByHandle(Handle).resetTarget();
            if (isEnemySide()) {
                // An enemy records where it died in the manager's LastEnemyPosition.
                battleMain.LogicalSoldierManager.LastEnemyPosition = position_;
            }
            cancelAnimation();
            setAnimationId(BattleSoldierAnimationTypes.Dying);
            Debug.Log("dying: " + battleMain.SoldierManager.getSoldierId(getSoldierHash()) + "#" + Handle);
            break;
        case FSM.ON_UPDATE:
            // Once the dying animation, started with setAnimationId, has looped, the unit becomes
            // dead, through stateRaidDead for a raid boss.
            if (sharedInfo_->view.animationLoopCount != 0) {
                fsm_.transition(isRaidBoss() ? new FSMBase.State(stateRaidDead) : stateDead);
            }
            break;
        }
        return 0;
    }
    /// <summary>
    /// Off the tank's logical cell, the soldier rides hidden until it is told to get off.
    /// </summary>
    int stateWaitGetOffTank(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            // The view object is made inactive while riding; stateWaitMoveDefault reads that flag.
            ServiceLocator<BattleMain>.InstanceOrNull.SoldierManager.getByHandle(Handle).IsActive = false;
            break;
        case FSM.ON_UPDATE:
            BattleLogicalSoldier tank = getOwnerTank();
            if (tank != null) {
                // savedPosition_ follows the tank's cell each update, so the GetOffTank handler
                // lands the rider beside where the tank is now.
                savedPosition_ = tank.getLogicalPosition();
            }
            // Any queued state is entered on the next update, with no tick check.
            takeNextFsm();
            break;
        }
        return 0;
    }
}
