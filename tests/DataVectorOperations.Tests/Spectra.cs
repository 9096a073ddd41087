using System;
using DataVectorInterfaces;
using DataVectorBaseItems;

namespace DataVectorOperations.Tests
{
    /// <summary>
    /// Builds the spectra the tests measure.
    /// </summary>
    internal static class Spectra
    {
        /// <summary>
        /// An implicit X axis from First to Last in NumPoints points, Y = Function(X).
        /// </summary>
        public static IDataVector Make(int NumPoints, double First, double Last, Func<double, double> Function, AxisTypes YUnit = AxisTypes.Absorbance)
        {
            GeneralContinuousDataVector vector = new GeneralContinuousDataVector();
            vector.CreateNewCurve(NumPoints, First, Last, 1, "test");

            IVectorAxis xAxis = null, yAxis = null;
            double[] yData = null;
            vector.GetAxisByType(DimensionTypes.XAxis, ref xAxis);
            vector.GetAxisByType(DimensionTypes.YAxis, ref yAxis);
            xAxis.AxisUnit = (int)AxisTypes.WaveNumber;
            yAxis.AxisUnit = (int)YUnit;
            yAxis.PeaksUp = DataVectorResources.DataVectorStrings.GetPeaksUp(YUnit);
            yAxis.GetData(ref yData);
            for (int i = 0; i < NumPoints; i++)
                yData[i] = Function(First + i * (Last - First) / (NumPoints - 1));
            yAxis.CalculateMinMax();
            return vector;
        }

        /// <summary>
        /// The same, with the X positions held in an array.
        /// </summary>
        public static IDataVector MakeExplicit(int NumPoints, double First, double Last, Func<double, double> Function)
        {
            IDataVector vector = Make(NumPoints, First, Last, Function);
            VectorTools.MakeDataVectorExplicit(ref vector);
            return vector;
        }

        public static double[] Y(IDataVector Vector)
        {
            double[] data = null;
            Vector.GetDataByType(DimensionTypes.YAxis, ref data);
            return data;
        }

        public static double Gaussian(double X, double Centre, double Sigma, double Height)
        {
            double offset = (X - Centre) / Sigma;
            return Height * Math.Exp(-0.5 * offset * offset);
        }
    }
}
