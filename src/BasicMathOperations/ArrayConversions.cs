/*
 * Each method hands its array and the matching ValueConversions function to BasicArrayMath.Apply,
 * which returns false for a null array and otherwise overwrites every element with its converted
 * value.
 */
namespace BasicMathOperations
{
    /// <summary>
    /// The conversions of ValueConversions, applied in place to every value of an array.
    /// </summary>
    public static class ArrayConversions
    {
        /// <summary>
        /// Nothing checks the values, so whatever the conversion returns for any input is stored,
        /// and the result is true for any non-null array, empty ones included.
        /// </summary>
        public static bool FromTransmittanceToAbsorbance(double[] Data)
        {
            return BasicArrayMath.Apply(Data, ValueConversions.FromTransmittanceToAbsorbance);
        }

        public static bool FromAbsorbanceToTransmittance(double[] Data)
        {
            return BasicArrayMath.Apply(Data, ValueConversions.FromAbsorbanceToTransmittance);
        }

        public static bool FromTransmittanceToPAS(double[] Data)
        {
            return BasicArrayMath.Apply(Data, ValueConversions.FromTransmittanceToPAS);
        }

        public static bool FromPASToTransmittance(double[] Data)
        {
            return BasicArrayMath.Apply(Data, ValueConversions.FromPASToTransmittance);
        }

        public static bool FromTransmittanceToKubelkaMunk(double[] Data)
        {
            return BasicArrayMath.Apply(Data, ValueConversions.FromTransmittanceToKubelkaMunk);
        }

        public static bool FromKubelkaMunkToTransmittance(double[] Data)
        {
            return BasicArrayMath.Apply(Data, ValueConversions.FromKubelkaMunkToTransmittance);
        }
    }
}
