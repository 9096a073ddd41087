using System;

namespace BasicMathOperations
{
    /// <summary>
    /// Turns a transform into a real single beam.
    /// </summary>
    public class PhaseCorrect
    {
        /// <summary>
        /// Transform holds complex values as real and imaginary parts in turn. Mertz correction
        /// gives real cos(phase) + imaginary sin(phase), the phase spectrum being stretched
        /// linearly over the transform's frequencies; the power spectrum gives the magnitude.
        /// </summary>
        public bool PhaseCorrectArray(double[] Transform, double[] Phase, PhaseCorrectionTypes PhaseCorrection, out double[] Corrected)
        {
            Corrected = null;
            if ((Transform == null) || (Transform.Length < 2) ||
                ((PhaseCorrection == PhaseCorrectionTypes.Mertz) && ((Phase == null) || (Phase.Length == 0))))
                return false;

            int numPoints = Transform.Length / 2;

            Corrected = new double[numPoints];
            for (int k = 0; k < numPoints; k++)
            {
                double real = Transform[2 * k], imaginary = Transform[2 * k + 1];

                if (PhaseCorrection == PhaseCorrectionTypes.PowerSpectrum)
                {
                    Corrected[k] = Math.Sqrt(real * real + imaginary * imaginary);
                    continue;
                }

                double position = (double)k * Phase.Length / numPoints;
                int below = Math.Min((int)position, Phase.Length - 1);
                int above = Math.Min(below + 1, Phase.Length - 1);
                double phase = Phase[below] + (position - below) * (Phase[above] - Phase[below]);

                Corrected[k] = real * Math.Cos(phase) + imaginary * Math.Sin(phase);
            }
            return true;
        }
    }
}
