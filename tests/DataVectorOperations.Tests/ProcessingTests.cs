/*
 * Checks smoothing, derivatives, baseline removal, straight-line and polynomial generation, peak
 * finding and band-width measures against inputs whose answers follow by hand. Straight lines and
 * parabolas test the filters. A Gaussian on a sloping line tests the baseline and width routines,
 * and quadratics test the polynomial curves. Tests also pass arguments the routines must refuse
 * and check that each call returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BasicMathOperations;
using DataVectorInterfaces;
using NorleriaUtilities;
using Xunit;

namespace DataVectorOperations.Tests
{
    public class ProcessingTests
    {
        [Fact]
        public void ALineStaysItselfAndItsSlopeIsItsDerivative()
        {
            // y = 3x on a descending axis: the derivative is still taken along increasing X.
            IDataVector line = Spectra.Make(101, 1100, 1000, x => 3 * x);
            double[] original = (double[])Spectra.Y(line).Clone();

            // Polynomial smoothing reproduces a straight line at every point, ends included, to
            // within 1e-9.
            Assert.True(VectorOperations.Smooth(line, 7));
            Assert.Equal(original, Spectra.Y(line), new Spectra.Close(1e-9));
            Assert.True(VectorOperations.Smooth(line, 5, 1, false));
            Assert.Equal(original, Spectra.Y(line), new Spectra.Close(1e-9));

            IDataVector derivative = Spectra.Make(101, 1100, 1000, x => 3 * x);
            // Derivative order 1, width 7, polynomial order 2: the slope 3 of y = 3x comes out at
            // every point.
            Assert.True(VectorOperations.Derivative(derivative, 1, 7, 2));
            Assert.All(Spectra.Y(derivative), value => Assert.Equal(3, value, 9));

            IDataVector norris = Spectra.Make(101, 1100, 1000, x => 3 * x);
            Assert.True(VectorOperations.NorrisDerivative(norris, 1, 3, 2));
            Assert.All(Spectra.Y(norris), value => Assert.Equal(3, value, 9));

            IDataVector gapSegment = Spectra.Make(101, 1000, 1100, x => 3 * x);
            // With three further arguments on this ascending axis, the result is still 3
            // everywhere.
            Assert.True(VectorOperations.Derivative(gapSegment, 1, 7, 2, 1, 3, 2));
            Assert.All(Spectra.Y(gapSegment), value => Assert.Equal(3, value, 9));

            IDataVector raw = Spectra.Make(101, 1100, 1000, x => 3 * x);
            // The kernel −0.5, 0, 0.5 is a central difference, and the result is 3 at every point.
            Assert.True(VectorOperations.RawSmooth(new[] { -0.5, 0, 0.5 }, 1, true, ref raw));
            Assert.All(Spectra.Y(raw), value => Assert.Equal(3, value, 9));
        }

        [Fact]
        public void SmoothingFollowsTheFittedPolynomial()
        {
            // A quadratic survives quadratic smoothing; a moving average lifts its curve.
            IDataVector parabola = Spectra.Make(21, 0, 20, x => x * x);
            // Quadratic smoothing over 5 points leaves x² = 100 at x = 10.
            Assert.True(VectorOperations.Smooth(parabola, 5, 2));
            Assert.Equal(100, Spectra.Y(parabola)[10], 9);
            // A 3-point average of 81, 100 and 121 is 302 / 3 = 100 + 2/3.
            Assert.True(VectorOperations.Smooth(parabola, 3, 0));
            Assert.Equal(100 + 2.0 / 3, Spectra.Y(parabola)[10], 9);

            // The second derivative of x squared is 2.
            IDataVector second = Spectra.Make(21, 0, 20, x => x * x);
            // Second-order derivative over 5 points with a quadratic fit: d²(x²)/dx² = 2.
            Assert.True(VectorOperations.Derivative(second, 2, 5, 2));
            Assert.Equal(2, Spectra.Y(second)[10], 9);
        }

        [Fact]
        public void WidthsAndOrdersTheCodeCannotUseAreRefused()
        {
            IDataVector vector = Spectra.Make(5, 0, 4, x => x);

            // On five points, the calls below are refused: an even width, a width above the point
            // count, and a polynomial order equal to the width.
            Assert.False(VectorOperations.Smooth(vector, 4));
            Assert.False(VectorOperations.Smooth(vector, 7));
            Assert.False(VectorOperations.Smooth(vector, 3, 3));
            // A third derivative with a quadratic fit, a third-order Norris derivative, a
            // two-element kernel and a null vector are refused too.
            Assert.False(VectorOperations.Derivative(vector, 3, 5, 2));
            Assert.False(VectorOperations.NorrisDerivative(vector, 3, 1, 1));
            Assert.False(VectorOperations.RawSmooth(new[] { 1.0, 1 }, 0, true, ref vector));
            Assert.False(VectorOperations.Smooth(null, 3));
        }

        [Fact]
        public void ABaselineThroughGivenPointsOrAFitIsTakenOff()
        {
            Func<double, double> band = x => Spectra.Gaussian(x, 1050, 5, 1);
            IDataVector sample = Spectra.Make(101, 1000, 1100, x => 0.2 + 0.002 * (x - 1000) + band(x));
            IDataVector result = Spectra.Make(101, 1000, 1100, x => 0);
            result.Title = "kept";
            ArrayList points = new ArrayList { new XYPairObject(1000, 0.2), new XYPairObject(1100, 0.4) };

            // Both points lie on that line, so subtracting the line through them leaves only the
            // band. The result vector keeps its own title.
            Assert.True(new BaselineCorrect().DoBaselineCorrect(BaselineCorrectTypes.Linear, sample, points, result));
            Assert.Equal("kept", result.Title);
            for (int i = 0; i <= 100; i += 10)
                Assert.Equal(band(1000 + i), Spectra.Y(result)[i], 9);
            points.Reverse();
            // The same points in reverse order give the same result.
            Assert.True(new BaselineCorrect().DoBaselineCorrect(BaselineCorrectTypes.Linear, sample, points, result));
            Assert.Equal(band(1000), Spectra.Y(result)[0], 9);
            Assert.Equal(band(1090), Spectra.Y(result)[90], 9);
            // A polynomial baseline from these two points fails, and so does a linear one from a
            // single point.
            Assert.False(new BaselineCorrect().DoBaselineCorrect(BaselineCorrectTypes.Poly, sample, points, result));
            Assert.False(new BaselineCorrect().DoBaselineCorrect(BaselineCorrectTypes.Linear, sample, new ArrayList { points[0] }, result));

            // The automatic fit over 1000 to 1100 takes the sloping line off, leaving the band
            // peak of 1 at 1050 and 0 at both ends.
            Assert.True(BaselineCorrect.AutoBaselineCorrect(ref sample, 1000, 1100, 1, 20));
            Assert.Equal(1, Spectra.Y(sample)[50], 2);
            Assert.Equal(0, Spectra.Y(sample)[0], 2);
            Assert.Equal(0, Spectra.Y(sample)[100], 2);

            IDataVector transmittance = Spectra.Make(11, 1000, 1010, x => 90, AxisTypes.PercentTransmittance);
            // The automatic correction refuses a %T vector.
            Assert.False(BaselineCorrect.AutoBaselineCorrect(ref transmittance, 1000, 1010, 1, 5));
        }

        [Fact]
        public void ARegionIsReplacedByAStraightLine()
        {
            IDataVector vector = Spectra.Make(41, 1000, 1040, x => (x - 1000) * (x - 1000));
            double start = 1009.6, end = 1020.2;
            int startIndex, endIndex;

            // 1009.6 and 1020.2 snap to the grid points 1010 and 1020, indexes 10 and 20, 11
            // points. The snapped limits then give 11 again.
            Assert.Equal(11, AdvancedOperations.FrequencyRegionToIndexRegion(vector, ref start, ref end, out startIndex, out endIndex));
            Assert.Equal(new[] { 1010.0, 1020 }, new[] { start, end });
            Assert.Equal(new[] { 10, 20 }, new[] { startIndex, endIndex });
            Assert.Equal(0, AdvancedOperations.FrequencyRegionToIndexRegion(vector, ref start, ref end, out startIndex, out endIndex) - 11);

            // The line runs from 100 at 1010 to 400 at 1020, 30 per point, so index 15 holds 250.
            // Index 21 is outside the region and keeps 21² = 441.
            Assert.True(AdvancedOperations.StraightLineGenerate(vector, 1010, 1020));
            Assert.Equal(100 + 30 * 5, Spectra.Y(vector)[15], 9);
            Assert.Equal(441, Spectra.Y(vector)[21]);

            // The ends of the line are nine-point averages: over a straight line they are the line.
            IDataVector bumped = Spectra.Make(41, 1000, 1040, x => x + (x > 1015 && x < 1025 ? 5 : 0));
            // The bump covers 1016 to 1024. The nine-point averages at 1010 (1006 to 1014) and
            // 1030 (1026 to 1034) are therefore 1010 and 1030, and the line puts 1020 at index 20.
            Assert.True(AdvancedOperations.AveragedStraightLineGenerate(bumped, 1010, 1030));
            Assert.Equal(1020, Spectra.Y(bumped)[20], 9);

            // A descending vector comes out as the ascending one does.
            IDataVector rising = Spectra.Make(41, 1000, 1040, x => (x - 1000) * (x - 1000));
            IDataVector falling = Spectra.Make(41, 1040, 1000, x => (x - 1000) * (x - 1000));
            start = 1009.6;
            end = 1020.2;
            // On the falling axis the region still spans 11 points, and the line gives the same
            // 250 at 1015.
            Assert.Equal(11, AdvancedOperations.FrequencyRegionToIndexRegion(falling, ref start, ref end, out startIndex, out endIndex));
            Assert.True(AdvancedOperations.StraightLineGenerate(falling, 1010, 1020));
            Assert.Equal(250, Spectra.YAt(falling, 1015), 9);
            falling = Spectra.Make(41, 1040, 1000, x => (x - 1000) * (x - 1000));
            Assert.True(AdvancedOperations.AveragedStraightLineGenerate(rising, 1020, 1040));
            Assert.True(AdvancedOperations.AveragedStraightLineGenerate(falling, 1020, 1040));
            Assert.Equal(Spectra.YAt(rising, 1030), Spectra.YAt(falling, 1030), 9);
            Assert.Equal(Spectra.YAt(rising, 1020), Spectra.YAt(falling, 1020), 9);
            start = 2000;
            end = 2100;
            // Limits off the 1000 to 1040 axis give 0 points.
            Assert.Equal(0, AdvancedOperations.FrequencyRegionToIndexRegion(vector, ref start, ref end, out startIndex, out endIndex));
        }

        [Fact]
        public void APolynomialIsDrawnAndInverted()
        {
            ListWithEvents<double> coefficients = new ListWithEvents<double> { 1, 2, 3 };
            IDataVector curve = Spectra.Make(3, 0, 1, x => 0);
            PolynomialCurves curves = new PolynomialCurves();
            double x;

            // 1 + 2x + 3x² over 201 points from 0 to 2: point 100 is x = 1, where the value is 6.
            Assert.True(curves.GenerateCurve(curve, coefficients, 2, 0, 201));
            Assert.Equal(201, Spectra.Y(curve).Length);
            Assert.Equal(1 + 2 + 3, Spectra.Y(curve)[100], 9);
            // The curve's change is ended, so later operations refresh its range.
            Assert.True(VectorOperations.Add(curve, 10));
            IVectorAxis xAxis, yAxis;
            VectorTools.GetPointers(curve, out xAxis, out yAxis);
            // The maximum is 17 at x = 2; adding 10 gives 27.
            Assert.Equal(27, yAxis.MaxValue, 9);
            Assert.True(VectorOperations.Add(curve, -10));
            // At x = 1.5 the polynomial is 1 + 3 + 6.75 = 10.75, and the call with 1 as its third
            // argument finds 1.5. A value of 100 lies above the curve's maximum of 17, so that
            // call fails.
            Assert.True(VectorOperations.PolyXGivenY(curve, 1 + 2 * 1.5 + 3 * 2.25, 1, out x));
            Assert.Equal(1.5, x, 3);
            Assert.False(VectorOperations.PolyXGivenY(curve, 100, 1, out x));

            IDataVector explicitCurve = Spectra.MakeExplicit(3, 0, 1, v => 0);
            // With explicit X values 0, 1 and 2, the curve is 1, 6 and 17.
            Assert.True(curves.GenerateCurve(explicitCurve, coefficients, new double[] { 0, 1, 2 }));
            Assert.Equal(new double[] { 1, 6, 17 }, Spectra.Y(explicitCurve));
            // Without X values, the 0, 1, 2 set by the previous call is used, and coefficients 0,
            // 0, 1 give x².
            Assert.True(curves.GenerateCurve(explicitCurve, new ListWithEvents<double> { 0, 0, 1 }));
            Assert.Equal(new double[] { 0, 1, 4 }, Spectra.Y(explicitCurve));
            // Two X values for this three-point curve are refused.
            Assert.False(curves.GenerateCurve(curve, coefficients, new double[] { 0, 1 }));
        }

        [Fact]
        public void TwoBandsGiveTwoPeaksAtTheirPositions()
        {
            // 401 points from 1400 down to 1000 at a spacing of 1. The larger band sits between
            // grid points, at 1300.25.
            IDataVector vector = Spectra.Make(401, 1400, 1000, x => Spectra.Gaussian(x, 1300.25, 8, 1) + Spectra.Gaussian(x, 1100, 8, 0.5));
            List<PeakData> peaks;

            Assert.True(VectorOperations.FindPeaks(vector, 1000, 1400, 50, 0.1, out peaks));
            Assert.Equal(2, peaks.Count);
            // PeakLocation is the grid point 1300, and RealPeakLocation recovers 1300.25 to one
            // decimal.
            Assert.Equal(1300, peaks[0].PeakLocation);
            Assert.Equal(1300.25, peaks[0].RealPeakLocation, 1);
            Assert.Equal(1100, peaks[1].PeakLocation);

            // A threshold above the smaller band leaves one peak.
            Assert.True(VectorOperations.FindPeaks(vector, 1000, 1400, 50, 0.7, out peaks));
            Assert.Single(peaks);
            // With 150 in place of 50, the call returns false.
            Assert.False(VectorOperations.FindPeaks(vector, 1000, 1400, 150, 0.1, out peaks));
        }

        [Fact]
        public void AGaussianGivesItsWidthAndCutOnBack()
        {
            // sigma 10 on a sloping baseline: full width at half height 23.548.
            IDataVector band = Spectra.Make(401, 1500, 1900, x => 0.1 + 0.0001 * (x - 1500) + Spectra.Gaussian(x, 1700, 10, 1));
            double width, cuton;

            // 2√(2 ln 2) × 10 ≈ 23.548 at the 50 % level, despite the slope under the band.
            Assert.True(Area.GaussHalfWidthCalc(band, 50, 1600, 1800, out width));
            Assert.Equal(23.548, width, 2);
            // With 1050 in place of 50, the out value becomes the half-height level: the baseline
            // at 1700, 0.1 + 0.0001 × 200 = 0.12, plus 0.5.
            Assert.True(Area.GaussHalfWidthCalc(band, 1050, 1600, 1800, out width));
            Assert.Equal(0.1 + 0.02 + 0.5, width, 3);

            // The cut-on between 1600 and 1700 is expected within 1688 to 1690, near 1700 − 11.77
            // ≈ 1688.2, where the band is at half its height.
            Assert.True(Area.PkCutonCalc(band, 50, 1600, 1700, out cuton));
            Assert.InRange(cuton, 1688, 1690);
        }
    }
}
