/*
 * Checks Area against spectra built from exact formulas, so each expected value can be worked by
 * hand. The cases cover a height interpolated between samples versus one taken at a sample, the
 * centre of gravity of symmetric bands on implicit, explicit and %T data, and a quadratic baseline
 * fitted over unevenly spaced X.
 */
using System;
using DataVectorInterfaces;
using Xunit;

namespace DataVectorOperations.Tests
{
    public class AreaSlipTests
    {
        /// <summary>
        /// A straight line, 0.05 at 1600 and 0.13 at 1800, so base points at 1800 and 1600 remove
        /// it exactly.
        /// </summary>
        private static double Baseline(double X)
        {
            return 0.05 + 0.0004 * (X - 1600);
        }

        [Fact]
        public void TheInterpolatedHeightIsTheApexBetweenSamples()
        {
            // A parabolic band whose apex, 1 above the baseline, lies at 1700.3.
            IDataVector band = Spectra.Make(601, 2000, 1400, x => Baseline(x) + Math.Max(0, 1 - Math.Pow((x - 1700.3) / 20, 2)));
            double height;

            // The band is an exact parabola within 20 of its apex, so the interpolated height
            // comes out at 1 to nine places.
            Assert.True(Area.InterpHeightCalc(band, 1700.3, 1800, 1600, out height));
            Assert.Equal(1, height, 9);
            // HeightCalc gives the band at 1700 instead, 0.3 from the apex: 1 - (0.3/20)^2 =
            // 0.999775.
            Assert.True(Area.HeightCalc(band, 1700.3, 1800, 1600, out height));
            Assert.Equal(1 - Math.Pow(0.3 / 20, 2), height, 9);

            // With no baseline, the height of a %T band is its own value.
            IDataVector dip = Spectra.Make(3601, 4000, 400, x => 90 - Spectra.Gaussian(x, 1700.3, 10, 40), AxisTypes.PercentTransmittance);
            Assert.True(Area.InterpHeightCalc(dip, 1700.3, -1, -1, out height));
            Assert.Equal(50, height, 1);
        }

        [Fact]
        public void TheCentreOfGravityOfASymmetricBandIsItsCentre()
        {
            IDataVector band = Spectra.Make(601, 2000, 1400, x => Baseline(x) + Spectra.Gaussian(x, 1700, 10, 1));
            QRegionInfo region = new QRegionInfo();
            region.wQRegionType = QRegionTypes.QCog;
            region.wQCalculationType = QCalculationTypes.QCorrected;
            region.wQBaselineType = QBaselineTypes.FixedPoints;
            region.wQBasePts = 2;
            region.dbQ1SBase = region.dbQ1EBase = 1800;
            region.dbQ2SBase = region.dbQ2EBase = 1600;
            // The region is symmetric about 1700, so the centre of gravity reported in dbCorrArea
            // is 1700.
            region.dbQSRegion = 1760;
            region.dbQERegion = 1640;
            region.dbPercentThreshold = 50;

            Assert.True(Area.CalculateArea(band, region));
            Assert.Equal(1700, region.dbCorrArea, 6);
            Assert.True(Area.CalculateArea(Spectra.MakeExplicit(601, 2000, 1400, x => Baseline(x) + Spectra.Gaussian(x, 1700, 10, 1)), region));
            Assert.Equal(1700, region.dbCorrArea, 6);

            // A %T dip, its baseline averaged on each side.
            IDataVector dip = Spectra.Make(2001, 2000, 1000, x => 90 - 0.005 * (x - 1000) - Spectra.Gaussian(x, 1250, 10, 20), AxisTypes.PercentTransmittance);
            region.wQBaselineType = QBaselineTypes.AveInRange;
            // These base ranges mirror each other about 1250 and lie at least five sigma from it,
            // so their averages sit on the sloping line.
            region.dbQ1SBase = 1190;
            region.dbQ1EBase = 1200;
            region.dbQ2SBase = 1300;
            region.dbQ2EBase = 1310;
            region.dbQSRegion = 1200;
            region.dbQERegion = 1300;
            Assert.True(Area.CalculateArea(dip, region));
            Assert.Equal(1250, region.dbCorrArea, 3);
        }

        [Fact]
        public void AQuadraticBaselineFitsAParabolaOnUnevenPoints()
        {
            IDataVector curve = Spectra.MakeExplicit(101, 0, 100, x => 0);
            double[] xData = null, yData = Spectra.Y(curve);
            curve.GetDataByType(DimensionTypes.XAxis, ref xData);
            for (int i = 0; i < xData.Length; i++)
            {
                // The X spacing widens from 1 to about 3; at i = 100, X = 1000 + 100 + 100 = 1200,
                // the region's end.
                xData[i] = 1000 + i + 0.01 * i * i;
                // Y is itself a quadratic in X, so the fitted baseline takes all of it and the
                // corrected area is 0.
                yData[i] = 0.5 + 0.01 * (xData[i] - 1030) + 0.0004 * Math.Pow(xData[i] - 1030, 2);
            }
            QRegionInfo region = new QRegionInfo();
            region.wQRegionType = QRegionTypes.QArea;
            region.wQCalculationType = QCalculationTypes.QCorrected;
            region.wQBaselineType = QBaselineTypes.QuadRemoved;
            region.dbQSRegion = 1000;
            region.dbQERegion = 1200;

            Assert.True(Area.CalculateArea(curve, region));
            Assert.Equal(0, region.dbCorrArea, 6);
            // The fitted quadratic is in powers of X - dbXOffset; at 1100 it must give 0.5 + 0.7 +
            // 1.96 = 3.16.
            double offset = 1100 - region.dbXOffset;
            Assert.Equal(0.5 + 0.01 * 70 + 0.0004 * 4900, region.dbYIntercept + region.dbSlope * offset + region.dbYQuad * offset * offset, 9);
        }
    }
}
