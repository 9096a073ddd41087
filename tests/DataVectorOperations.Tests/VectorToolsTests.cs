/*
 * Checks the VectorTools helpers for index and position mapping, axis access, vector comparison,
 * trimming and extending, and NaN gaps. Most cases use a descending 1801-point vector with Y = X /
 * 1000, so every expected Y can be read off its X. The helpers hand back axes and arrays that
 * later calls change, so asserts on xAxis or yData follow the vector through resizing and
 * reversal. Null inputs and positions off the axis are checked to return false.
 */
using System;
using System.Collections.Generic;
using DataVectorInterfaces;
using Xunit;

namespace DataVectorOperations.Tests
{
    public class VectorToolsTests
    {
        // 4000 to 400 cm-1 in steps of 2: index i stands at 4000 - 2i.
        private static IDataVector Descending()
        {
            // (400 - 4000) / 1800 gives a spacing of -2.
            return Spectra.Make(1801, 4000, 400, x => x / 1000);
        }

        [Fact]
        public void AxesComeBackLiveAndAnImplicitXAxisCanBeMadeExplicit()
        {
            IDataVector vector = Descending();
            double[] yData;
            IVectorAxis xAxis, yAxis;

            // The Y array handed back is the vector's own storage: writing yData[0] shows through
            // Spectra.Y.
            Assert.True(VectorTools.GetPointers(vector, out yData, out xAxis, out yAxis));
            Assert.True(VectorTools.IsImplicitData(vector, DimensionTypes.XAxis));
            yData[0] = -1;
            Assert.Equal(-1, Spectra.Y(vector)[0]);

            // The implicit axis is replaced through ref by an explicit array of 1801 positions.
            // The first two positions are exact; the last is checked to 9 places.
            Assert.True(VectorTools.GetXYPairs(ref vector, out xAxis, out yAxis));
            double[] xData, y;
            Assert.True(VectorTools.GetPointers(vector, out xData, out y));
            Assert.False(VectorTools.IsImplicitData(vector, DimensionTypes.XAxis));
            Assert.Equal(1801, xData.Length);
            Assert.Equal(4000, xData[0]);
            Assert.Equal(3998, xData[1]);
            Assert.Equal(400, xData[1800], 9);

            Assert.False(VectorTools.GetPointers(null, out yData, out xAxis, out yAxis));
            IDataVector none = null;
            Assert.False(VectorTools.MakeDataVectorExplicit(ref none));
        }

        [Fact]
        public void PositionsAndIndexesAgreeOnADescendingAxis()
        {
            IDataVector vector = Descending();
            int index = 0;
            double position = 0;

            // (4000 - 1800.6) / 2 = 1099.7, which rounds to index 1100.
            Assert.True(VectorTools.XPositionToIndex(vector, 1800.6, ref index));
            Assert.Equal(1100, index);
            Assert.True(VectorTools.IndexToXPosition(vector, 1100, ref position));
            Assert.Equal(1800, position);
            // Fractional indexes are allowed: 4000 - 2 × 1100.5 = 1799.
            Assert.True(VectorTools.IndexToXPosition(vector, 1100.5, ref position));
            Assert.Equal(1799, position);
            Assert.True(VectorTools.IsXPositionValid(vector, 1234));
            Assert.False(VectorTools.IsXPositionValid(vector, 300));
            // 5000 lies above the 400 to 4000 range of an ascending vector.
            Assert.False(VectorTools.IsXPositionValid(Spectra.Make(3601, 400, 4000, x => 0), 5000));

            // Past the data the index is clamped and the call fails, unless it may go beyond.
            Assert.False(VectorTools.XPositionToIndex(vector, 4010, ref index));
            // (4000 - 4010) / 2 = -5 is clamped to index 0.
            Assert.Equal(0, index);
            Assert.True(VectorTools.XPositionToIndex(vector, true, 4010, ref index));
            Assert.Equal(-5, index);
            // The last index is 1800.
            Assert.False(VectorTools.IndexToXPosition(vector, 1801, ref position));

            double start = 1801, end = 1700.2;
            int numPoints = 0;
            // The ends snap to the grid points 1800 and 1700. numPoints comes back as (1800 -
            // 1700) / 2 = 50.
            Assert.True(VectorTools.StartRegionToEndRegion(vector, ref start, ref end, ref numPoints));
            Assert.Equal(1800, start);
            Assert.Equal(1700, end);
            Assert.Equal(50, numPoints);

            double value;
            Assert.True(VectorTools.ExtractElement(vector, 2000, out value));
            Assert.Equal(2.0, value, 12);
            Assert.Equal(-2, VectorTools.GetDataSpacing(vector));
            double xStart, xEnd;
            // The ends come back in stored order, first then last.
            Assert.True(VectorTools.XDataRange(vector, out xStart, out xEnd));
            Assert.Equal(4000, xStart);
            Assert.Equal(400, xEnd);
        }

        [Fact]
        public void AnExplicitAxisFindsTheNearestPoint()
        {
            // 11 points from 400 to 420 have a step of 2, with Y = X.
            IDataVector vector = Spectra.MakeExplicit(11, 400, 420, x => x);
            int index = 0;
            double value;

            Assert.True(VectorTools.XPositionToIndex(vector, 405.2, ref index));
            // 405.2 is nearest 406, at index 3. 404.8 is nearest 404, at index 2.
            Assert.Equal(3, index);
            Assert.True(VectorTools.XPositionToIndex(vector, 404.8, ref index));
            Assert.Equal(2, index);
            Assert.True(VectorTools.IsXPositionValid(vector, 419));
            Assert.False(VectorTools.IsXPositionValid(vector, 430));
            Assert.False(VectorTools.ExtractElement(vector, 430, out value));
            Assert.True(VectorTools.ExtractElement(vector, 410, out value));
            Assert.Equal(410, value);

            // Past the ends of an uneven axis the index snaps to the nearer end.
            Assert.False(VectorTools.XPositionToIndex(vector, 430, ref index));
            Assert.Equal(10, index);
            // Seven points have their X positions overwritten to an uneven 400 to 421.
            vector = Spectra.MakeExplicit(7, 400, 406, x => 0);
            double[] xData = null;
            vector.GetDataByType(DimensionTypes.XAxis, ref xData);
            new double[] { 400, 401, 403, 406, 410, 415, 421 }.CopyTo(xData, 0);
            // 405 is not on the axis. The truncation drops 403 and keeps 406 through the last
            // point, 421.
            Assert.True(VectorOperations.Truncate(vector, 405, 500));
            vector.GetDataByType(DimensionTypes.XAxis, ref xData);
            Assert.Equal(new double[] { 406, 410, 415, 421 }, xData);
        }

        [Fact]
        public void TwoVectorsAreComparedOverlappedAndCopied()
        {
            // Each vector has 101 points with a step of 2, and the first two overlap on 1100 to
            // 1200.
            IDataVector first = Spectra.Make(101, 1000, 1200, x => 1);
            IDataVector second = Spectra.Make(101, 1100, 1300, x => 2);
            IDataVector twin = Spectra.Make(101, 1000, 1200, x => 3);

            Assert.True(VectorTools.AreVectorsSameRange(first, twin));
            Assert.False(VectorTools.AreVectorsSameRange(first, second));
            // Equal spacing is checked apart from range.
            Assert.True(VectorTools.AreVectorsSameDataSpacing(first, second));
            Assert.True(VectorTools.AreVectorsSameXPositions(first, twin));
            Assert.False(VectorTools.AreVectorsSameXPositions(first, second));
            // Point-by-point subtraction fails when the X positions differ.
            Assert.False(VectorOperations.Subtract(first, second));
            Assert.True(VectorTools.IsOverlapped(first, second));
            Assert.False(VectorTools.IsOverlapped(first, Spectra.Make(11, 2000, 2100, x => 0)));

            double start, end;
            int start1, end1, start2, end2, numPoints;
            // 1100 to 1200 is (1200 - 1100) / 2 + 1 = 51 points. They are indices 50 to 100 of
            // first and 0 to 50 of second.
            Assert.True(VectorTools.GetCommonRegions(first, second, out start, out end, out start1, out end1, out start2, out end2, out numPoints));
            Assert.Equal(1100, start);
            Assert.Equal(1200, end);
            Assert.Equal(51, numPoints);
            Assert.Equal(50, start1);
            Assert.Equal(100, end1);
            Assert.Equal(0, start2);
            Assert.Equal(50, end2);

            // The second vector's first point, at 1100, becomes NaN, and the count then comes back
            // as 50 rather than 51.
            Spectra.Y(second)[0] = double.NaN;
            Assert.True(VectorTools.OverlapPoints(first, second, 0, 0, out numPoints));
            Assert.Equal(50, numPoints);

            // The copy gives second the same X positions and Y values, but held in its own array.
            Assert.True(VectorTools.CopyData(first, second));
            Assert.True(VectorTools.AreVectorsSameXPositions(first, second));
            Assert.Equal(1, Spectra.Y(second)[0]);
            Assert.NotSame(Spectra.Y(first), Spectra.Y(second));
            Assert.False(VectorTools.CopyData(first, null));
        }

        [Fact]
        public void VectorsAreTrimmedExtendedAndReversed()
        {
            IDataVector vector = Descending();

            // The piece keeps the source's descending order: 1800 down to 1600 is 101 points,
            // starting at Y = 1.8. The source keeps all 1801.
            IDataVector piece = VectorTools.ExtractDataVector(vector, 1600, 1800);
            IVectorAxis xAxis, yAxis;
            VectorTools.GetPointers(piece, out xAxis, out yAxis);
            Assert.Equal(1800, xAxis.First);
            Assert.Equal(1600, xAxis.Last);
            Assert.Equal(101, Spectra.Y(piece).Length);
            Assert.Equal(1.8, Spectra.Y(piece)[0], 12);
            Assert.Equal(1801, Spectra.Y(vector).Length);

            // Truncating in place keeps the 6 points from 1010 down to 1000.
            Assert.True(VectorOperations.Truncate(vector, 1000, 1010));
            Assert.Equal(new[] { 1.01, 1.008, 1.006, 1.004, 1.002, 1.0 }, Spectra.Y(vector), new Spectra.Close(1e-9));

            // SetLimits works on an ascending axis; extending past the data repeats the edge values.
            vector = Spectra.Make(6, 1000, 1010, x => x / 1000);
            double start = 1020, end = 1004;
            int numPoints;
            // The ends are given in reverse order and come back ordered. 1004 to 1020 is 9 points:
            // four from the data and five copies of the last value, 1.01.
            Assert.True(VectorTools.SetLimits(vector, ref start, ref end, true, out numPoints));
            VectorTools.GetPointers(vector, out xAxis, out yAxis);
            Assert.Equal(1004, xAxis.First);
            Assert.Equal(1020, xAxis.Last);
            Assert.Equal(9, numPoints);
            Assert.Equal(new[] { 1.004, 1.006, 1.008, 1.01, 1.01, 1.01, 1.01, 1.01, 1.01 }, Spectra.Y(vector), new Spectra.Close(1e-9));

            // A descending vector comes out as the ascending one, in its own order.
            IDataVector falling = Spectra.Make(6, 1010, 1000, x => x / 1000);
            start = 1004;
            end = 1020;
            Assert.True(VectorTools.SetLimits(falling, ref start, ref end, true, out numPoints));
            // For a descending vector, start and end come back as 1020 and 1004 to match its
            // order, and the values are the ascending result reversed.
            Assert.Equal(new[] { 9, 1020, 1004.0 }, new[] { numPoints, start, end });
            Assert.Equal(new[] { 1.01, 1.01, 1.01, 1.01, 1.01, 1.01, 1.008, 1.006, 1.004 }, Spectra.Y(falling), new Spectra.Close(1e-9));
            falling = Descending();
            start = 1000;
            end = 1010;
            Assert.True(VectorTools.SetLimitsImplicitExtend(falling, ref start, ref end, false, out numPoints));
            // From the 1801-point vector, 1010 down to 1000 is 6 points.
            Assert.Equal(new[] { 6, 1010, 1000.0 }, new[] { numPoints, start, end });
            Assert.Equal(1.01, Spectra.Y(falling)[0], 12);

            // The vector is now 1004 to 1020. xAxis, taken from it before, still shows its
            // changes.
            start = 999.5;
            end = 1030;
            Assert.True(VectorTools.SetLimitsImplicitExtend(vector, ref start, ref end, true, out numPoints));
            // The grid stays aligned to its step of 2, so 999.5 extends to 998. (1030 - 998) / 2 +
            // 1 = 17 points, and the new front points repeat 1.004.
            Assert.Equal(998, xAxis.First);
            Assert.Equal(1030, xAxis.Last);
            Assert.Equal(17, Spectra.Y(vector).Length);
            Assert.Equal(1.004, Spectra.Y(vector)[0], 12);

            Assert.True(VectorTools.RemoveElements(vector, 5, true));
            // Removing 5 from the front moves the first point to 998 + 5 × 2 = 1008. Adding 2 at
            // the end gives 1030 + 2 × 2 = 1034, and 17 - 5 + 2 = 14 points.
            Assert.Equal(1008, xAxis.First);
            Assert.True(VectorTools.AddElements(vector, 2, false));
            Assert.Equal(1034, xAxis.Last);
            Assert.Equal(14, Spectra.Y(vector).Length);

            Assert.True(VectorTools.SetNewDataAndRange(vector, 500, 510, new double[] { 1, 2, 3, 4, 5, 6 }));
            // 6 values over 500 to 510 give (510 - 500) / 5 = 2.
            Assert.Equal(2, xAxis.Spacing);
            VectorTools.Reverse(vector);
            // Reversing swaps both the ends and the Y order.
            Assert.Equal(510, xAxis.First);
            Assert.Equal(6, Spectra.Y(vector)[0]);

            Assert.False(VectorOperations.Truncate(null, 1, 2));
        }

        [Fact]
        public void NanBlanksAreFoundFilledAndPutBack()
        {
            IDataVector vector = Descending();
            double[] yData = Spectra.Y(vector);
            // Indices 100 to 102 sit at X 3800, 3798 and 3796.
            for (int i = 100; i <= 102; i++)
                yData[i] = double.NaN;

            List<double> starts = new List<double>(), ends = new List<double>();
            VectorTools.LocateNans(vector, starts, ends);
            Assert.Single(starts);
            // One gap is found, bounded by its valid neighbours at 3802 and 3794. Max and min are
            // taken so the assert does not rely on the order of the two bounds.
            Assert.Equal(new[] { 3802.0, 3794.0 }, new[] { Math.Max(starts[0], ends[0]), Math.Min(starts[0], ends[0]) });

            Assert.True(VectorTools.RemoveNans(yData));
            Assert.False(double.IsNaN(yData[101]));
            // The filled value lies between its neighbours, which fall with the index as Y = X /
            // 1000 does.
            Assert.True(yData[101] < yData[99] && yData[101] > yData[103]);
            double[] gap = { 1, double.NaN, double.NaN, 4 };
            Assert.True(VectorTools.RemoveNans(gap));
            // The NaNs are filled on the straight line from 1 to 4.
            Assert.Equal(new double[] { 1, 2, 3, 4 }, gap);

            // The NaNs go back at indices 100 to 102, from the located bounds, while the bounding
            // points 99 and 103 keep their values.
            Assert.True(VectorTools.ResetNans(vector, starts, ends));
            Assert.True(double.IsNaN(yData[100]) && double.IsNaN(yData[101]) && double.IsNaN(yData[102]));
            Assert.False(double.IsNaN(yData[99]) || double.IsNaN(yData[103]));
        }
    }
}
