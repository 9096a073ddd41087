/*
 * Turns an interferogram held in a data vector into a phase-corrected single-beam spectrum, and
 * rescales wavenumber spectra to another laser frequency. CreateSingleBeam runs the steps in a
 * fixed order. PhaseCalculate reads the interferogram into a separate clone, Apodize and
 * FourierTransform rewrite the sample's own area data, and PhaseCorrect combines the transformed
 * sample with the stored phase. Each step hands an array to a worker class and, on success, writes
 * the result back with SetDataByType and resets axis units and ranges to match. AccordianSpectrum
 * stretches the x axis by LaserTarget / LaserInput with cubic resampling and passes relative Raman
 * data to RamanAccordianSpectrum.
 */
using System;
using DataVectorInterfaces;
using BasicMathOperations;
using NorleriaDefines;

namespace DataVectorOperations
{
    public class FourierProcess
    {

        /// <summary>
        /// The phase goes into a clone of SampleInfo, so it carries the sample's other settings,
        /// and PhaseData stays a plain clone if the calculation fails. PhaseLength, Log2Size and
        /// PeakLocation pass straight to the calculation. On success the x axis becomes a
        /// data-point axis centred on zero: a 1024-point phase array gets First −512 and Last 511.
        /// </summary>
        public static bool PhaseCalculate(IDataVector SampleInfo, out IDataVector PhaseData, int PhaseLength, int Log2Size, int PeakLocation, 
                                            ApodizationTypes Apodization, PhaseCorrectionTypes PhaseCorrection)
        {
            double[]                phaseArray;
            double[]                sourceData = null;

            // The various vector types are abstracted into objects that implement generic interfaces.
            // these are defined within the DataVectorInterfaces namespace.
            // there are also various utilities that govern functions that perform basic functions
            // these can be found in the DataVectorOperations namespace
            // Pass the "source data" from the location defined within the parameters "IDataVector" object
            SampleInfo.GetDataByType(DataVectorInterfaces.DimensionTypes.Area, ref sourceData);
            // create a new object by cloning the existing one - this copies over all the associated stuff - i.e unit types etc.
            PhaseData = null;
            SampleInfo.CloneTo(ref PhaseData);
            PhaseCalculate  thisCalculate = new PhaseCalculate();
            bool retStatus = thisCalculate.PhaseCalculateArray(sourceData, out phaseArray, PhaseLength, Log2Size, Apodization, PhaseCorrection, PeakLocation);
            if (retStatus)
            {
                // set the unit and range of the phase axis
                int fftLength = phaseArray.Length;
                IVectorAxis         abscissaAxis = null;
                PhaseData.GetAxisByType(DataVectorInterfaces.DimensionTypes.AbscissaAxis, ref abscissaAxis);
                abscissaAxis.AxisUnit = (int)AxisTypes.DataPoints;
                abscissaAxis.NumElements = fftLength;
                abscissaAxis.First = fftLength / -2f;
                abscissaAxis.Last = fftLength / 2f - 1f;
                // pass the values back - we dont need to worry about what is the "output dimension" - the object handled this during initialization
                PhaseData.SetDataByType(DataVectorInterfaces.DimensionTypes.Area, phaseArray);
            }
            return retStatus;
        }

        /// <summary>
        /// Apodizes the area data and stores them back in SampleInfo only when ApodizeArray reports
        /// success.
        /// </summary>
        public static bool Apodize(IDataVector SampleInfo, ApodizationTypes Apodization, int PeakLocation)
        {
            double[]                workingData = null;

            SampleInfo.GetDataByType(DataVectorInterfaces.DimensionTypes.Area, ref workingData);
            Apodize         thisApodization = new Apodize();
            bool retStatus = thisApodization.ApodizeArray(workingData, Apodization, false, PeakLocation);
            if (retStatus)
            {
                SampleInfo.SetDataByType(DataVectorInterfaces.DimensionTypes.Area, workingData);
            }
            return retStatus;
        }

        /// <summary>
        /// Hands the area data, PeakLocation and Log2Size to RotateAndFourierTransformArray, then
        /// replaces the area data with the result. The ordinate is marked as a transform, and the
        /// abscissa is centred on zero like the phase axis, so 8192 points span −4096 to 4095.
        /// NumTransformPoints is the result length on success and 0 on failure.
        /// </summary>
        public static bool FourierTransform(IDataVector SampleInfo, int PeakLocation, int Log2Size, out int NumTransformPoints)
        {
            int                         fftLength = 0;
            double[]                    sampleData = null;
            double[]                    transformArray;

            IVectorAxis                 abscissaAxis = null;
            IVectorAxis                 axis = null;

            SampleInfo.GetAxisByType(DataVectorInterfaces.DimensionTypes.AbscissaAxis, ref abscissaAxis);
            SampleInfo.GetAxisByType(DataVectorInterfaces.DimensionTypes.OrdinateAxis, ref axis);
            SampleInfo.GetDataByType(DataVectorInterfaces.DimensionTypes.Area, ref sampleData);
            FourierTransform        thisTransform = new FourierTransform();
            bool retStatus = thisTransform.RotateAndFourierTransformArray(sampleData, Log2Size, PeakLocation, out transformArray);
            if (retStatus)
            {
                axis.AxisUnit = (int)AxisTypes.Transform;
                fftLength = transformArray.Length;
                abscissaAxis.NumElements = fftLength;
                abscissaAxis.First = fftLength / -2f;
                abscissaAxis.Last = fftLength / 2f - 1f;
                SampleInfo.SetDataByType(DataVectorInterfaces.DimensionTypes.Area, transformArray);
                NumTransformPoints = fftLength;
            }
            else
            {
                NumTransformPoints = 0;
            }
            return retStatus;
        }

        /// <summary>
        /// Applies the phase array from PhaseCalculate to the transformed data and relabels the
        /// result as a single beam over wavenumber. The x range runs from 0 to Bandwidth × (n − 1)
        /// / n, so the n points are Bandwidth / n apart and the last falls one step short of
        /// Bandwidth. With Bandwidth 8000 and 4096 points, that is about 7998.05. The unit texts on
        /// both axes are emptied.
        /// </summary>
        public static bool PhaseCorrect(IDataVector SampleInfo, IDataVector PhaseData, float Bandwidth, PhaseCorrectionTypes PhaseCorrection)
        {
            double[]                        phaseArray = null;
            double[]                        transformArray = null;
            double[]                        correctedTransformArray = null;

            PhaseData.GetDataByType(DataVectorInterfaces.DimensionTypes.Area, ref phaseArray);
            SampleInfo.GetDataByType(DataVectorInterfaces.DimensionTypes.Area, ref transformArray);

            PhaseCorrect    thisCorrect = new PhaseCorrect();
            bool retStatus = thisCorrect.PhaseCorrectArray(transformArray, phaseArray, PhaseCorrection, out correctedTransformArray);
            if (retStatus)
            { 
			    int fftLength = 0;
                IVectorAxis abscissaAxis = null;
                SampleInfo.GetAxisByType(DataVectorInterfaces.DimensionTypes.AbscissaAxis, ref abscissaAxis);
                IVectorAxis                 axis = null;
                SampleInfo.GetAxisByType(DataVectorInterfaces.DimensionTypes.OrdinateAxis, ref axis);
                abscissaAxis.AxisUnit = (int)AxisTypes.Wavenumber;
                abscissaAxis.AxisUnitTextLong = "";
                abscissaAxis.AxisUnitTextShort = "";
                axis.AxisUnit = (int)AxisTypes.SingleBeam;
                axis.AxisUnitTextLong = "";
                axis.AxisUnitTextShort = "";
                fftLength = correctedTransformArray.GetLength(0);
                abscissaAxis.NumElements = fftLength;
                abscissaAxis.First = 0.0;
                abscissaAxis.Last = Bandwidth * (fftLength - 1f) / fftLength;
                SampleInfo.SetDataByType(DataVectorInterfaces.DimensionTypes.Area, correctedTransformArray);
            }
            return retStatus;
        }

        // creates a single beam from an interferogram:
        // phase calculation, apodization, fourier transform and phase correction in sequence
        public static bool 	CreateSingleBeam( IDataVector  SampleInfo, ApodizationTypes Apodization, PhaseCorrectionTypes PhaseCorrection, 
										int  ZeroFillLevel, int PeakLocation, float Bandwidth, out int NumTransformPoints )
        {
            // Apodize and FourierTransform overwrite SampleInfo's area data, so the phase has to
            // be calculated first; moving it later would compute it from apodized or transformed
            // data. Each later step runs only if the previous one succeeded, and
            // NumTransformPoints stays 0 unless the transform ran.
            bool returnStatus = false;
            IDataVector                 phaseCollector = null;
            IVectorAxis                 abscissaAxis = null;
            int                         axisNumb;

            const int                   PhaseLength = 200;
            const int                   PhaseTransformSize = 1024;
            int                         Log2Size = 10;
            int                         PhasesLog2Size = 10;
            NumTransformPoints = 0;

            SampleInfo.GetAxisByType(DataVectorInterfaces.DimensionTypes.AbscissaAxis, ref abscissaAxis);
            axisNumb = abscissaAxis.NumElements;

            float                       log2 = (float)Math.Log(2.0);

            // The main transform size is the interferogram length rounded to the nearest power of
            // two, raised by ZeroFillLevel doublings. Example: 4096 points give log2 12, and
            // ZeroFillLevel 1 makes Log2Size 13. The phase uses the fixed 1024-point size, so
            // PhasesLog2Size is 10.
            Log2Size = (int)(Math.Log(axisNumb) / log2 + 0.5) + ZeroFillLevel;
            PhasesLog2Size = (int)(Math.Log(PhaseTransformSize) / log2 + 0.5);

            returnStatus = PhaseCalculate(SampleInfo, out phaseCollector, PhaseLength, PhasesLog2Size, PeakLocation, Apodization, PhaseCorrection);

            if (returnStatus)
            {
                returnStatus = Apodize(SampleInfo, Apodization, PeakLocation);
            }

            if (returnStatus)
            {
                returnStatus = FourierTransform(SampleInfo, PeakLocation, Log2Size, out NumTransformPoints);
            }

            if (returnStatus)
            {
                // perform phase correction on an interferoogram
                // Bandwidth is the Highest wavenumber value, or Bandwidth!
                returnStatus = PhaseCorrect(SampleInfo, phaseCollector, Bandwidth, PhaseCorrection);
            }
            return returnStatus;
        }

        // rescales the x axis by the ratio of two laser frequencies - this changes the data extents of the vector itself
        public static bool AccordianSpectrum(IDataVector Sample, double LaserInput, double LaserTarget, bool ApplyIfTooFar)
        {
            // Rejects a null sample and non-positive laser values. A relative Raman x axis goes to
            // RamanAccordianSpectrum, and any other non-wavenumber axis is left unchanged with
            // true returned.
            if (Sample == null) return false;
            if (LaserInput <= 0.0) return false;
            if (LaserTarget <= 0.0) return false;

            bool            retStatus = false;
            
            IVectorAxis         xAxis = null;
            IVectorAxis         yAxis = null;
            double[]            yData = null;
            double[]            interpArray = null;

            retStatus = VectorTools.GetPointers(Sample, out yData, out xAxis, out yAxis);

            if (!retStatus)
            {
                return false;
            }
            if (xAxis.AxisUnit == (int)AxisTypes.RelativeRaman)
            {
                return RamanAccordianSpectrum(Sample, LaserInput, LaserTarget, ApplyIfTooFar);
            }
            if (xAxis.AxisUnit != (int)AxisTypes.Wavenumber)
            {
                return true;
            }

            // set up the accordian index
            float                           accordianIndex = (float)(LaserTarget / LaserInput);
            // converted records whether the sample was switched to transmittance, so the original
            // ordinate unit is restored at the end only in that case.
            bool                            converted = false;
            int unitLaunch = yAxis.AxisUnit;

            // Resampling works on transmittance. Other ordinate units are converted first, inside
            // their own change bracket.
            if (unitLaunch != (int)AxisTypes.Transmittance)
            {
                Sample.StartObjectChange();
                converted = VectorConversions.Convert(Sample, AxisTypes.Transmittance);
                Sample.EndObjectChange();
            }

            double                  firstValue = yData[0];
            double                  tempa, tempb;
            double                  sourceSpacing = xAxis.Spacing;
            // jk is the first x counted in grid steps, so source index i sits at grid position i +
            // jk. Example: First 400 with spacing 0.5 gives jk 800.
            int                     jk = (int)(xAxis.First / sourceSpacing);
            double                  xtemp, ytemp;

            double                  v0 = 0.0;
            double                  v1 = 0.0;
            double                  v2 = 0.0;
            double                  v3 = 0.0;
            int                     numValues = yData.Length;
            double                  temp = 0.0;
            int                     j = 0;
            int                     ix = 0;

            interpArray = new double[numValues];
            if (interpArray == null)
            {
                return false;
            }

            // Each output point k takes the source value at grid position (k + jk) ×
            // accordianIndex, split into a source index ix and a fraction ytemp. Example with jk
            // 800 and accordianIndex 1.001: k = 10 gives 810.81, so ix is 10 and ytemp is 0.81.
            // Points whose ix falls outside 1 to numValues − 3, or whose four neighbours include a
            // NaN, stay NaN.
            for (int loopCtr = 0; loopCtr < numValues; loopCtr++)
            {
                temp = double.NaN;
                
                xtemp = (loopCtr + jk) * accordianIndex;
                j = (int)Math.Floor(xtemp);
                if (j < jk)
                    ix = 0;
                else
                    ix = j - jk;
                if ((ix >= 1) && (ix <= (numValues - 3)))
                {
                    
                    ytemp = xtemp - j;
                    if (ytemp == 0.0)
                    {
                        temp = yData[ix];
                    }
                    else
                    {
                        v0 = yData[ix-1];
                        v1 = yData[ix];
                        v2 = yData[ix+1];
                        v3 = yData[ix+2];
                        if (!BasicMathTools.IsNaN(v0) && !BasicMathTools.IsNaN(v1)
                            && !BasicMathTools.IsNaN(v2) && !BasicMathTools.IsNaN(v3))
                        {
                            tempa = ytemp * ytemp;
                            tempb = ytemp * tempa;
                            // Catmull-Rom cubic between v1 (ytemp 0) and v2 (ytemp 1), with v0 and
                            // v3 setting the slopes; at ytemp 0 it reduces to v1.
                            temp = (v3 * (tempb - tempa)) - (v2 * (3.0 * tempb - 4.0 * tempa - ytemp)) + (v1 * (3.0 * tempb - 5.0 * tempa + 2.0)) - (v0 * (tempb - 2.0 * tempa + ytemp));
                            temp = temp / (2.0);
                        }
                    }
                }
                interpArray[loopCtr] = temp;
            }

            // check for NaN's (other values may not work or the end points are nans)

            // fall back to the original first value
            if (BasicMathTools.IsNaN(interpArray[0]))
                interpArray[0] = firstValue;

            bool                        done = false;

            // find out how much we need to slide over and move all previous bad
            // values to that position
            jk = 1;

            // Leading NaNs are skipped from index 1, and positions 1 to jk − 1 then take the value
            // at jk. Example: if indices 1 to 3 are NaN, jk stops at 4 and those three take
            // interpArray[4]. The scan gives up after index 10, and positions 1 to 10 then take
            // interpArray[11].
            while (!done)
            {
                if (BasicMathTools.IsNaN(interpArray[jk]))
                {
                    jk++;
                    if (jk > 10)
                        done = true;
                }
                else
                    done = true;
            }

            for (int loopCtr = 1; loopCtr < jk; loopCtr++)
            {
                interpArray[loopCtr] = interpArray[jk];
            }
            // same at the end of the data; interior gaps are not replaced
            done = false;
            jk = 1;

            // The same scan runs from numValues − 1 downwards, giving up after ten positions.
            while (!done)
            {
                if (BasicMathTools.IsNaN(interpArray[numValues - jk]))
                {
                    jk++;
                    if (jk > 10)
                        done = true;
                }
                else
                    done = true;
            }
            for (int loopCtr = 1; loopCtr < jk; loopCtr++)
            {
                interpArray[numValues - loopCtr] = interpArray[numValues - jk];
            }

            Sample.StartObjectChange();
            
            // Where the source itself began or ended in NaN, that end point copies its inner
            // neighbour instead.
            if (BasicMathTools.IsNaN(yData[0]))
                interpArray[0] = interpArray[1];
            if (BasicMathTools.IsNaN(yData[numValues-1]))
                interpArray[numValues-1] = interpArray[numValues-2];

            xAxis.NumElements = numValues;
            // The axis ends are scaled by the same factor used for the sampled positions, so each
            // new point is labelled near the x it was read from. Example: 400 to 4000 with factor
            // 1.001 becomes 400.4 to 4004.
            double              newFirst = xAxis.First * accordianIndex;
            double              newLast = xAxis.Last * accordianIndex;

            VectorTools.SetNewDataAndRange(Sample, newFirst, newLast, interpArray);
            if (converted)
                VectorConversions.Convert(Sample, (AxisTypes)unitLaunch);
            Sample.EndObjectChange();
            // retStatus still holds the GetPointers result, which is true on this path.
            return retStatus;
        }

        // only validates Raman data; no rescaling is applied
        public static bool RamanAccordianSpectrum(IDataVector Sample, double LaserInput, double LaserTarget, bool ApplyIfTooFar)
        {
            // Returns true only for a non-null sample with positive laser values, readable
            // pointers and a relative Raman x axis.
            if (Sample == null) return false;
            if (LaserInput <= 0.0) return false;
            if (LaserTarget <= 0.0) return false;

            bool            retStatus = false;

            IVectorAxis         xAxis = null;
            IVectorAxis         yAxis = null;
            double[]            yData = null;

            retStatus = VectorTools.GetPointers(Sample, out yData, out xAxis, out yAxis);

            if (!retStatus)
            {
                return false;
            }
            if (xAxis.AxisUnit != (int)AxisTypes.RelativeRaman)
            {
                return false;
            }
            return retStatus;
        }

    }
}
