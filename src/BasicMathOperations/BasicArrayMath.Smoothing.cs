using System;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;

namespace BasicMathOperations
{
    public static partial class BasicArrayMath
    {
        /// <summary>
        /// Savitzky–Golay smoothing with a quadratic, the edges included.
        /// </summary>
        public static bool Smooth(double[] Data, int Width)
        {
            return Smooth(Data, Width, 2, true);
        }

        public static bool Smooth(double[] Data, int Width, int PolynomialOrder)
        {
            return Smooth(Data, Width, PolynomialOrder, true);
        }

        /// <summary>
        /// Savitzky–Golay smoothing: each point becomes the value at its centre of the polynomial
        /// fitted to the Width points around it. Width must be odd, larger than the order and no
        /// larger than the data. With SmoothEdges the first and last Width/2 points take the
        /// values of the polynomial fitted to the first or last Width points; otherwise they stay.
        /// </summary>
        public static bool Smooth(double[] Data, int Width, int PolynomialOrder, bool SmoothEdges)
        {
            return SavitzkyGolay(Data, 0, Width, PolynomialOrder, 1, SmoothEdges);
        }

        /// <summary>
        /// The Savitzky–Golay derivative of the given order, per unit of X, Spacing being the
        /// step in X from one point to the next. The edges are taken from the edge polynomials.
        /// </summary>
        public static bool Derivative(double[] Data, int Order, int Width, int PolynomialOrder, double Spacing)
        {
            if ((Order < 1) || (Order > PolynomialOrder) || (Spacing == 0))
                return false;

            return SavitzkyGolay(Data, Order, Width, PolynomialOrder, Spacing, true);
        }

        /// <summary>
        /// The gap-segment derivative: the data are first smoothed (Savitzky–Golay, Width and
        /// PolynomialOrder; 3 and 2 leave them as they are), then averaged over SegmentSize points
        /// and differenced across 2 Gap points, Order times. The first and last points, which
        /// have no points across the gap, take the nearest computed value.
        /// </summary>
        public static bool Derivative(double[] Data, int Order, int Width, int PolynomialOrder, int Spacing, int SegmentSize, int Gap)
        {
            return Derivative(Data, Order, Width, PolynomialOrder, SegmentSize, Gap, (double)Spacing);
        }

        public static bool Derivative(double[] Data, int Order, int Width, int PolynomialOrder, int SegmentSize, int Gap, double Spacing)
        {
            if ((Data == null) || (Order < 1) || (SegmentSize < 1) || (Gap < 1) || (Spacing == 0) ||
                (Data.Length < SegmentSize + 2 * Gap))
                return false;

            double[] work = (double[])Data.Clone();
            int reach = Gap + SegmentSize / 2;

            if (!Smooth(work, Width, PolynomialOrder, true))
                return false;

            for (int pass = 0; pass < Order; pass++)
            {
                double[] next = new double[work.Length];

                for (int i = reach; i < work.Length - reach; i++)
                {
                    double after = 0, before = 0;

                    for (int j = 0; j < SegmentSize; j++)
                    {
                        after += work[i + Gap - SegmentSize / 2 + j];
                        before += work[i - Gap - SegmentSize / 2 + j];
                    }
                    next[i] = (after - before) / (SegmentSize * 2 * Gap * Spacing);
                }
                for (int i = 0; i < reach; i++)
                {
                    next[i] = next[reach];
                    next[work.Length - 1 - i] = next[work.Length - 1 - reach];
                }
                work = next;
            }
            work.CopyTo(Data, 0);
            return true;
        }

        /// <summary>
        /// Convolution with the caller's odd number of coefficients, centred on each point and
        /// divided by Spacing to the power of DerivativeOrder. With SmoothEdges the points the
        /// window does not fit take the nearest computed value; otherwise they stay.
        /// </summary>
        public static bool RawSmooth(double[] Data, double[] Coefficients, int DerivativeOrder, double Spacing, bool SmoothEdges)
        {
            if ((Data == null) || (Coefficients == null) || ((Coefficients.Length % 2) == 0) ||
                (Coefficients.Length > Data.Length) || (DerivativeOrder < 0) || (Spacing == 0))
                return false;

            return Convolve(Data, Coefficients, Math.Pow(Spacing, DerivativeOrder), SmoothEdges);
        }

        /// <summary>
        /// The least-squares polynomial of the given order through the points, its coefficients
        /// from the constant term up, with the sum of the squared residuals and the squared
        /// correlation. The coefficients apply to X as given, so X0, their origin, is 0. The four
        /// flags select no option, and a set flag fails.
        /// </summary>
        public static bool PolynomialLeastSquares(double[] XData, double[] YData, int Order, bool Flag1, bool Flag2, bool Flag3, bool Flag4, ref double ErrorSq, ref double[] Coefficients, ref double CorrelationSq, ref double X0)
        {
            if ((XData == null) || (YData == null) || (XData.Length != YData.Length) ||
                (Order < 0) || (XData.Length <= Order) || Flag1 || Flag2 || Flag3 || Flag4)
                return false;

            double[] coefficients = Fit.Polynomial(XData, YData, Order);
            double[] fitted = new double[XData.Length];

            for (int i = 0; i < XData.Length; i++)
                fitted[i] = Polynomial.Evaluate(XData[i], coefficients);

            double errorSq = 0;

            for (int i = 0; i < XData.Length; i++)
                errorSq += (YData[i] - fitted[i]) * (YData[i] - fitted[i]);

            Coefficients = coefficients;
            ErrorSq = errorSq;
            CorrelationSq = GoodnessOfFit.RSquared(fitted, YData);
            X0 = 0;
            return true;
        }

        /// <summary>
        /// The X at which the curve through the points, linear between them, reaches YValue: the
        /// crossing nearest XGuess. A crossing may lie beyond either end by up to PctOutOfRange
        /// percent of the X range, on the line through the two end points.
        /// </summary>
        public static bool PolyXGivenY(double[] XData, double[] YData, double YValue, double XGuess, double PctOutOfRange, ref double XValue)
        {
            if ((XData == null) || (YData == null) || (XData.Length != YData.Length) || (XData.Length < 2))
                return false;

            int n = XData.Length;
            double reach = Math.Abs(XData[n - 1] - XData[0]) * PctOutOfRange / 100;
            bool found = false;
            double best = 0;

            for (int i = 0; i < n - 1; i++)
            {
                double y1 = YData[i], y2 = YData[i + 1];

                if (y1 == y2)
                    continue;

                double t = (YValue - y1) / (y2 - y1);
                double x = XData[i] + t * (XData[i + 1] - XData[i]);
                bool inside = (t >= 0) && (t <= 1);
                bool beyond = ((i == 0) && (t < 0)) || ((i == n - 2) && (t > 1));

                if ((inside || (beyond && Math.Abs(x - XData[t < 0 ? i : i + 1]) <= reach)) &&
                    (!found || (Math.Abs(x - XGuess) < Math.Abs(best - XGuess))))
                {
                    best = x;
                    found = true;
                }
            }
            if (found)
                XValue = best;
            return found;
        }

        /// <summary>
        /// Takes a polynomial baseline off Y between the two indexes: a polynomial is fitted,
        /// the points above it are brought down to it, and it is fitted again, Iterations times;
        /// the last fit is subtracted from Y over the range.
        /// </summary>
        public static bool AutoBaselineCorrect(ref double[] XData, ref double[] YData, int StartIndex, int EndIndex, double Spacing, int PolynomialOrder, long Iterations)
        {
            BasicMathTools.OrderValues(ref StartIndex, ref EndIndex);
            if (!IsRange(YData, StartIndex, EndIndex) || (Iterations < 1) || (PolynomialOrder < 0) ||
                (EndIndex - StartIndex < PolynomialOrder) || ((XData == null) && (Spacing == 0)))
                return false;

            int n = EndIndex - StartIndex + 1;
            double[] x = new double[n];
            double[] y = new double[n];
            double[] baseline = null;

            for (int i = 0; i < n; i++)
            {
                x[i] = (XData != null ? XData[StartIndex + i] : (StartIndex + i) * Spacing);
                y[i] = YData[StartIndex + i];
            }
            for (long pass = 0; pass < Iterations; pass++)
            {
                double[] coefficients = Fit.Polynomial(x, y, PolynomialOrder);

                baseline = new double[n];
                for (int i = 0; i < n; i++)
                {
                    baseline[i] = Polynomial.Evaluate(x[i], coefficients);
                    y[i] = Math.Min(y[i], baseline[i]);
                }
            }
            for (int i = 0; i < n; i++)
                YData[StartIndex + i] -= baseline[i];
            return true;
        }

        private static bool SavitzkyGolay(double[] Data, int Order, int Width, int PolynomialOrder, double Spacing, bool SmoothEdges)
        {
            if ((Data == null) || (Width < 3) || ((Width % 2) == 0) || (Width > Data.Length) ||
                (PolynomialOrder < 0) || (PolynomialOrder >= Width))
                return false;

            int half = Width / 2;
            Matrix<double> design = Matrix<double>.Build.Dense(Width, PolynomialOrder + 1, (row, column) => Math.Pow(row - half, column));
            // Each row k of the projection gives the k-th polynomial coefficient from the window.
            Matrix<double> projection = design.TransposeThisAndMultiply(design).Inverse().TransposeAndMultiply(design);
            double[] result = (double[])Data.Clone();
            double scale = Math.Pow(Spacing, Order);

            for (int i = half; i < Data.Length - half; i++)
                result[i] = WindowValue(projection, Data, i - half, 0, Order) / scale;
            if (SmoothEdges)
            {
                for (int i = 0; i < half; i++)
                {
                    result[i] = WindowValue(projection, Data, 0, i - half, Order) / scale;
                    result[Data.Length - 1 - i] = WindowValue(projection, Data, Data.Length - Width, half - i, Order) / scale;
                }
            }
            result.CopyTo(Data, 0);
            return true;
        }

        /// <summary>
        /// The Order-th derivative, at Offset from the window's centre, of the polynomial fitted
        /// to the window that starts at Start.
        /// </summary>
        private static double WindowValue(Matrix<double> Projection, double[] Data, int Start, int Offset, int Order)
        {
            double value = 0;

            for (int k = Order; k < Projection.RowCount; k++)
            {
                double coefficient = 0;

                for (int j = 0; j < Projection.ColumnCount; j++)
                    coefficient += Projection[k, j] * Data[Start + j];
                value += coefficient * SpecialFunctions.Factorial(k) / SpecialFunctions.Factorial(k - Order) * Math.Pow(Offset, k - Order);
            }
            return value;
        }

        private static bool Convolve(double[] Data, double[] Coefficients, double Divisor, bool SmoothEdges)
        {
            int half = Coefficients.Length / 2;
            double[] result = (double[])Data.Clone();

            for (int i = half; i < Data.Length - half; i++)
            {
                double sum = 0;

                for (int j = 0; j < Coefficients.Length; j++)
                    sum += Coefficients[j] * Data[i - half + j];
                result[i] = sum / Divisor;
            }
            if (SmoothEdges)
            {
                for (int i = 0; i < half; i++)
                {
                    result[i] = result[half];
                    result[Data.Length - 1 - i] = result[Data.Length - 1 - half];
                }
            }
            result.CopyTo(Data, 0);
            return true;
        }
    }
}
