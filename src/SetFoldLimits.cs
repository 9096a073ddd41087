using System;
using System.Collections;
using NorleriaDefines;
using DataVectorResources;
using BasicMathOperations;
using DataVectorInterfaces;
using ParamObj;

namespace DataVectorOperations
{
    public class SetFoldLimits
    {
        /// <summary>
        /// Extends or trims the X axis so it covers the requested wavenumber range, then rewrites
        /// StartFreq and EndFreq with the limits actually reached. Returns the resulting point
        /// count, or 0 on any failure, including a missing SpectralInfo object, negative
        /// frequencies or zero sample spacing.
        /// </summary>
        public static int SetLimitsWithFolding(IDataVector DataVector, ref double StartFreq, ref double EndFreq)
        {
            bool ascending;
            int NumFolds;
            int i;

            double TempFrequency;
            double FoldOffset;
            float SampleSpacing;
            double ArrayCenter;
            double VectorEnd;

            int InputArrayEnd = 0;
            int NumPoints = 0;
            int ResNum = 0;

            // This method receives desired StartFreq and EndFreq (in wavenumber units) and goes
            // through the following steps:
            //
            // 1) Points are added (or removed) to the array so that the interferogram (or its FFT)
            //    covers the desired frequency range.
            // 2) The X-axis value (wavenumbers) are modified to account for any folding.
            //    Normally when the peak of the FFT is negative (ie, ascending = false) the range
            //    will be inverted when the folding is taken into account.
            // 3) The actual limits are passed back to the caller (in wavenumbers).

            if (DataVector == null)
            {
                return 0;
            }

            ParamObject pObj = null;

            IParamObjectList cont = DataVector as IParamObjectList;
            if (cont != null)
            {
                pObj = cont.GetParamObjectByName("DataContainers.SpectralInfo") as ParamObject;
            }

            if (pObj == null)
            {
                return 0;
            }

            // Access the actual axes
            IVectorAxis FirstAxis = null;
            IVectorAxis SecondAxis = null;
            VectorTools.GetPointers(DataVector, out FirstAxis, out SecondAxis);

            if (FirstAxis != null && SecondAxis != null)
            {
                if (FirstAxis.NumElements < 2)
                {
                    // With fewer than two points there is no spacing to map frequencies to
                    // indexes, so the vector is left unchanged.
                    return FirstAxis.NumElements;
                }

                if (StartFreq < 0 || EndFreq < 0)
                {
                    return 0;
                }

                SampleSpacing = (float)pObj.GetByName("SampleSpacing");

                if (BasicMathTools.Compare(SampleSpacing, 0))
                {
                    return 0;
                }

                // ArrayCenter is the folding frequency. For example, a LaserFrequency of 15798
                // with a SampleSpacing of 2 gives 7899, and every fold reflects about a multiple
                // of this value.
                ArrayCenter = (float)pObj.GetByName("LaserFrequency") / SampleSpacing;

                // An axis that already runs past the folding frequency cannot be unfolded by this
                // method, so the current point count is returned untouched.
                if (FirstAxis.First > ArrayCenter || FirstAxis.Last > ArrayCenter)
                {
                    return FirstAxis.NumElements;
                }

                // Note:
                // A user can input a weird frequency range that would cause a TON of artificial
                // points to be added.  For example, say "0.1 - 200" is entered when the vector
                // has points .11, .12, ... 5.xx, .11.  Well, we definately do not want to add
                // any 0.1 stuff.  GetLimitsFromMetaData is generally used, so let's just ensure
                // that the values entered are "solvable".
                // Ex: 500 <= ArrayCenter, 1640 <= ArrayCenter, ...

                // The 2.1 * Spacing skirt is taken out so the last point in the following
                // example doesn't cause another fold (overlap):  .1 - new Vector( 401.9, 1480, 2.1);

                VectorEnd = ArrayCenter - 2.1 * FirstAxis.Spacing;

                double RealStartFreq = StartFreq;
                double RealEndFreq = EndFreq;

                if (RealStartFreq > RealEndFreq)
                {
                    double TempFreq = RealStartFreq;
                    RealStartFreq = RealEndFreq;
                    RealEndFreq = TempFreq;
                }

                //  extend the frequencies to cover the folds
                //  determine end of folding - offset moves us into possible range
                DataVector.StartObjectChange();

                NumFolds = 1;
                ascending = false;
                // Counts how many multiples of ArrayCenter the start frequency lies beyond
                // VectorEnd. Each extra fold flips the direction. For example, with ArrayCenter
                // 1000 and VectorEnd 990, a start of 1500 gives NumFolds 2 and ascending true.
                FoldOffset = RealStartFreq;

                //  determine the sign of the initial trend
                while (FoldOffset > VectorEnd)
                {
                    NumFolds++;
                    ascending = !ascending;
                    FoldOffset -= ArrayCenter;
                }

                double CurrentStartFreq = RealStartFreq;
                double CurrentEndFreq = RealEndFreq;

                // the code below recalculates the range necessary
                // for the folded source frequencies
                if (NumFolds > 1)
                {
                    // Reflects each limit about every fold boundary from the outermost inward.
                    // With NumFolds 2 and ArrayCenter 1000, 1500 maps to 2*1000-1500 = 500.
                    for (i = NumFolds; i > 1; i--)
                    {
                        FoldOffset = (ArrayCenter * (i - 1));
                        CurrentStartFreq = FoldOffset + (FoldOffset - (CurrentStartFreq));
                        CurrentEndFreq = FoldOffset + (FoldOffset - (CurrentEndFreq));
                    }
                    // if the data shifted when folded it really did not
                    // change the ranges, they just get inverted (switched)
                    if (ascending)
                    {
                        // An odd number of reflections reverses the order, so start and end are
                        // swapped to keep the start the lower index.
                        FoldOffset = CurrentStartFreq;
                        CurrentStartFreq = CurrentEndFreq;
                        CurrentEndFreq = FoldOffset;
                    }
                }

                // Get the desired array indexes
                VectorTools.XPositionToIndex(DataVector, true,
                                        CurrentStartFreq,
                                        ref InputArrayEnd);
                // Snapping back through the index puts CurrentStartFreq exactly on a sample
                // position.
                VectorTools.IndexToXPosition(DataVector,
                                        InputArrayEnd,
                                        ref CurrentStartFreq);

                // Add or remove points to the front
                if (InputArrayEnd < 0)
                {
                    // A negative index means the desired start lies before the first point, so
                    // that many points are prepended.
                    ResNum = -InputArrayEnd;

                    if (!VectorTools.AddElements(DataVector, ResNum, true))
                    {
                        DataVector.EndObjectChange();
                        return 0;
                    }

                    // The header's peak positions follow the points added at the start.
                    AdjustInterferogramHeader(DataVector, true, true, ResNum);

                    VectorTools.IndexToXPosition(DataVector, 0, ref CurrentStartFreq);
                    VectorTools.IndexToXPosition(DataVector, ResNum - 1, ref VectorEnd);

                    // The new leading points hold no measurement, so they are filled with NaN.
                    if (!VectorOperations.Fill(DataVector, 0, ResNum - 1, double.NaN))
                    {
                        DataVector.EndObjectChange();
                        return 0;
                    }
                }
                else if (InputArrayEnd > 0)
                {
                    ResNum = InputArrayEnd;
                    if (!VectorTools.RemoveElements(DataVector,
                                            ResNum,
                                            true))
                    {
                        DataVector.EndObjectChange();
                        return 0;
                    }

                    AdjustInterferogramHeader(DataVector, false, true, ResNum);
                }

                VectorTools.XPositionToIndex(DataVector, true,
                                        CurrentEndFreq,
                                        ref InputArrayEnd);
                VectorTools.IndexToXPosition(DataVector,
                                        InputArrayEnd,
                                        ref CurrentEndFreq);

                // Add or remove points to the end
                if (InputArrayEnd >= FirstAxis.NumElements)
                {
                    // An index at or beyond the last element means points must be appended. The +1
                    // converts the index into a count.
                    ResNum = InputArrayEnd - FirstAxis.NumElements + 1;
                    if (!VectorTools.AddElements(DataVector,
                                        ResNum,
                                        false))
                    {
                        DataVector.EndObjectChange();
                        return 0;
                    }

                    AdjustInterferogramHeader(DataVector, true, false, ResNum);

                    VectorTools.IndexToXPosition(DataVector, FirstAxis.NumElements - 1, ref VectorEnd);
                    VectorTools.IndexToXPosition(DataVector,
                        FirstAxis.NumElements - ResNum,
                        ref CurrentStartFreq);


                    // The appended tail spans from NumElements-ResNum to NumElements-1, and it is
                    // also filled with NaN.
                    if (!VectorOperations.Fill(DataVector,
                                        FirstAxis.NumElements - ResNum,
                                        FirstAxis.NumElements - 1,
                                        double.NaN))
                    {
                        DataVector.EndObjectChange();
                        return 0;
                    }
                }
                else
                {
                    // Otherwise the points after the end index are trimmed. Here ResNum may be 0,
                    // and the header adjustment then does nothing.
                    ResNum = FirstAxis.NumElements - InputArrayEnd - 1;
                    if (!VectorTools.RemoveElements(DataVector,
                                            ResNum,
                                            false))
                    {
                        DataVector.EndObjectChange();
                        return 0;
                    }

                    AdjustInterferogramHeader(DataVector, false, false, ResNum);
                }


                DataVector.EndObjectChange();

                NumPoints = FirstAxis.NumElements;

                //  Fill in the new start and end frequencies
                StartFreq = FirstAxis.First;
                EndFreq = FirstAxis.Last;

                //  Another similar piece of code, again converting to the
                //  right coordinates again.  Yuck.  This could have been stored
                //  instead of recalculating So if you have multiple folds (overlap
                //  region) then the direction reverses. Makes me dizzy.
                if (NumFolds > 1)
                {
                    // Maps the stored axis limits back into folded coordinates. The loop runs in
                    // the opposite direction from the one above, from the innermost boundary
                    // outward.
                    CurrentStartFreq = StartFreq;
                    CurrentEndFreq = EndFreq;

                    for (i = 1; i < NumFolds; i++)
                    {
                        FoldOffset = (ArrayCenter * i);
                        CurrentStartFreq = FoldOffset + (FoldOffset - (CurrentStartFreq));
                        CurrentEndFreq = FoldOffset + (FoldOffset - (CurrentEndFreq));
                    }
                    // again if shifted need to switch the range
                    if (ascending)
                    {
                        FoldOffset = CurrentStartFreq;
                        CurrentStartFreq = CurrentEndFreq;
                        CurrentEndFreq = FoldOffset;

                        // ordering for the spectrum may have to be switched
                        // when ascending flag is true reverse the data array's order.
                        double[] DataArray = null;
                        // When the folded range is inverted, the Y data is reversed in place so
                        // that it matches the swapped First and Last.
                        SecondAxis.GetData(ref DataArray);

                        int pBufLeftIdx = 0;
                        int pBufRightIdx = NumPoints - 1;
                        ResNum = NumPoints / 2;
                        for (InputArrayEnd = 0; InputArrayEnd < ResNum; InputArrayEnd++)
                        {
                            TempFrequency = DataArray[pBufLeftIdx];
                            DataArray[pBufLeftIdx] = DataArray[pBufRightIdx];
                            DataArray[pBufRightIdx] = TempFrequency;
                            pBufLeftIdx++;
                            pBufRightIdx--;
                        }
                    }
                    StartFreq = CurrentStartFreq;
                    EndFreq = CurrentEndFreq;
                    // The axis limits are set last, so that they reflect the folded frequencies
                    // and not the raw ones.
                    FirstAxis.First = CurrentStartFreq;
                    FirstAxis.Last = CurrentEndFreq;
                }
            }

            return NumPoints;
        }

        /// <summary>
        /// Adds or removes points to the Interferogram, adjusting the Sampling header appropriately.
        /// </summary>
        public static bool AdjustInterferogramHeader(IDataVector DataVector, bool AddPoints, bool AddToStart, int NumPoints)
        {
            // Only digitizer-unit data carries peak-position headers. For other units the axes are
            // left alone and true is returned.
            if (DataVector == null)
            {
                return false;
            }

            IVectorAxis FirstAxis;
            IVectorAxis SecondAxis;

            VectorTools.GetPointers(DataVector, out FirstAxis, out SecondAxis);
            if (FirstAxis == null || SecondAxis == null)
            {
                return false;
            }

            if (SecondAxis.AxisUnit != VectorUnits.VectorUnitType.DigitizerUnits)
            {
                return true;
            }

            if (NumPoints < 0)
            {
                return false;
            }
            else if (NumPoints == 0)
            {
                return true;
            }
            
            ParamObject pObj = null;
            IParamObjectList cont = DataVector as IParamObjectList;
            if (cont != null)
            {
                pObj = cont.GetParamObjectByName("DataContainers.SpectralInfo") as ParamObject;
            }

            bool status = false;

            if (pObj != null)
            {
                uint PhysPeakPos = 0;
                uint ZPDPos = 0;

                bool foundPP = false;
                ArrayList paramNames = pObj.ListParamNames();
                // Newer headers store PhysicalPeakPos and ZPDPos. Older ones use FinalPeakPos and
                // a float InterpolatedPeak, and both forms are written back in the form they were
                // read.
                for (int i = 0; i < paramNames.Count; i++)
                {
                    if (paramNames[i].Equals("PhysicalPeakPos"))
                    {
                        foundPP = true;
                    }
                }

                if (foundPP == true)
                {
                    PhysPeakPos = (uint)pObj.GetByName("PhysicalPeakPos");
                    ZPDPos = (uint)pObj.GetByName("ZPDPos");
                }
                else
                {
                    PhysPeakPos = (uint)pObj.GetByName("FinalPeakPos");
                    ZPDPos = (uint)(float)pObj.GetByName("InterpolatedPeak");
                }

                if (AddPoints == true && AddToStart != false)
                {
                    // Prepending points moves the peak positions to higher index values. AddElements
                    // has already moved the axis. Points added or removed at the end change no
                    // header value.
                    PhysPeakPos += (uint)NumPoints;
                    ZPDPos += (uint)NumPoints;
                }
                else if (AddPoints == false)
                {
                    if (AddToStart == true)
                    {
                        // These are unsigned values, so a shift larger than the current value
                        // wraps around instead of going negative.
                        PhysPeakPos -= (uint)NumPoints;
                        ZPDPos -= (uint)NumPoints;
                    }
                }

                if (foundPP == true)
                {
                    pObj.SetByName("PhysicalPeakPos", PhysPeakPos);
                    pObj.SetByName("ZPDPos", ZPDPos);
                }
                else
                {
                    pObj.SetByName("FinalPeakPos", PhysPeakPos);
                    pObj.SetByName("InterpolatedPeak", (float)ZPDPos);
                }

                status = true;
            }

            return status;
                        
        }
    }
}
