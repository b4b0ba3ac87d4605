namespace Defs
{
	public static class Battle
	{
		// 射程距離取得.
		public static RangeId getRangeId( int range )
		{
			// The table accessor is fetched even when range is zero or negative, though those
			// cases return None without reading it.
			Battle_CommonTableAccessor battleCommon = Singleton< Battle_CommonTableAccessor >.Instance;

			// 射程なし.
			if ( range <= 0 ) {
				return RangeId.None;
			}

			// 近距離以下.
			if ( range <= ( int ) battleCommon.getValue( "rangeShort" ) ) {
				return RangeId.Near;
			}

			// 中距離以下.
			if ( range <= ( int ) battleCommon.getValue( "rangeMiddle" ) ) {
				return RangeId.Middle;
			}

			// 以上遠距離.
			return RangeId.Far;
		}

		/// <summary>
		/// 持続した効果のタイプ
		/// game.csv と参照表を合わす事.
		/// </summary>
		public enum ContinuousEffectType
		{
			/// <summary>
			/// 攻撃倍率
			/// </summary>
			AtkRatio,

			/// <summary>
			/// 攻撃速度
			/// </summary>
			AtkSpeed,

			/// <summary>
			/// 攻撃対象数
			/// </summary>
			AtkTargetCnt,

			/// <summary>
			/// 吹っ飛び移動距離
			/// </summary>
			KnockBack,

			/// <summary>
			/// 吹っ飛び耐性
			/// </summary>
			KnockBackRegist,

			/// <summary>
			/// HP最大値
			/// </summary>
			HpMax,

			/// <summary>
			/// 吸血
			/// </summary>
			LifeSteal,

			/// <summary>
			/// 毒 (状態異常)
			/// </summary>
			Poison,
			
			/// <summary>
			/// 麻痺 (状態異常)
			/// </summary>
			Paralyze,
			
			/// <summary>
			/// 沈黙 (状態異常)
			/// </summary>
			Silence,

			/// <summary>
			/// 状態異常全解除
			/// </summary>
			Cleanse,

			/// <summary>
			/// 回避
			/// </summary>
			Avoid,
		}

		// 射程.
		public enum RangeId
		{
			// ない.
			None = 0,

			// 近.
			Near = 1,

			// 中
			Middle = 2,

			// 遠
			Far = 3,
		}
	}
}
