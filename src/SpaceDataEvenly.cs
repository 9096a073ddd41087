/*
 * Resamples unevenly spaced x/y pairs onto an evenly spaced grid by piecewise quadratic
 * interpolation. InterpolateXY builds the grid and calls InitializeCoefficients once to place a
 * cursor in the source data. It then asks Interpolate_XYPAIRS for each grid x in rising order.
 * That method only moves the cursor forward and refits the quadratic through three neighbouring
 * source points when the cursor has to move. The cursor and the coefficients are instance fields,
 * so one call must finish before another starts on the same instance.
 */
using System;
using NorleriaUtilities;
using DataVectorInterfaces;
using BasicMathOperations;
using NorleriaDefines;

namespace DataVectorOperations
{
    /// <summary>
    /// IMPORTANT NOTE:
    /// This code operates on an assumption of ascending x values
    /// That is, all X Values must be an increment from the previous
    /// </summary>
    public class SpaceDataEvenly
    {
        /// <summary>
        /// Terms a, b and c of y = a·x² + b·x + c for the current three-point window, whose middle
        /// point is at XIndex; YIndex moves in step with XIndex.
        /// </summary>
        private double[] dCoeffs = new double[3];
        private uint XIndex = 0;
        private uint YIndex = 0;

        public IDataVector InterpolateXY(IDataVector DataVector, double StartFreq, double EndFreq, double DataSpacing)
        {
            return InterpolateXY(DataVector, StartFreq, EndFreq, DataSpacing, false);
        }

        /// <summary>
        /// Returns null unless both source arrays have the same length, and they need at least
        /// three points with ascending x. Source x comes from the Range data and y from the Area
        /// data. The result is a new object of the source's type holding the two new axes, with the
        /// ordinate at index 0 and the abscissa at index 1. Explicit x values are stored only when
        /// ProduceExplicitXValues is set.
        /// </summary>
        public IDataVector InterpolateXY(IDataVector DataVector, double StartFreq, double EndFreq, double DataSpacing, bool ProduceExplicitXValues)
        {
            double									sourceStartFreq,
                                                    sourceStopFreq;

            VectorTools.XDataRange(DataVector, out sourceStartFreq, out sourceStopFreq);
            double[]                                sourceYData = null;
            DataVector.GetDataByType(DimensionTypes.Area, ref sourceYData);
            double[]                                sourceXData = null;
            DataVector.GetDataByType(DimensionTypes.Range, ref sourceXData);
            double                                  newVal;
            int numPoints = 0;

            if (sourceYData.Length != sourceXData.Length)
            {
                return null;
            }
            // get interpolated size based upon requested range with cautious rounding
            numPoints = (int)(((EndFreq - StartFreq) / DataSpacing) + 1.99);

            // create objects
            IVectorAxis xAxis = null;
            DataVector.GetAxisByType(DimensionTypes.AbscissaAxis, ref xAxis);
            IVectorAxis yAxis = null;
            DataVector.GetAxisByType(DimensionTypes.OrdinateAxis, ref yAxis);

            IVectorAxis newXAxis = null;
            IVectorAxis newYAxis = null;

            xAxis.CloneTo(out newXAxis);
            yAxis.CloneTo(out newYAxis);

            newXAxis.First = StartFreq;
            // The last point is where the grid of DataSpacing steps ends, which the rounding
            // above may put a little past EndFreq.
            newXAxis.Last = StartFreq + DataSpacing * (numPoints - 1);
            newXAxis.NumElements = numPoints;

            double[] newYData = new double[numPoints];
            double[] newXData = null;

            if (ProduceExplicitXValues)
            {
                newXData = new double[numPoints];
                newXAxis.ImplicitData = false;
            }
            else
            {
                newXAxis.ImplicitData = true;

            }
            // initialize Coeffs
            InitializeCoefficients(StartFreq, sourceXData, sourceYData);

            // and run Interpolator
            uint index = 0;

            while (index < numPoints)
            {
                newVal = StartFreq + (DataSpacing * index);
                newYData[index] = Interpolate_XYPAIRS(newVal, sourceXData, sourceYData);
                if (ProduceExplicitXValues)
                    newXData[index] = newVal;
                index++;
            }

            newYAxis.SetData(newYData);

            if (ProduceExplicitXValues)
            {
                newXAxis.SetData(newXData);
            }

            IDataVector dataVectorItem = (IDataVector) ((ICreateAble)DataVector).CreateNewObject();

            dataVectorItem.SetAxisByIndex(0, newYAxis);
            dataVectorItem.SetAxisByIndex(1, newXAxis);

            return dataVectorItem;
        }

        /// <summary>
        /// Example: StartFreq 0, EndFreq 10 and DataPoints 6 give spacing 2, which the other
        /// overload turns back into 6 points; DataPoints must be above 1.
        /// </summary>
        public IDataVector InterpolateXY(IDataVector DataVector, double StartFreq, double EndFreq, int DataPoints, bool ProduceExplicitXValues)
        {
            // The spacing that puts DataPoints points from StartFreq to EndFreq; the other
            // overload's 1.99 rounding gives back that count.
            double              fEstimateDataSpacing = (EndFreq - StartFreq) / (DataPoints - 1);

            return InterpolateXY(DataVector, StartFreq, EndFreq, fEstimateDataSpacing, ProduceExplicitXValues);
        }

        /// <summary>
        /// Evaluates the quadratic through the three source points around fX,
        /// moving on to the next points once fX passes the current one.
        /// </summary>
        private double Interpolate_XYPAIRS(double fX, double[] XArray, double[] YArray)
        {
            // The cursor never moves back, so grid x values must arrive in rising order. It stops
            // at Length − 2 so that XIndex + 1 stays inside the array, and past that point the
            // last quadratic is extrapolated. The coefficients are refitted whenever fX is beyond
            // the current point.
            if (XArray[XIndex] < fX)
            {
                while ((XArray[XIndex] < fX) && (XIndex < XArray.Length - 2))
                {
                    XIndex++;
                    YIndex++;
                }
                CalculateCoefficients(XArray, XIndex, YArray, YIndex);
            }
            // Horner form of a·fX² + b·fX + c.
            return (dCoeffs[2] + (fX * (dCoeffs[1] + (fX * dCoeffs[0]))));
        }

        private void InitializeCoefficients(double FirstX, double[] XArray, double[] YArray)
        {
            // The cursor starts at 1 because the window uses the point before it. A start below
            // the second source x leaves it at 1, so the first quadratic is extrapolated
            // backwards.
            XIndex = 1;
            YIndex = 1;
            while ((XArray[XIndex] < FirstX) && (XIndex < XArray.Length - 2))
            {
                XIndex++;
                YIndex++;
            }

            CalculateCoefficients(XArray, XIndex, YArray, YIndex);
        }

        private void CalculateCoefficients(double[] XArray, uint XIndex, double[] YArray, uint YIndex)
        {
            double	dX1 = XArray[XIndex - 1], 
					dX2 = XArray[XIndex], 
					dX3 = XArray[XIndex + 1];

            double	dY1 = YArray[YIndex - 1], 
					dY2 = YArray[YIndex], 
					dY3 = YArray[YIndex + 1];

            double	dYDif12 = dY2 - dY1, 
					dYDif23 = dY3 - dY2, 
					dXDif12 = dX2 - dX1, 
					dXDif23 = dX3 - dX2, 
					dXSum12 = dX2 + dX1, 
					dXSum23 = dX3 + dX2, 
					dSlopes = dXDif12 * dXDif23 * (dX1 - dX3);

            // A zero product means two x values coincide. a and b are then zeroed, so c becomes
            // dY2 and the piece is flat at the middle y value.
            if (BasicMathTools.Compare(dSlopes, 0))
            {
                dCoeffs[0] = 0.0;
                dCoeffs[1] = 0.0;
            }
            else
            {
                // Example: points (0,0), (1,1) and (2,4) give dSlopes −2, a = (1 − 3) / −2 = 1 and
                // b = (3 − 3) / −2 = 0. c is then 1 − 1 − 0 = 0, so y = x².
                dCoeffs[0] = ((dYDif12 * dXDif23) - (dYDif23 * dXDif12)) / dSlopes;
                dCoeffs[1] = ((dXSum12 * dXDif12 * dYDif23) - (dXSum23 * dXDif23 * dYDif12)) / dSlopes;
            }

            // c is chosen so that the curve passes exactly through the middle point.
            dCoeffs[2] = dY2 - (dCoeffs[0] * dX2 * dX2) - (dCoeffs[1] * dX2);
        }
    }
}
