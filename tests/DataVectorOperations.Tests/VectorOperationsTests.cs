/*
 * Checks VectorOperations arithmetic, range-limited statistics, reference subtraction, clipping,
 * normalising and delta absorbance. The small vectors use Y = X or constants, so every expected
 * value can be worked by hand. Calls without an out result change their first vector in place, so
 * later expected values carry on from earlier steps. Mismatched grids, null inputs, division by
 * zero and bad index ranges are checked to return false.
 */
using System;
using DataVectorInterfaces;
using Xunit;

namespace DataVectorOperations.Tests
{
    public class VectorOperationsTests
    {
        [Fact]
        public void ConstantsAndVectorsCombinePointByPoint()
        {
            // 5 points from 100 to 108 have a step of 2, so Y is 100, 102, 104, 106, 108.
            IDataVector first = Spectra.Make(5, 100, 108, x => x);
            IDataVector second = Spectra.Make(5, 100, 108, x => 2);
            IDataVector result;

            // The indices 1 to 2, inclusive, are set to 7.
            Assert.True(VectorOperations.Fill(first, 1, 2, 7));
            Assert.Equal(new double[] { 100, 7, 7, 106, 108 }, Spectra.Y(first));
            Assert.True(VectorOperations.Add(first, 1));
            Assert.True(VectorOperations.Subtract(first, 2));
            Assert.True(VectorOperations.Multiply(first, 3));
            Assert.True(VectorOperations.Divide(first, 3));
            // The constants add up to a net change of -1: adding 1, subtracting 2, then
            // multiplying and dividing by 3. This gives 99, 6, 6, 105, 107.
            Assert.Equal(new double[] { 99, 6, 6, 105, 107 }, Spectra.Y(first));

            Assert.True(VectorOperations.Add(first, second, out result));
            Assert.Equal(new double[] { 101, 8, 8, 107, 109 }, Spectra.Y(result));
            Assert.True(VectorOperations.Subtract(first, second, out result));
            // The out forms leave first untouched: 99 - 2 = 97, 99 × 2 = 198 and 99 / 2 = 49.5.
            Assert.Equal(97, Spectra.Y(result)[0]);
            Assert.True(VectorOperations.Multiply(first, second, out result));
            Assert.Equal(198, Spectra.Y(result)[0]);
            Assert.True(VectorOperations.Divide(first, second, out result));
            Assert.Equal(49.5, Spectra.Y(result)[0]);
            Assert.True(VectorOperations.AddInPlace(first, second));
            Assert.True(VectorOperations.DivideAndScale(first, second, 4));
            // AddInPlace makes first[0] 101. DivideAndScale then gives 101 / 2 × 4 = 202.
            Assert.Equal(202, Spectra.Y(first)[0]);
            Assert.True(VectorOperations.SubtractScaled(first, second, 0.5));
            // 202 - 2 × 0.5 = 201.
            Assert.Equal(201, Spectra.Y(first)[0]);
            Assert.True(VectorOperations.Fill(first, 1));
            Assert.True(VectorOperations.Subtract(first, second));
            Assert.Equal(new double[] { -1, -1, -1, -1, -1 }, Spectra.Y(first));

            // 100 to 110 in 5 points has a spacing of 2.5 against 2, so the grids differ and the
            // subtraction fails.
            Assert.False(VectorOperations.Subtract(first, Spectra.Make(5, 100, 110, x => 0), out result));
            Assert.False(VectorOperations.Add(null, second, out result));
            Assert.False(VectorOperations.Divide(first, 0));
        }

        [Fact]
        public void OnlyTheCommonRangeIsSubtracted()
        {
            // The sample covers 100 to 120 and the reference 110 to 130, both with a step of 2.
            // Their common range is 110 to 120, which is 6 points.
            IDataVector sample = Spectra.Make(11, 100, 120, x => x);
            IDataVector reference = Spectra.Make(11, 110, 130, x => 10);
            IDataVector result = Spectra.Make(11, 100, 120, x => 0);

            // The result is cut to the 6 common points, holding sample - 2 × 10: 110 - 20 = 90 up
            // to 120 - 20 = 100.
            Assert.True(VectorOperations.SubtractScaledCommonRange_Corrected(sample, reference, result, 2));
            Assert.Equal(new double[] { 90, 92, 94, 96, 98, 100 }, Spectra.Y(result));

            // The in-place form also trims the sample itself to 110 to 120: 110 - 0.5 × 10 = 105
            // up to 115.
            Assert.True(VectorOperations.SubtractScaledCommonRange(sample, reference, 0.5));
            Assert.Equal(new double[] { 105, 107, 109, 111, 113, 115 }, Spectra.Y(sample));
            double start, end;
            VectorTools.XDataRange(sample, out start, out end);
            Assert.Equal(110, start);
            Assert.Equal(120, end);
        }

        [Fact]
        public void StatisticsComeFromTheYValues()
        {
            // A descending axis from 1008 to 1000 gives Y = 8, 6, 4, 2, 0 at indices 0 to 4.
            IDataVector vector = Spectra.Make(5, 1008, 1000, x => x - 1000);
            double min, max, result;
            int minIndex, maxIndex;

            Assert.True(VectorOperations.MinMax(vector, out min, out max, out minIndex, out maxIndex));
            Assert.Equal(new[] { 0.0, 8, 4, 0 }, new[] { min, max, minIndex, maxIndex });
            // 1001.5 and 1005.5 fall nearest indices 3 and 1, so only 6, 4 and 2 count.
            Assert.True(VectorOperations.MinMax(vector, 1001.5, 1005.5, out min, out max, out minIndex, out maxIndex));
            Assert.Equal(new[] { 2.0, 6, 3, 1 }, new[] { min, max, minIndex, maxIndex });
            Assert.True(VectorOperations.Sum(vector, out result));
            Assert.Equal(20, result);
            // Index arguments are inclusive: (6 + 4) / 2 = 5.
            Assert.True(VectorOperations.Mean(vector, 1, 2, out result));
            Assert.Equal(5, result);
            Assert.True(VectorOperations.Variance(vector, out result));
            // The mean is 4 and the squared deviations sum to 40. The result 10 is 40 / (5 - 1).
            Assert.Equal(10, result);
            Assert.True(VectorOperations.StandardDeviation(vector, 0, 1, out result));
            // For 8 and 6 the deviations are ±1, so the variance is 2 / (2 - 1) and the result is
            // √2.
            Assert.Equal(Math.Sqrt(2), result, 12);
            Assert.True(VectorOperations.DotProduct(vector, 0, 1, vector, 3, 4, out result));
            // Indices 0 to 1 (8, 6) are paired with indices 3 to 4 (2, 0).
            Assert.Equal(8 * 2 + 6 * 0, result);

            Assert.False(VectorOperations.Sum(vector, 3, 9, out result));
            // Index 9 lies past the 5 points, and the ranges 0 to 2 and 3 to 4 differ in length.
            Assert.False(VectorOperations.DotProduct(vector, 0, 2, vector, 3, 4, out result));
        }

        [Fact]
        public void AReferenceIsScaledAndSubtractedInItsOwnUnits()
        {
            // Absorbance is subtracted as transmittance: 100 %T less half of 50 %T is 75 %T.
            IDataVector sample = Spectra.Make(21, 1000, 1040, x => 0);
            IDataVector reference = Spectra.Make(21, 1000, 1040, x => Math.Log10(2));
            IDataVector result;

            // An absorbance of 0 is 100 %T and log10(2) is 50 %T. 100 - 0.5 × 50 = 75 %T, which
            // goes back to absorbance as 2 - log10(75).
            Assert.True(VectorOperations.SubtractReference(sample, reference, 0.5, out result));
            Assert.Equal(AxisTypes.Absorbance, VectorTools.YAxisType(result));
            Assert.Equal(2 - Math.Log10(75), Spectra.Y(result)[10], 9);
            // The reference vector keeps its own values.
            Assert.Equal(Math.Log10(2), Spectra.Y(reference)[10], 9);

            double factor;
            IDataVector scaled = Spectra.Make(21, 1000, 1040, x => 3 * Math.Sin(x));
            Assert.True(VectorOperations.ScaleFactor(scaled, Spectra.Make(21, 1000, 1040, x => Math.Sin(x)), out factor));
            Assert.Equal(3, factor, 9);
        }

        [Fact]
        public void BandsAreClippedAndNormalisedInTheirPeakDirection()
        {
            // Y is 0, 0.5, 1, 1.5, 2.
            IDataVector absorbance = Spectra.Make(5, 1000, 1008, x => (x - 1000) / 4);
            bool clipNeeded;

            // Absorbance peaks point up, so the level caps the top: 2 becomes 1.5, and clipNeeded
            // reports that a value changed.
            Assert.True(VectorOperations.Clip(absorbance, 1.5, AxisTypes.Absorbance, out clipNeeded));
            Assert.True(clipNeeded);
            Assert.Equal(new[] { 0, 0.5, 1, 1.5, 1.5 }, Spectra.Y(absorbance));

            // The maximum 1.5 is scaled to 3, so every value doubles.
            Assert.True(VectorOperations.Normalize(absorbance, 3, double.NaN, AxisTypes.Absorbance));
            Assert.Equal(new[] { 0, 1.0, 2, 3, 3 }, Spectra.Y(absorbance));
            // Over 1000 to 1004 (Y 0, 1, 2) the minimum goes to 0.5 and the maximum to 1. The same
            // linear map carries the outside points: 3 becomes 1.25.
            Assert.True(VectorOperations.Normalize(absorbance, 1000, 1004, 1, 0.5, AxisTypes.Absorbance));
            Assert.Equal(new[] { 0.5, 0.75, 1, 1.25, 1.25 }, Spectra.Y(absorbance));

            // A clip level in %R is converted to the vector's unit: 10 %R is 1 log(1/R).
            IDataVector logReflectance = Spectra.Make(3, 1000, 1004, x => (x - 1000) / 2, AxisTypes.LogReflectance);
            // The log reflectance values 0, 1, 2 are capped at 1.
            Assert.True(VectorOperations.Clip(logReflectance, 10, AxisTypes.atPercentReflectance, out clipNeeded));
            Assert.Equal(new[] { 0, 1.0, 1 }, Spectra.Y(logReflectance));

            IDataVector transmittance = Spectra.Make(3, 1000, 1004, x => x - 950, AxisTypes.PercentTransmittance);
            // In %T the level acts as a floor: 50 is raised to 52 and 54 is kept.
            Assert.True(VectorOperations.Clip(transmittance, 52, AxisTypes.PercentTransmittance, out clipNeeded));
            Assert.Equal(new double[] { 52, 52, 54 }, Spectra.Y(transmittance));
        }

        [Fact]
        public void DeltaAbsorbanceIsTheLogOfTheRatio()
        {
            IDataVector changed = Spectra.Make(5, 1000, 1008, x => 10);
            IDataVector reference = Spectra.Make(5, 1000, 1008, x => 100);

            // log10(100 / 10) = 1. The vector is passed by ref.
            Assert.True(VectorOperations.DeltaAbsorbance(ref changed, reference));
            Assert.Equal(1, Spectra.Y(changed)[2], 12);
            IDataVector wider = Spectra.Make(5, 990, 1008, x => 1);
            // 990 to 1008 in 5 points has a spacing of 4.5, which does not match the reference.
            Assert.False(VectorOperations.DeltaAbsorbance(ref wider, reference));
        }
    }
}
