using System;

namespace BasicMathOperations
{
    /// <summary>
    /// Converts one value between percent transmittance (or reflectance) and the units derived
    /// from it.
    /// </summary>
    public static class ValueConversions
    {
        /// <summary>
        /// A = 2 - log10(%T).
        /// </summary>
        public static double FromTransmittanceToAbsorbance(double Value)
        {
            return 2.0 - Math.Log10(Value);
        }

        /// <summary>
        /// %T = 10^(2 - A).
        /// </summary>
        public static double FromAbsorbanceToTransmittance(double Value)
        {
            return Math.Pow(10.0, 2.0 - Value);
        }

        /// <summary>
        /// The photoacoustic signal is the share absorbed, in percent: 100 - %T.
        /// </summary>
        public static double FromTransmittanceToPAS(double Value)
        {
            return 100.0 - Value;
        }

        public static double FromPASToTransmittance(double Value)
        {
            return 100.0 - Value;
        }

        /// <summary>
        /// Kubelka-Munk: (1 - R)^2 / 2R, with R the reflectance as a fraction.
        /// </summary>
        public static double FromTransmittanceToKubelkaMunk(double Value)
        {
            double r = Value / 100.0;

            return ((1.0 - r) * (1.0 - r)) / (2.0 * r);
        }

        /// <summary>
        /// The inverse of Kubelka-Munk: R = 1 + KM - sqrt(KM^2 + 2 KM), in percent.
        /// </summary>
        public static double FromKubelkaMunkToTransmittance(double Value)
        {
            return 100.0 * (1.0 + Value - Math.Sqrt(Value * Value + 2.0 * Value));
        }
    }
}
