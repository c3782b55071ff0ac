/*
 * Adds a ForEach over any sequence, double comparisons that treat values within a decimal
 * tolerance as equal, and a typed filter over a model object enumerator. Every comparison turns
 * the tolerance into one step through ToValue. Same, LessThan and GreaterThan share that band, and
 * LessOrEqual and GreaterOrEqual are their negations, so the pairs agree at the band edges.
 */
using System;
using System.Collections.Generic;
using Tekla.Structures.Model;
using Tolerance = pelnovel.Constants.Tolerance;

namespace pelnovel.Extensions
{
    /// <summary>
    /// Extension helpers: ForEach over any sequence, and double compares within a tolerance.
    /// </summary>
    public static class Extensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }

        public static bool Same(this double value, double other, Tolerance tolerance)
        {
            // With Hundredths, 1.004 and 1.0 differ by 0.004, which is within 0.01, so they count
            // as the same.
            return Math.Abs(value - other) <= ToValue(tolerance);
        }

        public static bool IsNotZero(this double value, Tolerance tolerance)
        {
            return !value.Same(0.0, tolerance);
        }

        public static bool LessThan(this double value, double other, Tolerance tolerance)
        {
            // The value must sit below other by more than the step: at Hundredths, 0.995 is not
            // less than 1.0.
            return value < other - ToValue(tolerance);
        }

        public static bool GreaterThan(this double value, double other, Tolerance tolerance)
        {
            return value > other + ToValue(tolerance);
        }

        public static bool LessOrEqual(this double value, double other, Tolerance tolerance)
        {
            // This is also true for values up to one step above other, since those are not
            // greater.
            return !value.GreaterThan(other, tolerance);
        }

        public static bool GreaterOrEqual(this double value, double other, Tolerance tolerance)
        {
            return !value.LessThan(other, tolerance);
        }

        /// <summary>
        /// The tolerance counts decimals: Hundredths (2) is 0.01.
        /// </summary>
        private static double ToValue(Tolerance tolerance)
        {
            return Math.Pow(10, -(int)tolerance);
        }

        /// <summary>
        /// The enumerator's objects that are of type T.
        /// </summary>
        public static IEnumerable<T> ToList<T>(this ModelObjectEnumerator enumerator)
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current is T)
                {
                    // Objects not of type T are skipped. The cast goes through object because an
                    // unconstrained T cannot be cast to directly from a model object.
                    yield return (T)(object)enumerator.Current;
                }
            }
        }
    }
}
