using System;

namespace BasicMathOperations
{
    public static partial class BasicArrayMath
    {
        public static bool Smooth(double[] Data, int Width) { throw new NotImplementedException(); }
        public static bool Smooth(double[] Data, int Width, int PolynomialOrder) { throw new NotImplementedException(); }
        public static bool Smooth(double[] Data, int Width, int PolynomialOrder, bool SmoothEdges) { throw new NotImplementedException(); }
        public static bool Derivative(double[] Data, int Order, int Width, int PolynomialOrder, double Spacing) { throw new NotImplementedException(); }
        public static bool Derivative(double[] Data, int Order, int Width, int PolynomialOrder, int Spacing, int SegmentSize, int Gap) { throw new NotImplementedException(); }
        public static bool Derivative(double[] Data, int Order, int Width, int PolynomialOrder, int SegmentSize, int Gap, double Spacing) { throw new NotImplementedException(); }
        public static bool RawSmooth(double[] Data, double[] Coefficients, int DerivativeOrder, double Spacing, bool SmoothEdges) { throw new NotImplementedException(); }
        public static bool PolynomialLeastSquares(double[] XData, double[] YData, int Order, bool B1, bool B2, bool B3, bool B4, ref double ErrorSq, ref double[] Coefficients, ref double CorrelationSq, ref double X0) { throw new NotImplementedException(); }
        public static bool PolyXGivenY(double[] XData, double[] YData, double YValue, double XGuess, double PctOutOfRange, ref double XValue) { throw new NotImplementedException(); }
        public static bool AutoBaselineCorrect(ref double[] XData, ref double[] YData, int StartIndex, int EndIndex, double Spacing, int PolynomialOrder, long Iterations) { throw new NotImplementedException(); }
    }
}
