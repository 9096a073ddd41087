using System;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace BasicMathOperations
{
    /// <summary>
    /// The transform of an interferogram.
    /// </summary>
    public class FourierTransform
    {
        /// <summary>
        /// Zero-fills the data to 2^Log2Size points, rotates them so that PeakLocation comes
        /// first (the points before it wrap to the end), and transforms them. The transform holds
        /// the first half of the spectrum, from zero frequency up, as real and imaginary parts
        /// in turn, so it is 2^Log2Size values long. A peak outside the data, or data longer than
        /// the transform, fails.
        /// </summary>
        public bool RotateAndFourierTransformArray(double[] Data, int Log2Size, int PeakLocation, out double[] Transform)
        {
            Transform = null;
            if ((Data == null) || (Log2Size < 1) || (Log2Size > 30) || (PeakLocation < 0) || (PeakLocation >= Data.Length))
                return false;

            int size = 1 << Log2Size;

            if (Data.Length > size)
                return false;

            Complex[] rotated = new Complex[size];

            for (int i = 0; i < Data.Length; i++)
                rotated[(i - PeakLocation + size) % size] = Data[i];
            Transform = Interleave(rotated);
            return true;
        }

        /// <summary>
        /// Transforms the values and returns the first half of the spectrum as real and
        /// imaginary parts in turn.
        /// </summary>
        internal static double[] Interleave(Complex[] Values)
        {
            Fourier.Forward(Values, FourierOptions.Matlab);

            double[] result = new double[Values.Length];

            for (int k = 0; k < Values.Length / 2; k++)
            {
                result[2 * k] = Values[k].Real;
                result[2 * k + 1] = Values[k].Imaginary;
            }
            return result;
        }
    }
}
