/*
 * Clamps float, Vector2 or Vector3 values to a range that allows a set margin of overshoot, with
 * the arithmetic for each type held as delegates built once per closed generic type.
 * SmoothLimitedRange.calc adds a shift, clamps the sum into the widened range, and reports whether
 * the result lies inside the bare range. For vectors, create picks a per-axis subclass that also
 * holds one scalar range per component. SmoothLimitedRangeMovable builds its range through create
 * and leaves the stepping of position and speed to its subclasses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace PMath
{
    /// <summary>
    /// The arithmetic the generic movables and ranges need, per value type.
    /// </summary>
    public sealed class SmoothLimitedRangeOperators<T>
    {
        /// <summary>
        /// For the vector types, Min and Max work per component, so a vector is clamped axis by
        /// axis.
        /// </summary>
        public Func<T, T, T> Add;
        public Func<T, T, T> Minus;
        public Func<T, float, T> MultFloat;
        public Func<T, T, T> Min;
        public Func<T, T, T> Max;

        /// <summary>
        /// make builds the operators for the concrete type and returns them boxed as object so that
        /// the cast to this T's operator type compiles; the cast succeeds because T matched the
        /// test. For any other T, make throws, which the runtime reports as a
        /// TypeInitializationException on first use of Instance.
        /// </summary>
        public static readonly SmoothLimitedRangeOperators<T> Instance = (SmoothLimitedRangeOperators<T>)make();

        private static object make()
        {
            if (typeof(T) == typeof(float))
                return new SmoothLimitedRangeOperators<float> { Add = (a, b) => a + b, Minus = (a, b) => a - b, MultFloat = (a, f) => a * f, Min = Mathf.Min, Max = Mathf.Max };
            if (typeof(T) == typeof(Vector2))
                return new SmoothLimitedRangeOperators<Vector2> { Add = (a, b) => a + b, Minus = (a, b) => a - b, MultFloat = (a, f) => a * f, Min = Vector2.Min, Max = Vector2.Max };
            if (typeof(T) == typeof(Vector3))
                return new SmoothLimitedRangeOperators<Vector3> { Add = (a, b) => a + b, Minus = (a, b) => a - b, MultFloat = (a, f) => a * f, Min = Vector3.Min, Max = Vector3.Max };
            throw new NotSupportedException(typeof(T).Name);
        }
    }


    /// <summary>
    /// A range [RangeBottom, RangeTop] that lets a value overshoot by a margin on either side.
    /// </summary>
    public class SmoothLimitedRange<T>
    {
        protected static SmoothLimitedRangeOperators<T> opr_g { get { return SmoothLimitedRangeOperators<T>.Instance; } }

        public T RangeBottom;
        public T RangeTop;
        public T OverLimitMarginBottom;
        public T OverLimitMarginTop;

        public SmoothLimitedRange(T rangeBottom, T rangeTop, T overLimitMarginBottom, T overLimitMarginTop)
        {
            RangeBottom = rangeBottom;
            RangeTop = rangeTop;
            OverLimitMarginBottom = overLimitMarginBottom;
            OverLimitMarginTop = overLimitMarginTop;
        }

        /// <summary>
        /// Moves pos by shift, held within the range widened by the margins; true when the result
        /// lies inside the range itself.
        /// </summary>
        public bool calc(T pos, T shift, out T result)
        {
            // Example with a float range [0, 10] and margins 2 and 2: pos 9 plus shift 5 gives 14,
            // which is clamped into [-2, 12] as 12. Clamping 12 into [0, 10] gives 10, not 12, so
            // calc returns false. Max is applied before Min, so if a lower limit exceeds its upper
            // limit, the upper limit wins.
            T moved = opr_g.Add(pos, shift);
            result = opr_g.Min(opr_g.Max(moved, opr_g.Minus(RangeBottom, OverLimitMarginBottom)), opr_g.Add(RangeTop, OverLimitMarginTop));
            // The comparison is exact, with no tolerance. This works because clamping either
            // leaves each component as it is or sets it to a bound.
            return EqualityComparer<T>.Default.Equals(result, opr_g.Min(opr_g.Max(result, RangeBottom), RangeTop));
        }

        internal static SmoothLimitedRange<T> create(T rangeBottom, T rangeTop, T overLimitMarginBottom, T overLimitMarginTop)
        {
            // Each value is boxed into an object array so it can be unboxed to Vector2 or Vector3
            // once the type test passes; C# has no direct cast from T to those types.
            object[] v = { rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop };
            if (typeof(T) == typeof(Vector2))
                return (SmoothLimitedRange<T>)(object)new SmoothLimitedRangeVector2((Vector2)v[0], (Vector2)v[1], (Vector2)v[2], (Vector2)v[3]);
            if (typeof(T) == typeof(Vector3))
                return (SmoothLimitedRange<T>)(object)new SmoothLimitedRangeVector3((Vector3)v[0], (Vector3)v[1], (Vector3)v[2], (Vector3)v[3]);
            return new SmoothLimitedRange<T>(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop);
        }
    }

    /// <summary>
    /// A Vector2 range kept as one scalar range per axis.
    /// </summary>
    public sealed class SmoothLimitedRangeVector2 : SmoothLimitedRange<Vector2>
    {
        /// <summary>
        /// The per-axis ranges are copied from the constructor arguments once. Later writes to the
        /// inherited public fields don't change them.
        /// </summary>
        public readonly SmoothLimitedRange<float> RangeX;
        public readonly SmoothLimitedRange<float> RangeY;

        public SmoothLimitedRangeVector2(Vector2 rangeBottom, Vector2 rangeTop, Vector2 overLimitMarginBottom, Vector2 overLimitMarginTop)
            : base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop)
        {
            RangeX = new SmoothLimitedRange<float>(rangeBottom.x, rangeTop.x, overLimitMarginBottom.x, overLimitMarginTop.x);
            RangeY = new SmoothLimitedRange<float>(rangeBottom.y, rangeTop.y, overLimitMarginBottom.y, overLimitMarginTop.y);
        }
    }

    /// <summary>
    /// A Vector3 range kept as one scalar range per axis.
    /// </summary>
    public sealed class SmoothLimitedRangeVector3 : SmoothLimitedRange<Vector3>
    {
        public readonly SmoothLimitedRange<float> RangeX;
        public readonly SmoothLimitedRange<float> RangeY;
        public readonly SmoothLimitedRange<float> RangeZ;

        public SmoothLimitedRangeVector3(Vector3 rangeBottom, Vector3 rangeTop, Vector3 overLimitMarginBottom, Vector3 overLimitMarginTop)
            : base(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop)
        {
            RangeX = new SmoothLimitedRange<float>(rangeBottom.x, rangeTop.x, overLimitMarginBottom.x, overLimitMarginTop.x);
            RangeY = new SmoothLimitedRange<float>(rangeBottom.y, rangeTop.y, overLimitMarginBottom.y, overLimitMarginTop.y);
            RangeZ = new SmoothLimitedRange<float>(rangeBottom.z, rangeTop.z, overLimitMarginBottom.z, overLimitMarginTop.z);
        }
    }


    /// <summary>
    /// Base of the movables: a position with speed inside a SmoothLimitedRange, pulled back into
    /// the range when it overshoots.
    /// </summary>
    public abstract class SmoothLimitedRangeMovable<T>
    {
        protected static SmoothLimitedRangeOperators<T> opr_g { get { return SmoothLimitedRangeOperators<T>.Instance; } }

        public T pos;
        protected T speed_;
        public float shiftSpeedHalfLife;
        public float clampSnapEaseTimeLength;

        protected SmoothLimitedRangeMovable(T rangeBottom, T rangeTop, T overLimitMarginBottom, T overLimitMarginTop, float shiftSpeedHalfLife, float clampSnapEaseTimeLength)
        {
            // When T is Vector2 or Vector3, Range is the matching per-axis subclass, which exposes
            // a scalar range for each component.
            Range = SmoothLimitedRange<T>.create(rangeBottom, rangeTop, overLimitMarginBottom, overLimitMarginTop);
            this.shiftSpeedHalfLife = shiftSpeedHalfLife;
            this.clampSnapEaseTimeLength = clampSnapEaseTimeLength;
            // The movable starts out flagged as inside, whatever pos holds; pos starts as T's
            // default value.
            IsInside = true;
        }

        public SmoothLimitedRange<T> Range { get; private set; }
        public bool IsInside { get; set; }

        /// <summary>
        /// shiftPosValue defaults to T's zero value and calcSpeed to true. Each subclass supplies
        /// the stepping itself.
        /// </summary>
        public abstract void update(float deltaT, T shiftPosValue = default(T), bool calcSpeed = true);
        protected abstract void resetSnapTweenElapsedTime();
    }
}
