using System;
using System.Collections.Generic;
using NorleriaUtilities;

namespace BasicMathOperations
{
    public class LinearInterpolations
    {
        public bool LinearInterpolate(double[] XPoints, double[] YPoints, out double[] Result, double StartX, double EndX, bool Flag, int NumPoints) { throw new NotImplementedException(); }
    }
    public static class SplineInterpolate
    {
        public static double[] Interpolate(double[] YData, double StartX, double Spacing, double NewStartX, double NewSpacing, int NumPoints) { throw new NotImplementedException(); }
    }
    public class PolynomialCurve
    {
        public double[] Generate(ListWithEvents<double> Coefficients, double X1, double X2, int NumPoints) { throw new NotImplementedException(); }
        public bool Generate(ListWithEvents<double> Coefficients, double X1, double X2, int NumPoints, ref double[] XData, ref double[] YData) { throw new NotImplementedException(); }
        public double[] Generate(ListWithEvents<double> Coefficients, double[] XData) { throw new NotImplementedException(); }
    }
    public static class PeakLocation
    {
        public static bool FindPeaks(double[] YData, int StartIndex, int EndIndex, double Threshold, double Sensitivity, bool PeaksUp, ref List<PeakData> Peaks) { throw new NotImplementedException(); }
    }
    public class Apodize
    {
        public bool ApodizeArray(double[] Data, ApodizationTypes Apodization, bool Flag, int PeakLocation) { throw new NotImplementedException(); }
    }
    public class FourierTransform
    {
        public bool RotateAndFourierTransformArray(double[] Data, int Log2Size, int PeakLocation, out double[] Transform) { throw new NotImplementedException(); }
    }
    public class PhaseCalculate
    {
        public bool PhaseCalculateArray(double[] Data, out double[] Phase, int PhaseLength, int Log2Size, ApodizationTypes Apodization, PhaseCorrectionTypes PhaseCorrection, int PeakLocation) { throw new NotImplementedException(); }
    }
    public class PhaseCorrect
    {
        public bool PhaseCorrectArray(double[] Transform, double[] Phase, PhaseCorrectionTypes PhaseCorrection, out double[] Corrected) { throw new NotImplementedException(); }
    }
}
