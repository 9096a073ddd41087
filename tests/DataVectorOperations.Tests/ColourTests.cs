/*
 * Checks colour and band-shape helpers against spectra with answers known in advance. A black-body
 * curve must peak where Wien's displacement law puts it. Flat and stepped reflectance spectra must
 * give the expected tristimulus lightness and opponent values. The width of a triangular band is
 * measured at a chosen fraction of its height.
 */
using System;
using DataVectorInterfaces;
using Xunit;

namespace DataVectorOperations.Tests
{
    public class ColourTests
    {
        [Fact]
        public void TheBlackBodyCurvePeaksWhereWienSays()
        {
            // With 1500 as the temperature, the expected peak is 2.8214 × 1500 / 1.43877 ≈ 2941.5
            // cm-1, where 1.43877 cm K is hc/k. The range check allows one unit either side.
            IDataVector blackBody = VectorTools.BlackBody(8000, 400, 1, 1500);
            double min, max, position = 0;
            int minIndex, maxIndex;

            Assert.Equal(AxisTypes.atInverseCentimeters, VectorTools.XAxisType(blackBody));
            Assert.Equal(AxisTypes.atArbitraryIntensity, VectorTools.YAxisType(blackBody));
            Assert.True(VectorOperations.MinMax(blackBody, out min, out max, out minIndex, out maxIndex));
            Assert.True(VectorTools.IndexToXPosition(blackBody, maxIndex, ref position));
            // Wien's law in wavenumbers: 2.8214 kT / hc.
            Assert.InRange(position, 2.8214 * 1500 / 1.43877 - 1, 2.8214 * 1500 / 1.43877 + 1);
        }

        [Fact]
        public void AWhiteReflectorIsLightAndGreyAndAYellowOneIsYellow()
        {
            double lightness, redToGreen, yellowToBlue;
            IDataVector white = Spectra.Make(401, 380, 780, x => 100, AxisTypes.Reflectance);
            IVectorAxis xAxis = null;
            white.GetAxisByType(DimensionTypes.XAxis, ref xAxis);
            // Spectra.Make gives a wavenumber axis, so the unit is switched to nanometres for 380
            // to 780 to be read as wavelengths.
            xAxis.AxisUnit = (int)AxisTypes.WaveLengthNM;

            Assert.True(VectorTools.TristimulusAnalysis(white, out lightness, out redToGreen, out yellowToBlue));
            Assert.Equal(100, lightness, 1);
            Assert.Equal(0, redToGreen, 0);
            Assert.Equal(0, yellowToBlue, 0);
            Assert.Equal(100, Spectra.Y(white)[0]);

            // Reflectance of 10 below 500 nm and 90 above takes away the blue end, so the
            // yellow-to-blue value must pass 50.
            IDataVector yellow = Spectra.Make(401, 380, 780, x => x < 500 ? 10 : 90, AxisTypes.Reflectance);
            Assert.True(VectorTools.TristimulusAnalysis(yellow, out lightness, out redToGreen, out yellowToBlue));
            Assert.True(yellowToBlue > 50);

            // A flat reflector spanning only 400 to 500 is refused.
            Assert.False(VectorTools.TristimulusAnalysis(Spectra.Make(101, 400, 500, x => 100, AxisTypes.Reflectance), out lightness, out redToGreen, out yellowToBlue));
        }

        [Fact]
        public void TheWidthIsMeasuredWhereTheBandFallsBelowTheLevel()
        {
            // A triangle 10 high: the walk stops 6 points out, below half height, on either axis direction.
            IDataVector descending = Spectra.Make(101, 1100, 1000, x => Math.Max(0, 10 - Math.Abs(x - 1050)));
            Assert.Equal(12, VectorTools.PeakWidthAtHalfHeight(descending, 1050), 9);
            IDataVector ascending = Spectra.Make(101, 1000, 1100, x => Math.Max(0, 10 - Math.Abs(x - 1050)));
            // The third argument is the level in percent. 25 % of 10 is 2.5, first passed 8 points
            // out where the value is 2, so the width is 16.
            Assert.Equal(16, VectorTools.PeakWidthAtHalfHeight(ascending, 1050, 25), 9);
            // A position of 2000 lies off the 1000 to 1100 axis and gives a width of 0.
            Assert.Equal(0, VectorTools.PeakWidthAtHalfHeight(ascending, 2000));
        }
    }
}
