/*
 * Tests the Fourier and regridding routines on synthetic data. Sums of cosines used as
 * interferograms are transformed to single beams. Frequency limits are folded about the laser
 * frequency, and interferogram header positions shift as points are added or removed. Spectra are
 * moved to another laser's grid, and reference spectra are matched, fitted and subtracted to take
 * out bands. Helpers build the inputs and measure results: an interferogram, a vector with laser
 * frequency and sample spacing set, a spectrum placed exactly on a laser grid, the sample's own
 * bands that corrections must leave, and WorstMiss, which gives how far a result strays from the
 * function it should follow.
 */
using System;
using BasicMathOperations;
using DataVectorInterfaces;
using NorleriaDefines;
using Xunit;

namespace DataVectorOperations.Tests
{
    public class FourierTests
    {
        // 1024 points with the centre burst at point 300: a cosine of 100 cycles per 1024 points.
        private static IDataVector Interferogram()
        {
            // The two cosines have amplitudes 1 and 0.5, so their bands must keep a ratio of 0.5
            // after the transform.
            IDataVector vector = Spectra.Make(1024, 0, 1023, i => Math.Cos(2 * Math.PI * 100 * (i - 300) / 1024) + 0.5 * Math.Cos(2 * Math.PI * 40 * (i - 300) / 1024), AxisTypes.Arbitrary);
            IVectorAxis xAxis = null;
            vector.GetAxisByType(DimensionTypes.XAxis, ref xAxis);
            xAxis.AxisUnit = (int)AxisTypes.DataPoints;
            return vector;
        }

        [Fact]
        public void AnInterferogramBecomesASingleBeamWithItsBandsInPlace()
        {
            // 512 points over 8000 cm-1: 100 cycles stand at 1562.5 cm-1, 40 at 625.
            IDataVector sample = Interferogram();
            int numPoints;

            // After the phase correction come 0, the centre burst at point 300 and an upper limit
            // of 8000 cm-1. numPoints comes back as 1024, and the 512 result points give a spacing
            // of 8000 / 512 = 15.625 cm-1.
            Assert.True(FourierProcess.CreateSingleBeam(sample, ApodizationTypes.Triangular, PhaseCorrectionTypes.Mertz, 0, 300, 8000, out numPoints));
            Assert.Equal(1024, numPoints);
            Assert.Equal(AxisTypes.Wavenumber, VectorTools.XAxisType(sample));
            Assert.Equal(AxisTypes.SingleBeam, VectorTools.YAxisType(sample));
            Assert.Equal(512, Spectra.Y(sample).Length);

            double min, max, position = 0;
            int minIndex, maxIndex;
            VectorOperations.MinMax(sample, out min, out max, out minIndex, out maxIndex);
            Assert.True(VectorTools.IndexToXPosition(sample, maxIndex, ref position));
            // 100 cycles × 15.625 = 1562.5 cm-1 is the larger band. Point 40 sits at 40 × 15.625 =
            // 625 cm-1, and its ratio to the maximum is the 0.5 amplitude ratio of the cosines.
            Assert.Equal(1562.5, position);
            Assert.Equal(0.5, Spectra.Y(sample)[40] / max, 3);

            // The power spectrum gives the same bands; the phase vector spans the phase array.
            IDataVector power = Interferogram(), phase;
            // PhaseCalculate writes a separate phase vector whose X runs from −256 to 255 in steps
            // of 1: 512 points centred on zero.
            Assert.True(FourierProcess.PhaseCalculate(power, out phase, 200, 10, 300, ApodizationTypes.HappGenzel, PhaseCorrectionTypes.Mertz));
            double start, end;
            VectorTools.XDataRange(phase, out start, out end);
            Assert.Equal(new[] { -256.0, 255 }, new[] { start, end });
            Assert.Equal(1, VectorTools.GetDataSpacing(phase));
            // With 1 in place of 0, numPoints doubles to 2048. The largest band still lands at
            // 1562.5 to the nearest unit.
            Assert.True(FourierProcess.CreateSingleBeam(power, ApodizationTypes.Boxcar, PhaseCorrectionTypes.PowerSpectrum, 1, 300, 8000, out numPoints));
            Assert.Equal(2048, numPoints);
            VectorOperations.MinMax(power, out min, out max, out minIndex, out maxIndex);
            Assert.True(VectorTools.IndexToXPosition(power, maxIndex, ref position));
            Assert.Equal(1562.5, position, 0);

            // A centre burst at point 2000 lies past the 1024 points, so the transform fails.
            Assert.False(FourierProcess.CreateSingleBeam(Interferogram(), ApodizationTypes.Boxcar, PhaseCorrectionTypes.Mertz, 0, 2000, 8000, out numPoints));
        }

        // Y = X on 400 to 4000 cm-1 in steps of 2; the folding frequency is 15798 / 2 = 7899.
        private static IDataVector Folding()
        {
            // 1801 points from 400 to 4000 give a spacing of 2. Because Y equals X, each value
            // shows which X it came from.
            IDataVector vector = Spectra.Make(1801, 400, 4000, x => x);
            Spectra.Info(vector).SetByName("LaserFrequency", 15798f);
            Spectra.Info(vector).SetByName("SampleSpacing", 2f);
            return vector;
        }

        [Fact]
        public void LimitsBeyondTheFoldingFrequencyAreFoldedBack()
        {
            IDataVector vector = Folding();
            double start = 3000, end = 500;

            // Limits given high to low come back in order, with (3000 − 500) / 2 + 1 = 1251
            // points.
            Assert.Equal(1251, SetFoldLimits.SetLimitsWithFolding(vector, ref start, ref end));
            Assert.Equal(new[] { 500.0, 3000 }, new[] { start, end });

            // 12000 to 14000 fold onto 3798 to 1798, read in reverse.
            vector = Folding();
            start = 12000;
            end = 14000;
            // 15798 − 12000 = 3798 and 15798 − 14000 = 1798. The limits stay as given while the
            // values are the folded ones: 1001 points at spacing 2, running downward.
            Assert.Equal(1001, SetFoldLimits.SetLimitsWithFolding(vector, ref start, ref end));
            Assert.Equal(new[] { 12000.0, 14000 }, new[] { start, end });
            Assert.Equal(3798, Spectra.Y(vector)[0]);
            Assert.Equal(1798, Spectra.Y(vector)[1000]);

            // Limits past the data add points, which hold no measurement.
            vector = Folding();
            start = 300;
            end = 4100;
            // (4100 − 300) / 2 + 1 = 1901 points. The added ends are NaN, while the value at 400
            // is still 400.
            Assert.Equal(1901, SetFoldLimits.SetLimitsWithFolding(vector, ref start, ref end));
            Assert.Equal(new[] { 300.0, 4100 }, new[] { start, end });
            Assert.True(double.IsNaN(Spectra.Y(vector)[0]) && double.IsNaN(Spectra.Y(vector)[1900]));
            Assert.Equal(400, Spectra.YAt(vector, 400));

            // Trimming an interferogram moves its header, not its axis a second time.
            vector = Folding();
            IVectorAxis yAxis = null;
            vector.GetAxisByType(DimensionTypes.YAxis, ref yAxis);
            // Setting Y to digitizer units makes the trim treat the vector as an interferogram, so
            // the header positions set below are involved.
            yAxis.AxisUnit = VectorUnits.VectorUnitType.DigitizerUnits;
            Spectra.Info(vector).SetByName("FinalPeakPos", 300u);
            Spectra.Info(vector).SetByName("InterpolatedPeak", 300f);
            start = 500;
            end = 3000;
            Assert.Equal(1251, SetFoldLimits.SetLimitsWithFolding(vector, ref start, ref end));
            Assert.Equal(new[] { 500.0, 3000 }, new[] { start, end });
            Assert.Equal(500, Spectra.YAt(vector, 500));

            start = -1;
            // A negative start returns 0 points.
            Assert.Equal(0, SetFoldLimits.SetLimitsWithFolding(vector, ref start, ref end));
            Spectra.Info(vector).SetByName("SampleSpacing", 0f);
            start = 12000;
            // With SampleSpacing 0, a start of 12000, past the folding frequency, also gives 0.
            Assert.Equal(0, SetFoldLimits.SetLimitsWithFolding(vector, ref start, ref end));
        }

        [Fact]
        public void TheInterferogramHeaderFollowsPointsAddedAtTheStart()
        {
            // Eleven points from 100 to 120, at a spacing of 2.
            IDataVector raw = Spectra.Make(11, 100, 120, x => 0);
            IVectorAxis yAxis = null;
            raw.GetAxisByType(DimensionTypes.YAxis, ref yAxis);
            Spectra.Info(raw).SetByName("FinalPeakPos", 60u);
            Spectra.Info(raw).SetByName("InterpolatedPeak", 30f);

            // While Y is not in digitizer units, the call succeeds but leaves FinalPeakPos at 60.
            Assert.True(SetFoldLimits.AdjustInterferogramHeader(raw, true, true, 5));
            Assert.Equal(60u, Spectra.Info(raw).GetByName("FinalPeakPos"));

            yAxis.AxisUnit = VectorUnits.VectorUnitType.DigitizerUnits;
            // Adding five points at the start moves the first X from 100 to 100 − 5 × 2 = 90.
            Assert.True(VectorTools.AddElements(raw, 5, true));
            // With the first flag true, the header positions grow by the count: 60 to 65 and 30 to
            // 35. With it false, they shrink by the count.
            Assert.True(SetFoldLimits.AdjustInterferogramHeader(raw, true, true, 5));
            Assert.Equal(65u, Spectra.Info(raw).GetByName("FinalPeakPos"));
            Assert.Equal(35f, Spectra.Info(raw).GetByName("InterpolatedPeak"));
            double start, end;
            VectorTools.XDataRange(raw, out start, out end);
            Assert.Equal(new[] { 90.0, 120 }, new[] { start, end });
            Assert.True(SetFoldLimits.AdjustInterferogramHeader(raw, false, true, 5));
            Assert.Equal(60u, Spectra.Info(raw).GetByName("FinalPeakPos"));

            Spectra.Info(raw).SetByName("PhysicalPeakPos", 40u);
            Spectra.Info(raw).SetByName("ZPDPos", 20u);
            // PhysicalPeakPos and ZPDPos shift too: 40 − 2 = 38 and 20 − 2 = 18.
            Assert.True(SetFoldLimits.AdjustInterferogramHeader(raw, false, true, 2));
            Assert.Equal(new object[] { 38u, 18u }, new[] { Spectra.Info(raw).GetByName("PhysicalPeakPos"), Spectra.Info(raw).GetByName("ZPDPos") });
            // A negative count is refused.
            Assert.False(SetFoldLimits.AdjustInterferogramHeader(raw, true, true, -1));
        }

        [Fact]
        public void ASpectrumIsRegriddedToAnotherLaserFrequency()
        {
            // On a grid of 15798 / 8192 cm-1, a band at 1000 cm-1 in %T keeps its place and unit.
            double step = 15798.0 / 8192;
            // An absorbance Gaussian of height 1 at 1000, in %T: 10 at the band centre and 100
            // away from it.
            IDataVector vector = Spectra.Make(1001, 400 * step, 1400 * step, x => 100 * Math.Pow(10, -Spectra.Gaussian(x, 1000, 20, 1)), AxisTypes.PercentTransmittance);
            Spectra.Info(vector).SetByName("LaserFrequency", 15798f);
            double start, end;

            Assert.True(AdvancedOperations.PreAccordianSpectrum(vector));
            // Scaling the laser by 1.001 stretches the axis by the same factor, so the start
            // becomes 400 × step × 1.001. The band is still read back at 1000 cm-1, and the
            // baseline stays at 100 %T.
            Assert.True(AdvancedOperations.AccordianSpectrum(vector, 15798 * 1.001, true));
            Assert.Equal(15798 * 1.001, (float)Spectra.Info(vector).GetByName("LaserFrequency"), 1);
            Assert.Equal(AxisTypes.PercentTransmittance, VectorTools.YAxisType(vector));
            VectorTools.XDataRange(vector, out start, out end);
            Assert.Equal(400 * step * 1.001, start, 3);
            Assert.Equal(10, Spectra.YAt(vector, 1000), 1);
            Assert.Equal(100, Spectra.YAt(vector, 800), 3);
            Assert.Equal(100, Spectra.Y(vector)[0], 3);

            IDataVector other = Spectra.Make(1001, 400, 1400, x => Spectra.Gaussian(x, 1000, 20, 1));
            // This form takes the old and new laser frequencies as arguments, and no
            // LaserFrequency entry is set here. The end moves to 1400 × 1.001, while the band of
            // height 1 stays at 1000 and the unit stays absorbance.
            Assert.True(FourierProcess.AccordianSpectrum(other, 15798, 15798 * 1.001, true));
            VectorTools.XDataRange(other, out start, out end);
            Assert.Equal(1400 * 1.001, end, 3);
            Assert.Equal(1, Spectra.YAt(other, 1000), 3);
            Assert.Equal(AxisTypes.Absorbance, VectorTools.YAxisType(other));

            // Each new point is the band at its new X: on a descending axis, and on an exact grid hit.
            Func<double, double> band = x => Spectra.Gaussian(x, 1000, 20, 1);
            IDataVector falling = Spectra.Make(1001, 1400, 400, band);
            Assert.True(FourierProcess.AccordianSpectrum(falling, 15798, 15798 * 1.001, true));
            // Points from 1390 to 410 keep clear of the ends. Every value there must lie within
            // 1e-4 of the band at its new X.
            Assert.InRange(WorstMiss(falling, band, 1390, 410), 0, 1e-4);
            Func<double, double> transmittance = x => 100 * Math.Pow(10, -Spectra.Gaussian(x, 1990, 15, 1));
            IDataVector hit = Spectra.Make(1001, 400 * step, 1400 * step, transmittance, AxisTypes.PercentTransmittance);
            Spectra.Info(hit).SetByName("LaserFrequency", 15798f);
            // A scale of 1 + 1/1024 = 1025/1024 moves point 1024 onto exactly 1025 × step, an old
            // grid point.
            Assert.True(AdvancedOperations.AccordianSpectrum(hit, 15798 * (1 + 1.0 / 1024), true));
            Assert.InRange(WorstMiss(hit, transmittance, 410 * step, 1390 * step), 0, 0.2);

            // A descending axis, or one off the laser grid, is refused rather than looped on.
            IDataVector descending = Spectra.Make(1001, 1400 * step, 400 * step, x => 1);
            Spectra.Info(descending).SetByName("LaserFrequency", 15798f);
            // 1001 points from 1400 × step down to 400 × step lie on the grid but descend, so they
            // are refused.
            Assert.False(AdvancedOperations.PreAccordianSpectrum(descending));
            // 400 to 1900 in 1001 points is a spacing of 1.5, which is not the laser step, so it
            // is refused.
            IDataVector offGrid = Spectra.Make(1001, 400, 1900, x => 1);
            Spectra.Info(offGrid).SetByName("LaserFrequency", 15798f);
            Assert.False(AdvancedOperations.PreAccordianSpectrum(offGrid));

            // Ends a third of a step off the laser grid are snapped onto it.
            IDataVector shifted = Spectra.Make(1001, 400.3 * step, 1400.3 * step, x => 1);
            Spectra.Info(shifted).SetByName("LaserFrequency", 15798f);
            Assert.True(AdvancedOperations.PreAccordianSpectrum(shifted));
            VectorTools.XDataRange(shifted, out start, out end);
            Assert.Equal(400 * step, start, 6);
            Assert.Equal(1400 * step, end, 6);
        }

        // The largest gap between the values and Function at their X, from From to To.
        private static double WorstMiss(IDataVector Vector, Func<double, double> Function, double From, double To)
        {
            double worst = 0, position = 0;
            int first = 0, last = 0;
            // Both ends become indexes and are put in order, so From and To may be given either
            // way round, and on a falling axis.
            VectorTools.XPositionToIndex(Vector, From, ref first);
            VectorTools.XPositionToIndex(Vector, To, ref last);
            BasicMathTools.OrderValues(ref first, ref last);
            double[] yData = Spectra.Y(Vector);
            for (int i = first; i <= last; i++)
            {
                VectorTools.IndexToXPosition(Vector, i, ref position);
                // Each point is compared with Function at that point's own X position.
                worst = Math.Max(worst, Math.Abs(yData[i] - Function(position)));
            }
            return worst;
        }

        // An absorbance spectrum on the grid of laser Laser: points 208 to 2074 of Laser / 8192 cm-1.
        private static IDataVector OnLaserGrid(double Laser, Func<double, double> Function)
        {
            // 2074 − 208 + 1 = 1867 points, so the spacing is exactly Laser / 8192 and both ends
            // sit on that laser's grid.
            IDataVector vector = Spectra.Make(1867, 208 * Laser / 8192, 2074 * Laser / 8192, Function);
            Spectra.Info(vector).SetByName("LaserFrequency", (float)Laser);
            return vector;
        }

        // The sample's own bands, which the corrections leave.
        private static double Own(double X)
        {
            // Both bands lie away from the 2300 to 2400 and 3700 to 3800 windows, where corrected
            // data are compared with this function.
            return Spectra.Gaussian(X, 1700, 15, 1) + Spectra.Gaussian(X, 3000, 20, 0.7);
        }

        [Fact]
        public void AReferenceIsMatchedToTheSampleAndFittedInItsWindow()
        {
            Func<double, double> first = x => Spectra.Gaussian(x, 2350, 10, 1);
            Func<double, double> second = x => Spectra.Gaussian(x, 1000, 10, 1);
            IDataVector sample = Spectra.Make(1801, 400, 4000, x => 0.5 * first(x) + 0.2 * second(x));
            double start, end;

            // The three references are wider than the sample, narrower than it, and at a spacing
            // of 2.1 ending at 3999.4. Each must come out on the sample's 1801 points from 400 to
            // 4000, with band heights 1 and 0.5 kept.
            foreach (IDataVector reference in new[] { Spectra.Make(1901, 300, 4100, x => first(x) + 0.5 * second(x)),
                Spectra.Make(1701, 500, 3900, x => first(x) + 0.5 * second(x)), Spectra.Make(1715, 400, 400 + 2.1 * 1714, x => first(x) + 0.5 * second(x)) })
            {
                Assert.True(AdvancedOperations.MatchReferenceToSample(sample, reference));
                Assert.Equal(1801, Spectra.Y(reference).Length);
                VectorTools.XDataRange(reference, out start, out end);
                Assert.Equal(new[] { 400.0, 4000 }, new[] { start, end }, new Spectra.Close(1e-6));
                Assert.Equal(1, Spectra.YAt(reference, 2350), 3);
                Assert.Equal(0.5, Spectra.YAt(reference, 1000), 3);
            }
            // A reference less than half a step off the sample's start keeps its data.
            IDataVector halfStep = Spectra.Make(1802, 400.5, 4002.5, first);
            // This reference starts 0.5 past the sample and is one point longer. It ends up with
            // the sample's 1801 points and range, with its band still at 1.
            Assert.True(AdvancedOperations.MatchReferenceToSample(sample, halfStep));
            VectorTools.XDataRange(halfStep, out start, out end);
            Assert.Equal(new[] { 1801, 400.0, 4000 }, new[] { Spectra.Y(halfStep).Length, start, end }, new Spectra.Close(1e-6));
            Assert.Equal(1, Spectra.YAt(halfStep, 2350), 2);

            IDataVector bands = Spectra.Make(1801, 400, 4000, x => first(x) + second(x));
            Spectra.Info(bands).SetByName("LaserFrequency", 15798f);
            Spectra.Info(sample).SetByName("LaserFrequency", 15798f);
            // The window is given high to low, 2400 to 2250, and holds the 2350 band, which drops
            // to 0. The 0.2 at 1000 stays, although the reference has a band there too.
            Assert.True(AdvancedOperations.SpectrumCorrection(sample, bands, 2400, 2250));
            Assert.Equal(0, Spectra.YAt(sample, 2350), 6);
            Assert.Equal(0.2, Spectra.YAt(sample, 1000), 6);

            // A reference on another laser's grid is fitted as it stands after its regrid.
            IDataVector onGrid = OnLaserGrid(15798, x => Own(x) + 0.5 * first(x));
            // The reference sits on the 15700 grid. After correction, the sample must match Own
            // within 0.01 from 2300 to 2400.
            Assert.True(AdvancedOperations.SpectrumCorrection(onGrid, OnLaserGrid(15700, first), 2400, 2250));
            Assert.InRange(WorstMiss(onGrid, Own, 2300, 2400), 0, 0.01);

            // A window off the axis leaves a %T sample as it was.
            IDataVector percent = Spectra.Make(1801, 400, 4000, x => 50, AxisTypes.PercentTransmittance);
            Spectra.Info(percent).SetByName("LaserFrequency", 15798f);
            Assert.False(AdvancedOperations.SpectrumCorrection(percent, bands, 5000, 6000));
            Assert.Equal(AxisTypes.PercentTransmittance, VectorTools.YAxisType(percent));
            Assert.Equal(50, Spectra.YAt(percent, 1000), 9);
        }

        [Fact]
        public void CarbonDioxideAndWaterBandsAreTakenOut()
        {
            Func<double, double> sampleBand = x => Spectra.Gaussian(x, 1700, 15, 1);
            Func<double, double> co2 = x => Spectra.Gaussian(x, 2350, 10, 1);
            Func<double, double> water = x => Spectra.Gaussian(x, 3700, 10, 1);

            IDataVector reference = Spectra.Make(1801, 400, 4000, x => co2(x) + water(x) + Spectra.Gaussian(x, 1000, 10, 1));
            IDataVector sample = Spectra.Make(1801, 400, 4000, x => sampleBand(x) + 0.5 * co2(x) + 0.3 * water(x));
            Spectra.Info(reference).SetByName("LaserFrequency", 15798f);
            Spectra.Info(sample).SetByName("LaserFrequency", 15798f);
            sample.Title = "sample";

            IDataVector co2Only;
            // The CO2 reference keeps the 2350 band at 1 and holds 0 where the 1000 band was.
            Assert.True(AdvancedOperations.GenerateCO2ReferenceSpectrum(reference, out co2Only));
            Assert.Equal(0, Spectra.YAt(co2Only, 1000), 6);
            Assert.Equal(1, Spectra.YAt(co2Only, 2350), 6);

            // The title gains " CO2 Corrected". The 0.5 CO2 band is gone, and the 0.3 water band
            // is left for H2OCorrection.
            Assert.True(AdvancedOperations.CO2Correction(sample, reference, false));
            Assert.Equal("sample CO2 Corrected", sample.Title);
            Assert.Equal(0, Spectra.YAt(sample, 2350), 6);
            Assert.Equal(0.3, Spectra.YAt(sample, 3700), 6);
            Assert.True(AdvancedOperations.H2OCorrection(sample, reference, false));
            Assert.Equal(0, Spectra.YAt(sample, 3700), 6);
            // After both corrections, the sample equals its own band at every 50 cm-1.
            for (double x = 400; x <= 4000; x += 50)
                Assert.Equal(sampleBand(x), Spectra.YAt(sample, x), 6);

            // A %T sample is corrected in absorbance with an absorbance reference.
            IDataVector percent = Spectra.Make(1801, 400, 4000, x => 100 * Math.Pow(10, -(sampleBand(x) + 0.5 * co2(x))), AxisTypes.PercentTransmittance);
            Spectra.Info(percent).SetByName("LaserFrequency", 15798f);
            // The %T sample comes back in %T: 100 where CO2 was removed, and 10 at the
            // absorbance-1 band at 1700.
            Assert.True(AdvancedOperations.CO2Correction(percent, reference, false));
            Assert.Equal(100, Spectra.YAt(percent, 2350), 4);
            Assert.Equal(10, Spectra.YAt(percent, 1700), 4);

            // A reference taken at another laser is matched to the sample's grid once.
            Func<double, double> pair = x => co2(x) + Spectra.Gaussian(x, 668, 5, 0.5);
            // 15798 matches the sample's laser, while 15790 and 15700 put the reference on other
            // grids. Each result must lie within 0.02 of Own in the CO2 window.
            foreach (double laser in new[] { 15798.0, 15790, 15700 })
            {
                IDataVector onGrid = OnLaserGrid(15798, x => Own(x) + 0.5 * pair(x));
                Assert.True(AdvancedOperations.CO2Correction(onGrid, OnLaserGrid(laser, x => pair(x) + Spectra.Gaussian(x, 1000, 10, 1)), false));
                Assert.InRange(WorstMiss(onGrid, Own, 2300, 2400), 0, 0.02);
            }
            Func<double, double> vapour = x => Spectra.Gaussian(x, 3750, 10, 0.8);
            IDataVector wet = OnLaserGrid(15798, x => Own(x) + 0.5 * vapour(x));
            // The water reference is on the 15790 grid and carries extra bands at 1600 and 1000.
            Assert.True(AdvancedOperations.H2OCorrection(wet, OnLaserGrid(15790, x => vapour(x) + Spectra.Gaussian(x, 1600, 8, 0.6) + Spectra.Gaussian(x, 1000, 10, 1)), false));
            Assert.InRange(WorstMiss(wet, Own, 3700, 3800), 0, 0.02);

            // With the last argument true this call returns false, and a null reference is
            // refused.
            Assert.False(AdvancedOperations.CO2Correction(sample, reference, true));
            Assert.False(AdvancedOperations.CO2Correction(sample, null, false));
        }
    }
}
