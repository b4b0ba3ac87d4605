/*
 * Player-unit behaviour for UnitLogic's idle and maneuvering-interval steps. While RequestWithdraw
 * is set, both steps move the soldier into the withdraw state; otherwise idling starts maneuvering
 * and the interval runs the shared routine. clear() drops any pending request.
 */
using UnityEngine;
using BattleBalance;

//プレイヤーユニットのロジック
public class PlayerUnitLogic : UnitLogic
{
	protected bool requestWithdraw_;
	public bool RequestWithdraw { get{return requestWithdraw_;} set{requestWithdraw_ = value;} }

	///<summary>クリア処理</summary>
	protected override void clear()
	{
		base.clear();
		requestWithdraw_ = false;
	}

	///<summary>待機</summary>
	public override bool doIdling()
	{
		if(requestWithdraw_)
		{
			logicalSoldier_.setStateWithdraw();
		}
		else
		{
			logicalSoldier_.setStateManeuvering();
		}
		return true;
	}

	///<summary>機動間隔</summary>
	public override bool doManeuveringInterval()
	{
		if(requestWithdraw_)
		{
			logicalSoldier_.setStateWithdraw();
		}
		else
		{
			commonManeuveringInterval();
		}
		return true;
	}

}
