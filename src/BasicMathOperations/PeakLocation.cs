using System;
using System.Collections.Generic;

namespace BasicMathOperations
{
    /// <summary>
    /// Peak picking in an array.
    /// </summary>
    public static class PeakLocation
    {
        /// <summary>
        /// Finds the peaks between the two indexes, in the peak direction: points higher than
        /// both neighbours when the peaks point up, lower when they point down. A peak counts
        /// when it lies beyond Threshold and stands out by at least Sensitivity above the higher
        /// of the two lowest points that part it from a higher peak (or from the range's ends) on
        /// either side. Each peak gets its index, and its apex refined by the parabola through it
        /// and its neighbours. Returns false when the range does not fit the data.
        /// </summary>
        public static bool FindPeaks(double[] YData, int StartIndex, int EndIndex, double Threshold, double Sensitivity, bool PeaksUp, ref List<PeakData> Peaks)
        {
            BasicMathTools.OrderValues(ref StartIndex, ref EndIndex);
            if ((YData == null) || (StartIndex < 0) || (EndIndex >= YData.Length) || (EndIndex - StartIndex < 2))
                return false;

            double sign = (PeaksUp ? 1 : -1);
            List<PeakData> peaks = new List<PeakData>();

            for (int i = StartIndex + 1; i < EndIndex; i++)
            {
                double value = sign * YData[i];

                if ((value <= sign * YData[i - 1]) || (value < sign * YData[i + 1]) || (value < sign * Threshold))
                    continue;
                if (value - Math.Max(Floor(YData, i, -1, StartIndex, sign), Floor(YData, i, 1, EndIndex, sign)) < Sensitivity)
                    continue;

                double left = YData[i - 1], centre = YData[i], right = YData[i + 1];
                double curvature = left - 2 * centre + right;
                PeakData peak = new PeakData();

                peak.PeakLocation = i;
                peak.RealPeakLocation = i + (curvature != 0 ? 0.5 * (left - right) / curvature : 0);
                peaks.Add(peak);
            }
            Peaks = peaks;
            return true;
        }

        /// <summary>
        /// The lowest signed value walking from Index in Step's direction until a higher point
        /// or Limit.
        /// </summary>
        private static double Floor(double[] YData, int Index, int Step, int Limit, double Sign)
        {
            double floor = Sign * YData[Index];

            for (int j = Index + Step; (Step < 0 ? j >= Limit : j <= Limit); j += Step)
            {
                if (Sign * YData[j] > Sign * YData[Index])
                    break;
                floor = Math.Min(floor, Sign * YData[j]);
            }
            return floor;
        }
    }
}
