using NorleriaUtilities;

namespace BasicMathOperations
{
    /// <summary>
    /// Evaluates a polynomial whose coefficients are listed from the constant term up.
    /// </summary>
    public class PolynomialCurve
    {
        /// <summary>
        /// Y at NumPoints points evenly from X1 to X2, or null when there are no coefficients or
        /// fewer than two points.
        /// </summary>
        public double[] Generate(ListWithEvents<double> Coefficients, double X1, double X2, int NumPoints)
        {
            double[] xData = null;
            double[] yData = null;

            return (Generate(Coefficients, X1, X2, NumPoints, ref xData, ref yData) ? yData : null);
        }

        public bool Generate(ListWithEvents<double> Coefficients, double X1, double X2, int NumPoints, ref double[] XData, ref double[] YData)
        {
            if (NumPoints < 2)
                return false;

            double[] xData = new double[NumPoints];

            for (int i = 0; i < NumPoints; i++)
                xData[i] = X1 + (X2 - X1) * i / (NumPoints - 1);

            double[] yData = Generate(Coefficients, xData);

            if (yData == null)
                return false;

            XData = xData;
            YData = yData;
            return true;
        }

        /// <summary>
        /// Y at each of the X values, or null when there are no coefficients or no X values.
        /// </summary>
        public double[] Generate(ListWithEvents<double> Coefficients, double[] XData)
        {
            if ((Coefficients == null) || (Coefficients.Count == 0) || (XData == null))
                return null;

            double[] yData = new double[XData.Length];

            for (int i = 0; i < XData.Length; i++)
            {
                double value = 0;

                for (int k = Coefficients.Count - 1; k >= 0; k--)
                    value = value * XData[i] + Coefficients[k];
                yData[i] = value;
            }
            return yData;
        }
    }
}
