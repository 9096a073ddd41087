using System;

namespace BasicMathOperations
{
    /// <summary>
    /// Multiplies an interferogram by a window centred on its peak.
    /// </summary>
    public class Apodize
    {
        /// <summary>
        /// The window falls from 1 at PeakLocation to its edge one point past the end of the
        /// data that lies farther from the peak. The flag selects no option, and a set flag
        /// fails; so does a peak outside the data.
        /// </summary>
        public bool ApodizeArray(double[] Data, ApodizationTypes Apodization, bool Flag, int PeakLocation)
        {
            if ((Data == null) || Flag || (PeakLocation < 0) || (PeakLocation >= Data.Length))
                return false;

            double reach = Math.Max(PeakLocation, Data.Length - 1 - PeakLocation) + 1;

            for (int i = 0; i < Data.Length; i++)
                Data[i] *= Window(Apodization, (i - PeakLocation) / reach);
            return true;
        }

        /// <summary>
        /// The window at Position, from -1 to 1 across its full width.
        /// </summary>
        internal static double Window(ApodizationTypes Apodization, double Position)
        {
            switch (Apodization)
            {
                case ApodizationTypes.Triangular:
                    return 1 - Math.Abs(Position);

                case ApodizationTypes.HappGenzel:
                    return 0.54 + 0.46 * Math.Cos(Math.PI * Position);

                default:
                    return 1;
            }
        }
    }
}
