/*
 * Exercises unit handling in VectorConversions and VectorTools. One vector is carried through a
 * chain of intensity units, with its value checked after each step. Single values are converted
 * between log, percent and normalised reflectance. The area offset, the sensitivity and the
 * substitution of single-beam data by double-beam equivalents are checked, together with the
 * inputs each refuses.
 */
using System;
using DataVectorInterfaces;
using Xunit;

namespace DataVectorOperations.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void IntensityUnitsConvertThroughTransmittanceAndBack()
        {
            // Made without a unit, the vector is read as absorbance on a wavenumber axis, as the
            // assertions below show. Every value starts at 1.
            IDataVector vector = Spectra.Make(3, 1000, 1004, x => 1);

            // Absorbance 1 becomes 10 %T. In %T the bands point down and the baseline is 100.
            Assert.True(VectorConversions.Convert(vector, AxisTypes.PercentTransmittance));
            Assert.Equal(10, Spectra.Y(vector)[0], 9);
            Assert.False(VectorTools.PeaksUp(vector));
            Assert.Equal(100, VectorTools.GetBaselineValueForAxisType(vector));
            // The Gauss form holds the fraction 0.1 and reports its Y axis as atDEPTransmittance.
            Assert.True(VectorConversions.Convert(vector, AxisTypes.PercentTransmittanceGauss));
            Assert.Equal(0.1, Spectra.Y(vector)[0], 9);
            Assert.Equal(AxisTypes.atDEPTransmittance, VectorTools.YAxisType(vector));
            // From R = 0.1, Kubelka-Munk gives (1 − R)² / 2R = 0.81 / 0.2 = 4.05.
            Assert.True(VectorConversions.Convert(vector, AxisTypes.KubelkaMunk));
            Assert.Equal(0.81 / 0.2, Spectra.Y(vector)[0], 9);
            Assert.True(VectorConversions.Convert(vector, AxisTypes.PhotoAcoustic));
            Assert.Equal(90, Spectra.Y(vector)[0], 9);
            // Log absorbance of absorbance 1 is log10(1) = 0. Converting back to absorbance
            // restores 1, and the bands point up again.
            Assert.True(VectorConversions.Convert(vector, AxisTypes.LogAbsAbsorbance));
            Assert.Equal(0, Spectra.Y(vector)[0], 9);
            Assert.True(VectorConversions.Convert(vector, AxisTypes.Absorbance));
            Assert.Equal(1, Spectra.Y(vector)[0], 9);
            Assert.True(VectorTools.PeaksUp(vector));
            Assert.Equal(AxisTypes.Absorbance, VectorConversions.GetDataVectorYAxisType(vector));

            // No unit known to the conversion: nothing changes.
            IDataVector arbitrary = Spectra.Make(3, 1000, 1004, x => 5, AxisTypes.Arbitrary);
            Assert.False(VectorConversions.Convert(arbitrary, AxisTypes.Absorbance));
            Assert.Equal(5, Spectra.Y(arbitrary)[0]);
            // The refused conversion closes its change, so the next change refreshes the extremes.
            IVectorAxis yAxis = null;
            arbitrary.GetAxisByType(DimensionTypes.YAxis, ref yAxis);
            Assert.True(VectorOperations.Multiply(arbitrary, 2));
            Assert.Equal(10, yAxis.MaxValue);
            // A null vector returns false.
            Assert.False(VectorConversions.Convert(null, AxisTypes.Absorbance));
        }

        [Fact]
        public void SingleValuesConvertBetweenTheListedUnitsOnly()
        {
            // Log percent reflectance 1 is 10^1 = 10 %R, or 0.1 as a normalised fraction. The
            // reverse takes 10 %R back to 1.
            Assert.Equal(10, VectorTools.ConvertValue(1, AxisTypes.atLogPercentReflectance, AxisTypes.atPercentReflectance), 9);
            Assert.Equal(0.1, VectorTools.ConvertValue(1, AxisTypes.atLogPercentReflectance, AxisTypes.atP2ONormalized), 9);
            Assert.Equal(1, VectorTools.ConvertValue(10, AxisTypes.atPercentReflectance, AxisTypes.atLogPercentReflectance), 9);
            // A pair outside the listed conversions returns the value unchanged.
            Assert.Equal(50, VectorTools.ConvertValue(50, AxisTypes.atKubelkaMunk, AxisTypes.atPercentTransmittance));
            // The X axis of a vector made without a unit is reported as WaveNumber.
            Assert.Equal(AxisTypes.WaveNumber, VectorConversions.GetDataVectorXAxisType(Spectra.Make(3, 1, 3, x => x)));
        }

        [Fact]
        public void TheAreaOffsetIsTheFullScaleOfTheUnit()
        {
            // Over data 1, 2 and 3, the offsets are: percent reflectance 100, its fraction form 1,
            // arbitrary units the largest value 3, and absorbance 0.
            Assert.Equal(100, VectorTools.GetAreaOffset(Spectra.Make(3, 1, 3, x => x, AxisTypes.Reflectance)));
            Assert.Equal(1, VectorTools.GetAreaOffset(Spectra.Make(3, 1, 3, x => x, AxisTypes.ReflectanceGauss)));
            Assert.Equal(3, VectorTools.GetAreaOffset(Spectra.Make(3, 1, 3, x => x, AxisTypes.Arbitrary)));
            Assert.Equal(0, VectorTools.GetAreaOffset(Spectra.Make(3, 1, 3, x => x, AxisTypes.Absorbance)));
            // The VectorOperations version gives 1 for SECONDS rather than the maximum of 3, and 0
            // for a null vector.
            Assert.Equal(100, VectorOperations.GetAreaOffset(Spectra.Make(3, 1, 3, x => x, AxisTypes.Percent)));
            Assert.Equal(0, VectorOperations.GetAreaOffset(Spectra.Make(3, 1, 3, x => x, AxisTypes.Absorbance)));
            Assert.Equal(1, VectorOperations.GetAreaOffset(Spectra.Make(3, 1, 3, x => x, AxisTypes.SECONDS)));
            Assert.Equal(0, VectorOperations.GetAreaOffset(null));
        }

        [Fact]
        public void TheSensitivityFollowsTheRangeOfTheRegion()
        {
            IDataVector vector = Spectra.Make(11, 1000, 1020, x => 0.2 + 0.8 * (x - 1000) / 20);
            double sensitivity, min, max;

            // Y rises from 0.2 at 1000 to 1.0 at 1020. With 0 as the fourth argument, the
            // sensitivity equals the max out value, 0.4.
            Assert.True(VectorConversions.ConvertSensitivity(vector, 1000, 1020, 0, out sensitivity, out min, out max));
            Assert.Equal(0.4, max, 9);
            Assert.Equal(0.4, sensitivity, 9);
            // At 50 the sensitivity is scaled by 10^-1.15, and at 100 it falls to 0.
            Assert.True(VectorConversions.ConvertSensitivity(vector, 1000, 1020, 50, out sensitivity, out min, out max));
            Assert.Equal(0.4 * Math.Pow(10, -1.15), sensitivity, 9);
            Assert.True(VectorConversions.ConvertSensitivity(vector, 1000, 1020, 100, out sensitivity, out min, out max));
            Assert.Equal(0, sensitivity);
            Assert.False(VectorConversions.ConvertSensitivity(null, 1000, 1020, 0, out sensitivity, out min, out max));
        }

        [Fact]
        public void ASingleBeamBecomesItsDoubleBeamEquivalent()
        {
            // 33.7 %T at 300 nm is the fifth grey level of the thin table; the thick table gives 39.4.
            IDataVector vector = Spectra.Make(33, 300, 1100, x => 33.7, AxisTypes.PercentTransmittance);
            IVectorAxis xAxis = null;
            vector.GetAxisByType(DimensionTypes.XAxis, ref xAxis);
            // While the X axis is still in wavenumbers the substitution is refused. It runs once
            // the unit is nanometres.
            Assert.False(VectorConversions.SinglebeamSubstitution(vector));

            xAxis.AxisUnit = (int)AxisTypes.WaveLengthNM;
            Assert.True(VectorConversions.SinglebeamSubstitution(vector));
            Assert.Equal(39.4, Spectra.Y(vector)[0], 9);

            int waveIndex = 0, grayIndex = 0;
            double doubleBeam;
            // The same lookup in log %T: an input of −log10(0.337) comes back as −log10(0.394).
            Assert.True(VectorTools.GetDoubleBeamEquivalent(300, AxisTypes.atLogPercentTransmittance, -Math.Log10(0.337), ref waveIndex, ref grayIndex, out doubleBeam));
            Assert.Equal(-Math.Log10(0.394), doubleBeam, 9);
            // 1200 nm lies past the table and a Kubelka-Munk unit is not handled, so both calls
            // return false.
            Assert.False(VectorTools.GetDoubleBeamEquivalent(1200, AxisTypes.atPercentTransmittance, 50, ref waveIndex, ref grayIndex, out doubleBeam));
            Assert.False(VectorTools.GetDoubleBeamEquivalent(500, AxisTypes.atKubelkaMunk, 1, ref waveIndex, ref grayIndex, out doubleBeam));
        }
    }
}
