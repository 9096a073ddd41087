using System;
using System.Collections.Generic;
using DataVectorInterfaces;
using DataVectorBaseItems;
using ParamObj;
using Xunit;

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

        /// <summary>
        /// The Y value at the point nearest X, which must lie on the axis.
        /// </summary>
        public static double YAt(IDataVector Vector, double X)
        {
            double value;
            Assert.True(VectorTools.ExtractElement(Vector, X, out value));
            return value;
        }

        public static ParamObject Info(IDataVector Vector)
        {
            return (ParamObject)((IParamObjectList)Vector).GetParamObjectByName("DataContainers.SpectralInfo");
        }

        public static double Gaussian(double X, double Centre, double Sigma, double Height)
        {
            double offset = (X - Centre) / Sigma;
            return Height * Math.Exp(-0.5 * offset * offset);
        }

        /// <summary>
        /// Compares values to within a tolerance.
        /// </summary>
        public class Close : IEqualityComparer<double>
        {
            private readonly double tolerance;
            public Close(double Tolerance) { tolerance = Tolerance; }
            public bool Equals(double A, double B) { return Math.Abs(A - B) < tolerance; }
            public int GetHashCode(double Value) { return 0; }
        }
    }
}
