/*
 * Collects the damage a unit has taken, split into attack, skill and continuous damage with a max,
 * min and count for each, and exposes these as a string-keyed dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleDamageStockInfo
{
	// ダメージ総量
	public int	totalDamage;
	// 攻撃で受けたダメージ
	public int	attackMax;
	public int	attackMin;
	public int	attackCount;
	// スキルで受けたダメージ
	public int	skillMax;
	public int	skillMin;
	public int	skillCount;
	// 持続ダメージで受けたダメージ
	public int	spMax;
	public int	spMin;
	public int	spCount;

	public BattleDamageStockInfo()
	{ }

	//! 全て0のクリアにする
	private void clear()
	{
		// Resets all ten counters to 0, totalDamage included.
		this.totalDamage	= this.attackMax = this.attackMin = this.attackCount =
								this.skillMax = this.skillMin = this.skillCount =
								this.spMax = this.spMin = this.spCount = 0;
	}


	public Dictionary<string, object> ParamDic
	{
		get
		{
			// Builds a new dictionary on every read, holding the nine per-category values;
			// totalDamage is not among them.
			var paramDic = new Dictionary<string, object>();
			// 攻撃で受けたダメージ
			paramDic.Add("attack_max",		this.attackMax);
			paramDic.Add("attack_min",		this.attackMin);
			paramDic.Add("attack_count",	this.attackCount);
			// スキルで受けたダメージ
			paramDic.Add("skill_max",		this.skillMax);
			paramDic.Add("skill_min",		this.skillMin);
			paramDic.Add("skill_count",		this.skillCount);
			// 持続ダメージで受けたダメージ
			paramDic.Add("sp_max",			this.spMax);
			paramDic.Add("sp_min",			this.spMin);
			paramDic.Add("sp_count",		this.spCount);
			return(paramDic);
		}
	}
}
