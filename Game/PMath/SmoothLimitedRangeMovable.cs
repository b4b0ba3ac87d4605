/*
 * Moves a value smoothly within a limited range. Each update adds a caller's shift plus a
 * half-life-decayed speed and lets the range's calc place the result. Once the value has ended up
 * outside while speed was running, it is eased back in over a set time. The scalar class's static
 * updateStatic holds all per-axis logic. The scalar, Vector2 and Vector3 movers each keep their
 * own snap timer, previous calcSpeed flag and inside flag per axis, pass them in by ref, and get
 * the updated values back.
 */
using UnityEngine;


namespace PMath
{
    /// <summary>
    /// 制限範囲(1次元)スムージング移動ユーティリティー
    /// </summary>
    public sealed class SmoothLimitedRangeMovableScalar<T> : SmoothLimitedRangeMovable<T>
    {
        /// <summary>
        /// Seconds spent in the current snap-back. It is zeroed when the value leaves the range
        /// with speed on, and compared against clampSnapEaseTimeLength to end the snap.
        /// </summary>
        private float snapTweenElapsedTime_ = 0;
        /// <summary>
        /// calcSpeed from the previous update. Because it starts true, a value that starts outside
        /// takes the snap branch on the very first update.
        /// </summary>
        private bool  calcSpeedOld_ = true;


        public SmoothLimitedRangeMovableScalar(T rangeBottom, T rangeTop, T overLimitMarginBottom, T overLimitMarginTop, float shiftSpeedHalfLife, float clampSnapEaseTimeLength)
            : base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop, shiftSpeedHalfLife, clampSnapEaseTimeLength)
        {}

        public override void update(float deltaT, T shiftPosValue = default(T), bool calcSpeed = true)
        {
            bool inside = IsInside;
            SmoothLimitedRangeMovableScalar<T>.updateStatic(
                deltaT,
                shiftPosValue,
                calcSpeed,
                shiftSpeedHalfLife,
                clampSnapEaseTimeLength,
                Range,
                ref inside,
                ref calcSpeedOld_,
                ref speed_,
                ref pos,
                ref snapTweenElapsedTime_);
            IsInside = inside;
        }

        /// <summary>
        /// 1次元情報値として取り扱うときは、この関数による更新処理を直接呼びます
        /// </summary>
        public static void updateStatic(float deltaT, T shiftPosValue, bool calcSpeed, float shiftSpeedHalfLife, float clampSnapEaseTimeLength, SmoothLimitedRange<T> range, ref bool isInside, ref bool calcSpeedOld, ref T speed, ref T pos, ref float snapTweenElapsedTime)
        {
            // Free movement runs while inside, or when the previous call had calcSpeed off, so a
            // directly driven value may stay outside. The snap-back branch runs only when outside
            // after a call with speed on.
            if (isInside || !calcSpeedOld)
            {
                if (calcSpeed)
                {
                    // A half-life of zero or less leaves speed unchanged. The factor is
                    // 0.5^(deltaT/halfLife): half-life 0.2 with deltaT 0.1 keeps about 71% of
                    // speed.
                    if (0.0f < shiftSpeedHalfLife)
                    {
                        speed = opr_g.MultFloat(speed, Statics.calcRateByHalfLife(shiftSpeedHalfLife, deltaT));
                    }
                }
                else
                {
                    speed = default(T);
                }

                // range.calc gets the old position and the step (shift plus speed times deltaT),
                // writes the new position, and reports whether it lies inside.
                isInside = range.calc(pos, opr_g.Add(shiftPosValue, opr_g.MultFloat(speed, deltaT)), out pos);
                if (!isInside)
                {
                    if (calcSpeed)
                    {
                        // Leaving the range with speed on restarts the timer, so the next update's
                        // snap eases for the full clampSnapEaseTimeLength.
                        snapTweenElapsedTime = 0;
                    }
                }
            }
            //------------------------------------------------------------
            else
            {
                // Pull factor whose half-life is 6% of the snap time: a snap time of 1 with deltaT
                // 0.06 gives 0.5.
                float clampSnapLanding = Statics.calcRateByHalfLife(clampSnapEaseTimeLength * 0.06f, deltaT);

                // 現在範囲内に収まるような値に強制的にスナップさせていく
                T clampedPos = opr_g.Min(opr_g.Max(pos, range.RangeBottom), range.RangeTop);
                // Keeps only that fraction of the overshoot. With range 0..10, pos 12 and factor
                // 0.5, this gives 10 + 2 × 0.5 = 11.
                pos = opr_g.Add(clampedPos, opr_g.MultFloat(opr_g.Minus(pos, clampedPos), clampSnapLanding));
                speed = opr_g.MultFloat(opr_g.MultFloat(speed, clampSnapLanding), Statics.calcRateByHalfLife(shiftSpeedHalfLife, deltaT));

                // Only the damped speed moves the value here; shiftPosValue is ignored during the
                // snap. If calc reports inside early, the next update returns to free movement.
                isInside = range.calc(pos, opr_g.MultFloat(speed, deltaT), out pos);
                snapTweenElapsedTime += deltaT;
                // When the timer reaches the snap time, the value lands exactly on the clamped
                // position taken at the start of this update, speed is zeroed, and the value
                // counts as inside. A snap time of zero or less lands on the first snap update.
                if (clampSnapEaseTimeLength <= snapTweenElapsedTime)
                {
                    pos    = clampedPos;
                    speed  = default(T);
                    isInside = true;
                }
            }

            // Stored last so that the next call's branch choice sees whether this call ran with
            // speed.
            calcSpeedOld = calcSpeed;
        }

        /// <summary>
        /// 継承先実装：スナップのTween時間をリセットします
        /// </summary>
        protected override void resetSnapTweenElapsedTime() { snapTweenElapsedTime_ = 0.0f; }
    }



    /// <summary>
    /// Vector2制限範囲型スムージング移動ユーティリティー
    /// </summary>
    public sealed class SmoothLimitedRangeMovableVector2 : SmoothLimitedRangeMovable<Vector2>
    {
        /// <summary>
        /// Each axis has its own timer, calcSpeed flag and inside flag, so X and Y snap back
        /// independently and may finish on different updates.
        /// </summary>
        private float snapTweenElapsedTimeX_ = 0;
        private float snapTweenElapsedTimeY_ = 0;
        private bool  calcSpeedOldX_         = true;
        private bool  calcSpeedOldY_         = true;
                      
        private bool  isInsideX_             = true;
        private bool  isInsideY_             = true;


        public SmoothLimitedRangeMovableVector2(Vector2 rangeBottom, Vector2 rangeTop, Vector2 overLimitMarginBottom, Vector2 overLimitMarginTop, float shiftSpeedHalfLife, float clampSnapEaseTimeLength)
            : base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop, shiftSpeedHalfLife, clampSnapEaseTimeLength)
        { }
        public bool IsInsideX { get { return isInsideX_; } }
        public bool IsInsideY { get { return isInsideY_; } }


        public override void update(float deltaT, Vector2 shiftPosValue = default(Vector2), bool calcSpeed = true)
        {
            // Requires Range to be a SmoothLimitedRangeVector2, whose per-axis ranges feed the
            // shared step. Any other type makes the cast throw InvalidCastException.
            SmoothLimitedRangeVector2 range = (SmoothLimitedRangeVector2)(object)this.Range;

            // Components are copied to locals for the ref parameters and written back to pos and
            // speed_ after both axes run.
            float posX = pos.x;
            float posY = pos.y;
            float speedX = speed_.x;
            float speedY = speed_.y;

            SmoothLimitedRangeMovableScalar<float>.updateStatic(deltaT, shiftPosValue.x, calcSpeed, shiftSpeedHalfLife, clampSnapEaseTimeLength, range.RangeX, ref isInsideX_, ref calcSpeedOldX_, ref speedX, ref posX, ref snapTweenElapsedTimeX_);
            SmoothLimitedRangeMovableScalar<float>.updateStatic(deltaT, shiftPosValue.y, calcSpeed, shiftSpeedHalfLife, clampSnapEaseTimeLength, range.RangeY, ref isInsideY_, ref calcSpeedOldY_, ref speedY, ref posY, ref snapTweenElapsedTimeY_);

            IsInside = isInsideX_ && isInsideY_;

            pos.x  = posX;
            pos.y  = posY;
            speed_.x = speedX;
            speed_.y = speedY;
        }


        /// <summary>
        /// 継承先実装：スナップのTween時間をリセットします
        /// </summary>
        protected override void resetSnapTweenElapsedTime()
        {
            snapTweenElapsedTimeX_ = snapTweenElapsedTimeY_ = 0.0f;
        }
    }



    /// <summary>
    /// Vector3制限範囲型スムージング移動ユーティリティー
    /// </summary>
    public sealed class SmoothLimitedRangeMovableVector3 : SmoothLimitedRangeMovable<Vector3>
    {
        private float snapTweenElapsedTimeX_ = 0;
        private float snapTweenElapsedTimeY_ = 0;
        private float snapTweenElapsedTimeZ_ = 0;
                   
        private bool  calcSpeedOldX_         = true;
        private bool  calcSpeedOldY_         = true;
        private bool  calcSpeedOldZ_         = true;
                    
        private bool  isInsideX_             = true;
        private bool  isInsideY_             = true;
        private bool  isInsideZ_             = true;


        public SmoothLimitedRangeMovableVector3(Vector3 rangeBottom, Vector3 rangeTop, Vector3 overLimitMarginBottom, Vector3 overLimitMarginTop, float shiftSpeedHalfLife, float clampSnapEaseTimeLength)
            : base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop, shiftSpeedHalfLife, clampSnapEaseTimeLength)
        { }
        public bool IsInsideX { get { return isInsideX_; } }
        public bool IsInsideY { get { return isInsideY_; } }
        public bool IsInsideZ { get { return isInsideZ_; } }


        public override void update(float deltaT, Vector3 shiftPosValue = default(Vector3), bool calcSpeed = true)
        {
            // Requires Range to be a SmoothLimitedRangeVector3; any other type makes the cast
            // throw InvalidCastException.
            var range = (SmoothLimitedRangeVector3)(object)this.Range;

            float posX   = pos.x;
            float posY   = pos.y;
            float posZ   = pos.z;
            float speedX = speed_.x;
            float speedY = speed_.y;
            float speedZ = speed_.z;

            SmoothLimitedRangeMovableScalar<float>.updateStatic(deltaT, shiftPosValue.x, calcSpeed, shiftSpeedHalfLife, clampSnapEaseTimeLength, range.RangeX, ref isInsideX_, ref calcSpeedOldX_, ref speedX, ref posX, ref snapTweenElapsedTimeX_);
            SmoothLimitedRangeMovableScalar<float>.updateStatic(deltaT, shiftPosValue.y, calcSpeed, shiftSpeedHalfLife, clampSnapEaseTimeLength, range.RangeY, ref isInsideY_, ref calcSpeedOldY_, ref speedY, ref posY, ref snapTweenElapsedTimeY_);
            SmoothLimitedRangeMovableScalar<float>.updateStatic(deltaT, shiftPosValue.z, calcSpeed, shiftSpeedHalfLife, clampSnapEaseTimeLength, range.RangeZ, ref isInsideZ_, ref calcSpeedOldZ_, ref speedZ, ref posZ, ref snapTweenElapsedTimeZ_);

            IsInside = isInsideX_ && isInsideY_ && isInsideZ_;

            pos.x  = posX;
            pos.y  = posY;
            pos.z  = posZ;
            speed_.x = speedX;
            speed_.y = speedY;
            speed_.z = speedZ;
        }


        /// <summary>
        /// 継承先実装：スナップのTween時間をリセットします
        /// </summary>
        protected override void resetSnapTweenElapsedTime()
        {
            snapTweenElapsedTimeX_ = snapTweenElapsedTimeY_ = snapTweenElapsedTimeZ_ = 0.0f;
        }
    }
}
