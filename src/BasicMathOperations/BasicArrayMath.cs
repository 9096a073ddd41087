using System;
using MathNet.Numerics;

namespace BasicMathOperations
{
    /// <summary>
    /// Arithmetic and statistics on arrays of data. Each method returns false when an array is
    /// missing or a range does not fit it; index ranges include both ends. Unless a result array
    /// is passed, the first array is changed in place.
    /// </summary>
    public static partial class BasicArrayMath
    {
        public static bool FillArrayWithAConstant(double[] Data, double Constant)
        {
            return (Data != null && FillArrayWithAConstant(Data, 0, Data.Length - 1, Constant));
        }

        public static bool FillArrayWithAConstant(double[] Data, int StartIndex, int EndIndex, double Constant)
        {
            if (!IsRange(Data, StartIndex, EndIndex))
                return false;

            for (int i = StartIndex; i <= EndIndex; i++)
                Data[i] = Constant;
            return true;
        }

        public static bool AddConstantToArray(double[] Data, double Constant)
        {
            return Apply(Data, value => value + Constant);
        }

        public static bool SubtractConstantFromArray(double[] Data, double Constant)
        {
            return Apply(Data, value => value - Constant);
        }

        public static bool MultiplyArrayByConstant(double[] Data, double Constant)
        {
            return Apply(Data, value => value * Constant);
        }

        public static bool DivideArrayByConstant(double[] Data, double Constant)
        {
            if (Constant == 0)
                return false;

            return Apply(Data, value => value / Constant);
        }

        /// <summary>
        /// Arrays of one length are added point by point; arrays of different lengths are joined,
        /// Data2 after Data1.
        /// </summary>
        public static bool AddArrays(double[] Data1, double[] Data2, ref double[] Result)
        {
            if ((Data1 == null) || (Data2 == null))
                return false;

            if (Data1.Length != Data2.Length)
            {
                Result = new double[Data1.Length + Data2.Length];
                Data1.CopyTo(Result, 0);
                Data2.CopyTo(Result, Data1.Length);
                return true;
            }
            return Combine(Data1, Data2, ref Result, (a, b) => a + b);
        }

        public static bool SubtractArrays(double[] Data1, double[] Data2, ref double[] Result)
        {
            return Combine(Data1, Data2, ref Result, (a, b) => a - b);
        }

        public static bool MultiplyArrays(double[] Data1, double[] Data2, ref double[] Result)
        {
            return Combine(Data1, Data2, ref Result, (a, b) => a * b);
        }

        public static bool DivideArrays(double[] Data1, double[] Data2, ref double[] Result)
        {
            return Combine(Data1, Data2, ref Result, (a, b) => a / b);
        }

        public static bool AddArrayInPlace(double[] Data1, double[] Data2)
        {
            return Combine(Data1, Data2, ref Data1, (a, b) => a + b);
        }

        /// <summary>
        /// Data1 = Data1 / Data2 * Scale.
        /// </summary>
        public static bool DivideAndScaleArray(double[] Data1, double[] Data2, double Scale)
        {
            return Combine(Data1, Data2, ref Data1, (a, b) => a / b * Scale);
        }

        /// <summary>
        /// Result = Data1 - Scale * Data2.
        /// </summary>
        public static bool SubtractScaledArrays(double[] Data1, double[] Data2, double[] Result, double Scale)
        {
            return (Data1 != null && SubtractScaledArrays(Data1, 0, Data1.Length - 1, Data2, 0, Data1.Length - 1, Result, Scale));
        }

        public static bool SubtractScaledArrays(double[] Data1, double[] Data2, double Scale)
        {
            return SubtractScaledArrays(Data1, Data2, Data1, Scale);
        }

        /// <summary>
        /// Result[i] = Data1[Start1 + i] - Scale * Data2[Start2 + i], from i = 0 over the two
        /// ranges, which must be of one length.
        /// </summary>
        public static bool SubtractScaledArrays(double[] Data1, int Start1, int End1, double[] Data2, int Start2, int End2, double[] Result, double Scale)
        {
            int numPoints = End1 - Start1 + 1;

            if (!IsRange(Data1, Start1, End1) || !IsRange(Data2, Start2, End2) ||
                (End2 - Start2 + 1 != numPoints) || (Result == null) || (Result.Length < numPoints))
                return false;

            for (int i = 0; i < numPoints; i++)
                Result[i] = Data1[Start1 + i] - Scale * Data2[Start2 + i];
            return true;
        }

        /// <summary>
        /// The results are written to the front of Data1.
        /// </summary>
        public static bool SubtractScaledArrays(double[] Data1, int Start1, int End1, double[] Data2, int Start2, int End2, double Scale)
        {
            return SubtractScaledArrays(Data1, Start1, End1, Data2, Start2, End2, Data1, Scale);
        }

        public static bool MinMax(double[] Data, ref double Min, ref double Max, ref int MinIndex, ref int MaxIndex)
        {
            return (Data != null && MinMax(Data, 0, Data.Length - 1, ref Min, ref Max, ref MinIndex, ref MaxIndex));
        }

        /// <summary>
        /// The ends may come in either order. NaN blanks are passed over; a range of blanks alone
        /// fails.
        /// </summary>
        public static bool MinMax(double[] Data, int StartIndex, int EndIndex, ref double Min, ref double Max, ref int MinIndex, ref int MaxIndex)
        {
            int minIndex = -1;
            int maxIndex = -1;

            BasicMathTools.OrderValues(ref StartIndex, ref EndIndex);
            if (!IsRange(Data, StartIndex, EndIndex))
                return false;

            for (int i = StartIndex; i <= EndIndex; i++)
            {
                if (double.IsNaN(Data[i]))
                    continue;
                if ((minIndex < 0) || (Data[i] < Data[minIndex]))
                    minIndex = i;
                if ((maxIndex < 0) || (Data[i] > Data[maxIndex]))
                    maxIndex = i;
            }
            if (minIndex < 0)
                return false;

            Min = Data[minIndex];
            Max = Data[maxIndex];
            MinIndex = minIndex;
            MaxIndex = maxIndex;
            return true;
        }

        public static bool Sum(double[] Data, ref double Result)
        {
            return (Data != null && Sum(Data, 0, Data.Length - 1, ref Result));
        }

        public static bool Sum(double[] Data, int StartIndex, int EndIndex, ref double Result)
        {
            if (!IsRange(Data, StartIndex, EndIndex))
                return false;

            double sum = 0;

            for (int i = StartIndex; i <= EndIndex; i++)
                sum += Data[i];
            Result = sum;
            return true;
        }

        public static bool Mean(double[] Data, ref double Result)
        {
            return (Data != null && Mean(Data, 0, Data.Length - 1, ref Result));
        }

        public static bool Mean(double[] Data, int StartIndex, int EndIndex, ref double Result)
        {
            double sum = 0;

            if (!Sum(Data, StartIndex, EndIndex, ref sum))
                return false;

            Result = sum / (EndIndex - StartIndex + 1);
            return true;
        }

        /// <summary>
        /// The sample variance, over n - 1; it needs two points at least.
        /// </summary>
        public static bool Variance(double[] Data, ref double Result)
        {
            return (Data != null && Variance(Data, 0, Data.Length - 1, ref Result));
        }

        public static bool Variance(double[] Data, int StartIndex, int EndIndex, ref double Result)
        {
            double mean = 0;

            if ((EndIndex <= StartIndex) || !Mean(Data, StartIndex, EndIndex, ref mean))
                return false;

            double sumSquares = 0;

            for (int i = StartIndex; i <= EndIndex; i++)
                sumSquares += (Data[i] - mean) * (Data[i] - mean);
            Result = sumSquares / (EndIndex - StartIndex);
            return true;
        }

        public static bool StandardDeviation(double[] Data, ref double Result)
        {
            return (Data != null && StandardDeviation(Data, 0, Data.Length - 1, ref Result));
        }

        public static bool StandardDeviation(double[] Data, int StartIndex, int EndIndex, ref double Result)
        {
            double variance = 0;

            if (!Variance(Data, StartIndex, EndIndex, ref variance))
                return false;

            Result = Math.Sqrt(variance);
            return true;
        }

        /// <summary>
        /// The sum of the products of the two ranges, point by point; they must be of one length.
        /// </summary>
        public static bool DotProduct(double[] Data1, int Start1, int End1, double[] Data2, int Start2, int End2, ref double Result)
        {
            if (!IsRange(Data1, Start1, End1) || !IsRange(Data2, Start2, End2) || (End1 - Start1 != End2 - Start2))
                return false;

            double sum = 0;

            for (int i = 0; i <= End1 - Start1; i++)
                sum += Data1[Start1 + i] * Data2[Start2 + i];
            Result = sum;
            return true;
        }

        /// <summary>
        /// The factor that, times the second range, best fits the first in least squares. Option 0
        /// is the only option.
        /// </summary>
        public static bool ScaleFactor(int Start1, int End1, double[] Data1, int Start2, int End2, double[] Data2, int Option, ref double Factor)
        {
            double crossSum = 0;
            double squareSum = 0;

            if ((Option != 0) ||
                !DotProduct(Data1, Start1, End1, Data2, Start2, End2, ref crossSum) ||
                !DotProduct(Data2, Start2, End2, Data2, Start2, End2, ref squareSum) ||
                (squareSum == 0))
                return false;

            Factor = crossSum / squareSum;
            return true;
        }

        public static bool ClipArray(double[] Data, double ClipValue, bool PeaksUp, ref bool ClipNeeded)
        {
            return (Data != null && ClipArray(Data, 0, Data.Length - 1, ClipValue, PeaksUp, ref ClipNeeded));
        }

        /// <summary>
        /// Cuts the bands at ClipValue: values above it when the peaks point up, below it when
        /// they point down. ClipNeeded tells whether any value was cut.
        /// </summary>
        public static bool ClipArray(double[] Data, int StartIndex, int EndIndex, double ClipValue, bool PeaksUp, ref bool ClipNeeded)
        {
            if (!IsRange(Data, StartIndex, EndIndex))
                return false;

            ClipNeeded = false;
            for (int i = StartIndex; i <= EndIndex; i++)
            {
                if (PeaksUp ? (Data[i] > ClipValue) : (Data[i] < ClipValue))
                {
                    Data[i] = ClipValue;
                    ClipNeeded = true;
                }
            }
            return true;
        }

        public static bool Normalize(double[] Data, double HighValue, double LowValue, bool PeaksUp)
        {
            return (Data != null && Normalize(Data, 0, Data.Length - 1, HighValue, LowValue, PeaksUp));
        }

        /// <summary>
        /// Rescales the whole array, from the extremes in the range: the top of the bands (the
        /// maximum when the peaks point up, the minimum when they point down) becomes HighValue
        /// and the other extreme LowValue. With LowValue NaN the data are only multiplied, so
        /// that the top of the bands becomes HighValue.
        /// </summary>
        public static bool Normalize(double[] Data, int StartIndex, int EndIndex, double HighValue, double LowValue, bool PeaksUp)
        {
            double min = 0, max = 0;
            int minIndex = 0, maxIndex = 0;

            if (!MinMax(Data, StartIndex, EndIndex, ref min, ref max, ref minIndex, ref maxIndex))
                return false;

            double top = (PeaksUp ? max : min);
            double bottom = (PeaksUp ? min : max);

            if (double.IsNaN(LowValue))
                return ((top != 0) && MultiplyArrayByConstant(Data, HighValue / top));

            if (top == bottom)
                return false;

            double scale = (HighValue - LowValue) / (top - bottom);
            return Apply(Data, value => LowValue + (value - bottom) * scale);
        }

        /// <summary>
        /// The change in absorbance from Data2 (the reference) to Data1, in place:
        /// Data1 = -log10(Data1 / Data2).
        /// </summary>
        public static bool DeltaAbsorbance(ref double[] Data1, double[] Data2)
        {
            return Combine(Data1, Data2, ref Data1, (a, b) => -Math.Log10(a / b));
        }

        /// <summary>
        /// Result is Data without the points from StartIndex to EndIndex; an EndIndex past the
        /// data stops at its last point.
        /// </summary>
        public static bool DeleteElements(double[] Data, int StartIndex, int EndIndex, ref double[] Result)
        {
            if (Data != null)
                EndIndex = Math.Min(EndIndex, Data.Length - 1);
            if (!IsRange(Data, StartIndex, EndIndex))
                return false;

            double[] result = new double[Data.Length - (EndIndex - StartIndex + 1)];

            Array.Copy(Data, 0, result, 0, StartIndex);
            Array.Copy(Data, EndIndex + 1, result, StartIndex, Data.Length - EndIndex - 1);
            Result = result;
            return true;
        }

        /// <summary>
        /// Copies Source[SourceStart..SourceEnd] into Target from TargetStart on.
        /// </summary>
        public static bool Replace(double[] Source, int SourceStart, int SourceEnd, double[] Target, int TargetStart)
        {
            if (!IsRange(Source, SourceStart, SourceEnd) ||
                !IsRange(Target, TargetStart, TargetStart + SourceEnd - SourceStart))
                return false;

            Array.Copy(Source, SourceStart, Target, TargetStart, SourceEnd - SourceStart + 1);
            return true;
        }

        public static bool Log10(ref double[] Data)
        {
            return Apply(Data, Math.Log10);
        }

        public static bool Pow10(ref double[] Data)
        {
            return Apply(Data, value => Math.Pow(10.0, value));
        }

        /// <summary>
        /// The peak-to-peak noise: the spread from the lowest to the highest point, after the
        /// least-squares straight line through the points is taken off when RemoveLine is set.
        /// </summary>
        public static double PPNoise(double[] Data, bool RemoveLine)
        {
            double[] residuals = Residuals(Data, RemoveLine);
            double min = 0, max = 0;
            int minIndex = 0, maxIndex = 0;

            if (!MinMax(residuals, ref min, ref max, ref minIndex, ref maxIndex))
                return 0;
            return max - min;
        }

        /// <summary>
        /// The root-mean-square noise about the mean, or about the least-squares straight line
        /// through the points when RemoveLine is set.
        /// </summary>
        public static double RMSNoise(double[] Data, bool RemoveLine)
        {
            double[] residuals = Residuals(Data, RemoveLine);
            double mean = 0;
            double sumSquares = 0;

            if ((residuals == null) || (residuals.Length == 0))
                return 0;

            if (!RemoveLine)
                Mean(residuals, ref mean);
            foreach (double value in residuals)
                sumSquares += (value - mean) * (value - mean);
            return Math.Sqrt(sumSquares / residuals.Length);
        }

        private static double[] Residuals(double[] Data, bool RemoveLine)
        {
            if ((Data == null) || !RemoveLine || (Data.Length < 2))
                return Data;

            double[] index = new double[Data.Length];
            double[] residuals = new double[Data.Length];

            for (int i = 0; i < index.Length; i++)
                index[i] = i;

            var line = Fit.Line(index, Data);

            for (int i = 0; i < index.Length; i++)
                residuals[i] = Data[i] - (line.Item1 + line.Item2 * i);
            return residuals;
        }

        private static bool IsRange(double[] Data, int StartIndex, int EndIndex)
        {
            return ((Data != null) && (StartIndex >= 0) && (StartIndex <= EndIndex) && (EndIndex < Data.Length));
        }

        internal static bool Apply(double[] Data, Func<double, double> Operation)
        {
            if (Data == null)
                return false;

            for (int i = 0; i < Data.Length; i++)
                Data[i] = Operation(Data[i]);
            return true;
        }

        private static bool Combine(double[] Data1, double[] Data2, ref double[] Result, Func<double, double, double> Operation)
        {
            if ((Data1 == null) || (Data2 == null) || (Data1.Length != Data2.Length))
                return false;

            double[] result = ((Result != null) && (Result.Length == Data1.Length) ? Result : new double[Data1.Length]);

            for (int i = 0; i < Data1.Length; i++)
                result[i] = Operation(Data1[i], Data2[i]);
            Result = result;
            return true;
        }
    }
}
