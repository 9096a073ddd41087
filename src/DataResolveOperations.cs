/*
 * Resamples data vectors onto a requested x range and spacing. MatchResolution picks the route.
 * When the source is coarser than the target, it first runs InterpDeresolve, which halves or
 * doubles the spacing by whole factors of two. It then either cuts a slice or calls Interpolate,
 * which spline-resamples onto the target grid and pads past the source's end with the last value.
 * ShiftXAxis moves data along x by padding a shifted clone and resampling it back onto the
 * original grid through Interpolate. A failed step makes each method return null.
 */
using System;
using System.Collections.Generic;

using NorleriaUtilities;
using DataVectorInterfaces;
using BasicMathOperations;

using DataVectorOperations;

namespace DataVectorOperations
{
    public class DataResolveOperations
    {
        /// <summary>
        /// Start and end are put in ascending order first. If the source spacing exceeds DeltaFreq,
        /// InterpDeresolve refines it toward the target; otherwise a clone is used and the work is
        /// left to Interpolate. The spacing is compared with its sign, so a negative spacing is
        /// below any positive DeltaFreq and takes the clone route.
        /// </summary>
        public static IDataVector MatchResolution(IDataVector DataVector, double StartFreq, double EndFreq, double DeltaFreq)
        {
            IDataVector startingVector = null;
            IDataVector returnVector = null;

            if (StartFreq > EndFreq)
            {
                double          tempVal = StartFreq;

                StartFreq = EndFreq;
                EndFreq = tempVal;
            }

            double          startingVectorSpacing = VectorTools.GetDataSpacing(DataVector);
            bool            useInterp = false;

            if (startingVectorSpacing > DeltaFreq)
                useInterp = true;

            
            if (useInterp)
            {
                startingVector = DataResolveOperations.InterpDeresolve(DataVector, StartFreq, EndFreq, DeltaFreq);
                if (startingVector != null)
                    startingVectorSpacing = VectorTools.GetDataSpacing(startingVector);
            }
            else
            {
                // just clone it - we will handle resizing at next step
                DataVector.CloneTo(ref startingVector);
            }

            if (startingVector != null)
            {
                // The slice route needs the spacing to equal DeltaFreq exactly and the data's end
                // x to be a whole multiple of DeltaFreq. Example: end 4000 with DeltaFreq 2 gives
                // 2000.1, truncated to 2000, and 2 × 2000 = 4000 matches, so the range is
                // extracted. An end of 4001 gives 2000.6, truncated to 2000, and 4000 does not
                // match, so Interpolate runs. The added 0.1 keeps a quotient such as 1999.9999
                // from truncating to 1999.
                if (startingVectorSpacing == DeltaFreq)
                {

                    // Can we just cut a slice from the start and end?
                    double          origData_StartFreq = 0;
                    double          origData_EndFreq = 0;
                    VectorTools.XDataRange(startingVector, out origData_StartFreq, out origData_EndFreq);

                    startingVectorSpacing = origData_EndFreq / DeltaFreq + 0.1;
                    int             intSpacing = (int)startingVectorSpacing;
                    startingVectorSpacing = DeltaFreq * intSpacing;
                    if (startingVectorSpacing == origData_EndFreq)
                    {
                        returnVector = VectorTools.ExtractDataVector(startingVector, StartFreq, EndFreq);
                    }
                    else
                    {
                        // have to interpolate - set up the freq range desired and the step width
                        returnVector = Interpolate(startingVector, StartFreq, EndFreq, DeltaFreq);
                    }
                }
                else
                {
                    // have to interpolate - set up the freq range desired and the step width
                    returnVector = Interpolate(startingVector, StartFreq, EndFreq, DeltaFreq);
                }
            }
            return returnVector;
        }

        /// <summary>
        /// Changes the spacing of the StartFreq..EndFreq slice by factors of two until it is within
        /// about 10% of TargetSpacing. A target below 0.9 of the current spacing halves it
        /// repeatedly, and a target above 1.1 times it doubles it repeatedly. Anything between
        /// leaves the points alone. RemoveNans is applied to the area data before resampling, and
        /// ResetNans puts the recorded NaNs back after the axis is updated. Returns null if the
        /// extraction or an element insertion fails.
        /// </summary>
        public static IDataVector InterpDeresolve(IDataVector DataVector, double StartFreq, double EndFreq, double TargetSpacing)
        {
            bool retStatus = true;
            IDataVector returnVector = null;
            IVectorAxis dataAxis = null;
            IVectorAxis xAxis = null;
            double[] yData = null;
            List<double> nanIndexes = new List<double>();
            List<double> slopes = new List<double>();

            returnVector = null;

            if (DataVector != null)
            {
                double CurrentSpacing = Math.Abs(VectorTools.GetDataSpacing(DataVector));

                returnVector = VectorTools.ExtractDataVector(DataVector, StartFreq, EndFreq);
                if (returnVector == null)
                    return (returnVector);

                // remember the NaN positions so they can be restored afterwards
                VectorTools.LocateNans(returnVector, nanIndexes, slopes);

                returnVector.GetDataByType(DimensionTypes.Area, ref yData);
                VectorTools.RemoveNans(yData);
                
                returnVector.GetAxisByType(DimensionTypes.AbscissaAxis, ref xAxis);
                returnVector.GetAxisByType(DimensionTypes.OrdinateAxis, ref dataAxis);

                double              fStartFreq = xAxis.First;
                double              fEndFreq = xAxis.Last;
                int                 numPts = xAxis.NumElements;
                int                 unitType = xAxis.AxisUnit;

                if (TargetSpacing < (0.9 * CurrentSpacing))
                {
                    // Each pass turns n points into 2n − 1: the old values land on the even
                    // indices and the new odd ones are filled in. Example: 3 points a, b, c become
                    // a, ?, b, ?, c with the spacing halved.
                    while (retStatus && (TargetSpacing < (0.8999999761581421 * CurrentSpacing)))
                    {
                        // add space at end of x axis and y array
                        retStatus = VectorTools.AddElements(returnVector, numPts - 1, false);
                        if (retStatus)
                        {
                            returnVector.GetDataByType(DimensionTypes.Area, ref yData);

                            // Copies run from the last value down so that no value is overwritten
                            // before it has been moved to its doubled index; index 0 stays put.
                            for (int k = numPts; k > 0; k--)
                            {
                                int     kMinus1 = k - 1;
                                int     jThisIter = 2 * kMinus1;
                                // answer is already in spot 0
                                yData[jThisIter] = yData[kMinus1];
                            }

                            // The first and last gaps use the midpoint of their two neighbours,
                            // since a four-point stencil would reach past the ends. Interior gaps
                            // use (9(b + c) − (a + d)) / 16, built from two points on each side.
                            // With numPts 3, index 1 fills yData[1] from yData[0] and yData[2],
                            // and index 2 fills yData[3] from yData[2] and yData[4].
                            for (int index = 1; index < numPts; index++)
                            {
                                // special case - startpoint:
                                if (index == 1)
                                    yData[1] = 0.5 * (yData[0] + yData[2]);
                                else
                                    if (index == (numPts - 1))
                                    yData[(2 * numPts) - 3] = 0.5 * (yData[(2 * numPts) - 4] + yData[(2 * numPts) - 2]);
                                else
                                    yData[(2 * index) - 1] = (9.0 * (yData[(2 * index) - 2] + yData[(2 * index)]) - (yData[(2 * index) - 4] + yData[(2 * index) + 2])) / 16.0;
                            }
                            // done
                            numPts += (numPts - 1);
                            CurrentSpacing = CurrentSpacing / 2.0;
                        }
                    }
                }
                else if (TargetSpacing > (1.1 * CurrentSpacing))
                {

                    // Each pass keeps every second point. Before thinning, the start and end each
                    // move one step inward when their x divided by the spacing, plus 0.2 and
                    // truncated, is odd. The kept points then sit on even multiples of the old
                    // spacing, which are multiples of the new one. Example: start 1001 with
                    // spacing 1 is odd, so the start becomes 1002, offset becomes 1, and indices
                    // 1, 3, 5 and so on are kept.
                    while (TargetSpacing > (1.1 * CurrentSpacing))
                    {
                        int offset = 0;
                        int j = (int)(fStartFreq / CurrentSpacing + 0.2f);
                        if (BasicMathTools.IsOdd(j))
                        {
                            fStartFreq += CurrentSpacing * Math.Sign(fEndFreq - fStartFreq);
                            offset++;
                        }
                        j = (int)(fEndFreq / CurrentSpacing + 0.2f);
                        if (BasicMathTools.IsOdd(j))
                            fEndFreq -= CurrentSpacing * Math.Sign(fEndFreq - fStartFreq);
                        returnVector.GetDataByType(DimensionTypes.Area, ref yData);
                        j = 0;
                        // Kept points are packed in order into the front of the array, then the
                        // unused tail of numPts − j elements is removed from the end.
                        for (int index = offset; index < numPts; index += 2)
                        {
                            yData[j] = yData[index];
                            j++;
                        }
                        VectorTools.RemoveElements(returnVector, numPts - j, false);	// remove from end
                        numPts = j;
                        CurrentSpacing *= 2.0;
                    }
                }
                // Only the abscissa end points and the count are written; the spacing follows from
                // them. After a failed insertion the partly built vector is dropped and null is
                // returned.
                if (retStatus)
                {
                    returnVector.GetAxisByType(DimensionTypes.AbscissaAxis, ref xAxis);
                    returnVector.GetAxisByType(DimensionTypes.OrdinateAxis, ref dataAxis);
                    xAxis.First = fStartFreq;
                    xAxis.Last = fEndFreq;
                    xAxis.NumElements = numPts;
                    VectorTools.ResetNans(returnVector, nanIndexes, slopes);
                }
                else
                    returnVector = null;
            }
            return returnVector;
        }

        /// <summary>
        /// Spline-resamples DataVector onto StartFreq, StartFreq + DeltaFreq, and so on, with
        /// NumPts = (int)((EndFreq − StartFreq) / DeltaFreq + 1.002) points. Interpolation stops at
        /// the last grid point not past the source's end x, and the rest is padded with the last
        /// interpolated value. Example: StartFreq 0, EndFreq 10, DeltaFreq 2 and a source ending at
        /// 7 give NumPts 6. The first loop reaches 10 with iNumPts 6, and the second steps back to
        /// 6 with iNumPts 4. Points 0, 2, 4 and 6 are interpolated, then two copies of the value at
        /// 6 are appended.
        /// </summary>
        public static IDataVector Interpolate(IDataVector DataVector, double StartFreq, double EndFreq, double DeltaFreq)
        {
            IDataVector returnVector = null;
            double startX = 0;
            double stopX = 0;
            double[] interpBuff = null;
            double[] yData = null;
            bool retStatus = false;

            // Interpolate the input vector

            // ----------------------------------------
            // swap values if necessary
            if (EndFreq < StartFreq)
            {
                double      tempVal = StartFreq;

                StartFreq = EndFreq;
                EndFreq = tempVal;
            }
            
            // get the source range and spacing
            VectorTools.XDataRange(DataVector, out startX, out stopX);
            DataVector.GetDataByType(DimensionTypes.Area, ref yData);
            double                  vectorSpacing = VectorTools.GetDataSpacing(DataVector);

            // A zero spacing from GetDataSpacing is replaced by the average step over the source x
            // range.
            if (vectorSpacing == 0)
                vectorSpacing = (stopX - startX) / (yData.Length - 1);

            int NumPts = (int)((EndFreq - StartFreq) / DeltaFreq + 1.002);
            double iStartFreq = StartFreq;
            double iEndFreq = StartFreq;
            
            // let iEndFreq = min(the end frequency selected, the end frequency of the original data have the same delta between pts)
            int iNumPts = 1;
            while (iEndFreq < EndFreq)
            {
                iEndFreq = iStartFreq + DeltaFreq * iNumPts;
                iNumPts++;
            }
            while (iEndFreq > stopX)
            {
                iNumPts--;
                iEndFreq = (iStartFreq + DeltaFreq * (iNumPts - 1));
            }


            // validate sizes
            if ((iStartFreq > iEndFreq) || ((EndFreq - StartFreq) < DeltaFreq))
            {
                return null;
            }

            if (iNumPts > NumPts)
            {
                iNumPts = NumPts;
                iEndFreq = (iStartFreq + DeltaFreq * (iNumPts - 1));
            }

            DataVector.CloneTo(ref returnVector);
            if (returnVector != null)
            {
                // retStatus is set true here and cleared only after the interpolation and the
                // range update succeed. It therefore ends true only when one of them failed, and
                // that case discards the clone and returns null.
                retStatus = true;
                interpBuff = SplineInterpolate.Interpolate(yData, startX, vectorSpacing, iStartFreq, DeltaFreq, iNumPts);
                if ((interpBuff != null) && VectorTools.SetNewDataAndRange(returnVector, iStartFreq, iEndFreq, interpBuff))
                {
                    // now if desired range is longer than original range shove extra values on the end
                    int             additionalSpace = 0;
                    int             oldNumPts = iNumPts;
                    double[] padData = null;

                    while (iNumPts < NumPts)
                    {
                        additionalSpace++;
                        iNumPts++;
                        iEndFreq += DeltaFreq;
                    }
                    if (additionalSpace > 0)
                    {
                        VectorTools.AddElements(returnVector, additionalSpace, false);
                        returnVector.GetDataByType(DimensionTypes.Area, ref padData);
                        for (int j = 0; j < additionalSpace; j++)
                        {
                            padData[oldNumPts + j] = padData[oldNumPts + j - 1];
                        }
                    }
                    retStatus = false;
                }
                if (retStatus)
                    returnVector = null;
            }
            return returnVector;
        }

        /// <summary>
        /// Moves the data by DataShift along x while keeping the output on the input's own grid.
        /// The clone's axis ends are shifted, and the uncovered side is padded with copies of the
        /// nearest edge value. Interpolate then resamples from the original startX to stopX at the
        /// original spacing. Example: startX 400, spacing 2 and DataShift 5 put the shifted start
        /// at 405. Three steps (403, 401, 399) reach back past 400, so three copies of the first
        /// value go in front.
        /// </summary>
        public static IDataVector ShiftXAxis(IDataVector DataVector, double DataShift)
        {
            IDataVector intermediateController = null;
            IDataVector returnVector = null;

            double startX = 0;
            double stopX = 0;
            double[] yData = null;
            double                  sourceSpacing = 0;

            // Shift an axis
            // calculate the step

            VectorTools.XDataRange(DataVector, out startX, out stopX);
            DataVector.GetDataByType(DimensionTypes.Area, ref yData);

            sourceSpacing = VectorTools.GetDataSpacing(DataVector);
            if (sourceSpacing == 0)
                sourceSpacing = (stopX - startX) / (yData.Length - 1);

            DataVector.CloneTo(ref intermediateController);
            // A descending vector is shifted as the ascending one and turned back at the end.
            bool                    descending = (sourceSpacing < 0);
            if (descending)
            {
                VectorTools.Reverse(intermediateController);
                VectorTools.XDataRange(intermediateController, out startX, out stopX);
                sourceSpacing = -sourceSpacing;
            }
            IVectorAxis             xAxis = null;

            intermediateController.GetAxisByType(DimensionTypes.AbscissaAxis, ref xAxis);
            // A clone without an abscissa axis gives a null result.
            if (xAxis != null)
            {
                int             elementOffset = 0;

                xAxis.First += DataShift;
                xAxis.Last += DataShift;

                if (DataShift > 0)
                {
                    double              xStart = xAxis.First;
                    
                    while (startX < xStart)
                    {
                        elementOffset++;
                        xStart -= sourceSpacing;
                    }
                    if (VectorTools.AddElements(intermediateController, elementOffset, true))
                    {
                        if (intermediateController.GetDataByType(DimensionTypes.Area, ref yData))
                        {
                            for (int j = 0; j < elementOffset; j++)
                            {
                                yData[j] = yData[elementOffset];
                            }
                        }
                    }
                }
                else if (DataShift < 0)
                {
                    double              xEnd = xAxis.Last;

                    while (stopX > xEnd)
                    {
                        elementOffset++;
                        xEnd += sourceSpacing;
                    }
                    if (VectorTools.AddElements(intermediateController, elementOffset, false))
                    {
                        if (intermediateController.GetDataByType(DimensionTypes.Area, ref yData))
                        {
                            int         index = yData.Length;

                            // The last elementOffset slots, just appended, take the last original
                            // value, found at index Length − 1 − elementOffset.
                            for (int j = 1; j <= elementOffset; j++)
                            {
                                yData[index - j] = yData[index - 1 - elementOffset];
                            }
                        }
                    }
                }
                // The target range is the input's own ascending range, so the result keeps the
                // input's extent and spacing; a descending input is turned back afterwards.
                returnVector = DataResolveOperations.Interpolate(intermediateController, startX, stopX, sourceSpacing);
                if (descending && (returnVector != null))
                    VectorTools.Reverse(returnVector);
            }
            return returnVector;
        }
    }
}
