using System;

namespace BasicMathOperations
{
    /// <summary>
    /// Tests and comparisons on single values.
    /// </summary>
    public static class BasicMathTools
    {
        /// <summary>
        /// Where a value lies against a pair of neighbouring values A and B.
        /// </summary>
        public enum CompareValues
        {
            /// <summary>The value equals A.</summary>
            BCValuesAreEqual,
            /// <summary>A &lt; value &lt; B, nearer A.</summary>
            BCFirstValueIsCloser,
            /// <summary>A &gt; value &gt; B, nearer A.</summary>
            BCSecondValueIsCloser,
            /// <summary>A &lt; value &lt;= B, nearer B or halfway.</summary>
            BCValuesRange,
            /// <summary>A &gt; value &gt;= B, nearer B or halfway.</summary>
            BCValuesInverseRange,
            /// <summary>The value lies outside the pair.</summary>
            BCValuesOutside
        }

        private const double Tolerance = 1e-10;

        public static bool IsNaN(double Value)
        {
            return double.IsNaN(Value);
        }

        public static bool IsNanOrInfinity(double Value)
        {
            return (double.IsNaN(Value) || double.IsInfinity(Value));
        }

        public static bool IsOdd(int Value)
        {
            return ((Value % 2) != 0);
        }

        public static bool IsZero(double Value)
        {
            return Compare(Value, 0);
        }

        /// <summary>
        /// Equal to within a part in 10^10 of the larger value, or 10^-10 near zero.
        /// </summary>
        public static bool Compare(double Value1, double Value2)
        {
            double scale = Math.Max(1.0, Math.Max(Math.Abs(Value1), Math.Abs(Value2)));

            return Compare(Value1, Value2, Tolerance * scale);
        }

        public static bool Compare(double Value1, double Value2, double Tolerance)
        {
            return (Math.Abs(Value1 - Value2) <= Tolerance);
        }

        /// <summary>
        /// Places Value against the pair A, B; Difference is Value - A.
        /// </summary>
        public static CompareValues Compare(double Value, double A, double B, ref double Difference)
        {
            Difference = Value - A;

            if (Compare(Value, A))
                return CompareValues.BCValuesAreEqual;

            bool nearerA = (Math.Abs(Value - A) < Math.Abs(Value - B));

            if ((A < Value) && (Value <= B))
                return (nearerA ? CompareValues.BCFirstValueIsCloser : CompareValues.BCValuesRange);

            if ((A > Value) && (Value >= B))
                return (nearerA ? CompareValues.BCSecondValueIsCloser : CompareValues.BCValuesInverseRange);

            return CompareValues.BCValuesOutside;
        }

        /// <summary>
        /// Swaps the pair so that Value1 &lt;= Value2.
        /// </summary>
        public static void OrderValues(ref int Value1, ref int Value2)
        {
            if (Value1 > Value2)
            {
                int temp = Value1;
                Value1 = Value2;
                Value2 = temp;
            }
        }

        public static void OrderValues(ref double Value1, ref double Value2)
        {
            if (Value1 > Value2)
            {
                double temp = Value1;
                Value1 = Value2;
                Value2 = temp;
            }
        }
    }
}
