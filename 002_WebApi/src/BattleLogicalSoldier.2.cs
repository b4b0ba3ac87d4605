using System.Collections.Generic;

public partial class BattleLogicalSoldier {
    protected class FSM : FSMBase{
        public FSM() {
        }
        public override void transition(FSMBase.State state) {
            base.transition(state);
        }
    }
    struct Moving {
        public int x;
        public int z;
    }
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
        /// <summary>
        /// Own list node, built once in the constructor, so the entry can be linked into and
        /// unlinked from a LinkedList without allocating a new node each time.
        /// </summary>
        public LinkedListNode<DelayedEffect> node;
        public DelayedEffect() {
            clear();
            node = new LinkedListNode<DelayedEffect>(this);
        }
        /// <summary>
        /// Resets to "nothing queued". The handle and node fields use -1 as "none" and callBackNum
        /// uses -1, which is EffectFinishCallback.NONE. advantage is not reset here.
        /// </summary>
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
        /// Sets only type, hash and time; every other field keeps whatever it held before.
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
            register(Type.BuffEffect, hash, eventAt, attachNode, targetHandle, targetNode, targetPosition, isTail, false, (int)EffectFinishCallback.NONE);
        }
        public void registerParticle(uint hash, float eventAt, int attachNode, bool isLoop = false) {
            // Particles always go on this soldier's own node, with no target (-1 handles, zero
            // position), and are always marked as tail.
            register(Type.Particle, hash, eventAt, attachNode, -1, -1, UnityEngine.Vector3.zero, true, isLoop, (int)EffectFinishCallback.NONE);
        }
        /// <summary>
        /// Sets only damage, advantage and time. The hash and target fields are not touched.
        /// </summary>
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
    public struct Capabilities
    {
        public bool movable;
        public bool movingAttackable;
        public bool avoidable;
        public bool directAttackable;
        /// <summary>
        /// Resets to all abilities allowed. A struct's default has every flag false, so call this
        /// before use.
        /// </summary>
        public void clear()
        {
            this.movable = true;
            this.movingAttackable = true;
            this.avoidable = true;
            this.directAttackable = true;
        }
    }
    /// <summary>
    /// Stored as an int in DelayedEffect.callBackNum. NONE (-1) matches the value clear() writes.
    /// </summary>
    private enum EffectFinishCallback
    {
        NONE = -1,
        SPATTACK = 0,
        BERSERK = 1,
        BUFF = 2,
    }
    /// <summary>
    /// Waits for the progress phase to reach Stop before it plays the wave-entry slide. The queued
    /// next state is dropped on entry.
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
    /// Slide-stop on wave entry. A tank and a foot soldier each get their own particle.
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
            // Lasts at least 4 updates, and after that only ends once progress acceleration has
            // dropped to about zero.
            counter_ = 4;
            break;
        case FSM.ON_UPDATE:
            counter_ -= 1;
            // The 0.0001 threshold treats a very small leftover acceleration as stopped.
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
    /// Holds the soldier still for 0.5 s of TimeKeeper time before it goes back to idling.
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
    /// Knocked back by a beam for as long as chain time, or its extra time, lasts. The hit
    /// animation, particle and sound replay every 10 frames.
    /// </summary>
    int stateBeamBackward(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        switch (signal) {
        case FSM.ON_ENTER:
            state_ = BattleSoldierState.DamagingBeam;
            cancelAnimation();
            setNextAnimationId(BattleSoldierAnimationTypes.DamageInMoving, true);
            elapsed_ = 0f;
            // Ten frames at the target frame rate. For example, at 30 fps this is about 0.333 s.
            // The value depends on Application.targetFrameRate being positive.
            arrive_ = 10.0f / UnityEngine.Application.targetFrameRate;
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
                // The check runs every update, so once chain time is over the soldier leaves at
                // once, even in the middle of an interval.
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
    int stateBeamDamaging(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            elapsed_ = 0f;
            // Fixed 3.5 s of recovery, compared with a strict ">" before returning to idle.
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
    /// Start of boarding a tank. The soldier slides from its current drawn position to its logical
    /// cell over 1/12 s, then leaves the logical world.
    /// </summary>
    int stateRideTank(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleSoldier battleSoldier = battleMain.SoldierManager.getByHandle(Handle);
        switch (signal) {
        case FSM.ON_ENTER:
            {
                state_ = BattleSoldierState.RidingTank;
                battleSoldier.setBuffEffectVisible(false);
                
                // The view is flipped only when diffTank() is 0 or more.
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
                // Removed from the logical world before the jump, so the cell it held is free
                // while the soldier rides.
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
    int stateJumpIntoTank(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            {
                // The cell is saved for later use, and the jump starts from the drawn Position,
                // not from the cell.
                savedPosition_ = logicalPosition_;
                workPosition_ = Position;
                elapsed_ = 0f;
                arrive_ = 0.25f;
            }
            break;
        case FSM.ON_UPDATE:
            {
                BattleLogicalSoldier ownerTank = getOwnerTank();
                // With no owner tank, elapsed time does not advance, so the soldier waits here
                // without a time limit.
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
    /// Boarding was refused. The soldier is placed on the first free cell at or behind the tank's x
    /// and fades in while moving out from the tank.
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
                // Steps back one x at a time until moveTo succeeds. No bound is shown, so this
                // needs a free cell to exist behind the tank.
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
                // The alpha from fadeInAlpha is scaled to 0..255 and also applied to RGB, so the
                // soldier brightens from black as it fades in.
                byte a = (byte)(fadeInAlpha(elapsed_, arrive_) * 255);
                battleSoldier.setColor(new UnityEngine.Color32(a, a, a, a));
            }
            break;
        case FSM.ON_EXIT:
            break;
        }
        return 0;
    }
    /// <summary>
    /// Leaving a tank. The soldier first tries cells ahead of the tank, starting 3 beyond
    /// moving_.x, and stops after DefX steps or at the first cell that fails.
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
                workPosition_.x = (int)moving_.x;
                logicalPosition_.x = workPosition_.x;
                int x;
                for (x = 0; (logicalPosition_.x - workPosition_.x) < DefX && sideMoveTo((int)(moving_.x + 2 + 1 + x), moving_.z); ++x) {
                }
                // If the soldier ended up less than one cell ahead of its start, it instead
                // searches backward from moving_.x for the first free side cell.
                if ((logicalPosition_.x - workPosition_.x) < 1) {
                    logicalPosition_.x = (int)moving_.x;
                    for (x = 0; !sideMoveTo((int)(moving_.x - x), moving_.z); ++x) {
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
    unsafe int stateGetOffTank(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleSoldier battleSoldier = battleMain.SoldierManager.getByHandle(Handle);
        switch (signal) {
        case FSM.ON_ENTER:
            {
                BattleLogicalSoldier ownerTank = getOwnerTank();
                // A living tank is the starting point of the slide. If the tank is missing or
                // dead, the soldier slides from the moving_ cell instead.
                if (ownerTank != null && ownerTank.getLife() > 0) {
                    workPosition_ = ownerTank.position_;
                } else {
                    workPosition_.x = moving_.x;
                    workPosition_.z = moving_.z;
                }
                // Restores full opacity and visibility, in case a fade was cut short.
                battleSoldier.setColor(new UnityEngine.Color32(255, 255, 255, 255));
                battleSoldier.shadowOn();
                battleSoldier.IsActive = true;
                elapsed_ = 0;
                arrive_ = 1f/4f;
            }
            break;
        case FSM.ON_UPDATE:
            elapsed_ += TimeKeeper.DeltaTime;
            // The soldier only leaves this state once at least one animation loop has finished,
            // even after the time is up. Until then, position keeps easing toward the logical
            // cell.
            if (elapsed_ >= arrive_ && sharedInfo_->view.animationLoopCount != 0) {
                cancelAnimation();
                setNextAnimationId(BattleSoldierAnimationTypes.Moving, true);
                state_ = BattleSoldierState.Maneuvering;
                fsm_.transition(stateManeuvering);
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
    /// Start and loop animations are queued together, so the loop follows the start and this state
    /// never ends by itself.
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
            // Animation id 16 is compared directly. Any other id puts the damage-in-motion loop
            // back in place.
            if (ServiceLocator<BattleMain>.InstanceOrNull.SoldierManager.getByHandle(Handle).getRealAnimationId() != 16) {
                cancelAnimation();
                setNextAnimationId(BattleSoldierAnimationTypes.DamageInMoving, true);
            }
            elapsed_ += TimeKeeper.DeltaTime;
            // Eases from savedPosition_ to the logical cell over 1 s.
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
    /// Hides the unit while the boss phase lasts. On exit the movement animation comes back.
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
    public bool isValidAi() {
        // An AI counts as valid only if it exists and its type is neither "none" nor empty.
        return ai_ != null && ai_.AiType != "none" && ai_.AiType != string.Empty;
    }
    public int aiTarget() {
        if (isValidAi()) {
            return ai_.Target;
        }
        return -1;
    }
    /// <summary>
    /// Drops any queued state and resets the attack count, so the pre-skill runs at once.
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
    int stateMainAttackFromAI(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            fsmSub_.transition(stateMainAttackActionFromAI);
            break;
        case FSM.ON_UPDATE:
            fsmSub_.update();
            break;
        case FSM.ON_EXIT:
            // Clears the target, so the next attack has to pick a new one.
            targetEnemyHandle_ = -1;
            fsmSub_.transition(stateEmpty);
            break;
        }
        return 0;
    }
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
            // While the boss phase lasts, nothing at all happens here.
            if (ProgressManager.Instance.NowPhase == ProgressManager.Phase.Boss) {
            } else if (needWithdraw()) {
                fsm_.transition(stateDying);
            } else {
                // Decisions are made only on manager ticks and only when association is not
                // stopped. A queued state always comes before the logic's interval handling.
                if (battleMain.LogicalSoldierManager.isTick()) {
                    if (!battleMain.IsAssociationStop) {
                        if (hasNextFsm()) {
                            fsm_.transition(StateNext);
                            shiftNextFsm();
                        } else if (logic_.doManeuveringInterval()) {
                        } else {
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
    int stateRaidBossPreSkill(int signal) {
        switch (signal) {
        case FSM.ON_ENTER:
            aiBeginPreSkill();
            fsmSub_.transition(stateEmpty);
            break;
        case FSM.ON_UPDATE:
            // A boss with life 0 goes to dying before any skill step, here and in the skill state.
            if (life_ == 0) {
                fsm_.transition(stateDying);
                break;
            }
            // counter_ is not set on entry, so the lock-on time is whatever was left from before.
            // The skill starts when counter_ reaches 0.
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
    int stateRaidDead(int signal) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        switch (signal) {
        case FSM.ON_ENTER:
            state_ = BattleSoldierState.RaidDead;
            // Both the AI and the AIUnitManager component on BattleMain are destroyed, and ai_ is
            // cleared so that isValidAi() returns false from then on.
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
    void aiBeginPreSkill() {
        aiBegin();
        setPreSkill();
    }
    /// <summary>
    /// Sends an AI command event ordered by this enemy's unit id. If the handle does not resolve to
    /// a soldier, targetSoldier is null and reading its unit id throws.
    /// </summary>
    public void changeAiAttackTarget(int target, int times) {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;
        BattleLogicalSoldierManager logicalSoldierManager = battleMain.LogicalSoldierManager;
        BattleLogicalSoldier targetSoldier = logicalSoldierManager.getByHandle(target);
        BattleEventQueue e = new BattleEventQueue();
        e.order = new ObjID(ObjID.OBJTYPE.Enemy, getUnitId()).ToInt();
        e.action = (byte)BattleEvent.Type.AI_Command;
        e.arg0 = targetSoldier.getUnitId();
        // arg1 is never set.
        e.arg2 = times;
        battleMain.EventMan.addBattleEventQueue(e);       
    }
    void execAttackRaidBoss(int target) {
        state_ = BattleSoldierState.MainAttacking;
        UnityEngine.Debug.Log("ai normal attack " + aiAttackTimes_);
        execAttackCore(target);
        // The count goes down after each attack. setForcedStateRaidBossPreSkill sets it back to 0.
        aiAttackTimes_--;
    }
    void checkRaidBossMovingDone() {
        BattleMain battleMain = ServiceLocator<BattleMain>.InstanceOrNull;

        if (elapsed_ >= arrive_) {
            // Reaching its side's goal x wins first, before any queued state or logic.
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
}
