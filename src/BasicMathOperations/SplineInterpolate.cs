using System;
using MathNet.Numerics.Interpolation;

namespace BasicMathOperations
{
    /// <summary>
    /// Cubic-spline resampling of evenly spaced data.
    /// </summary>
    public static class SplineInterpolate
    {
        /// <summary>
        /// The natural cubic spline through YData, whose points lie at StartX + i Spacing, taken
        /// at NumPoints points from NewStartX on at NewSpacing. Returns null for fewer than three
        /// points, a zero spacing or no points asked for.
        /// </summary>
        public static double[] Interpolate(double[] YData, double StartX, double Spacing, double NewStartX, double NewSpacing, int NumPoints)
        {
            if ((YData == null) || (YData.Length < 3) || (Spacing == 0) || (NumPoints < 1))
                return null;

            double[] xData = new double[YData.Length];

            for (int i = 0; i < xData.Length; i++)
                xData[i] = StartX + i * Spacing;
            if (Spacing < 0)
            {
                Array.Reverse(xData);
                YData = (double[])YData.Clone();
                Array.Reverse(YData);
            }

            CubicSpline spline = CubicSpline.InterpolateNaturalSorted(xData, YData);
            double[] result = new double[NumPoints];

            for (int i = 0; i < NumPoints; i++)
                result[i] = spline.Interpolate(NewStartX + i * NewSpacing);
            return result;
        }
    }
}
