using UnityEngine;

//--------------------------------
// @date:2015-05-13
// @desc:アクションモーター
//--------------------------------
public class ActionMotor
{
	/// <summary>
	/// Invoked once per update while Amount is above zero.
	/// </summary>
	System.Action	action_;		//!< アクション
	public ActionMotor() {}

	public int	Amount { get; private set; }

	/// <summary>
	/// チャージ
	/// </summary>
	public void charge( int val )
	{
		// Negative charges can lower Amount, but it is clamped at 0; for example 2 + (-5) gives 0.
		Amount = Mathf.Max( 0, Amount + val );
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void setup( System.Action action )
	{
		// Resets Amount, so setup drops any charge still pending.
		clear();
		this.action_ = action;
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void clear()
	{
		action_ = null;
		Amount = 0;
	}

	/// <summary>
	/// アップデート
	/// </summary>
	public void update()
	{
		// Each update uses up one charge; 3 charges fire the action on three updates in a row.
		// The charge is used before the action runs, so an action that calls clear or setup leaves Amount at 0.
		if( Amount == 0 ) return;
		--Amount;
		if( action_ != null ) action_();
	}
}
