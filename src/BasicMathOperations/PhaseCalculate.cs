using System;
using System.Numerics;

namespace BasicMathOperations
{
    /// <summary>
    /// The phase spectrum of an interferogram.
    /// </summary>
    public class PhaseCalculate
    {
        /// <summary>
        /// Takes PhaseLength points centred on PeakLocation (cut at the ends of the data),
        /// apodizes them about the peak, rotates the peak to the front, zero-fills to
        /// 2^Log2Size and transforms them; Phase is the angle of each of the first 2^Log2Size / 2
        /// frequencies. Power-spectrum correction needs no phase, so it gets zeros.
        /// </summary>
        public bool PhaseCalculateArray(double[] Data, out double[] Phase, int PhaseLength, int Log2Size, ApodizationTypes Apodization, PhaseCorrectionTypes PhaseCorrection, int PeakLocation)
        {
            Phase = null;
            if ((Data == null) || (PhaseLength < 2) || (Log2Size < 1) || (Log2Size > 30) ||
                (PeakLocation < 0) || (PeakLocation >= Data.Length))
                return false;

            int size = 1 << Log2Size;
            int half = Math.Min(PhaseLength / 2, size / 2);
            Complex[] rotated = new Complex[size];

            for (int offset = -half; offset < half; offset++)
            {
                int i = PeakLocation + offset;

                if ((i >= 0) && (i < Data.Length))
                    rotated[(offset + size) % size] = Data[i] * Apodize.Window(Apodization, offset / (double)(half + 1));
            }

            double[] transform = FourierTransform.Interleave(rotated);

            Phase = new double[size / 2];
            if (PhaseCorrection == PhaseCorrectionTypes.PowerSpectrum)
                return true;
            for (int k = 0; k < Phase.Length; k++)
                Phase[k] = Math.Atan2(transform[2 * k + 1], transform[2 * k]);
            return true;
        }
    }
}
