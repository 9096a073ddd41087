/*
 * Removes the CO2 or H2O bands from a spectrum by subtracting a scaled reference absorption
 * spectrum. CO2Correction and H2OCorrection clone the given reference and bring the clone to the
 * sample's data unit, spacing and range with MatchReferenceToSample. They then build a band-only
 * reference: GenerateCO2ReferenceSpectrum or GenerateH2OReferenceSpectrum replaces the regions
 * outside the gas bands with straight lines, using AveragedStraightLineGenerate and
 * StraightLineGenerate. SpectrumCorrection converts both spectra to absorbance and uses
 * PreAccordianSpectrum and AccordianSpectrum to regrid the reference to the sample's laser
 * frequency. It then fits a least-squares scale over a window and subtracts. Data vectors are
 * edited in place between StartObjectChange and EndObjectChange, and failure is reported by
 * returning false.
 */
using System;
using System.ComponentModel.Design;
using System.Text;


using NorleriaDefines;
using DataVectorInterfaces;
using BasicMathOperations;
using ParamObj;


namespace DataVectorOperations
{
    /// <summary>
    /// Holds no state. The constructor sets nothing up, and all the operations are static methods
    /// that take the data vectors they work on as arguments.
    /// </summary>
    public class AdvancedOperations
    {
        public AdvancedOperations()
        {
        }

        /// <summary>
        /// Corrects Sample in place for CO2 using Reference. Only the path with bGenerateReference
        /// false is implemented; passing true returns false before anything is changed. The
        /// matching and band generation act on the clone WorkingReference. Sample is changed only
        /// by SpectrumCorrection over the 2250 to 2400 window, and ' CO2 Corrected' is appended to
        /// its title only when that succeeds.
        /// </summary>
        public static bool CO2Correction(IDataVector Sample, IDataVector Reference, bool bGenerateReference)
        {
            if ((Reference == null) || (Sample == null))
            {
                return false;
            }
            bool bRet = false;
            IDataVector WorkingReference = null;
            IVectorAxis FrequencyAxis2 = null;
            
            // The sample must have an X axis; without one, false is returned before any work is
            // done.
            bRet = Sample.GetAxisByType(DimensionTypes.XAxis,ref FrequencyAxis2);
            if (!bRet || FrequencyAxis2 == null)
            {
                return false;
            }
            if (!bGenerateReference)
            {
                Reference.CloneTo(ref WorkingReference);
            }
            else
            {
                return false; // Not using calculating values as references
            }
            if (WorkingReference == null)
            {
                return false;
            }
            // Converts the clone to the sample's data unit and aligns its spacing and range. A
            // spacing that differs by more than 10 % makes this fail, and the correction stops
            // here.
            bRet = MatchReferenceToSample(Sample, WorkingReference);
            if (!bRet)
            {
                return false;
            }
            IDataVector SCR = null;
            // SCR is a further clone of the matched reference in which the off-band regions are
            // flattened to straight lines.
            bRet = GenerateCO2ReferenceSpectrum(WorkingReference, out SCR);
            if (bRet && (SCR != null))
            {
                // The subtraction and the title change are bracketed by StartObjectChange and
                // EndObjectChange. EndObjectChange is reached whether the correction succeeded or
                // not.
                Sample.StartObjectChange();
                // The window is passed high end first, as 2400 then 2250; SpectrumCorrection
                // orders the two values itself.
                bRet = SpectrumCorrection(Sample, SCR, 2400, 2250);
                if (bRet)
                    Sample.Title = Sample.Title + " CO2 Corrected";
                Sample.EndObjectChange();
            }
            return bRet;
        }

        /// <summary>
        /// Follows the same sequence as CO2Correction, but uses the H2O band generator and a 3400
        /// to 4000 correction window. On success the title gains ' H2O Corrected'.
        /// </summary>
        public static bool H2OCorrection(IDataVector Sample, IDataVector Reference, bool bGenerateReference)
        {
            if ((Reference == null) || (Sample == null))
            {
                return false;
            }
            bool bRet = false;
            IDataVector WorkingReference = null;
            IVectorAxis FrequencyAxis2 = null;
            
            bRet = Sample.GetAxisByType(DimensionTypes.XAxis,ref FrequencyAxis2);
            if (!bRet || FrequencyAxis2 == null)
            {
                return false;
            }
            if (!bGenerateReference)
            {
                Reference.CloneTo(ref WorkingReference);
            }
            else
            {
                return false; // Not using calculating values as references
            }
            if (WorkingReference == null)
            {
                return false;
            }
            bRet = MatchReferenceToSample(Sample, WorkingReference);
            if (!bRet)
            {
                return false;
            }
            IDataVector SCR = null;
            bRet = GenerateH2OReferenceSpectrum(WorkingReference, out SCR);
            if (bRet && (SCR != null))
            {
                Sample.StartObjectChange();
                bRet = SpectrumCorrection(Sample, SCR, 4000, 3400);
                if (bRet)
                    Sample.Title = Sample.Title + " H2O Corrected";
                Sample.EndObjectChange();
            }
            return bRet;
        }

        /// <summary>
        /// Builds CO2Reference as a clone of Reference in which three regions are replaced by
        /// straight lines between nine-point averages. The regions are 2450 up to the top of the
        /// axis, 800 to 2200 clipped to the axis, and the bottom of the axis up to 600. Only
        /// roughly 600 to 800 and 2200 to 2450 keep their measured shape. Only the clone is edited.
        /// On any failure the out value is null and false is returned.
        /// </summary>
        public static bool GenerateCO2ReferenceSpectrum(IDataVector Reference, out IDataVector CO2Reference)
        {
            CO2Reference = null;
            if (Reference == null)
            {
                return false;
            }
            bool bRet = true;
            IVectorAxis DataVectorAxis = null;
            IVectorAxis FreqVectorAxis = null;
            double[] YData = null;

            Reference.CloneTo(ref CO2Reference);
            if (CO2Reference == null)
            {
                return false;
            }

            bRet = VectorTools.GetPointers(CO2Reference, out YData, out FreqVectorAxis, out DataVectorAxis);
            if (!bRet)
            {
                return false;
            }
            
            double ds, de;
            // Rs and Re are the low and high ends of the axis whichever way it runs. For example,
            // an axis from 4000 down to 400 gives Rs 400 and Re 4000.
            double Rs = FreqVectorAxis.First;
            double Re = FreqVectorAxis.Last;
            if (Rs > Re)
            {
                Rs = FreqVectorAxis.Last;
                Re = FreqVectorAxis.First;
            }
            ds = 2450;
            // The top region is optional. On an axis ending at or below 2450 it is skipped, and
            // bRet stays true.
            if (ds < Re)
            {
                de = Re;
                bRet = bRet & AveragedStraightLineGenerate(CO2Reference, ds, de);
            }
            if (bRet)
            {
                ds = 800;
                de = 2200;
                // The middle region is required. If 800 to 2200 misses the axis entirely the build
                // fails. Otherwise the region is clipped; for example, an axis from 1000 to 4000
                // gives ds 1000 and de 2200.
                if ((ds < Re) && (de > Rs))
                {
                    if (de > Re)
                    {
                        de = Re;
                    }
                    if (ds < Rs)
                    {
                        ds = Rs;
                    }
                    bRet = AveragedStraightLineGenerate(CO2Reference, ds, de);
                }
                else
                {
                    bRet = false;
                }
            }
            if (bRet)
            {
                de = 600;
                // The bottom region is skipped when the axis starts at or above 600.
                if (de > Rs)
                {
                    ds = Rs;
                    bRet = AveragedStraightLineGenerate(CO2Reference, ds, de);
                }
            }
            // On failure the partly edited clone is dropped, so the caller never receives it.
            if (!bRet)
            {
                CO2Reference = null;
            }
            return bRet;
        }

        /// <summary>
        /// Works like GenerateCO2ReferenceSpectrum, with different regions flattened. These are
        /// 4000 up to the top of the axis (optional), 2090 to 3300 (required, clipped to the axis),
        /// and the bottom of the axis up to 1250. That leaves roughly 1250 to 2090 and 3300 to 4000
        /// with their measured shape.
        /// </summary>
        public static bool GenerateH2OReferenceSpectrum(IDataVector Reference, out IDataVector H2OReference)
        {
            H2OReference = null;
            if (Reference == null)
            {
                return false;
            }
            bool bRet = true;
            IVectorAxis DataVectorAxis = null;
            IVectorAxis FreqVectorAxis = null;
            double[] YData = null;

            Reference.CloneTo(ref H2OReference);
            if (H2OReference == null)
            {
                return false;
            }

            bRet = VectorTools.GetPointers(H2OReference, out YData, out FreqVectorAxis, out DataVectorAxis);
            if (!bRet)
            {
                return false;
            }
            
            double ds, de;
            double Rs = FreqVectorAxis.First;
            double Re = FreqVectorAxis.Last;
            if (Rs > Re)
            {
                Rs = FreqVectorAxis.Last;
                Re = FreqVectorAxis.First;
            }
            ds = 4000;
            if (ds < Re)
            {
                de = Re;
                bRet = bRet & AveragedStraightLineGenerate(H2OReference, ds, de);
            }
            if (bRet)
            {
                ds = 2090;
                de = 3300;
                if ((ds < Re) && (de > Rs))
                {
                    if (de > Re)
                    {
                        de = Re;
                    }
                    if (ds < Rs)
                    {
                        ds = Rs;
                    }
                    bRet = AveragedStraightLineGenerate(H2OReference, ds, de);
                }
                else
                {
                    bRet = false;
                }
            }
            if (bRet)
            {
                de = 1250;
                if (de > Rs)
                {
                    ds = Rs;
                    bRet = AveragedStraightLineGenerate(H2OReference, ds, de);
                }
            }
            if (!bRet)
            {
                H2OReference = null;
            }
            return bRet;
        }

        /// <summary>
        /// Replaces Sample's Y values between StartX and EndX with a straight line. The line's two
        /// end values are nine-point averages centred on the ends of the range, so single noisy
        /// points do not set it. The range is first ordered to the axis direction and pulled in to
        /// keep a margin from each array end. A range that becomes empty returns true without any
        /// change. The method works on the Y array from VectorTools.GetPointers and draws the line
        /// through StraightLineGenerate.
        /// </summary>
        public static bool AveragedStraightLineGenerate(IDataVector Sample, double StartX, double EndX)
        {
            if (Sample == null)
            {
                return false;
            }
            bool bRet = true;
            int NN = 9;
            int NoE2;
            double tempD;
            int StartI, EndI;
            IVectorAxis DataVectorAxis = null;
            IVectorAxis XVectorAxis = null;
            double[] YData = null;

            bRet = VectorTools.GetPointers(Sample, out YData, out XVectorAxis, out DataVectorAxis);
            if (!bRet)
            {
                return false;
            }

            double XStart = XVectorAxis.First;
            double XEnd = XVectorAxis.Last;
            int NoE = XVectorAxis.NumElements;

            // Puts the range in ascending order before the axis direction is considered.
            if (StartX > EndX)
            {
                tempD = StartX;
                StartX = EndX;
                EndX = tempD;
            }
            // On a descending axis the range runs from the higher X down.
            if (XStart > XEnd)
                BasicMathTools.OrderValues(ref EndX, ref StartX);
            double Stepped = XVectorAxis.Spacing;
            // NoE2 is the half-width, 4 for an NN of 9. Recomputing NN as 2 * NoE2 + 1 forces an
            // odd window with a centre point; for example, an NN of 8 would become 9.
            NoE2 = NN / 2;
            NN = (NoE2 * 2) + 1;
            // The range is pulled in by NoE2 points on each side so the nine-point averages below
            // stay inside the array. Multiplying by Stepped compares along the axis's direction.
            if ((EndX - (XEnd - Stepped * NoE2)) * Stepped > 0)
            {
                EndX = XEnd - Stepped * NoE2;
            }
            if ((StartX - (XStart + Stepped * NoE2)) * Stepped < 0)
            {
                StartX = XStart + Stepped * NoE2;
            }
            // If the clipped range has no length along the axis direction, there is nothing to
            // draw, and this counts as success.
            if ((StartX - EndX) * Stepped >= 0)
            {
                return true;
            }

            // The index region is widened by NoE2 points on each side, so StartI and EndI are the
            // outer points of the two averaging windows. For example, a range of 1000 to 2000 on
            // spacing 1 asks for 996 to 2004, and the averages land four points in from each end.
            double StartXV = StartX - Stepped * NoE2;
            double EndXV = EndX + Stepped * NoE2;
            int NumElm = FrequencyRegionToIndexRegion(Sample, ref StartXV, ref EndXV, out StartI, out EndI);
            if (NumElm > 0)
            {
                int i;
                Sample.StartObjectChange();
                i = StartI;
                // The NaN points are skipped in the sum and in the count, so the average is taken
                // over the finite points alone.
                tempD = 0.0;
                int NumFinite = 0;
                for (int j = 0; j < NN; j++)
                {
                    if (!BasicMathTools.IsNaN(YData[i]))
                    {
                        tempD += YData[i];
                        NumFinite++;
                    }
                    i++;
                }

                // If all nine points are NaN, NumFinite is 0 and 0.0 / 0 gives NaN.
                // StraightLineGenerate then skips that end inward as a missing value.
                tempD = tempD / NumFinite;
                YData[StartI + NoE2] = tempD;

                // The end window is the last NN points of the region, finishing at EndI.
                i = EndI - NN + 1;
                tempD = 0.0;
                NumFinite = 0;
                for (int j = 0; j < NN; j++)
                {
                    if (!BasicMathTools.IsNaN(YData[i]))
                    {
                        tempD += YData[i];
                        NumFinite++;
                    }
                    i++;
                }

                tempD = tempD / NumFinite;
                YData[EndI - NoE2] = tempD;

                // Moves StartXV and EndXV back onto the two averaged centre points, so the line is
                // drawn between the new values.
                StartXV += Stepped * NoE2;
                EndXV -= Stepped * NoE2;
                if ((StartX - EndX) * Stepped < 0)
                {
                    bRet = StraightLineGenerate(Sample, StartXV, EndXV);
                }
                Sample.EndObjectChange();
            }
            return bRet;
        }

        /// <summary>
        /// Overwrites the Y values from StartFreq to EndFreq with a line joining the values at the
        /// two ends. NaN end points are skipped inward, moving the end frequency by one spacing per
        /// skipped point. Skipping stops at a finite value or when a single point remains. The line
        /// comes from LinearInterpolations.LinearInterpolate, asked for NumElm values between SFreq
        /// and EFreq. An empty region, or one with a single remaining point, returns true with
        /// nothing written.
        /// </summary>
        public static bool StraightLineGenerate(IDataVector Sample, double StartFreq, double EndFreq)
        {
            if (Sample == null)
            {
                return false;
            }
            bool bRet = true;
            IVectorAxis DataVectorAxis = null;
            IVectorAxis FreqVectorAxis = null;
            double[] YData = null;

            bRet = VectorTools.GetPointers(Sample, out YData, out FreqVectorAxis, out DataVectorAxis);
            if (!bRet)
            {
                return false;
            }
            
            double XStart = FreqVectorAxis.First;
            double XEnd = FreqVectorAxis.Last;
            int NoE = FreqVectorAxis.NumElements;

            int NumElm;
            double[] Y = new double[2];
            double SFreq = StartFreq, EFreq = EndFreq;

            int StartI, EndI;
            // SFreq and EFreq come back snapped to the grid positions of StartI and EndI. The
            // line's X ends are taken from these snapped values.
            NumElm = FrequencyRegionToIndexRegion(Sample, ref SFreq, ref EFreq, out StartI, out EndI);
            if (NumElm > 0)
            {
                double Step = FreqVectorAxis.Spacing;

                int i = StartI;
                // Each step moves the start index toward EndI and SFreq up by one spacing. The
                // check for NumElm == 1 stops the scan before it can pass the other end.
                if (BasicMathTools.IsNaN(YData[i]))
                {
                    do
                    {
                        if (NumElm == 1)
                        {
                            break;
                        }
                        SFreq += Step;
                        NumElm--;
                        i++;
                    } while (BasicMathTools.IsNaN(YData[i]));
                }
                Y[0] = YData[i];
                StartI = i;

                i = EndI;
                // The end scan shares NumElm with the start scan, so the two together never
                // consume the last remaining point.
                if (BasicMathTools.IsNaN(YData[i]))
                {
                    do
                    {
                        if (NumElm == 1)
                        {
                            break;
                        }
                        EFreq -= Step;
                        NumElm--;
                        i--;
                    } while (BasicMathTools.IsNaN(YData[i]));
                }
                Y[1] = YData[i];

                IDataVector TempData = null;
                // A line needs at least two points. The write further down takes place only when
                // TempData was created.
                if (NumElm > 1)
                {
                    TempData = ((Sample as ICreateAble).CreateNewObject() as IDataVector);
                }
                if (TempData != null)
                {
                    double[] RX = new double[2];
                    RX[0] = SFreq;
                    RX[1] = EFreq;
                    TempData.SetDataByType(DimensionTypes.XAxis, RX);
                    TempData.SetDataByType(DimensionTypes.YAxis, Y);
                    double[] LSL = null;

                    LinearInterpolations lint = new LinearInterpolations();
                    lint.LinearInterpolate(RX, Y, out LSL, SFreq, EFreq, false, NumElm);

                    if (LSL != null)
                    {
                        Sample.StartObjectChange();
                        // The line is written from the moved start onward, so NaN points skipped
                        // at either end stay as they were; writes stop once LSL is used up.
                        for (int j = StartI; j <= EndI; j++)
                        {
                            // The guard on LSL.Length keeps the write within the interpolated
                            // values when NaN skipping made NumElm smaller than the span from
                            // StartI to EndI.
                            if ((j < YData.Length) && ((j - StartI) < LSL.Length))
                            {
                                YData[j] = LSL[j - StartI];
                            }
                        }
                        // The edited array is written back to the Y axis.
                        DataVectorAxis.SetData(YData);
                        Sample.EndObjectChange();
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Converts a frequency range to an inclusive index range on Sample's X axis and returns
        /// its point count, or 0 when nothing overlaps. StartFreq and EndFreq are rewritten to the
        /// positions of the chosen indices, so callers get values snapped to the grid and ordered
        /// like the axis. When both inputs are 0.0, the whole axis is used. Indices outside the
        /// array are clamped to 0 or NoE - 1; the method returns 0 only when both ends fall off the
        /// same side.
        /// </summary>
        public static int FrequencyRegionToIndexRegion(IDataVector Sample, ref double StartFreq, ref double EndFreq, out int StartIndex, out int EndIndex)
        {
            // These defaults give EndIndex - StartIndex + 1 = 0 on the early returns.
            StartIndex = 0;
            EndIndex = -1;
            if (Sample == null)
            {
                return 0;
            }
            IVectorAxis FreqVectorAxis = null;
            if (!Sample.GetAxisByType(DimensionTypes.XAxis, ref FreqVectorAxis) || FreqVectorAxis == null)
            {
                return 0;
            }
            double XStart = FreqVectorAxis.First;
            double XEnd = FreqVectorAxis.Last;
            int NoE = FreqVectorAxis.NumElements;
            int NumElements = 0;

            if ((StartFreq == 0.0) && (EndFreq == 0.0))
            {
                NumElements = NoE;
                StartFreq = XStart;
                EndFreq = XEnd;
                StartIndex = 0;
                EndIndex = NoE - 1;
            }
            else
            {
                if (StartFreq > EndFreq)
                {
                    double tempD;
                    tempD = StartFreq;
                    StartFreq = EndFreq;
                    EndFreq = tempD;
                }
                // On a descending axis the region runs from the higher frequency down.
                if (XStart > XEnd)
                    BasicMathTools.OrderValues(ref EndFreq, ref StartFreq);
                FreqVectorAxis.PositionToIndex(StartFreq, ref StartIndex);
                FreqVectorAxis.PositionToIndex(EndFreq, ref EndIndex);
                // Both indices below 0 means the whole range lies before the first point.
                if ((StartIndex < 0) && (EndIndex < 0))
                {
                    return 0;
                }
                else
                {
                    if (StartIndex < 0)
                    {
                        StartIndex = 0;
                    }
                    if (EndIndex < 0)
                    {
                        EndIndex = 0;
                    }
                }
                if ((StartIndex >= NoE) && (EndIndex >= NoE))
                {
                    return 0;
                }
                else
                {
                    if (StartIndex >= NoE)
                    {
                        StartIndex = NoE - 1;
                    }
                    if (EndIndex >= NoE)
                    {
                        EndIndex = NoE - 1;
                    }
                }
                FreqVectorAxis.IndexToPosition(StartIndex, ref StartFreq);
                FreqVectorAxis.IndexToPosition(EndIndex, ref EndFreq);
                // For example, indices 10 and 19 give 10 points.
                NumElements = EndIndex - StartIndex + 1;
            }
            return NumElements;
        }

        /// <summary>
        /// Edits Reference in place so that its data unit, spacing and X range match Sample's, and
        /// the two can be compared point by point. A unit mismatch is converted. A spacing mismatch
        /// is resampled only when it is within 10 % of the sample spacing; otherwise false is
        /// returned. A differing point count is then fixed by trimming or zero-padding the
        /// reference, first at the start and then at the end. Sample is only read.
        /// </summary>
        public static bool MatchReferenceToSample(IDataVector Sample, IDataVector Reference)
        {
            if ((Sample == null) || (Reference == null))
            {
                return false;
            }
            bool bRet = false;
            IVectorAxis DataVectorAxis = null;
            IVectorAxis FreqVectorAxis = null;
            double[] YData = null;
            IVectorAxis DataVectorAxis2 = null;
            IVectorAxis FreqVectorAxis2 = null;
            double[] YData2 = null;

            bRet = VectorTools.GetPointers(Sample, out YData, out FreqVectorAxis, out DataVectorAxis);
            if (!bRet)
            {
                return false;
            }
            bRet = VectorTools.GetPointers(Reference, out YData2, out FreqVectorAxis2, out DataVectorAxis2);
            if (!bRet)
            {
                return false;
            }
            // The reference's data unit is converted to the sample's. When the units already
            // agree, bRet keeps the result of the second GetPointers.
            AxisTypes SA = (AxisTypes)DataVectorAxis.AxisUnit;
            AxisTypes RA = (AxisTypes)DataVectorAxis2.AxisUnit;
            if (RA != SA)
            {
                bRet = VectorConversions.Convert(Reference, SA);
            }
            if (!bRet)
            {
                return false;
            }
            if (FreqVectorAxis.Spacing != FreqVectorAxis2.Spacing)
            {
                // For example, a sample spacing of 1.0 and a reference spacing of 1.05 differ by 5
                // % and are resampled; 1.2 differs by 20 % and is rejected.
                if ((Math.Abs(FreqVectorAxis.Spacing - FreqVectorAxis2.Spacing) / FreqVectorAxis.Spacing) <= 0.1)
                {
                    // The resampled reference replaces the reference's axes, so its pointers are
                    // fetched again.
                    IDataVector Matched = DataResolveOperations.MatchResolution(Reference, FreqVectorAxis2.First, FreqVectorAxis2.Last, FreqVectorAxis.Spacing);
                    if ((Matched == null) || !Matched.CopyTo(Reference) || !VectorTools.GetPointers(Reference, out YData2, out FreqVectorAxis2, out DataVectorAxis2))
                    {
                        return false;
                    }
                    // The reference now lies on the sample's grid, so it takes the sample's laser
                    // frequency, as AccordianSpectrum records it after a regrid.
                    ParamObject SampleInfo = ((Sample as IParamObjectList)?.GetParamObjectByName("DataContainers.SpectralInfo") as ParamObject);
                    ((Reference as IParamObjectList)?.GetParamObjectByName("DataContainers.SpectralInfo") as ParamObject)?.SetByName("LaserFrequency", SampleInfo?.GetByName("LaserFrequency"));
                }
                else
                {
                    return false;
                }
            }
            // Only a differing point count triggers the range alignment. Equal counts with shifted
            // ends are left as they are.
            if (FreqVectorAxis.NumElements != FreqVectorAxis2.NumElements)
            {
                double[] NewYData = YData2;
                // The start is aligned first, by dropping leading reference points or padding
                // zeros in front, and then the end; both edits write into NewYData.
                if (FreqVectorAxis2.First != FreqVectorAxis.First)
                {
                    // The reference starts earlier. TI is the index of the sample's first X on the
                    // reference axis, and DeleteElements is given 0 to TI - 1. For example, a TI
                    // of 3 drops three leading points.
                    if (FreqVectorAxis2.First < FreqVectorAxis.First)
                    {
                        int TI = 0;
                        FreqVectorAxis2.PositionToIndex(FreqVectorAxis.First, ref TI);
                        if (TI > 0)
                        {
                            BasicArrayMath.DeleteElements(YData2, 0, TI - 1, ref NewYData);
                        }
                    }
                    else
                    {
                        // The reference starts later. TI is the index of the reference's first X
                        // on the sample axis, and that many zeros are put in front. For example, a
                        // reference starting five points in gets five zeros.
                        int TI = 0;
                        FreqVectorAxis.PositionToIndex(FreqVectorAxis2.First, ref TI);
                        if (TI > 0)
                        {
                            double[] ZZ = new double[TI];
                            BasicArrayMath.FillArrayWithAConstant(ZZ, 0.0);
                            BasicArrayMath.AddArrays(ZZ, YData2, ref NewYData);
                        }
                    }
                    // The first X and the count are updated to match the edited data before the
                    // end is examined.
                    FreqVectorAxis2.First = FreqVectorAxis.First;
                    FreqVectorAxis2.NumElements = NewYData.Length;
                    DataVectorAxis2.SetData(NewYData);
                    // The end is edited on the data as the start edit left it.
                    YData2 = NewYData;
                }

                if (FreqVectorAxis2.Last != FreqVectorAxis.Last)
                {
                    if (FreqVectorAxis2.Last < FreqVectorAxis.Last)
                    {
                        // The reference ends earlier. TI is the index of its last X on the sample
                        // axis. For example, with 100 sample points and a TI of 94, five zeros are
                        // appended.
                        int TI = 0;
                        FreqVectorAxis.PositionToIndex(FreqVectorAxis2.Last, ref TI);
                        if (TI < FreqVectorAxis.NumElements)
                        {
                            // The points after index TI are padded.
                            double[] ZZ = new double[FreqVectorAxis.NumElements - TI - 1];
                            BasicArrayMath.FillArrayWithAConstant(ZZ, 0.0);
                            BasicArrayMath.AddArrays(YData2, ZZ, ref NewYData);
                        }
                    }
                    else
                    {
                        // The reference ends later. The points after index TI, where the sample's
                        // last X lies on the reference axis, are removed.
                        int TI = 0;
                        FreqVectorAxis2.PositionToIndex(FreqVectorAxis.Last, ref TI);
                        if (TI < FreqVectorAxis2.NumElements)
                        {
                            BasicArrayMath.DeleteElements(YData2, TI + 1, FreqVectorAxis2.NumElements, ref NewYData);
                        }
                    }
                    FreqVectorAxis2.Last = FreqVectorAxis.Last;
                    FreqVectorAxis2.NumElements = NewYData.Length;
                    DataVectorAxis2.SetData(NewYData);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Subtracts a scaled copy of Reference from Sample over the window StartFreq to EndFreq,
        /// working in absorbance. Sample is converted in place, and the early failure returns
        /// convert it back to its entry unit SA. The window is clipped to the sample axis. The
        /// reference copy is regridded to the sample's laser frequency and scaled by a
        /// least-squares factor. It is then zeroed outside the window and subtracted, so sample
        /// points outside the window keep their values.
        /// </summary>
        public static bool SpectrumCorrection(IDataVector Sample, IDataVector Reference, double StartFreq, double EndFreq)
        {
            if ((Sample == null) || (Reference == null))
            {
                return false;
            }
            bool bRet = false;
            IVectorAxis DataVectorAxis = null;
            IVectorAxis FreqVectorAxis = null;
            double[] YData = null;
            IVectorAxis DataVectorAxis2 = null;
            IVectorAxis FreqVectorAxis2 = null;
            double[] YData2 = null;

            IDataVector TempAbsorbance = null;
            // All the conversion, regridding and scaling below act on the clone TempAbsorbance.
            Reference.CloneTo(ref TempAbsorbance);
            if (TempAbsorbance == null)
            {
                return false;
            }
            bRet = VectorTools.GetPointers(Sample, out YData, out FreqVectorAxis, out DataVectorAxis);
            if (!bRet)
            {
                return false;
            }
            bRet = VectorTools.GetPointers(TempAbsorbance, out YData2, out FreqVectorAxis2, out DataVectorAxis2);
            if (!bRet)
            {
                return false;
            }
            AxisTypes SA = (AxisTypes)DataVectorAxis.AxisUnit;
            if (SA != AxisTypes.Absorbance)
            {
                Sample.StartObjectChange();
                VectorConversions.Convert(Sample, AxisTypes.Absorbance);
                Sample.EndObjectChange();
            }
            // The reference is subtracted in the sample's working unit.
            VectorConversions.Convert(TempAbsorbance, AxisTypes.Absorbance);
            double SF, EF;
            double XStart = FreqVectorAxis.First;
            double XEnd = FreqVectorAxis.Last;
            // SF and EF are the window ends in ascending order; they are used for the overlap
            // tests.
            if (StartFreq > EndFreq)
            {
                SF = EndFreq;
                EF = StartFreq;
            }
            else
            {
                SF = StartFreq;
                EF = EndFreq;
            }
            // The correction window must overlap the sample axis; a window that lies entirely
            // outside it is rejected, and the sample goes back to its own unit.
            if ((XStart > EF) || (XEnd < SF))
            {
                VectorConversions.Convert(Sample, SA);
                return false;
            }
            // Clipping replaces whichever argument holds the lower bound, keeping the caller's
            // order. For example, 2400 and 2250 on an axis starting at 2300 become 2400 and 2300.
            if (XStart > SF)
            {
                if (StartFreq > EndFreq)
                {
                    EndFreq = XStart;
                }
                else
                {
                    StartFreq = XStart;
                }
            }
            else
            {
                if (XEnd < EF)
                {
                    if (StartFreq > EndFreq)
                    {
                        StartFreq = XEnd;
                    }
                    else
                    {
                        EndFreq = XEnd;
                    }
                }
            }
            // The sample's spectral info supplies the laser frequency; without it the correction
            // cannot regrid the reference.
            ParamObject SpecParams = null;
            IParamObjectList DataList = (Sample as IParamObjectList);
            if (DataList != null)
            {
                SpecParams = (DataList.GetParamObjectByName("DataContainers.SpectralInfo") as ParamObject);
            }
            if (SpecParams == null)
            {
                VectorConversions.Convert(Sample, SA);
                return false;
            }
            // The scale is fitted, and the reference subtracted, over the window alone.
            int SI = 0, EI = 0;
            // SI and EI are the sample indices of the clipped window, ordered so that SI is at
            // most EI.
            VectorTools.XPositionToIndex(Sample, StartFreq, ref SI);
            VectorTools.XPositionToIndex(Sample, EndFreq, ref EI);
            BasicMathTools.OrderValues(ref SI, ref EI);
            float LL=(float)SpecParams.GetByName("LaserFrequency");
            // The reference's axis ends are first snapped to its own laser grid, and the reference
            // is then rescaled to the sample's frequency LL. Its pointers are fetched again
            // afterwards, because the Y data was replaced.
            PreAccordianSpectrum(TempAbsorbance);
            AccordianSpectrum(TempAbsorbance, LL, true);
            VectorTools.GetPointers(TempAbsorbance, out YData2, out FreqVectorAxis2, out DataVectorAxis2);
            // The loop below indexes both arrays with the same i, so a difference in point count
            // after regridding stops the correction.
            if (YData.Length != YData2.Length)
            {
                VectorConversions.Convert(Sample, SA);
                return false;
            }
            double ABC = 0, BCC = 0;
            int NoE = YData.Length;
            // The fit uses two-step differences y[i+2] - y[i], so a constant baseline offset
            // cancels. ABC / BCC is then the least-squares scale of reference onto sample. For
            // example, sample differences 2 and 4 against reference differences 1 and 2 give ABC
            // 10, BCC 5 and a scale of 2. Pairs with a NaN at either index in either spectrum are
            // left out.
            for (int i = Math.Max(SI, 1); i < (EI - 1); i++)
            {
                if (((!(BasicMathTools.IsNaN(YData2[i]) || BasicMathTools.IsNaN(YData[i]) || BasicMathTools.IsNaN(YData2[i + 2]) || BasicMathTools.IsNaN(YData[i + 2])))))
                {
                    double test1 = (YData[i + 2] - YData[i]);
                    double test2 = (YData2[i + 2] - YData2[i]);
                    ABC += ((test1 * test2));
                    BCC += ((test2 * test2));
                }
            }
            // BCC is 0 when every tested reference difference is zero or NaN; there is then no
            // scale factor, and false is returned with Sample in its own unit.
            if (BCC == 0)
            {
                VectorConversions.Convert(Sample, SA);
                return false;
            }
            Sample.StartObjectChange();
            double FF = ABC / BCC;
            bRet = VectorOperations.Multiply(TempAbsorbance, FF);
            if (bRet)
            {
                // Zeroing indices 0 to SI - 1 and EI + 1 to NoE - 1 of the scaled reference
                // confines the subtraction to the window.
                VectorOperations.Fill(TempAbsorbance, 0, SI - 1, 0.0);
                VectorOperations.Fill(TempAbsorbance, EI + 1, NoE - 1, 0.0);
                bRet = VectorOperations.Subtract(Sample, TempAbsorbance);
                if (bRet)
                {
                    // The result goes back to the sample's own unit, and the success of that
                    // conversion becomes the return value.
                    bRet = VectorConversions.Convert(Sample, SA);
                }
            }
            Sample.EndObjectChange();
            return bRet;
        }

        /// <summary>
        /// Regrids a wavenumber spectrum recorded at laser frequency LF to LaserBase. Each point's
        /// grid index is scaled by FF = LaserBase / LF, and Y is resampled there in LogAbsorbance
        /// with a four-point cubic. The axis ends are then snapped to a fine grid and scaled by FF.
        /// The stored LaserFrequency becomes LF * FF, and the data returns to its entry unit.
        /// Raman-shift axes are handed to RamanAccordianSpectrum. Other X units, and a laser
        /// frequency that already matches, return true with no change.
        /// </summary>
        public static bool AccordianSpectrum(IDataVector Sample, double LaserBase, bool ApplyIfTooFar)
        {
            if (Sample == null)
            {
                return false;
            }
            if (LaserBase <= 0)
            {
                return false;
            }
            bool bRet = false;
            IVectorAxis DataVectorAxis = null;
            IVectorAxis FreqVectorAxis = null;
            double[] YData = null;
            double[] NewYData = null;

            bRet = VectorTools.GetPointers(Sample, out YData, out FreqVectorAxis, out DataVectorAxis);
            if (!bRet)
            {
                return false;
            }
            // See if we need to do a fancy shift.
            if ((AxisTypes)FreqVectorAxis.AxisUnit == AxisTypes.RamanShift)
            {
                return RamanAccordianSpectrum(Sample, LaserBase, ApplyIfTooFar);
            }
            // Any X unit other than wavenumbers needs no regrid and counts as success.
            if ((AxisTypes)FreqVectorAxis.AxisUnit != AxisTypes.Wavenumbers)
            {
                return true;
            }
            ParamObject SpecParams = null;
            IParamObjectList DataList = (Sample as IParamObjectList);
            if (DataList != null)
            {
                SpecParams = (DataList.GetParamObjectByName("DataContainers.SpectralInfo") as ParamObject);
            }
            if (SpecParams == null)
            {
                return false;
            }

            float LF = (float)SpecParams.GetByName("LaserFrequency");
            if (LF == LaserBase)
            {
                return true;
            }

            // FF is the stretch factor; for example, a LaserBase of 10002 and an LF of 10000 give
            // an FF of 1.0002.
            float FF = (float)(LaserBase / LF);
            bool DidNotAbs = false;
            AxisTypes OldAxis = (AxisTypes)DataVectorAxis.AxisUnit;
            // The resample runs in LogAbsorbance. DidNotAbs records whether a conversion back is
            // due at the end.
            if (OldAxis != AxisTypes.LogAbsorbance)
            {
                Sample.StartObjectChange();
                VectorConversions.Convert(Sample, AxisTypes.LogAbsorbance);
                Sample.EndObjectChange();
                DidNotAbs = true;
            }
            double FirstValue = YData[0];
            double Stepped = FreqVectorAxis.Spacing;
            // FirstGridIndex is the axis start in spacing units, truncated to an int. For example,
            // a first X of 1000 with spacing 1 gives 1000, so i + FirstGridIndex is the grid
            // number of point i.
            int FirstGridIndex = (int)(FreqVectorAxis.First / Stepped);

            double A1 = 0, A2 = 0, A3 = 0, A4 = 0;
            int i;
            int NE = YData.Length;
            NewYData = new double[NE];
            if (NewYData == null)
            {
                return false;
            }
            for (i = 0; i < NE; i++)
            {
                // Resample at scaled index RR = (i + FirstGridIndex) * FF; e.g. FirstGridIndex
                // 1000, FF 1.0002, i 0 gives RR 1000.2, so V2 = 1000, V21 = 0 and DIV = 0.2 of the
                // way toward the next point.
                double NewV = double.NaN;
                double RR = ((i + FirstGridIndex) * FF);
                int V2 = (int)RR;
                int V21;
                // A scaled index below the first grid point maps to 0, and the range test then
                // excludes it. Only a V21 from 1 to NE - 3 has all four neighbours V21 - 1 to V21
                // + 2 inside the array; every other point stays NaN.
                if (V2 < FirstGridIndex)
                {
                    V21 = 0;
                }
                else
                {
                    V21 = V2 - FirstGridIndex;
                }
                if ((V21 >= 1) && (V21 <= (NE - 3)))
                {
                    double DIV = RR - V2;
                    // An exact hit on a grid point takes the sample there.
                    if (DIV == 0)
                    {
                        NewV = YData[V21];
                    }
                    else
                    {
                        A1 = YData[V21 - 1];
                        A2 = YData[V21];
                        A3 = YData[V21 + 1];
                        A4 = YData[V21 + 2];
                        if (!(BasicMathTools.IsNaN(A1) || BasicMathTools.IsNaN(A2) || BasicMathTools.IsNaN(A3) || BasicMathTools.IsNaN(A3)))
                        {
                            double DIV2 = (DIV * DIV);
                            double DIV3 = DIV * DIV2;
                            // This is the Catmull-Rom cubic through A2 at DIV 0 and A3 at DIV 1,
                            // with A1 and A4 setting the slopes. Setting DIV to 1, the A4, A2 and
                            // A1 terms vanish, and the A3 term gives A3.
                            NewV = 1.0 / 2.0 * (A4 * (DIV3 - DIV2) - A3 * (3 * DIV3 - 4 * DIV2 - DIV) + A2 * (3 * DIV3 - 5 * DIV2 + 2) - A1 * (DIV3 - 2 * DIV2 + DIV));
                        }
                    }
                }
                NewYData[i] = NewV;
            }
            // Point 0 takes its entry value when the resample left it NaN.
            if (BasicMathTools.IsNaN(NewYData[0]))
            {
                NewYData[0] = FirstValue;
            }
            // Up to ten leading NaN points after the first are filled with the first finite value
            // found. For example, NaN at 1 and 2 with a value at 3 copies index 3 into 1 and 2. If
            // points 1 to 10 are all NaN, i stops at 11 and NewYData[11] is copied, whatever it
            // holds.
            bool Done = false;
            i = 1;
            while (!Done)
            {
                if (BasicMathTools.IsNaN(NewYData[i]))
                {
                    i++;
                    if (i > 10)
                    {
                        Done = true;
                    }
                }
                else
                {
                    Done = true;
                }
            }
            for (int j = 1; j < i; j++)
            {
                NewYData[j] = NewYData[i];
            }

            // The same fill runs backward, here including the last point NE - 1, and copies the
            // first finite value found into the NaN points after it.
            Done = false;
            i = 1;
            while (!Done)
            {
                if (BasicMathTools.IsNaN(NewYData[NE - i]))
                {
                    i++;
                    if (i > 10)
                    {
                        Done = true;
                    }
                }
                else
                {
                    Done = true;
                }
            }
            for (int j = 1; j < i; j++)
            {
                NewYData[NE - j] = NewYData[NE - i];
            }

            Sample.StartObjectChange();
            // Each axis end is rounded to the nearest multiple of LF / 16384 / 64 before both ends
            // are scaled by FF. For example, an LF of 16384 makes that step 1/64, so 1000.004
            // becomes 1000.0.
            double A11 = FreqVectorAxis.First * 16384 / LF * (64);

            A11 += 0.5;
            A11 = (int)(A11) / (64.0) * (LF / 16384);
            FreqVectorAxis.First = A11;
            A11 = FreqVectorAxis.Last * 16384 / LF * (64);

            A11 += 0.5;
            A11 = (int)(A11) / (64.0) * (LF / 16384);
            FreqVectorAxis.Last = A11;

            FreqVectorAxis.First *= FF;
            FreqVectorAxis.Last *= FF;
            // After LF *= FF, the stored laser frequency equals LaserBase within float rounding,
            // so a repeat call with the same LaserBase returns early.
            LF *= FF;
            SpecParams.SetByName("LaserFrequency", LF);
            FreqVectorAxis.NumElements = NE;
            // NewYData has NE points, matching the count set just above.
            VectorTools.SetNewDataAndRange(Sample, FreqVectorAxis.First, FreqVectorAxis.Last, NewYData);
            // This returns the written values to the unit the data had on entry.
            if (DidNotAbs)
            {
                VectorConversions.Convert(Sample, OldAxis);
            }            
            Sample.EndObjectChange();
            return bRet;
        }

        /// <summary>
        /// Checks that a wavenumber axis lies on the grid implied by the laser frequency, whose
        /// spacing has the form LF / 2^n. Any axis end that is off that grid by more than the
        /// tolerance is snapped onto it. Relative Raman shift and other non-wavenumber axes return
        /// true unchanged. Missing spectral info, or a point count that does not fit the grid,
        /// returns false. Only First and Last can change; the Y data is not touched.
        /// </summary>
        public static bool PreAccordianSpectrum(IDataVector Sample)
        {
            if (Sample == null)
            {
                return false;
            }
            IVectorAxis FreqVectorAxis = null;

            if (!Sample.GetAxisByType(DimensionTypes.XAxis, ref FreqVectorAxis) || (FreqVectorAxis == null))
            {
                return false;
            }
            if ((AxisTypes)FreqVectorAxis.AxisUnit == AxisTypes.RelativeRamanShift)
            {
                return true;
            }
            if ((AxisTypes)FreqVectorAxis.AxisUnit != AxisTypes.Wavenumbers)
            {
                return true;
            }
            double LFrequency = FreqVectorAxis.First;
            double LLast = FreqVectorAxis.Last;
            int NoE = FreqVectorAxis.NumElements;
            ParamObject SpecParams = null;
            IParamObjectList DataList = (Sample as IParamObjectList);
            if (DataList != null)
            {
                SpecParams = (DataList.GetParamObjectByName("DataContainers.SpectralInfo") as ParamObject);
            }
            if (SpecParams == null)
            {
                return false;
            }

            float LF = (float)SpecParams.GetByName("LaserFrequency");
            double Stepped = FreqVectorAxis.Spacing;
            if (Stepped != 0)
            {
                // SOL starts at LF/128 and halves until it is within 1 % of the spacing. It stops
                // once it falls below that band, so a spacing that is negative or not near LF/2^n
                // fails the point-count test below.
                double MOT = Stepped / 100.0;
                // For example, an LF of 15798 starts SOL at 123.42. For a spacing of 0.964, seven
                // halvings reach 0.9642, which is within MOT 0.00964.
                double SOL = LF / (128);
                while ((Math.Abs(Stepped - SOL) > MOT) && (SOL > Math.Abs(Stepped) - Math.Abs(MOT)))
                {
                    SOL = SOL / (2.0);
                }
                // L2Q and L2E are the grid numbers of the ends. A value up to 0.1 below a whole
                // number counts as that number; for example, 1036.95 gives 1037.
                double L1Q = LFrequency / SOL;
                long L2Q = (long)(L1Q + 0.1f);
                double L1E = LLast / SOL;
                long L2E = (long)(L1E + 0.1f);
                // The grid numbers must span exactly NoE points, or the axis does not fit this
                // grid.
                if ((L2E - L2Q + 1) != NoE)
                {
                    return false;
                }
                // An end more than 0.05 of a step off its grid position is snapped onto it.
                if (Math.Abs(L1Q - L2Q) > 0.050) FreqVectorAxis.First = L2Q * SOL;
                if (Math.Abs(L2E - L1E) > 0.050) FreqVectorAxis.Last = L2E * SOL;
            }
            return true;
        }

        /// <summary>
        /// Checks the arguments, fetches the pointers and requires a RamanShift X axis. When these
        /// hold it returns true and leaves Sample as it is.
        /// </summary>
        public static bool RamanAccordianSpectrum(IDataVector Sample, double LaserBase, bool ApplyIfTooFar)
        {
            if (Sample == null)
            {
                return false;
            }
            if (LaserBase <= 0)
            {
                return false;
            }
            bool bRet = false;
            IVectorAxis DataVectorAxis = null;
            IVectorAxis FreqVectorAxis = null;
            double[] YData = null;
            bRet = VectorTools.GetPointers(Sample, out YData, out FreqVectorAxis, out DataVectorAxis);
            if (!bRet)
            {
                return false;
            }
            if ((AxisTypes)FreqVectorAxis.AxisUnit != AxisTypes.RamanShift)
            {
                return false;
            }
            return bRet;
        }
    }
}
