using System;
using DataVectorInterfaces;
using MathNet.Numerics.LinearAlgebra;

namespace FunctionOptimization
{
    /// <summary>
    /// A Levenberg–Marquardt least-squares fit of one Gaussian band on a polynomial baseline to
    /// the points of a data vector between two X positions. The parameters are: [0] the full
    /// width at half height, [1] the centre, [2] the band's height above its baseline, and from
    /// [3] on the baseline's coefficients in powers of (x - centre), [3] being the baseline
    /// under the centre.
    /// </summary>
    public class LevenbergMarquardt
    {
        private const int DefaultIterations = 200;
        private const double DefaultTolerance = 1e-12;

        private readonly int numParams;
        private readonly int maxParams;
        private readonly double[] xData;
        private readonly double[] yData;
        private double[] parameters;

        /// <summary>
        /// NumParams, 4 to 7, is how many parameters are fitted (a constant to a cubic baseline);
        /// MaxParams is the length of the array GetParams hands back. InitialParams is a first
        /// guess, or null for one read off the data. A missing vector, a region of fewer points
        /// than parameters or a count out of range leaves nothing to fit.
        /// </summary>
        public LevenbergMarquardt(int NumParams, int MaxParams, IDataVector DataVector, double StartX, double EndX, double[] InitialParams)
        {
            numParams = NumParams;
            maxParams = Math.Max(NumParams, MaxParams);

            IVectorAxis xAxis = null;
            double[] allY = null;

            if ((DataVector == null) || (NumParams < 4) || (NumParams > 7) ||
                !DataVector.GetAxisByType(DimensionTypes.XAxis, ref xAxis) ||
                !DataVector.GetDataByType(DimensionTypes.YAxis, ref allY) || (allY == null))
                return;

            int startIndex = 0, endIndex = 0, count = 0;
            double start = Math.Min(StartX, EndX), end = Math.Max(StartX, EndX);

            if (!xAxis.FromRegionToEndRegion(ref start, ref end, ref startIndex, ref endIndex, ref count, false) ||
                (count < NumParams))
                return;

            xData = new double[count];
            yData = new double[count];
            for (int i = 0; i < count; i++)
            {
                xAxis.IndexToPosition(startIndex + i, ref xData[i]);
                yData[i] = allY[startIndex + i];
            }
            parameters = ((InitialParams != null) && (InitialParams.Length >= NumParams) ? (double[])InitialParams.Clone() : Guess());
        }

        /// <summary>
        /// Runs the fit until the residual stops falling. -1 (or any value below 1) takes the
        /// defaults: 200 iterations and a relative change of 10^-12.
        /// </summary>
        public bool Iterate(int MaxIterations, int ToleranceExponent)
        {
            if (parameters == null)
                return false;

            int maxIterations = (MaxIterations < 1 ? DefaultIterations : MaxIterations);
            double tolerance = (ToleranceExponent < 1 ? DefaultTolerance : Math.Pow(10, -ToleranceExponent));
            double lambda = 1e-3;
            double error = SquaredError(parameters);

            for (int iteration = 0; iteration < maxIterations; iteration++)
            {
                Matrix<double> jacobian = Jacobian(parameters);
                Vector<double> residuals = Vector<double>.Build.Dense(xData.Length, i => yData[i] - Model(parameters, xData[i]));
                Matrix<double> normal = jacobian.TransposeThisAndMultiply(jacobian);
                Vector<double> gradient = jacobian.TransposeThisAndMultiply(residuals);
                bool improved = false;

                while (!improved && (lambda < 1e12))
                {
                    Matrix<double> damped = normal.Clone();

                    for (int k = 0; k < numParams; k++)
                        damped[k, k] *= 1 + lambda;

                    Vector<double> step = damped.Solve(gradient);
                    double[] trial = (double[])parameters.Clone();

                    for (int k = 0; k < numParams; k++)
                        trial[k] += step[k];

                    double trialError = SquaredError(trial);

                    if (!double.IsNaN(trialError) && (trialError <= error))
                    {
                        bool converged = (error - trialError <= tolerance * Math.Max(error, 1e-300));

                        parameters = trial;
                        error = trialError;
                        lambda /= 10;
                        improved = true;
                        if (converged)
                            return true;
                    }
                    else
                        lambda *= 10;
                }
                if (!improved)
                    return true;
            }
            return true;
        }

        /// <summary>
        /// The fitted parameters, in an array MaxParams long, and how many were fitted; null
        /// when there was nothing to fit.
        /// </summary>
        public bool GetParams(ref double[] Params, ref int NumParams)
        {
            if (parameters == null)
            {
                Params = null;
                NumParams = 0;
                return false;
            }

            double[] result = new double[maxParams];

            Array.Copy(parameters, result, numParams);
            result[0] = Math.Abs(result[0]);
            Params = result;
            NumParams = numParams;
            return true;
        }

        private double Model(double[] Params, double X)
        {
            double offset = X - Params[1];
            double baseline = 0;

            for (int k = numParams - 1; k >= 3; k--)
                baseline = baseline * offset + Params[k];
            return baseline + Params[2] * Math.Exp(-4 * Math.Log(2) * offset * offset / (Params[0] * Params[0]));
        }

        private double SquaredError(double[] Params)
        {
            double sum = 0;

            for (int i = 0; i < xData.Length; i++)
            {
                double residual = yData[i] - Model(Params, xData[i]);
                sum += residual * residual;
            }
            return sum;
        }

        private Matrix<double> Jacobian(double[] Params)
        {
            Matrix<double> jacobian = Matrix<double>.Build.Dense(xData.Length, numParams);

            for (int k = 0; k < numParams; k++)
            {
                double[] shifted = (double[])Params.Clone();
                double step = 1e-7 * Math.Max(Math.Abs(Params[k]), 1e-3);

                shifted[k] += step;
                for (int i = 0; i < xData.Length; i++)
                    jacobian[i, k] = (Model(shifted, xData[i]) - Model(Params, xData[i])) / step;
            }
            return jacobian;
        }

        /// <summary>
        /// A first guess: the line through the end points as baseline, the band where the data
        /// stand furthest from it, and its width from the points beyond half that height.
        /// </summary>
        private double[] Guess()
        {
            int n = xData.Length;
            double slope = (yData[n - 1] - yData[0]) / (xData[n - 1] - xData[0]);
            int apex = 0;

            for (int i = 1; i < n; i++)
            {
                if (Math.Abs(yData[i] - yData[0] - slope * (xData[i] - xData[0])) >
                    Math.Abs(yData[apex] - yData[0] - slope * (xData[apex] - xData[0])))
                    apex = i;
            }

            double height = yData[apex] - yData[0] - slope * (xData[apex] - xData[0]);
            int wide = 0;

            for (int i = 0; i < n; i++)
            {
                if (Math.Abs(yData[i] - yData[0] - slope * (xData[i] - xData[0])) >= Math.Abs(height) / 2)
                    wide++;
            }

            double[] guess = new double[numParams];

            guess[0] = Math.Max(wide, 1) * Math.Abs(xData[n - 1] - xData[0]) / (n - 1);
            guess[1] = xData[apex];
            guess[2] = height;
            guess[3] = yData[0] + slope * (xData[apex] - xData[0]);
            guess[4] = slope;
            return guess;
        }
    }
}
