using System;

namespace BasicMathOperations
{
    /// <summary>
    /// Points on the straight line through two given points.
    /// </summary>
    public class LinearInterpolations
    {
        /// <summary>
        /// NumPoints values, evenly from StartX to EndX, of the line through (XPoints[0],
        /// YPoints[0]) and (XPoints[1], YPoints[1]). The flag selects no option, and a set flag
        /// fails; so do two points at one X and fewer than two points asked for.
        /// </summary>
        public bool LinearInterpolate(double[] XPoints, double[] YPoints, out double[] Result, double StartX, double EndX, bool Flag, int NumPoints)
        {
            Result = null;
            if ((XPoints == null) || (YPoints == null) || (XPoints.Length < 2) || (YPoints.Length < 2) ||
                (XPoints[1] == XPoints[0]) || (NumPoints < 2) || Flag)
                return false;

            double slope = (YPoints[1] - YPoints[0]) / (XPoints[1] - XPoints[0]);

            Result = new double[NumPoints];
            for (int i = 0; i < NumPoints; i++)
            {
                double x = StartX + (EndX - StartX) * i / (NumPoints - 1);
                Result[i] = YPoints[0] + slope * (x - XPoints[0]);
            }
            return true;
        }
    }
}
