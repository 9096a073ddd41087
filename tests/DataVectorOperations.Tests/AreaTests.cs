/*
 * Checks Area's single-value measurements on bands whose answers can be worked out by hand: areas,
 * heights, extremes, averages, peak positions and widths above a chosen baseline. It also drives
 * CalculateArea through a QRegionInfo for widths from zero, noise and failure codes. Most bands
 * are Gaussians from Spectra on a known straight line, so each expected number follows from sigma,
 * height and that line. FixedPointRegion builds the region that several of these calls share.
 */
using System;
using DataVectorInterfaces;
using Xunit;

namespace DataVectorOperations.Tests
{
    public class AreaTests
    {
        /// <summary>
        /// This is sqrt(2 pi), so a Gaussian of sigma 10 and height 1 has an area of 10 * Root2Pi,
        /// about 25.07.
        /// </summary>
        private const double Root2Pi = 2.5066282746310002;

        // A Gaussian band, sigma 10 and height 1, on the baseline 0.05 + 0.00002 x, 2000 to 1400 cm-1.
        private static IDataVector Band(double Centre)
        {
            return Spectra.Make(601, 2000, 1400, x => 0.05 + 0.00002 * x + Spectra.Gaussian(x, Centre, 10, 1));
        }

        [Fact]
        public void TheAreaIsTakenAboveTheChosenBaseline()
        {
            IDataVector band = Band(1700);
            double area;

            Assert.True(Area.AreaCalc(band, 1800, 1600, 1800, 1600, out area));
            Assert.Equal(10 * Root2Pi, area, 6);
            // With base positions of -1 the baseline's own area is included: 0.05 * 200 + 0.00002
            // * (1800^2 - 1600^2) / 2 = 10 + 6.8 = 16.8.
            Assert.True(Area.AreaCalc(band, 1600, 1800, -1, -1, out area));
            Assert.Equal(10 * Root2Pi + 16.8, area, 6);
            // Averages over 1790-1810 and 1590-1610 give the same straight baseline.
            Assert.True(Area.AreaCalc(band, 1800, 1600, 1, 1790, 1810, 1, 1590, 1610, out area));
            Assert.Equal(10 * Root2Pi, area, 6);

            // A null vector fails and leaves the area at 0.
            Assert.False(Area.AreaCalc(null, 1800, 1600, 1800, 1600, out area));
            Assert.Equal(0, area);
        }

        [Fact]
        public void HeightsAndExtremesAreMeasuredFromTheBaseline()
        {
            IDataVector band = Band(1700);
            double value;

            Assert.True(Area.HeightCalc(band, 1700, 1800, 1600, out value));
            Assert.Equal(1, value, 9);
            // Without a baseline the height is the raw value at 1700: 0.05 + 0.034 + 1 = 1.084.
            Assert.True(Area.HeightCalc(band, 1700, -1, -1, out value));
            Assert.Equal(1.084, value, 9);
            Assert.True(Area.PkMaxCalc(band, 1750, 1650, 1800, 1600, out value));
            Assert.Equal(1, value, 9);
            // Within 1650 to 1750 the lowest point above the baseline lies at the edges, each five
            // sigma from the centre, and both give the same value.
            Assert.True(Area.PkMinCalc(band, 1750, 1650, 1800, 1600, out value));
            Assert.Equal(Spectra.Gaussian(1650, 1700, 10, 1), value, 9);
            Assert.True(Area.PkAvgCalc(band, 1702, 1698, -1, -1, out value));
            // The expected mean is the raw band summed at the five integers 1698 to 1702, with no
            // baseline taken off.
            double mean = 0;
            for (int x = 1698; x <= 1702; x++)
                mean += (0.05 + 0.00002 * x + Spectra.Gaussian(x, 1700, 10, 1)) / 5;
            Assert.Equal(mean, value, 9);
        }

        [Fact]
        public void ThePeakIsLocatedOnTheGridAndBetweenIt()
        {
            IDataVector band = Band(1700.3);
            double location, width;

            Assert.True(Area.PkLocCalc(band, 1750, 1650, 1800, 1600, out location));
            // PkLocCalc gives the sample at 1700, while TQPkLocCalc recovers the off-grid centre
            // to two places.
            Assert.Equal(1700, location);
            Assert.True(Area.TQPkLocCalc(band, 1750, 1650, 1800, 1600, out location));
            Assert.Equal(1700.3, location, 2);
            // The full width at half height of a Gaussian is 2.3548 sigma.
            Assert.True(Area.PkWidthCalc(band, 50, 1750, 1650, out width));
            Assert.Equal(23.548, width, 0);
            Assert.True(Area.PkWidthCalc(band, -50, 1750, 1650, out width));
            Assert.Equal(23.548, width, 0);

            // A %T dip measured above a drawn baseline.
            IDataVector dip = Spectra.Make(3601, 4000, 400, x => 90 - Spectra.Gaussian(x, 1700.3, 10, 40), AxisTypes.PercentTransmittance);
            Assert.True(Area.PkWidthCalc(dip, -50, 1750, 1650, out width));
            Assert.Equal(23.548, width, 0);
        }

        /// <summary>
        /// Sets up a two-point fixed baseline whose base ranges each shrink to one position, with
        /// the corrected result requested.
        /// </summary>
        private static QRegionInfo FixedPointRegion(QRegionTypes Type, double Start, double End, double Base1, double Base2, double Percent)
        {
            QRegionInfo region = new QRegionInfo();
            region.wQRegionType = Type;
            region.wQCalculationType = QCalculationTypes.QCorrected;
            region.wQBaselineType = QBaselineTypes.FixedPoints;
            region.wQBasePts = 2;
            region.dbQ1SBase = region.dbQ1EBase = Base1;
            region.dbQ2SBase = region.dbQ2EBase = Base2;
            region.dbQSRegion = Start;
            region.dbQERegion = End;
            region.dbPercentThreshold = Percent;
            return region;
        }

        [Fact]
        public void WidthsFromZeroAreTakenAtTheirHeightBetweenGridNeighbours()
        {
            IDataVector band = Spectra.Make(2001, 1000, 2000, x => 0.2 + 0.0005 * (x - 1000) + Spectra.Gaussian(x, 1250, 10, 1));
            QRegionInfo region = FixedPointRegion(QRegionTypes.QFWHMFromZero, 1200, 1300, 1200, 1300, 0);
            Assert.True(Area.CalculateArea(band, region));
            Assert.Equal(23.548, region.dbCorrArea, 2);

            // Off-centre apex: the three-point fit needs the neighbours one spacing away.
            Func<double, double> offGrid = x => 0.1 + 0.05 * (x - 100) + Spectra.Gaussian(x, 200.6, 6, 1);
            // The same band is sampled with different point counts and in opposite directions, and
            // both must give the same widths.
            foreach (IDataVector vector in new[] { Spectra.Make(101, 100, 300, offGrid), Spectra.Make(201, 300, 100, offGrid) })
            {
                region = FixedPointRegion(QRegionTypes.QFWHMFromZero, 170, 232, 170, 232, 0);
                Assert.True(Area.CalculateArea(vector, region));
                // Sigma 6 gives a full width at half height of 2.3548 * 6 = 14.129.
                Assert.Equal(14.129, region.dbCorrArea, new Spectra.Close(0.05));
                // The region stops at 204, past the apex at 200.6 but before the high-side
                // half-height point near 207.66, so the expected 50% position is on the low side:
                // 200.6 - 14.129 / 2 = 193.536.
                region = FixedPointRegion(QRegionTypes.QPctXXFromZero, 170, 204, 170, 232, 50);
                Assert.True(Area.CalculateArea(vector, region));
                Assert.Equal(193.536, region.dbCorrArea, new Spectra.Close(0.05));
            }
        }

        [Fact]
        public void RegionsAreAveragedOrSearchedWhereTheYValuesAreNumbers()
        {
            double x, y, count;
            double[] yData = { 1, double.NaN, 3, 8 };

            // Here the X positions are 10, 12, 14 and 16, and the NaN at 12 is skipped, giving a
            // count of 3, Y = (1 + 3 + 8) / 3 = 4 and X = (10 + 14 + 16) / 3 = 13.33.
            Area.AvgInRange(null, yData, true, 10, 16, out x, out y, out count);
            Assert.Equal(new[] { 3, 4.0, 13 + 1.0 / 3 }, new[] { count, y, x });
            // With false this finds the maximum, 8 at X 4; the call with true below finds the
            // minimum, 1 at the first position, 10.
            Area.FindMinOrMaxInRange(false, new double[] { 1, 2, 3, 4 }, yData, false, 1, 4, out x, out y, out count);
            Assert.Equal(new[] { 8, 4.0 }, new[] { y, x });
            Area.FindMinOrMaxInRange(true, null, yData, true, 10, 16, out x, out y, out count);
            Assert.Equal(new[] { 1, 10.0 }, new[] { y, x });
        }

        [Fact]
        public void NoiseIsMeasuredAboutTheLineWhenTheBaselineIsRemoved()
        {
            // A ramp with +-0.1 alternating on it: 0.2 peak to peak and 0.1 RMS about the line.
            IDataVector noisy = Spectra.Make(101, 1000, 1100, x => 0.01 * (x - 1000) + ((int)x % 2 == 0 ? 0.1 : -0.1));
            QRegionInfo region = new QRegionInfo();
            region.wQCalculationType = QCalculationTypes.QCorrected;
            region.dbQSRegion = 1000;
            region.dbQERegion = 1100;

            region.wQRegionType = QRegionTypes.QPPNoise;
            region.wQBaselineType = QBaselineTypes.LinearRemoved;
            Assert.True(Area.CalculateArea(noisy, region));
            Assert.Equal(0.2, region.dbCorrArea, 2);
            region.wQRegionType = QRegionTypes.QRMSNoise;
            Assert.True(Area.CalculateArea(noisy, region));
            Assert.Equal(0.1, region.dbCorrArea, 2);
            region.wQBaselineType = QBaselineTypes.NoBaseline;
            region.wQRegionType = QRegionTypes.QPPNoise;
            // With no baseline the raw range is measured: the maximum 1.0 + 0.1 = 1.1 at 1100 less
            // the minimum 0.01 - 0.1 = -0.09 at 1001 gives 1.19.
            Assert.True(Area.CalculateArea(noisy, region));
            Assert.Equal(1.19, region.dbCorrArea, 9);
        }

        [Fact]
        public void AFittedBaselineNeedsARegionOnTheAxis()
        {
            QRegionInfo region = new QRegionInfo();
            region.wQRegionType = QRegionTypes.QArea;
            region.wQCalculationType = QCalculationTypes.QCorrected;
            region.wQBaselineType = QBaselineTypes.LinearRemoved;
            // A start of -1 lies off this band's axis, which runs from 1400 to 2000.
            region.dbQSRegion = -1;
            region.dbQERegion = 1600;
            int error;

            Assert.Equal(2, Area.BaselinePick(Band(1700), region));
            Assert.False(Area.CalculateArea(Band(1700), region, out error));
            // An off-axis region is reported as code 200, while a null vector gives code 1.
            Assert.Equal(200, error);
            Assert.False(Area.CalculateArea(null, region, out error));
            Assert.Equal(1, error);
        }
    }
}
