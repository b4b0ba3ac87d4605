/*
 * Runs the behaviour of one spawned enemy unit. If the unit has an AI script, it steps through the
 * script table one row at a time; if not, it just fires the unit's skills in turn on timers. setup
 * copies up to three skills from the owning soldier and looks up the AI name. A name of "none" or
 * empty selects the timer-only state; any other name builds a script accessor and enters the
 * script-reading state. Each update() ticks the FSM. The entry state reads the function name of
 * row nowId_, fills args_ and calls that method by name. The command methods then set target_,
 * queue battle events, or move nowId_ to a labelled row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//------------------------------------------------------------------------------
//	AIUnitManger
//
//	AIスクリプトを解釈し実行処理を行う。
//	生成されたモンスター単体のAIを制御する。
//------------------------------------------------------------------------------
public class AIUnitManager : MonoBehaviour
{
	// 内部ステータス
	private BattleLogicalSoldier	boss_ = null;	// 自分を生成したボスへの参照
	/// <summary>
	/// Counts down in seconds by TimeKeeper.DeltaTime inside aiNone; setup starts it at the first
	/// skill's interval.
	/// </summary>
	private float timer_ = 0f;		// 次にスキルを売つためのタイマー
	private int nowSkill_ = 0;		// 使用しようとしているスキル
	/// <summary>
	/// skillHash_ and skillInterval_ are parallel lists, so the same index means the same skill;
	/// only nonzero hashes are added, giving 0 to 3 entries.
	/// </summary>
	private List<uint>	skillHash_;	// 各スキルのHashName
	private List<float>	skillInterval_;	// スキルのInterval

	// AIのFSM
	private FSM ai_;
	// AIのスクリプトに対するアクセサ
	private AiRaidBossTableAccessor aiScript_ = null;
	/// <summary>
	/// Row index into the script table; every accessor call receives it as a string key.
	/// </summary>
	private int nowId_ = 0;					// 現在実行しているAIのコード
	private string[] args_;					// AIの各コードの引数
	private string nextLabel_ = string.Empty;	// 分岐で次に実行されるIDのラベル
	/// <summary>
	/// Stays -1 until a search command stores a soldier handle; atkNormal and the Target getter
	/// read it.
	/// </summary>
	private int target_ = -1;			// 行動目標の対象

	// 攻撃の回数
	private int attackTimes_ = 0;		
	/// <summary>
	/// nowCmd_, toNextCmd_ and waitCmd_ form a handshake: entering aiWaitCmd sets waitCmd_, begin()
	/// then sets nowCmd_, toNext() then sets toNextCmd_, and the wait state advances only once both
	/// of the last two are set.
	/// </summary>
	private bool nowCmd_ = false;		// 指定したコマンドを実行するか
	private bool toNextCmd_ = false;	// 指定したコマンドの次に進むか
	private bool waitCmd_ = false;
	
	// AIのタイプ名
	private string aiType_ = null;
	public string AiType {
		get { return aiType_; }
	}

	//---------------------------------------------------
	// Getter
	//---------------------------------------------------
	public int Target
	{
		get { return target_; }
	}
	//---------------------------------------------------
	// コマンドのデリゲートを再検索してみるよ
	// やってみるよ
	//---------------------------------------------------
	delegate void cmdFunc_();
	/// <summary>
	/// The last search command, a copy of its arguments and its row id, kept so cmdSearchAgain can
	/// run the search again; saveId_ starts at -1 so the first search always records.
	/// </summary>
	private cmdFunc_ saveCmd_ = null;
	private string[] saveArgs_ = null;
	private int saveId_ = -1;

	//---------------------------------------------------
	// AI制御用FSM
	//---------------------------------------------------
	protected class FSM : FSMBase
	{
	}

	//---------------------------------------------------
	// 最初の設定
	//---------------------------------------------------
	public void setup(BattleLogicalSoldier boss)
	{
		var enemyTable =  Singleton<Raid_EnemyTableAccessor>.Instance;
		boss_ = boss;		// 唯一のオーナーに同じく
		timer_ = 0f;
		// スキルの名前を配列に登録
		skillHash_ = new List<uint>();
		skillInterval_ = new List<float>();
		target_ = -1;
		// A hash of 0 marks an empty skill slot, so slots 1, 2 and 3 are added only when filled.
		if (boss.getSkillNameHash1() != 0)
		{
			skillHash_.Add(boss.getSkillNameHash1());
			skillInterval_.Add(boss.getSkillInterval1());
		}
		if (boss.getSkillNameHash2() != 0)
		{
			skillHash_.Add(boss.getSkillNameHash2());
			skillInterval_.Add(boss.getSkillInterval2());
		}
		if (boss.getSkillNameHash3() != 0)
		{
			skillHash_.Add(boss.getSkillNameHash3());
			skillInterval_.Add(boss.getSkillInterval3());
		}
		if (skillHash_.Count > 0)
		{
			nowSkill_ = 0;
			timer_ = skillInterval_[0];
		}
		BattleSoldierManager man = ServiceLocator<BattleMain>.InstanceOrNull.SoldierManager;
		string soldierId = man.getSoldierId(boss.getSoldierHash());
		aiType_ = enemyTable.getAi(soldierId);
		// The FSM is created on both paths so update() works either way; a unit without a script
		// never builds aiScript_ or args_, so only aiNone may run for it.
		ai_ = new FSM();
		// AIネームが設定されていなければ処理しない
		if ((aiType_ == "none") || (aiType_ == string.Empty))
		{
			ai_.transition(aiNone);			// 何もしない
			return;
		}
		aiScript_ = new AiRaidBossTableAccessor(aiType_);
		args_ = new string[4];		// 引数用
		// saveArgs_ matches args_ in length so CopyTo fits in both directions.
		saveArgs_ = new string[args_.Length];
		ai_.transition(aiEntry);
	}

	//---------------------------------------------------
	// AI制御メインFSM
	//---------------------------------------------------
	public void update()
	{
		// Needs setup first, because ai_ is created there; after delete() it must be set up again.
		ai_.update();
	}

	//---------------------------------------------------
	// 不要なメモリの削除
	//---------------------------------------------------
	public void delete()
	{
		skillHash_ = null;
		skillInterval_ = null;
		ai_ = null;
		aiScript_ = null;
		args_ = null;
		saveArgs_ = null;
	}

	//---------------------------------------------------
	// WaitCmdの始まり
	//---------------------------------------------------
	public void begin()
	{
		// Has an effect only while aiWaitCmd is waiting and has not started yet, so repeated calls
		// are ignored.
		if (!nowCmd_ && waitCmd_)
		{
			nowCmd_ = true;
			Debug.Log("WaitCmd start!");
		}
	}

	//---------------------------------------------------
	// 所定の攻撃モーション終了を待つ
	//---------------------------------------------------
	public void toNext()
	{
		// Ignored unless begin() was seen first, so a motion end that arrives before its start
		// does not advance the script.
		if (nowCmd_)
		{
			toNextCmd_ = true;
			Debug.Log("WaitCmd done!");
		}
	}

	//===================================================
	// 以下FSMの状態関数
	//===================================================
	// 何もしない
	private int aiNone(int signal)
	{
		const int SIGNAL_ENTER = -3;
		const int SIGNAL_UPDATE = -2;
		const int SIGNAL_EXIT = -1;
		switch (signal)
		{
		case SIGNAL_ENTER:
			break;
		case SIGNAL_UPDATE:
			// Example: with intervals 5 and 8 and a first-skill cast time of 2, skill 0 is queued
			// after 5 s and the timer becomes 8 + 2 = 10 for skill 1.
			if (skillHash_.Count > 0)
			{
				timer_ -= TimeKeeper.DeltaTime;
				if (timer_ <= 0f)
				{
					BattleEventQueue e = new BattleEventQueue();
					ObjID objId = new ObjID(ObjID.OBJTYPE.Enemy, boss_.getUnitId());
					e.order		= objId.ToInt();
					e.action	= (int)BaseUnitManager.ACTION.Skill;
					e.arg0		= nowSkill_;
					ServiceLocator<BattleMain>.InstanceOrNull.EventMan.addBattleEventQueue(e);

					BattleSoldierManager man = ServiceLocator<BattleMain>.InstanceOrNull.SoldierManager;
					var enemy_skill = Singleton<Enemy_SkillTableAccessor>.Instance;
					// The cast time is read for the skill just fired, before the index moves on.
					float castTime = enemy_skill.getCastTime(man.getSkillName(skillHash_[nowSkill_]));

					// Round-robin: with 3 skills the index runs 0, 1, 2, 0.
					nowSkill_ = (nowSkill_ + 1) % skillHash_.Count;
					timer_ = skillInterval_[nowSkill_] + castTime;
				}	/* end if */
			}	/* end if */
			break;
		case SIGNAL_EXIT:
			break;
		}	/* end switch */
		return 0;
	}

	// エントリーポイント
	private int aiEntry(int signal)
	{
		const int SIGNAL_ENTER = -3;
		const int SIGNAL_UPDATE = -2;
		const int SIGNAL_EXIT = -1;
		switch (signal)
		{
		case SIGNAL_ENTER:
			break;
		case SIGNAL_UPDATE:
			// aiEntry stays active, so a command that neither moves nowId_ nor changes state runs
			// again on every update.
			string funcName = aiScript_.getFunc(nowId_.ToString());
			if ((funcName != string.Empty) && (funcName != "none"))
			{
				getArgs();
				// Unity's SendMessage calls the named method on this GameObject, private methods
				// included, and runs it synchronously.
				this.SendMessage(funcName);
			}	/* end if */
			break;
		case SIGNAL_EXIT:
			break;
		}	/* end switch */
		return 0;
	}

	// ターゲットが見つかるまで探し続けるFSM
	private int aiSearch(int signal)
	{
		const int SIGNAL_ENTER = -3;
		const int SIGNAL_UPDATE = -2;
		const int SIGNAL_EXIT = -1;
		switch (signal)
		{
		case SIGNAL_ENTER:
			BattleEventQueue e = new BattleEventQueue();
			e.action	= (int)BaseUnitManager.ACTION.Battle;
			ObjID objId = new ObjID(ObjID.OBJTYPE.Enemy, boss_.getUnitId());
			e.order		= objId.ToInt();
			ServiceLocator<BattleMain>.InstanceOrNull.EventMan.addBattleEventQueue(e);
			// The label to run once a target appears is captured on entry, while args_ still holds
			// this row's arguments.
			nextLabel_ = args_[0];
			break;
		case SIGNAL_UPDATE:
			// Polls every update until the owner's own search returns a handle other than -1.
			if (boss_.searchTargetEnemy() != -1)
			{
				// ターゲットが見っかったら設定された行動を行う
				nowId_ = searchLabel(nextLabel_);
				getArgs();
				string funcName = aiScript_.getFunc(nowId_.ToString());
				this.SendMessage(funcName);
				// 次のコードは行動後に行うので、名前をラベルにしなくても良いが
				// このエントリーポイントだけ飛ばし方が違うので統一化
				nowId_++;
				ai_.transition(aiEntry);
			}	/* end if */
			break;
		case SIGNAL_EXIT:
			break;
		}	/* end switch */
		return 0;
	}
	
	// アクションが終わるまで待つ
	private int aiWaitCmd(int signal)
	{
		const int SIGNAL_ENTER = -3;
		const int SIGNAL_UPDATE = -2;
		const int SIGNAL_EXIT = -1;
		switch (signal)
		{
		case SIGNAL_ENTER:
			nowCmd_ = false;
			toNextCmd_ = false;
			waitCmd_ = true;
			break;
		case SIGNAL_UPDATE:
			if (nowCmd_ && toNextCmd_)
			{
				// On the last row (for example Count 10 and nowId_ 9), the state stays put with
				// both flags still set.
				if (aiScript_ == null || aiScript_.Count - 1 <= nowId_)
				{
					break;
				}
				nowCmd_ = false;
				toNextCmd_ = false;
				waitCmd_ = false;
				nowId_++;
				ai_.transition(aiEntry);
			}
			break;
		case SIGNAL_EXIT:
			break;
		}	/* end switch */
		return 0;
	}

	//---------------------------------------------------
	// ラベルから対応するIDを返す
	//---------------------------------------------------
	private int searchLabel(string label)
	{
		// Linear scan over row ids 0 to Count-1; the first row whose label matches wins.
		for (int i = 0; i < aiScript_.Count; i++)
		{
			if (label == aiScript_.getLabel(i.ToString()))
			{
				return i;
			}	/* end if */
		}	/* end for i */
		// -1 means no row carries this label.
		return -1;
	}

	//---------------------------------------------------
	// 引数を配列に入れるお
	//---------------------------------------------------
	private void getArgs()
	{
		// Every command reads its four arguments from the row at nowId_, so nowId_ must be set
		// before this call.
		args_[0] = aiScript_.getArg1(nowId_.ToString());
		args_[1] = aiScript_.getArg2(nowId_.ToString());
		args_[2] = aiScript_.getArg3(nowId_.ToString());
		args_[3] = aiScript_.getArg4(nowId_.ToString());
	}

	//===================================================
	// 以下サブ関数
	//===================================================
	private void searchTarget()
	{
		ai_.transition(aiSearch);
	}

	// もう一度捜索コマンドを行わせる
	private void saveCmd(cmdFunc_ cmd)
	{
		// IDが違う場合はコマンドを保存
		if (saveId_ != nowId_)
		{
			// The arguments are recorded only when the row differs from the last one saved, so
			// repeated calls from one row keep the first copy.
			saveId_ = nowId_;
			saveCmd_ = cmd;
			args_.CopyTo(saveArgs_, 0);
		}
	}

	/// <summary>
	/// Reruns the saved search with its saved arguments and returns the new target_, or -1 if no
	/// search has run yet.
	/// </summary>
	public int cmdSearchAgain()
	{
		// コマンドが保存されていれば実行
		if (saveCmd_ != null)
		{
			saveArgs_.CopyTo(args_, 0);
			saveCmd_();
			return target_;
		/* コマンドが保存されていなければ失敗 */
		} else
		{
			return -1;
		}	/* end if */
	}

	//---------------------------------------------------
	// 遠距離と近距離の選択
	//-1-------------------------------------------------
	private void cmdSearchRange()
	{
		saveCmd(cmdSearchRange);
		Debug.Log(nowId_ + " : cmdSearchRange " + saveArgs_[0]);
		// Reads saveArgs_, which a rerun by cmdSearchAgain also fills, rather than args_.
		if (saveArgs_[0] == "near")
		{
			target_ = boss_.searchTargetEnemy();
		}
		else if (saveArgs_[0] == "distant")
		{
			int attackRange = boss_.getAttackRange();
			// Candidates are player-side soldiers that the owner's isTargetInBattleRange accepts.
			List<int> handles = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.activeSoldierHandles((sol) => {
					return sol.isPlayerSide() && boss_.isTargetInBattleRange(sol);
				});
			if (handles.Count > 0)
			{
				// The last handle in the list is taken; an empty list falls back to the owner's
				// own search.
				target_ = handles[handles.Count - 1];
			}
			else
			{
				target_ = boss_.searchTargetEnemy();
			}	/* end if */
			handles = null;
		}
		else
		{
			Debug.LogWarning("cmdSearchRange argument ERROR!!");
			target_ = boss_.searchTargetEnemy();
		}
	}

	//---------------------------------------------------
	// 能力値の指定
	//---------------------------------------------------
	private void cmdSearchParam()
	{
		saveCmd(cmdSearchParam);
		Debug.Log(nowId_ + " : cmdSearchParam " + saveArgs_[0] + " " + saveArgs_[1]);
		// Skips units riding a tank, units with no life left and units out of range.
		List<int> handles = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.activeSoldierHandles((sol) => {
				return (sol.isPlayerSide() && !sol.isRidingTank() && sol.getLife() > 0 && boss_.isTargetInBattleRange(sol));
			});
		if (handles.Count > 0)
		{
			int max = int.MinValue;
			int min = int.MaxValue;
			int maxIdx = -1;
			int minIdx = -1;
			// Strict comparisons let ties keep the earliest index: hp values 30, 50, 50 give
			// maxIdx 1 and minIdx 0.
			for (int i = 0; i < handles.Count; i++)
			{
				switch (saveArgs_[0])
				{
				case "hp":
					int hp = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.getByHandle(handles[i]).getLife();
					if (max < hp)
					{
						max = hp;
						maxIdx = i;
					}
					if (min > hp)
					{
						min = hp;
						minIdx = i;
					}
					break;
				case "maxHp":
					int maxHp = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.getByHandle(handles[i]).getLifeMax();
					if (max < maxHp)
					{
						max = maxHp;
						maxIdx = i;
					}
					if (min > maxHp)
					{
						min = maxHp;
						minIdx = i;
					}
					break;
				case "atk":
					int atk = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.getByHandle(handles[i]).getAttack();
					if (max < atk)
					{
						max = atk;
						maxIdx = i;
					}
					if (min > atk)
					{
						min = atk;
						minIdx = i;
					}
					break;
				}
			}
			// Argument 1 chooses between the highest and the lowest unit; any other value falls
			// back to the owner's own search.
			if (saveArgs_[1] == "high")
			{
				target_ = handles[maxIdx];
			}
			else if (saveArgs_[1] == "low")
			{
				target_ = handles[minIdx];
			}
			else
			{
				Debug.LogWarning("cmdSearchParam args error!");
				target_ = boss_.searchTargetEnemy();
			}	/* end if */
		}
		else
		{
			target_ = boss_.searchTargetEnemy();
		}	/* end if */
		handles = null;
	}

	//---------------------------------------------------
	// ベースアトリビュートのチェック
	//---------------------------------------------------
	private void cmdSearchAtr()
	{
		saveCmd(cmdSearchAtr);
		Debug.Log(nowId_ + " : cmdSearchAtr " + saveArgs_[0] + " " + saveArgs_[1] + " " + saveArgs_[2] + " " + saveArgs_[3]);
		SoldierTableAccessor soltbl = Singleton<SoldierTableAccessor>.Instance;
		BattleSoldierManager bsm = ServiceLocator<BattleMain>.InstanceOrNull.SoldierManager;
		List<int> handles = new List<int>();
		// Up to four attributes are tried in argument order, and the first one that matches any
		// unit stops the loop.
		for (int i = 0; i < 4; i++)
		{
			handles = null;
			handles = ServiceLocator<BattleMain>.InstanceOrNull.LogicalSoldierManager.activeSoldierHandles((sol) => {
					string soldierId = bsm.getSoldierId(sol.getSoldierHash());
					string baseAttr = soltbl.getBaseAttribute(soldierId);
					string searchAtr = saveArgs_[i];
					return (sol.isPlayerSide() && boss_.isTargetInBattleRange(sol) && baseAttr == searchAtr);
				});
			if (handles.Count > 0)
			{
				break;
			}
		}	/* end for i */
		if (handles.Count > 0)
		{
			// 対象が複数人いたら近い者を対象にする
			target_ = handles[0];
		} else
		{
			target_ = boss_.searchTargetEnemy();
		}	/* end if */
		handles = null;
	}

	//--------------------------------
	// 自身のHPが指定したパーセンテージよりどれだけ少ないかで分岐
	//-------------------------------
	private void actionSelectHp()
	{
		Debug.Log(nowId_ + " : actionSelectHp " + args_[0]);
		string nextLabel;
		// Example: lifeMax 1000 and argument "50" give a threshold of 500, so life 500 takes
		// args_[1] and life 499 takes args_[2].
		if (boss_.getLife() >= (boss_.getLifeMax() * Convert.ToSingle(args_[0])) / 100)
		{
			nextLabel = args_[1];
		}
		else
		{
			nextLabel = args_[2];
		}
		// Jumps to the chosen label, reloads args_ for that row and runs its function at once,
		// inside the same update.
		nowId_ = searchLabel(nextLabel);
		string idLabel = aiScript_.getFunc(nowId_.ToString());
		getArgs();
		this.SendMessage(idLabel);
	}

	//--------------------------------
	// 経過時間で分岐
	//---------------------------------
	private void actionSelectTime()
	{
		Debug.Log(nowId_ + " : actionSelectTime " + args_[0]);
		var main = ServiceLocator<BattleMain>.InstanceOrNull;
		string nextLabel;
		// A value above args_[0] takes args_[1], otherwise args_[2]; equality goes to args_[2].
		if (main.getReversTime() > Convert.ToSingle(args_[0]))
		{
			nextLabel = args_[1];
		}
		else
		{
			nextLabel = args_[2];
		}
		nowId_ = searchLabel(nextLabel);
		string idLabel = aiScript_.getFunc(nowId_.ToString());
		getArgs();
		this.SendMessage(idLabel);
	}

	//--------------------------------
	// 通常攻撃指令
	//-- Comment : 引数[コンボ数] ラベル名
	//--------------------------------
	private void atkNormal()
	{
		Debug.Log(nowId_ + " : atkNormal " + args_[0]);
		// args_[0] is the combo count and args_[1] is the label of the row to continue at.
		attackTimes_ = Convert.ToInt32(args_[0]);
		nextLabel_ = args_[1];							// 次に行うIDを選択
		nowId_ = searchLabel(nextLabel_);
		ai_.transition(aiEntry);						// スクリプトを読む状態に移す
		// The attack uses whichever target the last search command stored.
		boss_.changeAiAttackTarget(target_, attackTimes_);
	}

	//--------------------------------
	// スキル使用指令
	//-- Comment : 引数[スキルの参照配列番号] ラベル名
	//--------------------------------
	private void atkSkill()
	{
		Debug.Log(nowId_ + " : atkSkill " + args_[0]);
		// The modulo needs at least one registered skill; with 3 skills, an argument of "4" gives
		// index 1.
		nowSkill_ = (Convert.ToInt32(args_[0]) % skillHash_.Count);
		nextLabel_ = args_[1];							// 次に行うIDを選択
		nowId_ = searchLabel(nextLabel_);
		ai_.transition(aiEntry);						// スクリプトを読む状態に移す
		BattleEventQueue e = new BattleEventQueue();
		ObjID objId = new ObjID(ObjID.OBJTYPE.Enemy, boss_.getUnitId());
		e.order = objId.ToInt();
		e.action = (int)BaseUnitManager.ACTION.Skill;
		e.arg0 = nowSkill_;
		ServiceLocator<BattleMain>.InstanceOrNull.EventMan.addBattleEventQueue(e);
	}
	
	//--------------------------------
	// 待機指令
	//--------------------------------
	private void waitCmd()
	{
		Debug.Log(nowId_ + " : waitCmd");
		// The next row is reached only after begin() and then toNext() have been called from
		// outside.
		ai_.transition(aiWaitCmd);
	}
	
	//--------------------------------
	// ジャンプして続けて実行する
	//-- Comment : 引数 [ラベル名]
	//--------------------------------
	private void jump()
	{
		Debug.Log(nowId_ + " : jump " + args_[0]);
		nextLabel_ = args_[0];
		// Unconditional jump: the label's row runs on the next entry update.
		nowId_ = searchLabel(nextLabel_);
		ai_.transition(aiEntry);
	}
}
