/*
 * Checks that the resampling and unit-conversion calls keep the sampled function at its new X
 * positions. Each test builds wavenumber vectors with Spectra.Make or MakeExplicit, runs one
 * operation and reads back the X range, the spacing and Y values at chosen positions. The unit
 * conversions change the vector in place, so each assert in a chain depends on the calls before
 * it. Descending inputs are checked against the ascending results.
 */
using System;
using DataVectorInterfaces;
using ParamObj;
using Xunit;

namespace DataVectorOperations.Tests
{
    public class ResamplingTests
    {
        // A smooth curve on an ascending axis, 1000 to 1400 cm-1 in steps of 2.
        private static double Curve(double X)
        {
            // With 40 in the divisor the curve changes slowly over a 2 cm-1 step, so interpolated
            // values can be held to 4 to 6 decimal places.
            return Math.Sin(X / 40);
        }

        [Fact]
        public void ResamplingKeepsTheCurveOnTheNewGrid()
        {
            // 201 points from 1000 to 1400 give a spacing of (1400 - 1000) / 200 = 2, with Y =
            // Curve(X) at each point.
            IDataVector vector = Spectra.Make(201, 1000, 1400, Curve);
            double start, end;

            // 1151 lies between the source points 1150 and 1152, so its value is interpolated and
            // is compared only to 4 places.
            IDataVector finer = DataResolveOperations.MatchResolution(vector, 1100, 1300, 1);
            VectorTools.XDataRange(finer, out start, out end);
            Assert.Equal(new[] { 1100.0, 1300 }, new[] { start, end });
            Assert.Equal(1, VectorTools.GetDataSpacing(finer), 9);
            Assert.Equal(Curve(1151), Spectra.YAt(finer, 1151), 4);

            // 1200 is on both grids (1000 + 2 × 100 and 1000 + 4 × 50), so its value is kept
            // exactly, to 9 places.
            IDataVector coarser = DataResolveOperations.InterpDeresolve(vector, 1000, 1400, 4);
            Assert.Equal(4, VectorTools.GetDataSpacing(coarser), 9);
            Assert.Equal(Curve(1200), Spectra.YAt(coarser, 1200), 9);

            // Both ends, 1001 and 1101, fall between source points, yet the result starts and ends
            // on them. The point 1050.5 is also off the source grid.
            IDataVector spline = DataResolveOperations.Interpolate(vector, 1001, 1101, 0.5);
            VectorTools.XDataRange(spline, out start, out end);
            Assert.Equal(new[] { 1001.0, 1101 }, new[] { start, end });
            Assert.Equal(Curve(1050.5), Spectra.YAt(spline, 1050.5), 5);
            // The range 1001 to 1001.2 is narrower than one 0.5 step, and the call returns null.
            Assert.Null(DataResolveOperations.Interpolate(vector, 1001, 1001.2, 0.5));

            // A shift of 10 keeps the range 1000 to 1400 but moves the data up. The value at 1200
            // is the old value at 1190. At 1004 the old position 994 lies before the data, and the
            // first value Curve(1000) stands there.
            IDataVector shifted = DataResolveOperations.ShiftXAxis(vector, 10);
            VectorTools.XDataRange(shifted, out start, out end);
            Assert.Equal(new[] { 1000.0, 1400 }, new[] { start, end });
            Assert.Equal(Curve(1190), Spectra.YAt(shifted, 1200), 6);
            Assert.Equal(Curve(1000), Spectra.YAt(shifted, 1004), 6);

            // A descending vector gives the ascending result in its own order.
            IDataVector falling = Spectra.Make(401, 1400, 1000, Curve);
            // 401 points from 1400 down to 1000 have a spacing of -1. The coarser result keeps the
            // descending order with a step of -4.
            coarser = DataResolveOperations.InterpDeresolve(falling, 1400, 1000, 4);
            Assert.Equal(-4, VectorTools.GetDataSpacing(coarser), 9);
            Assert.Equal(Curve(1200), Spectra.YAt(coarser, 1200), 9);
            // On a descending axis the shift moves values in X units just as on an ascending one:
            // 1200 again holds Curve(1190).
            shifted = DataResolveOperations.ShiftXAxis(Spectra.Make(201, 1400, 1000, Curve), 10);
            VectorTools.XDataRange(shifted, out start, out end);
            Assert.Equal(new[] { 1400.0, 1000 }, new[] { start, end });
            Assert.Equal(Curve(1190), Spectra.YAt(shifted, 1200), 6);
        }

        [Fact]
        public void XYPairsAreSpacedEvenly()
        {
            // The X positions are held in an array, so single positions can be moved.
            IDataVector pairs = Spectra.MakeExplicit(201, 1000, 1400, Curve);
            double[] xData = null;
            pairs.GetDataByType(DimensionTypes.XAxis, ref xData);
            // Point 100 moves from 1200 to 1201 while its Y stays Curve(1200). This leaves the
            // pairs unevenly spaced.
            xData[100] = 1201;

            // With true the result keeps an explicit X array. A step of 0.5 over 1100 to 1300
            // gives 400 steps, so 401 points.
            IDataVector even = new SpaceDataEvenly().InterpolateXY(pairs, 1100, 1300, 0.5, true);
            Assert.False(VectorTools.IsImplicitData(even, DimensionTypes.XAxis));
            Assert.Equal(401, Spectra.Y(even).Length);
            Assert.Equal(Curve(1150.5), Spectra.YAt(even, 1150.5), 5);

            // Here the fourth argument is a count. 401 points over 1100 to 1300 give the same 0.5
            // grid on an implicit axis: index 300 is 1100 + 300 × 0.5 = 1250.
            IDataVector implicitEven = new SpaceDataEvenly().InterpolateXY(pairs, 1100, 1300, 401, false);
            Assert.True(VectorTools.IsImplicitData(implicitEven, DimensionTypes.XAxis));
            double position = 0;
            Assert.True(VectorTools.IndexToXPosition(implicitEven, 300, ref position));
            Assert.Equal(1250, position, 9);
            Assert.Equal(Curve(position), Spectra.Y(implicitEven)[300], 4);
        }

        [Fact]
        public void WavenumbersBecomeWavelengthsAndBack()
        {
            // 1000 cm-1 is 10000 nm and 10 micrometres; Y is linear in wavenumber.
            IDataVector vector = Spectra.Make(1501, 500, 2000, x => x / 1000);
            // Nanometres are 1e7 / wavenumber. 10000 nm maps to 1000 cm-1, so Y = 1, and 5000 nm
            // maps to 2000 cm-1, so Y = 2.
            Assert.True(VectorConversions.ConvertToNanometers(vector, 10));
            Assert.Equal(AxisTypes.WaveLengthNM, VectorConversions.GetDataVectorXAxisType(vector));
            Assert.Equal(1, Spectra.YAt(vector, 10000), 6);
            Assert.Equal(2, Spectra.YAt(vector, 5000), 6);

            Assert.True(VectorConversions.ConvertToMicrometers(vector, 0.01));
            Assert.Equal(AxisTypes.WaveLengthMicrons, VectorConversions.GetDataVectorXAxisType(vector));
            Assert.Equal(1, Spectra.YAt(vector, 10), 6);

            // The stored LaserFrequency of 16384 makes the wavenumber spacing come out equal to
            // the step asked for. Compare the default case at the end of this test.
            Spectra.Info(vector).SetByName("LaserFrequency", 16384f);
            Assert.True(VectorConversions.ConvertToWaveNumbers(vector, 2));
            Assert.Equal(AxisTypes.WaveNumber, VectorConversions.GetDataVectorXAxisType(vector));
            Assert.Equal(2, VectorTools.GetDataSpacing(vector), 4);
            Assert.Equal(1, Spectra.YAt(vector, 1000), 4);

            IDataVector micrometres = Spectra.Make(1501, 500, 2000, x => x / 1000);
            Assert.True(VectorConversions.ConvertToMicrometers(micrometres, 0.01));
            Assert.Equal(1, Spectra.YAt(micrometres, 10), 6);
            // The wavenumber-to-nm conversion refuses a vector whose axis is already in
            // micrometres.
            Assert.False(VectorConversions.ConvertFromWaveNumberToWavelengthNM(micrometres, 10));
            // Between wavelength units the data is resampled to the step asked for.
            Assert.True(VectorConversions.ConvertToNanometers(micrometres, 20));
            Assert.Equal(20, VectorTools.GetDataSpacing(micrometres), 9);
            Assert.Equal(1, Spectra.YAt(micrometres, 10000), 6);

            // The nm grid ends at its last whole step.
            IDataVector wide = Spectra.Make(3601, 400, 4000, x => x / 1000);
            // 400 to 4000 cm-1 spans 2500 to 25000 nm. With a step of 7 that is 3214 whole steps,
            // so the grid ends at 2500 + 3214 × 7 = 24998. Index 3214 holds (1e7 / 24998) / 1000.
            Assert.True(VectorConversions.ConvertToNanometers(wide, 7));
            double start, end;
            VectorTools.XDataRange(wide, out start, out end);
            Assert.Equal(new[] { 2500.0, 24998 }, new[] { start, end });
            Assert.Equal(1e4 / 24998, Spectra.Y(wide)[3214], 9);

            // And the way back lands on whole steps.
            wide = Spectra.Make(3601, 400, 4000, x => x / 1000);
            // The chain goes wavenumber, then micrometres, then wavenumber. It comes back starting
            // on 400 with a spacing of exactly 1.
            Assert.True(VectorConversions.ConvertToMicrometers(wide, 0.005));
            Spectra.Info(wide).SetByName("LaserFrequency", 16384f);
            Assert.True(VectorConversions.ConvertToWaveNumbers(wide, 1));
            VectorTools.XDataRange(wide, out start, out end);
            Assert.Equal(400, start, 9);
            Assert.Equal(1, VectorTools.GetDataSpacing(wide), 9);

            // Units it cannot convert, and a descending axis, leave the vector as it was.
            IDataVector falling = Spectra.Make(3601, 4000, 400, x => x / 1000);
            Assert.False(VectorConversions.ConvertToNanometers(falling, 7));
            Assert.Equal(AxisTypes.WaveNumber, VectorConversions.GetDataVectorXAxisType(falling));
            Assert.False(VectorConversions.ConvertToMicrometers(falling, 0.01));
            VectorTools.XDataRange(falling, out start, out end);
            Assert.Equal(new[] { 4000.0, 400 }, new[] { start, end });
            IVectorAxis xAxis, yAxis;
            VectorTools.GetPointers(falling, out xAxis, out yAxis);
            // Relabelling the axis as Raman shift still gives a refusal, and the unit is left
            // unchanged.
            xAxis.AxisUnit = (int)AxisTypes.RamanShift;
            Assert.False(VectorConversions.ConvertToNanometers(falling, 7));
            Assert.Equal(AxisTypes.RamanShift, VectorConversions.GetDataVectorXAxisType(falling));

            // With no laser frequency stored the default one is used.
            IDataVector unstored = Spectra.Make(1501, 5, 20, x => x);
            VectorTools.GetPointers(unstored, out xAxis, out yAxis);
            xAxis.AxisUnit = (int)AxisTypes.WaveLengthMicrons;
            Assert.True(VectorConversions.ConvertToWaveNumbers(unstored, 4));
            // With no stored frequency the spacing is the step of 4 scaled by 15798 / 16384, about
            // 3.857.
            Assert.Equal(4 * 15798 / 16384.0, VectorTools.GetDataSpacing(unstored), 9);
        }

        [Fact]
        public void RamanShiftIsCountedFromTheLaserLine()
        {
            // 11 points from 9000 to 9400 have a spacing of 40. Y equals X, so each value shows
            // which original point it came from.
            IDataVector scattered = Spectra.Make(11, 9000, 9400, x => x, AxisTypes.RamanIntensity);
            ParamObject info = Spectra.Info(scattered);

            // With no RamanLaserFrequency stored the conversion fails.
            Assert.False(VectorConversions.ConvertFromWaveNumberToRamanShift(scattered));
            info.SetByName("RamanLaserFrequency", 9398.5);
            Assert.True(VectorConversions.ConvertFromWaveNumberToRamanShift(scattered));
            double start, end;
            VectorTools.XDataRange(scattered, out start, out end);
            // Shift is laser minus X: 9398.5 - 9400 = -1.5 and 9398.5 - 9000 = 398.5. The range
            // starts at -1.5, and Y[0] = 9400 shows that the point order was reversed so the shift
            // ascends.
            Assert.Equal(new[] { -1.5, 398.5 }, new[] { start, end });
            Assert.Equal(AxisTypes.RamanShift, VectorConversions.GetDataVectorXAxisType(scattered));
            Assert.Equal(9400, Spectra.Y(scattered)[0]);
            // An absorbance vector on 1 to 3 is refused even when a laser frequency is passed
            // directly.
            Assert.False(VectorConversions.ConvertFromWaveNumberToRamanShift(Spectra.Make(3, 1, 3, x => x), 9400));
        }
    }
}
