/*
 * Holds, for one enemy soldier (handle_), which of up to four players has that soldier locked on,
 * and drives its sight UI. A tap sends lock-on or unlock requests through the local player's tank.
 * lockOnCursor and unLockOnCursor set or clear a player's flag and, for the local player only,
 * restart the sight or play its "out" animation. Each frame, while the local player holds the
 * lock, the lock is dropped if this target has died; otherwise live sights on other living enemies
 * are cleared. The choice between the "normal_sight" and "auto_sight" children depends on the
 * local flag, so the order of flag changes and sight lookups matters.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class PanzerLockOn : MonoBehaviour, IPointerUpHandler {

	int handle_ = 0;

	/// <summary>
	/// One slot per player id; an id outside 0..3 throws when used as an index.
	/// </summary>
	bool[] isLocked_ = new bool[4];

	// Use this for initialization
	void Start () {

	}	

	// Update is called once per frame
	void Update ()
	{
		if (isLockOn())
		{
			var battleMain = ServiceLocator<BattleMain>.Instance;

			var mySoldier = battleMain.LogicalSoldierManager.getByHandle(handle_);
			if (mySoldier.getLife() <= 0)
			{
				//自分のターゲットが破壊されたのでアンロックオンサイト停止
				unLockOnCursor(ProgressManager.Instance.MyPlayerId);
			} else {
				//自分のロックオンを解除した対象がロックオンサイト表示してたら表示を解除
				List<int> handles = battleMain.LogicalSoldierManager.activeSoldierHandles ( (BattleLogicalSoldier sol) =>
				                                                                           sol.isEnemySide() && sol.Handle != handle_ && sol.getLife() > 0
				);

				// Only living enemy soldiers other than this one are checked, so the local
				// player's sight stays on a single target.
				for (int i = 0; i < handles.Count; ++i) {
					BattleSoldier soldier = battleMain.SoldierManager.getByHandle(handles[i]);
					if (soldier.isActivePanzerLockOn()) {	//戦車がロックオンしようとしてるか判定
						soldier.PanzerLockOn.unLockOnCursor(ProgressManager.Instance.MyPlayerId);		//解除
					}
				}
			}
		}
	}

	void OnDestroy()
	{
		isLocked_ = null;
	}

	public void setup(int handle)
	{
		handle_ = handle;
		// Clears the local player's flag when the handle is bound, and plays "out" if the sight is
		// showing.
		unLockOnCursor(ProgressManager.Instance.MyPlayerId);		
	}
	
	//ロックオンサイトUI表示
	[System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("ExRulesForStyleCop.MyCustomAnalyzer", "CR0080:MethodNameStyle")]
	public void OnPointerUp (PointerEventData eventData)
	{
		BattleMain battleMain = ServiceLocator<BattleMain>.Instance;

		//チュートリアル中(ロックオンさせない場合）処理なし
		if (battleMain.StatePlayer.IsTutorialNoLockOn)
		{
			//ロックオン待ちでターゲットの射程条件を満たす場合のみ処理を続ける
			var target = ServiceLocator<BattleMain>.Instance.LogicalSoldierManager.getByHandle(handle_);
			// During a no-lock-on tutorial, a tap goes on only while the tutorial waits for a
			// lock-on and the target's attack range is above 4; a range of 4 returns.
			if (!(battleMain.StatePlayer.IsTutorialWaitLockOn && target.getAttackRange() > 4))
			{
				return;
			}
		}
		
		//自分の戦車がいない、または破壊されている場合は処理しない
		var myTank = battleMain.getMyTank();
		if (myTank == null || myTank.getLife() <= 0)
		{
			return;
		}
		
		
		//前のやつが LockOnしていたらロック解除
		if(myTank.IsLockOn && myTank.Target != handle_){
            // If the tank is locked on a different handle, that lock is released first and this
            // target's local flag is cleared, so the check below sends a new lock-on.
            myTank.resetPanzerUnLockOnTargetSend();		//ロックオン解除実行
			isLocked_[ProgressManager.Instance.MyPlayerId] = false;
		}

		if(!isLocked_[ProgressManager.Instance.MyPlayerId]){
            // Only the request is sent here; the flag itself is set by lockOnCursor.
            myTank.setPanzerLockOnTargetSend(handle_);     //ロックオン実行

            //Lockon済みの場合
		} else {
            // A second tap on an already locked target works as a toggle and unlocks it.
            myTank.resetPanzerUnLockOnTargetSend();      //ロックオン解除実行
			unLockOnCursor(ProgressManager.Instance.MyPlayerId);
		}
	}

	void setLockOnCursor()	//ロックオンした時の処理
	{
		if(isLockOn()){
			//今ロックされた対象と、同じ場合エフェクトがきっちりでないのでいったん非表示にする
			getLockOnCursor().gameObject.SetActive(false);
			getLockOnCursor().gameObject.SetActive(true);
		}
	}

	//ロックオンサイト
	public Transform getLockOnCursor(){

		//自分を含む主砲に配置されているロックオンサイト
		if(isLockOn()){
			// While the local player is locked on, this returns the "normal_sight" child;
			// otherwise it returns "auto_sight".
			return this.transform.parent.FindChild("normal_sight");
		}
		//自分が含まれていない主砲に配置されているロックオンサイト
		return this.transform.parent.FindChild("auto_sight");
	}

	/*ボタン用*/
	public Transform getButton(){
		return this.transform.parent.FindChild("Button");
	}

	public void lockOnCursor(int player)
	{
		isLocked_ [player] = true;

		//マッチング
		if (player == ProgressManager.Instance.MyPlayerId)
		{
			setLockOnCursor();

			/*サウンド追加*/
			SoundPlayer soundPlayer = ServiceLocator<SoundPlayer>.InstanceOrNull;
			soundPlayer.sePlay("b_target_01");
		}
	}

	public void unLockOnCursor(int player)	//LockON状態でも表示されるので、動く
	{
		// The sight is looked up before the flag is cleared, so a locked local player gets
		// "normal_sight"; after clearing, the lookup would return "auto_sight".
		if(player == ProgressManager.Instance.MyPlayerId && getLockOnCursor().gameObject.GetActive())
		{
			getLockOnCursor().GetComponent<Animator>().Play("out");
		}

		isLocked_[player] = false;
	}

	public void unLockOnCursorFource ()	//riplay用に
	{
		// Ignores player ids: it animates whichever sight is current, then clears every player's
		// flag.
		if (getLockOnCursor().gameObject.GetActive ()) {
			getLockOnCursor ().GetComponent<Animator> ().Play ("out");
		}
		for (int i = 0; i < isLocked_.Length; i++) {
			isLocked_ [i] = false;
		}
	}

	//ロックオン（ロックオンサイト）判定
	public bool isLockOn()
	{
		return isLocked_ [ProgressManager.Instance.MyPlayerId];
	}

	//オートロックオンサイト表示
	public void autoLockOnCursor (int player)
	{
		//マッチング
		if (player == ProgressManager.Instance.MyPlayerId)
		{
			// Leaves the flags unchanged; turning the object off and on restarts the current
			// sight.
			getLockOnCursor().gameObject.SetActive(false);
			getLockOnCursor().gameObject.SetActive(true);
		}
	}
}
