/*
 * Fills a data vector's X and Y axes with a polynomial curve computed by PolynomialCurve, with
 * three overloads: an evenly spaced range from X1 to X2 with NumPoints samples, a caller's X
 * array, or the X positions already in the vector. Each overload looks up the Xdata and Ydata axes
 * inside a StartObjectChange/EndObjectChange pair, writes the results and then recomputes the min
 * and max of the axes it wrote. Only the range overload accepts an implicit X axis, one defined by
 * First, Last and NumElements; the other two return false for it.
 */
using NorleriaUtilities;
using DataVectorInterfaces;
using BasicMathOperations;
using DataVectorResources;
using NorleriaDefines;
using FunctionOptimization;
using ParamObj;

namespace DataVectorOperations
{
    public class PolynomialCurves
    {
        /// <summary>
        /// Returns true when the curve was written. Reversed limits are swapped first, so X1 = 5
        /// and X2 = 1 give a curve running from 1 to 5.
        /// </summary>
        public bool GenerateCurve(IDataVector DataVector, ListWithEvents<double> CoefficientList, double X1, double X2, int NumPoints)
        {
            bool status = false;
            IVectorAxis FirstAxis = null;
            IVectorAxis SecondAxis = null;
            PolynomialCurve PolyCurve = new PolynomialCurve();
            double[] OutXArray = null;
            double[] OutYArray = null;

            // Pointer check
            if (DataVector == null || PolyCurve == null)
            {
                return false;
            }

            // Ensure proper ordering
            if (X1 > X2)
            {
                double TempVal = X1;

                X1 = X2;
                X2 = TempVal;
            }

            // Prepare DataVector for horrific abuse
            DataVector.StartObjectChange();

            // Pointers to main axes
            DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.Xdata, ref FirstAxis);
            DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.Ydata, ref SecondAxis);

            // On an implicit X axis only First, Last and NumElements are set, and the axis derives
            // its positions from them. Only the Y values come from Generate, so only the Y axis
            // gets SetData and CalculateMinMax.
            if (FirstAxis != null && FirstAxis.ImplicitData == true && SecondAxis != null)
            {
                OutYArray = PolyCurve.Generate(CoefficientList, X1, X2, NumPoints);
                FirstAxis.First = X1;
                FirstAxis.Last = X2;
                FirstAxis.NumElements = NumPoints;
                SecondAxis.SetData(OutYArray);
                SecondAxis.CalculateMinMax();
                status = true;
            }
            else if (FirstAxis != null && SecondAxis != null)
            {
                // For an explicit X axis, Generate fills both arrays. The axes are written only
                // when it reports success, so on failure the vector keeps its old data.
                status = PolyCurve.Generate(CoefficientList, X1, X2, NumPoints, ref OutXArray, ref OutYArray);

                if (status)
                {
                    FirstAxis.SetData(OutXArray);
                    SecondAxis.SetData(OutYArray);
                    FirstAxis.CalculateMinMax();
                    SecondAxis.CalculateMinMax();
                }
            }


            // Every path that reaches StartObjectChange also reaches this call, including the case
            // where an axis was not found and nothing was written.
            DataVector.EndObjectChange();
            return status;
        }

        public bool GenerateCurve(IDataVector DataVector, ListWithEvents<double> CoefficientList, double[] XArray)
        {
            bool status = false;
            IVectorAxis FirstAxis = null;
            IVectorAxis SecondAxis = null;
            PolynomialCurve PolyCurve = new PolynomialCurve();
            double[] OutYArray = null;

            // Pointer check
            if (DataVector == null || PolyCurve == null)
            {
                return false;
            }

            // Prepare DataVector for horrific abuse
            DataVector.StartObjectChange();

            // Pointers to main axes
            DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.Xdata, ref FirstAxis);
            DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.Ydata, ref SecondAxis);

            // An implicit axis cannot hold arbitrary X positions, so this overload leaves the
            // vector unchanged and returns false.
            if (FirstAxis != null && FirstAxis.ImplicitData == true)
            {
                status = false;
            }
            else if (FirstAxis != null && SecondAxis != null)
            {
                // When Generate returns null, neither axis is touched and the method returns
                // false.
                OutYArray = PolyCurve.Generate(CoefficientList, XArray);

                if (OutYArray != null)
                {
                    FirstAxis.SetData(XArray);
                    SecondAxis.SetData(OutYArray);
                    FirstAxis.CalculateMinMax();
                    SecondAxis.CalculateMinMax();
                    status = true;
                }
            }

            DataVector.EndObjectChange();
            return status;
        }

        public bool GenerateCurve(IDataVector DataVector, ListWithEvents<double> CoefficientList)
        {
            bool status = false;
            IVectorAxis FirstAxis = null;
            IVectorAxis SecondAxis = null;
            PolynomialCurve PolyCurve = new PolynomialCurve();
            double[] XArray = null;
            double[] OutYArray = null;

            // Pointer check
            if (DataVector == null || PolyCurve == null)
            {
                return false;
            }

            // Prepare DataVector for horrific abuse
            DataVector.StartObjectChange();

            // Pointers to main axes
            DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.Xdata, ref FirstAxis);
            DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.Ydata, ref SecondAxis);

            if (FirstAxis != null && FirstAxis.ImplicitData == true)
            {
                status = false;
            }
            else if (FirstAxis != null && SecondAxis != null)
            {
                // The current X positions are read from the axis and used as the sample points.
                // The same array is then written back together with the new Y values.
                FirstAxis.GetData(ref XArray);

                if (XArray != null)
                {
                    OutYArray = PolyCurve.Generate(CoefficientList, XArray);

                    if (OutYArray != null)
                    {
                        FirstAxis.SetData(XArray);
                        SecondAxis.SetData(OutYArray);
                        FirstAxis.CalculateMinMax();
                        SecondAxis.CalculateMinMax();
                        status = true;
                    }
                }
            }

            DataVector.EndObjectChange();
            return status;
        }
    }
}
