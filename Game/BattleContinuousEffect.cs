/*
 * Holds one stat modifier (a type code, a value and a duration, where a duration of 0 or less
 * means permanent). It offers a merge for effects of the same type and static checks that map type
 * codes to effect kinds.
 */
using UnityEngine;

//########################################
// 持続的効果構造体
//########################################
public struct BattleContinuousEffect
{
	public int		type;	// 効果の種類 // type(ID)が可変だと保存時が大変なので、参照しない関数をもたせておく。
	public float	val;	// 効果の値
	public float	time;	// 効果時間
	
	public BattleContinuousEffect(int type, float val, float time)
	{
		this.type	= type;
		this.val	= val;
		this.time	= time;
	}
	//! 永続効果であるか？
	public bool isPermanentTimeEffect()
	{
		// A time of zero or below counts as permanent.
		return (time <= 0.0f);
	}
	//! 加減数を加える。差すのは同一タイプのみ。
	public void add(ref BattleContinuousEffect other)
	{
		// Merging different types logs a warning and leaves this effect unchanged.
		if (this.type != other.type)
		{
			Debug.LogWarning("Can not add different types");
			return;
		}
		// Example: values 10 and 5 give 15; times 5 and 3 give 8, but a time of 0 on either side
		// gives 0.
		this.val += other.val;
		// Durations add as well, but a permanent part keeps the sum permanent.
		this.time = (this.isPermanentTimeEffect() || other.isPermanentTimeEffect()) ? 0.0f : this.time + other.time;
	}
	//! タイプが攻撃力効果
	public static bool isTypeAttackEffect(int type)
	{
		// Type codes checked here: 0 attack, 1 attack speed, 3 knockback, 5 max HP, 11 avoid; each
		// isX(eff) method forwards eff.type to these.
		return (type == 0);
	}
	//! 効果が攻撃力効果
	public static bool isAttackEffect(BattleContinuousEffect eff)
	{
		return isTypeAttackEffect(eff.type);
	}
	//! タイプが攻撃速度力効果
	public static bool isTypeAttackSpeedEffect(int type)
	{
		return (type == 1);
	}
	//! 効果が攻撃速度効果
	public static bool isAttackSpeedEffect(BattleContinuousEffect eff)
	{
		return isTypeAttackSpeedEffect(eff.type);
	}
	//! タイプが回避効果
	public static bool isTypeAvoidEffect(int type)
	{
		return (type == 11);
	}
	//! 効果が回避効果
	public static bool isAvoidEffect(BattleContinuousEffect eff)
	{
		return isTypeAvoidEffect(eff.type);
	}
	//! タイプがノックバック効果
	public static bool isTypeKnockBackEffect(int type)
	{
		return (type == 3);
	}
	//! 効果がノックバック効果
	public static bool isKnockBackEffect(BattleContinuousEffect eff)
	{
		return isTypeKnockBackEffect(eff.type);
	}
	//! タイプがＨＰ増加効果
	public static bool isTypeHpMaxEffect(int type)
	{
		return (type == 5);
	}
	//! 効果がＨＰ増加効果
	public static bool isHpMaxEffect(BattleContinuousEffect eff)
	{
		return isTypeHpMaxEffect(eff.type);
	}
}
