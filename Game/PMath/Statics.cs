/*
 * Half-life decay helpers and an angle wrap, all pure functions.
 */
using PMath;
using UnityEngine;


namespace PMath
{
    public static class Statics
    {
        public const float NAPIER_E = 2.7182817f;	// ネイピア定数


        #region Free functions.


        /// <summary>
        /// 単位時間あたりの半減までに必要な残り割合を返します
        /// </summary>
        public static float calcRateByHalfLife(float HalfLife, float Time)
        {
            //ln2 / (被積分関数e^a / Time をaで積分した式)
            float a = 0.693147181f / HalfLife;
            // Equals 0.5^(Time/HalfLife): a half-life of 0.5 over time 1 gives 0.25.
            return Mathf.Pow(NAPIER_E, -a * Time);
        }


        /// <summary>
        /// 単位時間あたりの半減までに必要な残り割合を返します
        /// </summary>
        public static float calcRateIntegralByHalfLife(float HalfLife, float Time)
        {
            //ln2 / (被積分関数e^a / Time をaで積分した式)
            float a = 0.693147181f / HalfLife;
            //((被積分関数e^a / Time をaで積分した式)) - (( 被積分関数e^a/Timeをaで積分した式 )[0~-Time])
            return (1.0f - Mathf.Pow(NAPIER_E, -a * Time)) / a;
        }


		/// <summary>
		/// Wraps an angle into about −π..π: 4 gives 4 − 2π ≈ −2.28, and −4 gives ≈ 2.28. Positive
		/// input maps to [−π, π) and negative input to (−π, π].
		/// </summary>
		public static float getNormalizedRadian(float angle)
		{
			if(0 <= angle)
			{
				return ((angle + Mathf.PI) % (Mathf.PI * 2.0f)) - Mathf.PI;
			}
			return -(((-angle + Mathf.PI) % (Mathf.PI * 2.0f))) + Mathf.PI;
		}


        #endregion
    }
}
