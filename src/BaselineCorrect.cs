/*
 * Builds a baseline for a data vector and subtracts it. The baseline is made either from straight
 * segments between caller-supplied points or by the polynomial iteration in BasicArrayMath over an
 * index window. DoBaselineCorrect builds the baseline with GenerateLinearBaselineCurve, copies the
 * source into the result vector and subtracts the baseline there. AutoBaselineCorrect instead
 * rewrites the vector it is given. Both methods bracket their edits with StartObjectChange and
 * EndObjectChange, and every return after the start passes through the matching end.
 */
using System;
using System.Collections;
using NorleriaUtilities;
using DataVectorInterfaces;
using BasicMathOperations;

namespace DataVectorOperations
{
	/// <summary>
	/// Subtracts a generated baseline from a data vector.
	/// </summary>
	public class BaselineCorrect
	{
		public BaselineCorrect()
		{
		}

        /// <summary>
        /// Returns false before opening the change bracket when any argument is null. Only the
        /// Linear type builds a baseline. Poly, Spline and any other value give false, so neither
        /// the copy nor the subtraction runs and ResultVector's data are not touched.
        /// </summary>
        public bool DoBaselineCorrect(BaselineCorrectTypes BaselineCorrectType, IDataVector DataVector, ArrayList BaselinePoints, IDataVector ResultVector)
        {
            bool                retStatus = true;
            IDataVector         workingVector = null;

            if (DataVector == null)
                return false;
            if (ResultVector == null)
                return false;
            if (BaselinePoints == null)
                return false;

            ResultVector.StartObjectChange();
            switch (BaselineCorrectType)
            {
                case BaselineCorrectTypes.Linear:
                    retStatus = GenerateLinearBaselineCurve(DataVector, BaselinePoints, out workingVector);
                    break;
                case BaselineCorrectTypes.Poly:
                    retStatus = false;
                    break;
                case BaselineCorrectTypes.Spline:
                    retStatus = false;
                    break;
                default:
                    retStatus = false;
                    break;
            }
            if (retStatus)
            {
                // The result vector keeps its own title: it is read before CopyTo and written back
                // afterwards, whatever the copy put there.
                string      strTitle = ResultVector.Title;

                retStatus = DataVector.CopyTo(ResultVector);
                ResultVector.Title = strTitle;
            }
            // The baseline is subtracted from the copy in ResultVector, not from DataVector. A
            // failed copy skips the subtraction.
            if (retStatus)
                retStatus = VectorOperations.Subtract(ResultVector, workingVector);

            ResultVector.EndObjectChange();
            return retStatus;
        }

        /// <summary>
        /// Works in place on dataVector and refuses data whose peaks do not point up. startFreq and
        /// endFreq are snapped to the x grid before use: the indices found for them are turned back
        /// into x positions, so the axis ends written on success lie on data points.
        /// </summary>
        public static bool AutoBaselineCorrect(ref IDataVector dataVector, double startFreq, double endFreq, int polynomialOrder, long numIterations)
        {
            // IMPORTANT = this assumes that the peaks point up; other data is rejected

            if (dataVector == null)
                return false;
            if (!VectorTools.PeaksUp(dataVector))
                return false;

            dataVector.StartObjectChange();


            IVectorAxis     xAxis = null;
            IVectorAxis     yAxis = null;

            if (!VectorTools.GetXYPairs(ref dataVector, out xAxis, out yAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }
            
            

            int             startXIndex = 0;
            int             endXIndex = 0;

            VectorTools.XPositionToIndex(dataVector, startFreq, ref startXIndex);
            VectorTools.XPositionToIndex(dataVector, endFreq, ref endXIndex);
            VectorTools.IndexToXPosition(dataVector, startXIndex, ref startFreq);
            VectorTools.IndexToXPosition(dataVector, endXIndex, ref endFreq);

            double[] xDat = null;
            double[] yDat = null;

            xAxis.GetData(ref xDat);
            yAxis.GetData(ref yDat);
            // The correction works on raw x and y arrays, limited to the index window and given
            // the axis spacing. The arrays are written back to the axes, and First and Last set to
            // the snapped frequencies, only when it succeeds.
            bool retStatus =  BasicArrayMath.AutoBaselineCorrect(ref xDat, 
                ref yDat,
                startXIndex, endXIndex, xAxis.Spacing,
                polynomialOrder, numIterations);

            if (retStatus)
            {
                xAxis.SetData(xDat);
                yAxis.SetData(yDat);
                xAxis.First = startFreq;
                xAxis.Last = endFreq;
            }
            dataVector.EndObjectChange();
            return retStatus;
        }

        /// <summary>
        /// Produces a clone of DataVector whose area data are overwritten, segment by segment, with
        /// straight lines between consecutive baseline points. It needs at least two points, and
        /// every entry must be an XYPairObject. Point Y values are lowered by the vector's area
        /// offset before interpolating. Example: points mapping to indices 10 and 20 give
        /// interpLength 11, and entries 10 to 20 of resultData are replaced; the next segment
        /// starts at index 20 again. Indices before the first point and after the last are not
        /// written by the loop.
        /// </summary>
        private bool GenerateLinearBaselineCurve(IDataVector DataVector, ArrayList BaselinePoints, out IDataVector BaselineVector)
        {
            bool                retStatus = false;
            LinearInterpolations   thisLinearInterpolation = new LinearInterpolations();
            double[]            resultData = null;
            double[]            resultXData = null;
            double[]            lPoints = new double[2];
            double[]            pPoints = new double[2];
            int                 startI = 0;
            int                 endI = 0;
            int                 interpLength = 0;
            int                 totalPoints = BaselinePoints.Count;
            double              offset = VectorOperations.GetAreaOffset(DataVector);

            BaselineVector = null;

            if (BaselinePoints.Count < 2)
                return false;

            // clone the source vector
            DataVector.CloneTo(ref BaselineVector);
            if (BaselineVector == null)
                return false;

            // always calc on the area data
            BaselineVector.GetDataByType(DataVectorInterfaces.DimensionTypes.Area, ref resultData);

            for (int pointCounter = 0; pointCounter < (totalPoints - 1); pointCounter++)
            {
                lPoints[0] = (BaselinePoints[pointCounter] as XYPairObject).XValue;
                lPoints[1] = (BaselinePoints[pointCounter + 1] as XYPairObject).XValue;
                pPoints[0] = (BaselinePoints[pointCounter] as XYPairObject).YValue - offset;
                pPoints[1] = (BaselinePoints[pointCounter + 1] as XYPairObject).YValue - offset; 

                VectorTools.XPositionToIndex(DataVector, lPoints[0], ref startI);
                VectorTools.XPositionToIndex(DataVector, lPoints[1], ref endI);
                // Points may be given in either x order; the indices and the points are swapped
                // so the replaced span always runs forward.
                if (startI>endI)
                {
                    int temp = startI;
                    startI = endI;
                    endI = temp;
                    Array.Reverse(lPoints);
                    Array.Reverse(pPoints);
                }
                interpLength = endI - startI + 1;
                retStatus = thisLinearInterpolation.LinearInterpolate(lPoints, pPoints, out resultXData, lPoints[0], lPoints[1], false, interpLength);
                if (retStatus)
                {
                    retStatus = BasicArrayMath.Replace(resultXData, 0, resultXData.Length-1,
                                                        resultData, startI);
                }
                if (!retStatus)
                    break;
            }
            // A failed segment ends the loop, so its failure is returned.
            return retStatus;
        }

	}
}
