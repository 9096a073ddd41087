/*
 * Fills a curve's Y axis with a Gaussian band on a sloping baseline, measures the band's area and
 * height, converts the curve to percent transmittance and reads it at the band centre, then finds
 * where a generated black-body curve peaks. The axes are fetched by type, and their units are set
 * before the Y values are written.
 */
using System;
using DataVectorInterfaces;
using DataVectorOperations;

namespace Example
{
    /// <summary>
    /// Builds an absorbance spectrum with one Gaussian band on a sloping baseline, measures the
    /// band and converts the spectrum, then finds the maximum of a black-body curve.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            const int NumPoints = 1801;
            const double BandCentre = 1700, BandSigma = 10, BandHeight = 1.0;

            DataVectorBaseItems.GeneralContinuousDataVector spectrum = new DataVectorBaseItems.GeneralContinuousDataVector();
            spectrum.CreateNewCurve(NumPoints, 4000, 400, 1, "Gaussian band");

            IVectorAxis xAxis = null, yAxis = null;
            double[] yData = null;
            spectrum.GetAxisByType(DimensionTypes.XAxis, ref xAxis);
            spectrum.GetAxisByType(DimensionTypes.YAxis, ref yAxis);
            xAxis.AxisUnit = (int)AxisTypes.WaveNumber;
            yAxis.AxisUnit = (int)AxisTypes.Absorbance;
            yAxis.GetData(ref yData);
            for (int i = 0; i < NumPoints; i++)
            {
                double x = 0;
                xAxis.IndexToPosition(i, ref x);
                double offset = (x - BandCentre) / BandSigma;
                // At the band centre, x = 1700 gives offset 0, so y = 0.05 + 0.034 + 1.0 = 1.084;
                // at x = 1710 the band term falls to exp(-0.5), about 0.607.
                yData[i] = 0.05 + 0.00002 * x + BandHeight * Math.Exp(-0.5 * offset * offset);
            }
            yAxis.CalculateMinMax();

            double area, height, transmittance, peakPosition = 0;
            Area.AreaCalc(spectrum, 1800, 1600, 1800, 1600, out area);
            Area.HeightCalc(spectrum, BandCentre, 1800, 1600, out height);
            Console.WriteLine("Band area: {0:F4}", area);
            Console.WriteLine("Band height: {0:F4}", height);

            // This changes the curve's Y values, so the area and height above had to be taken
            // first, while the curve was still in absorbance.
            VectorConversions.Convert(spectrum, AxisTypes.PercentTransmittance);
            VectorTools.ExtractElement(spectrum, BandCentre, out transmittance);
            Console.WriteLine("Transmittance at band centre (%T): {0:F4}", transmittance);

            IDataVector blackBody = VectorTools.BlackBody(400, 8000, 1, 1500);
            double min, max;
            int minIndex, maxIndex;
            VectorOperations.MinMax(blackBody, out min, out max, out minIndex, out maxIndex);
            // MinMax gives only an index; this maps it to the X position that is printed in cm-1.
            VectorTools.IndexToXPosition(blackBody, maxIndex, ref peakPosition);
            Console.WriteLine("Black-body maximum at 1500 K (cm-1): {0:F0}", peakPosition);
        }
    }
}
