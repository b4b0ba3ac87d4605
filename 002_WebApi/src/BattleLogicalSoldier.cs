using System;
using System.Collections.Generic;
using UnityEngine;


public partial class BattleLogicalSoldier
{
	private int stateMainAttackAction(int signal)
	{
		switch (signal)
		{
		case -3:
			break;
		case -2:
		{
			BattleMain instance = ServiceLocator<BattleMain>.Instance;
			BattleLogicalSoldier battleLogicalSoldier = null;
			if (this.isTank())
			{
				// A tank takes the rearmost soldier of its own player who is on foot. A soldier
				// takes the frontmost unit of its side that has an enemy target.
				battleLogicalSoldier = instance.LogicalSoldierManager.searchBackSoldier(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => !sol.isTank() && sol.isPlayerSide() && this.getPlayerHash() == sol.getPlayerHash() && !sol.isRidingTank()));
			}
			else
			{
				battleLogicalSoldier = instance.LogicalSoldierManager.searchFrontSoldier(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) =>
				{
					int target = sol.searchTargetEnemy();
					return sol.isSide(this.getSide()) && target != -1;
				}));
			}
			BattleLogicalSoldier byHandle = instance.LogicalSoldierManager.getByHandle(this.targetEnemyHandle_);
			// The unit attacks while moving only if all of these hold: a suitable reference
			// soldier exists and is not this unit, that soldier is at least DefX ahead of the
			// tank, the unit is locked on, and the target is alive but beyond attack range. In
			// every other case it attacks while standing.
			if (battleLogicalSoldier != null && (object)battleLogicalSoldier != (object)this && battleLogicalSoldier.diffTank() >= battleLogicalSoldier.DefX && this.isLockOn_ && byHandle != null && byHandle.getLife() > 0 && byHandle.diffTank() > this.getAttackRange())
			{
				this.fsmSub_.transition(new FSMBase.State(this.stateMainAttackActionWithMoving));
			}
			else
			{
				this.fsmSub_.transition(new FSMBase.State(this.stateMainAttackActionWithStanding));
			}
			break;
		}
		case -1:
			break;
		}
		return 0;
	}

	private unsafe int stateMainAttackActionWithStanding(int signal)
	{
		switch (signal)
		{
		case -3:
			if (this.canAttack() && this.state_ != BattleSoldierState.MainAttacking)
			{
				this.state_ = BattleSoldierState.MainAttacking;
				this.execAttack(this.targetEnemyHandle_);
				if (this.isPlayerSide() && !this.isTank() && ServiceLocator<BattleMain>.InstanceOrNull.IsChainTimeMode)
				{
					this.addChain();
				}
			}
			break;
		case -2:
		{
			this.counter_--;
			int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
			// counter_ < 0 lets the first attack frame run before the state can end. A looping
			// animation, where animationLoopCount is 0, still exits if the attack never started.
			if (this.counter_ < 0 && (animationLoopCount != 0 || this.state_ != BattleSoldierState.MainAttacking))
			{
				if (this.isTank())
				{
					this.setTankSmoke();
				}
				this.state_ = BattleSoldierState.Idling;
				this.setIdlingAnimation();
				this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
			}
			break;
		}
		case -1:
			break;
		}
		return 0;
	}

	private unsafe int stateMainAttackActionWithMoving(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case -3:
		{
			this.workPosition_ = this.logicalPosition_;
			int num = Mathf.RoundToInt(this.logicalPosition_.x + (float)(*this.sharedInfo_).specs.front);
			int num2 = Mathf.RoundToInt(this.logicalPosition_.z);
			int num3 = this.searchTargetEnemy();
			if (num3 == -1)
			{
				this.targetEnemyHandle_ = num3;
				this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
			}
			else
			{
				this.preMove(ref num, ref num2);
				if (num == Mathf.RoundToInt(this.logicalPosition_.x) && num2 == Mathf.RoundToInt(this.logicalPosition_.z))
				{
					this.fsmSub_.transition(new FSMBase.State(this.stateMainAttackActionWithStanding));
				}
				else
				{
					bool flag = this.sideMoveTo(num, num2);
					if (!flag)
					{
						this.fsmSub_.transition(new FSMBase.State(this.stateMainAttackActionWithStanding));
					}
					else
					{
						float moveSpeed = this.getMoveSpeed();
						this.decideMoveTime(false, moveSpeed);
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
		case -2:
		{
			if (this.canAttack() && this.state_ != BattleSoldierState.MainAttacking)
			{
				this.state_ = BattleSoldierState.MainAttacking;
				this.execAttack(this.targetEnemyHandle_);
				if (instanceOrNull.IsChainTimeMode)
				{
					this.addChain();
				}
			}
			this.counter_--;
			int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
			// The walk animation resumes only once the attack has finished a loop. During chain
			// time, including the extra time, the attack pose is kept.
			if (this.counter_ <= 0 && this.state_ == BattleSoldierState.MainAttacking && animationLoopCount != 0 && !instanceOrNull.IsChainTimeMode && !instanceOrNull.IsChainTimeAdditionalTime)
			{
				this.state_ = BattleSoldierState.Maneuvering;
				this.setNextAnimationId(BattleSoldierAnimationTypes.Moving, true);
			}
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.position_ = this.calcElapsedPosition(this.workPosition_, this.logicalPosition_);
			this.avoidancePosition();
			if (this.elapsed_ >= this.arrive_)
			{
				// Arriving at the side's goal column ends this unit through stateDying instead of
				// returning to maneuvering.
				if (instanceOrNull.LogicalWorld.getGoalX(this.getSide()) == (int)this.logicalPosition_.x)
				{
					this.fsm_.transition(new FSMBase.State(this.stateDying));
				}
				else
				{
					if (this.isTank())
					{
						this.setTankSmoke();
					}
					if ((*this.sharedInfo_).view.animationLoopCount != 0)
					{
						this.state_ = BattleSoldierState.Idling;
					}
					this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
				}
			}
			break;
		}
		case -1:
			// Snaps the view to the logical cell on exit, unless the unit died while moving. In
			// that case the death states keep control of position_.
			if (0 < this.life_)
			{
				this.position_ = this.logicalPosition_;
			}
			break;
		}
		return 0;
	}

	private int stateAssociateDying(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case -3:
			this.state_ = BattleSoldierState.Dying;
			instanceOrNull.LogicalWorld.remove(this);
			instanceOrNull.SoldierManager.getByHandle(this.Handle).resetTarget();
			this.elapsed_ = 0f;
			this.arrive_ = 2f;
			this.savedPosition_ = this.Position;
			// The dying slide goes 16 units back along x over the 2 seconds set in arrive_.
			this.workPosition_ = this.Position - new Vector3(16f, 0f, 0f);
			instanceOrNull.SoldierManager.getByHandle(this.Handle).backward();
			this.cancelAnimation();
			this.setNextAnimationId(BattleSoldierAnimationTypes.Dying, true);
			this.addAssociateDyingEventQueue();
			if (this.isTank())
			{
				BattleExecParam battleParam = ServiceLocator<UserStatus>.InstanceOrNull.BattleParam;
				string tankBaseId = battleParam.playerParams[this.getPlayerHash()].deckInfo.tankBaseId;
				Tank_PartsTableAccessor instance = Singleton<Tank_PartsTableAccessor>.Instance;
				Voice_PrincessTableAccessor instance2 = Singleton<Voice_PrincessTableAccessor>.Instance;
				instance2.playVoiceRandom(instanceOrNull.PrincessVoice[instance.getBaseCountry(tankBaseId)], 0x10);
			}
			else
			{
				SoldierTableAccessor instance3 = Singleton<SoldierTableAccessor>.Instance;
				BattleExecParam battleParam2 = ServiceLocator<UserStatus>.InstanceOrNull.BattleParam;
				ObjID objID = new ObjID(this.getUnitId());
				// UID0 is 1-based. Slots 0 to 3 are the player's own soldiers, and any higher slot
				// is taken as the support unit.
				int num = objID.UID0 - 1;
				string soldierId;
				if (num < 4)
				{
					soldierId = battleParam2.playerParams[this.getPlayerHash()].getSoldierId(num);
				}
				else
				{
					soldierId = battleParam2.SingleStartStageResult.SupportUnit.MasterUnitId;
				}
				instance3.playBattleVoiceRandom(soldierId, 6);
			}
			break;
		case -2:
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.position_ = this.calcElapsedPosition(this.savedPosition_, this.workPosition_);
			if (this.elapsed_ >= this.arrive_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDead));
			}
			break;
		case -1:
			break;
		}
		return 0;
	}

	private unsafe int stateGladDying(int signal)
	{
		switch (signal)
		{
		case -3:
			this.state_ = BattleSoldierState.Dying;
			this.life_ = 0;
			// Waits 10 frames via counter_ and count_, and then also waits for a non-looping
			// animation, before counting the unit as dead.
			this.count_ = 10;
			this.counter_ = 0;
			this.elapsed_ = 0f;
			this.setAnimationId(BattleSoldierAnimationTypes.Glad, false, true);
			ServiceLocator<BattleMain>.InstanceOrNull.LogicalWorld.remove(this);
			break;
		case -2:
		{
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.counter_++;
			int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
			if (this.counter_ >= this.count_ && animationLoopCount != 0)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDead));
			}
			break;
		}
		case -1:
			break;
		}
		return 0;
	}

	private int stateDead(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case -3:
			this.state_ = BattleSoldierState.Dead;
			if (this.IsBerserk)
			{
				this.saveBerserkTime();
				this.finishBerserk();
			}
			if (this.isOwned())
			{
				BattleSoldier byHandle = instanceOrNull.SoldierManager.getByHandle(this.Handle);
				// The continuous effects are copied into StatusOnDead keyed by unit id. A copy is
				// used so later changes to the live list do not alter the saved one.
				if (0 < byHandle.DamageParameter.baseParam.status.Count)
				{
					int unitId = this.getUnitId();
					instanceOrNull.StatusOnDead[unitId] = new List<BattleContinuousEffect>(byHandle.DamageParameter.baseParam.status);
				}
			}
			// The AI and the AIUnitManager component are torn down, then ai_ is set to null. This
			// way a second entry into this state does nothing.
			if (this.ai_ != null)
			{
				this.ai_.delete();
				global::UnityEngine.Object.Destroy(instanceOrNull.gameObject.GetComponent<AIUnitManager>());
			}
			this.ai_ = null;
			break;
		case -2:
		case -1:
			break;
		}
		return 0;
	}

	private int stateDisconnectOut(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case -3:
			this.fsmSub_.transition(new FSMBase.State(this.stateEmpty));
			this.state_ = BattleSoldierState.Dying;
			this.life_ = 0;
			this.elapsed_ = 0f;
			this.arrive_ = 1f;
			this.removeAttackDelayedEffect();
			instanceOrNull.LogicalWorld.remove(this);
			instanceOrNull.SoldierManager.getByHandle(this.Handle).resetTarget();
			instanceOrNull.SoldierManager.getByHandle(this.Handle).shadowOn();
			break;
		case -2:
		{
			BattleSoldier byHandle = instanceOrNull.SoldierManager.getByHandle(this.Handle);
			// The first fadeOutAlpha result is discarded. Only the value computed for the colour
			// is used.
			this.fadeOutAlpha(this.elapsed_, this.arrive_);
			if (byHandle != null)
			{
				// Alpha 0 to 1 maps to 0 to 255 on every channel. For example, 0.5 gives 127, so
				// the unit darkens while it fades.
				byte b = (byte)(this.fadeOutAlpha(this.elapsed_, this.arrive_) * 255f);
				byHandle.setColor(new Color32(b, b, b, b));
			}
			// Time advances after the colour is set, so the first frame draws with elapsed 0.
			this.elapsed_ += TimeKeeper.DeltaTime;
			if (this.elapsed_ >= this.arrive_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDead));
			}
			break;
		}
		case -1:
			break;
		}
		return 0;
	}

	private int stateMove(int signal)
	{
		switch (signal)
		{
		case -3:
			if (this.moveTo(this.moving_.x, this.moving_.z))
			{
				// A non-positive speed would divide by zero. Instead, arrive_ is 0, which
				// completes the move on the next frame while the idle animation plays.
				if (this.getSpecSpeed() > 0f)
				{
					// arrive_ is the time for one cell. For example, speed 2 gives 0.5 seconds.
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
		case -2:
			this.elapsed_ += TimeKeeper.DeltaTime;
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
		case -1:
			break;
		}
		return 0;
	}

	private unsafe int stateSkill(int signal)
	{
		switch (signal)
		{
		case -3:
			this.execSkillUse();
			this.fsmSub_.transition(new FSMBase.State(this.stateEmpty));
			break;
		case -2:
		{
			this.counter_--;
			int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
			if (0 >= this.counter_ && animationLoopCount != 0)
			{
				this.fsm_.transition(new FSMBase.State(this.stateManeuvering));
			}
			break;
		}
		case -1:
			break;
		}
		return 0;
	}

	private unsafe int stateKnockBack(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case -3:
		{
			float x_g = -ProgressManager.scrollPoint_g;
			BattleSoldierManager soldierManager = instanceOrNull.SoldierManager;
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
				for (i = 1; this.sideMoveTo(Mathf.RoundToInt((float)moving.x - (float)i * (*this.sharedInfo_).specs.front), moving.z) && i < this.knockbackDistance_; i++)
				{
					Vector3 viewPositionFromLogicalPosition = soldierManager.getViewPositionFromLogicalPosition(this.logicalPosition_, this.getSide());
					if (viewPositionFromLogicalPosition.x < x_g)
					{
						break;
					}
				}
				// The whole knockback takes 1/knockbackSpeed seconds regardless of how many
				// columns i covered.
				this.arrive_ = 1f / (*this.sharedInfo_).specs.knockbackSpeed;
				this.elapsed_ = 0f;
				// If knockback is repeated while savedPosition_ is still pending, the new offset
				// is added to that saved position instead of the current one. This way a second
				// hit extends the first instead of restarting from a position mid-animation.
				if (this.preKnockback_)
				{
					this.savedPosition_.x = this.savedPosition_.x - (float)i * (*this.sharedInfo_).specs.front;
				}
				else
				{
					this.savedPosition_.x = this.position_.x - (float)i * (*this.sharedInfo_).specs.front;
					this.savedPosition_.z = this.position_.z;
				}
				this.workPosition_ = this.position_;
				this.preKnockback_ = true;
			}
			break;
		}
		case -2:
			this.elapsed_ += TimeKeeper.DeltaTime;
			if (this.elapsed_ >= this.arrive_)
			{
				this.workPosition_ = this.logicalPosition_;
				// At the end the unit sits on savedPosition_, the knocked-back spot, while
				// workPosition_ is reset to the logical cell.
				this.position_ = this.savedPosition_;
				this.returnPreviousState();
			}
			else
			{
				this.position_ = this.calcElapsedPosition(this.workPosition_, this.savedPosition_);
			}
			break;
		case -1:
			this.isKnockback_ = false;
			break;
		}
		return 0;
	}

	private int stateStun(int signal)
	{
		switch (signal)
		{
		case -3:
			if (0 >= this.life_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDying));
			}
			else
			{
				this.state_ = BattleSoldierState.Stun;
				this.preKnockback_ = true;
				this.cancelAnimation();
				this.setNextAnimationId(BattleSoldierAnimationTypes.WeakIdling, true);
			}
			break;
		case -2:
			this.stunTime_ -= TimeKeeper.DeltaTime;
			if (this.stunTime_ <= 0f)
			{
				this.returnPreviousState();
			}
			break;
		case -1:
			this.isKnockback_ = false;
			break;
		}
		return 0;
	}

	private void returnPreviousState()
	{
		// An enemy that was about to use a skill when interrupted resumes that skill. Raid bosses
		// use their own skill state.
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

	private unsafe int stateTankBeamFire(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case -3:
			this.state_ = BattleSoldierState.TankBeam;
			this.fsmSub_.transition(new FSMBase.State(this.stateEmpty));
			this.sptime_ = 0f;
			this.arrive_ = 0f;
			this.counter2_ = 1;
			break;
		case -2:
		{
			this.sptime_ += TimeKeeper.DeltaTime;
			Tank_PartsTableAccessor instance = Singleton<Tank_PartsTableAccessor>.Instance;
			string soldierId = instanceOrNull.SoldierManager.getSoldierId(this.getSoldierHash());
			string baseCountry = instance.getBaseCountry(soldierId);
			// counter2_ holds the phase. 1 is the wind-up; turbinia waits 0.3 seconds, and the
			// other countries wait 0.1 seconds and then start Skill3. 2 waits arrive_, which is
			// 0.1 or 0.9 seconds, before firing.
			if (this.counter2_ == 1)
			{
				if (baseCountry == "turbinia")
				{
					if (this.sptime_ >= 0.3f)
					{
						this.counter2_ = 2;
						this.arrive_ = 0.1f;
						this.sptime_ = 0f;
					}
				}
				else if (this.sptime_ >= 0.1f)
				{
					this.cancelAnimation();
					this.setNextAnimationId(BattleSoldierAnimationTypes.Skill3, false);
					this.counter2_ = 2;
					this.arrive_ = 0.9f;
					this.sptime_ = 0f;
				}
			}
			else if (baseCountry == "organum")
			{
				int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
				if (this.sptime_ >= this.arrive_ && animationLoopCount != 0)
				{
					this.fsm_.transition(new FSMBase.State(this.stateTankBeam));
				}
			}
			else if (this.sptime_ >= this.arrive_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateTankBeam));
			}
			break;
		}
		case -1:
			break;
		}
		return 0;
	}

	private unsafe int stateTankBeam(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		BattleLogicalSoldierManager logicalSoldierManager = instanceOrNull.LogicalSoldierManager;
		Tank_PartsTableAccessor instance = Singleton<Tank_PartsTableAccessor>.Instance;
		string soldierId = instanceOrNull.SoldierManager.getSoldierId(this.getSoldierHash());
		string baseCountry = instance.getBaseCountry(soldierId);
		switch (signal)
		{
		case -3:
			this.state_ = BattleSoldierState.TankBeam;
			this.fsmSub_.transition(new FSMBase.State(this.stateEmpty));
			this.counter_ = 4;
			this.counter2_ = 3;
			this.sptime_ = 0f;
			this.tankBeam();
			break;
		case -2:
		{
			this.sptime_ += TimeKeeper.DeltaTime;
			// In phase 3, turbinia starts Skill3 after 0.3 seconds. Every other country goes
			// straight to phase 4.
			if (this.counter2_ == 3)
			{
				if (baseCountry == "turbinia")
				{
					if (this.sptime_ >= 0.3f)
					{
						this.cancelAnimation();
						this.setNextAnimationId(BattleSoldierAnimationTypes.Skill3, false);
						this.counter2_ = 4;
					}
				}
				else
				{
					this.counter2_ = 4;
				}
			}
			if (this.counter2_ == 4)
			{
				// Phase 4 lasts at least 4 frames. It then holds during chain time, plays
				// PreSkill3, and moves to phase 5.
				this.counter_--;
				int animationLoopCount = (*this.sharedInfo_).view.animationLoopCount;
				if (0 >= this.counter_ && animationLoopCount != 0 && !instanceOrNull.IsChainTimeMode)
				{
					this.cancelAnimation();
					this.setNextAnimationId(BattleSoldierAnimationTypes.PreSkill3, true);
					this.counter2_ = 5;
					this.sptime_ = 0f;
					// For turbinia the final pose is 0.3 seconds shorter, 2.0 instead of 2.3,
					// which makes up for its earlier 0.3-second wait.
					this.arrive_ = 2.3f;
					if (baseCountry == "turbinia")
					{
						this.arrive_ -= 0.3f;
					}
					logicalSoldierManager.stopParticle(this.Handle);
				}
			}
			else if (this.counter2_ == 5 && this.sptime_ >= this.arrive_)
			{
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
		case -1:
			// Leaving the beam state in any way clears CanCorpsAttack.
			this.CanCorpsAttack = false;
			break;
		}
		return 0;
	}

	private void tankBeam()
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		BattleLogicalSoldierManager logicalSoldierManager = instanceOrNull.LogicalSoldierManager;
		logicalSoldierManager.stopParticle(this.Handle);
		// The skill effect is applied before the enemies are told to move.
		this.skillUse();
		instanceOrNull.enemyMove();
	}

	private int stateEnemyPreSkill(int signal)
	{
		switch (signal)
		{
		case -3:
			this.aiBeginPreSkill();
			break;
		case -2:
			if (this.life_ == 0)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDying));
			}
			else
			{
				this.counter_--;
				this.elapsed_ += TimeKeeper.DeltaTime;
				this.setLockOn(this.elapsed_);
				if (0 >= this.counter_)
				{
					this.fsm_.transition(new FSMBase.State(this.stateEnemySkill));
				}
			}
			break;
		case -1:
			break;
		}
		return 0;
	}

	private int stateEnemySkill(int signal)
	{
		switch (signal)
		{
		case -3:
			this.enemySkillStepUpPreset();
			break;
		case -2:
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
		case -1:
			break;
		}
		return 0;
	}

	private int stateBattlePhaseEnd(int signal)
	{
		BattleLogicalSoldierManager logicalSoldierManager = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager;
		switch (signal)
		{
		case -3:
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
		case -2:
		{
			List<int> list = logicalSoldierManager.activeSoldierHandles(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => sol.isPlayerSide()));
			int num = 0;
			// The loop breaks on the first other active player unit that still has a queued state,
			// is not riding a tank, and has not reached a wave-end state. Only when no such unit
			// is found does num reach list.Count, and the formation begins.
			for (num = 0; num < list.Count; num++)
			{
				BattleLogicalSoldier byHandle = logicalSoldierManager.getByHandle(list[num]);
				if (byHandle != null)
				{
					if (!byHandle.Equals(this))
					{
						if (byHandle.hasNextFsm())
						{
							if (!byHandle.isRidingTank())
							{
								if (!this.isNowWaveEnd(byHandle.getState()))
								{
									break;
								}
							}
						}
					}
				}
			}
			if (num == list.Count)
			{
				this.fsm_.transition(new FSMBase.State(this.stateDefaultFormation));
			}
			break;
		}
		case -1:
			break;
		}
		return 0;
	}

	private bool isNowWaveEnd(BattleSoldierState nowState)
	{
		return nowState == BattleSoldierState.BattlePhaseEnd || nowState == BattleSoldierState.WaitTank || nowState == BattleSoldierState.MoveDefault || nowState == BattleSoldierState.WaitMoveDefault || nowState == BattleSoldierState.AllWaitTank || nowState == BattleSoldierState.MoveNextPhase;
	}

	public bool isNowWaveEnd()
	{
		return this.isNowWaveEnd(this.getState());
	}

	private int stateDefaultFormation(int signal)
	{
		switch (signal)
		{
		case -3:
			break;
		case -2:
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
		case -1:
			break;
		}
		return 0;
	}

	private int stateWaitTank(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		switch (signal)
		{
		case -3:
			this.state_ = BattleSoldierState.WaitTank;
			this.setIdlingAnimation();
			break;
		case -2:
		{
			List<int> list = instanceOrNull.LogicalSoldierManager.activeSoldierHandles(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => sol.isTank()));
			List<int> list2 = instanceOrNull.LogicalSoldierManager.activeSoldierHandles(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => sol.isTank() && sol.getState() == BattleSoldierState.MoveNextPhase));
			// The move to the next phase starts only when every active tank is already in
			// MoveNextPhase. With no tanks, both counts are 0, so this holds.
			if (ProgressManager.Instance.NowPhase == ProgressManager.Phase.Move && list.Count == list2.Count)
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
		case -1:
			break;
		}
		return 0;
	}

	private unsafe int stateMoveDefault(int signal)
	{
		switch (signal)
		{
		case -3:
		{
			this.state_ = BattleSoldierState.MoveDefault;
			this.workPosition_ = this.position_;
			int num = Mathf.RoundToInt(this.logicalPosition_.x + (float)(*this.sharedInfo_).specs.front);
			int num2 = Mathf.RoundToInt(this.logicalPosition_.z);
			int num3 = this.searchTargetEnemy();
			if (num3 != -1)
			{
				this.targetEnemyHandle_ = num3;
				this.fsm_.transition(new FSMBase.State(this.stateMainAttack));
			}
			else
			{
				this.preMove(ref num, ref num2);
				bool crossing = false;
				// The move counts as crossing only when both x and z change, which is a diagonal
				// step for decideMoveTime.
				if (num != Mathf.RoundToInt(this.logicalPosition_.x) && num2 != Mathf.RoundToInt(this.logicalPosition_.z))
				{
					crossing = true;
				}
				bool flag = this.sideMoveTo(num, num2);
				if (!flag)
				{
					this.fsm_.transition(new FSMBase.State(this.stateWaitTank));
				}
				else
				{
					float specSpeed = this.getSpecSpeed();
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
		case -2:
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.position_ = this.calcElapsedPosition(this.workPosition_, this.logicalPosition_);
			if (this.elapsed_ >= this.arrive_)
			{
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
		case -1:
			this.position_ = this.logicalPosition_;
			this.workPosition_ = this.logicalPosition_;
			break;
		}
		return 0;
	}

	private int stateWaitMoveDefault(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		BattleLogicalSoldierManager logicalSoldierManager = instanceOrNull.LogicalSoldierManager;
		BattleSoldierManager soldierManager = instanceOrNull.SoldierManager;
		byte playerHash = this.getPlayerHash();
		switch (signal)
		{
		case -3:
			break;
		case -2:
		{
			ObjID objID = new ObjID((int)playerHash);
			short uniqueId = objID.UID;
			int num = 1;
			for (num = 1; num < logicalSoldierManager.MaxMyUnit; num++)
			{
				int num2 = ObjID.calcUID2((byte)num, uniqueId);
				BattleLogicalSoldierManager battleLogicalSoldierManager = logicalSoldierManager;
				// The stop condition checks for a unit that is not in WaitTank and is either on
				// foot or riding a tank whose view is still active. Such a unit blocks the tank,
				// and the loop breaks before reaching MaxMyUnit.
				ObjID objID2 = new ObjID(ObjID.OBJTYPE.Player, num2);
				BattleLogicalSoldier battleLogicalSoldier = battleLogicalSoldierManager.searchLogicalUnitFromObjid(objID2.UniqueId);
				if (battleLogicalSoldier != null)
				{
					if (battleLogicalSoldier.getState() != BattleSoldierState.WaitTank)
					{
						if (!battleLogicalSoldier.isRidingTank() || soldierManager.getByHandle(battleLogicalSoldier.Handle).IsActive)
						{
							break;
						}
					}
				}
			}
			// The tank moves on only when the scan ran to the end. That means every own unit in
			// slots 1 to MaxMyUnit-1 is either waiting for the tank, riding an inactive tank, or
			// absent.
			if (num == logicalSoldierManager.MaxMyUnit)
			{
				if (instanceOrNull.StatePlayer.MissionProgressState == BattleStatePlayer.State.EndGame)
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
		case -1:
			break;
		}
		return 0;
	}

	private unsafe int stateTankMoveDefault(int signal)
	{
		switch (signal)
		{
		case -3:
		{
			BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
			BattleLogicalSoldier battleLogicalSoldier = instanceOrNull.LogicalSoldierManager.searchBackSoldier(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => !sol.isTank() && sol.isPlayerSide() && this.getPlayerHash() == sol.getPlayerHash() && !sol.isRidingTank()));
			if (battleLogicalSoldier == null)
			{
				battleLogicalSoldier = instanceOrNull.LogicalSoldierManager.searchFrontSoldier(new BattleLogicalSoldierManager.LogicalSoldierFilter((BattleLogicalSoldier sol) => sol.isTank()));
			}
			int num = 0;
			if (battleLogicalSoldier != null && (object)battleLogicalSoldier != (object)this)
			{
				// The tank lines up DefX behind the reference unit. If no other unit is found, the
				// tank stays in place and arrive_ becomes 0.
				int num2 = Mathf.RoundToInt(battleLogicalSoldier.logicalPosition_.x - (float)battleLogicalSoldier.DefX);
				num = Mathf.RoundToInt((float)num2 - this.logicalPosition_.x);
				this.sideMoveTo(num2, Mathf.RoundToInt(this.logicalPosition_.z));
			}
			this.workPosition_ = this.Position;
			this.elapsed_ = 0f;
			// A gap of more than 2 columns is covered at knockback speed so the tank catches up
			// quickly. Smaller gaps use the normal speed.
			if (num > 2)
			{
				this.arrive_ = Mathf.Abs((this.logicalPosition_.x - this.workPosition_.x) / (*this.sharedInfo_).specs.knockbackSpeed);
			}
			else
			{
				this.arrive_ = Mathf.Abs((this.logicalPosition_.x - this.workPosition_.x) / this.getSpecSpeed());
			}
			break;
		}
		case -2:
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.position_ = this.calcElapsedPosition(this.workPosition_, this.logicalPosition_);
			if (this.elapsed_ >= this.arrive_)
			{
				this.fsm_.transition(new FSMBase.State(this.stateAllTankWait));
			}
			break;
		case -1:
			this.position_ = this.logicalPosition_;
			this.workPosition_ = this.logicalPosition_;
			break;
		}
		return 0;
	}

	private int stateAllTankWait(int signal)
	{
		switch (signal)
		{
		case -3:
			this.state_ = BattleSoldierState.AllWaitTank;
			break;
		case -2:
			if (ProgressManager.Instance.NowPhase == ProgressManager.Phase.Move)
			{
				this.fsm_.transition(new FSMBase.State(this.stateMoveNextPhase));
			}
			break;
		case -1:
			break;
		}
		return 0;
	}

	private unsafe int stateMoveNextPhase(int signal)
	{
		BattleMain instanceOrNull = ServiceLocator<BattleMain>.InstanceOrNull;
		EnemyUnitManager enemyUnitManager = instanceOrNull.EnemyUnitManager;
		switch (signal)
		{
		case -3:
		{
			this.state_ = BattleSoldierState.MoveNextPhase;
			int realWave = instanceOrNull.StatePlayer.EnemyCardAutoEjector.RealWave;
			// After the last wave the unit celebrates instead of advancing.
			if (realWave == instanceOrNull.StatePlayer.EnemyCardAutoEjector.WaveCount)
			{
				this.fsm_.transition(new FSMBase.State(this.stateGladStart));
				break;
			}
			this.cancelAnimation();
			this.setNextAnimationId(BattleSoldierAnimationTypes.Dash, true);
			BattleLogicalSoldierManager logicalSoldierManager = instanceOrNull.LogicalSoldierManager;
			BattleSoldierManager soldierManager = instanceOrNull.SoldierManager;
			if (this.isTank())
			{
				logicalSoldierManager.playParticle(this.Handle, soldierManager.getEffectHash("efp2_04_006_01.bin"), 0, true);
			}
			else
			{
				logicalSoldierManager.playParticle(this.Handle, soldierManager.getEffectHash("efp2_02_013_01.bin"), 0, true);
			}
			this.workPosition_ = this.position_;
			int num = this.searchTargetEnemy();
			if (num != -1)
			{
				this.targetEnemyHandle_ = num;
				this.fsm_.transition(new FSMBase.State(this.stateMainAttack));
			}
			else
			{
				int num2 = Mathf.RoundToInt(this.logicalPosition_.x + (float)(*this.sharedInfo_).specs.front);
				int num3 = Mathf.RoundToInt(this.logicalPosition_.z);
				this.preMove(ref num2, ref num3);
				bool crossing = false;
				if (num2 != (int)this.logicalPosition_.x || num3 != (int)this.logicalPosition_.z)
				{
					if (num2 != Mathf.RoundToInt(this.logicalPosition_.x) && num3 != Mathf.RoundToInt(this.logicalPosition_.z))
					{
						crossing = true;
					}
					this.sideMoveTo(num2, num3);
				}
				float specSpeed = this.getSpecSpeed();
				// Wave 0 uses the base spec speed. Later waves use getMoveSpeed, which may include
				// modifiers.
				if (instanceOrNull.StatePlayer.EnemyCardAutoEjector.NowWave != 0)
				{
					specSpeed = this.getMoveSpeed();
				}
				this.decideMoveTime(crossing, specSpeed);
				this.count_ = 0;
			}
			break;
		}
		case -2:
			this.elapsed_ += TimeKeeper.DeltaTime;
			this.position_ = this.calcElapsedPosition(this.workPosition_, this.logicalPosition_);
			// In wave 0 the unit steps cell by cell until the battle phase starts. In later waves
			// the battle phase interrupts the move right away.
			if (instanceOrNull.StatePlayer.EnemyCardAutoEjector.NowWave == 0)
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
		case -1:
			break;
		}
		return 0;
	}
}
