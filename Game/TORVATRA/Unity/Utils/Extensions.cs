/*
 * Small LINQ-style helpers over IEnumerable; both enumerate the source once and throw
 * ArgumentNullException for a null source.
 */
using System;
using System.Collections.Generic;

namespace TORVATRA.Unity.Utils
{
    internal static class Extensions
    {
        public static void ForEach<TSource>(this IEnumerable<TSource> enumerable, Action<TSource> action)
        {
            if (enumerable == null) { throw new ArgumentNullException("enumerable"); }
            foreach (var item in enumerable) {
                action(item);
            }
        }

        public static float FloatAverage(this IEnumerable<float> enumerable)
        {
            if (enumerable == null) { throw new ArgumentNullException("enumerable"); }
            float sum = 0f;
            int count = 0;
            foreach (var item in enumerable) {
                sum += item;
                ++count;
            }
            // An empty sequence gives 0f/0, which is NaN; for example, {1, 2, 4} gives 7/3 ≈
            // 2.333.
            return sum / count;
        }
    }
}
