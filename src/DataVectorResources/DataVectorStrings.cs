using DataVectorInterfaces;

namespace DataVectorResources
{
    /// <summary>
    /// Facts about the units of a data vector's axes.
    /// </summary>
    public static class DataVectorStrings
    {
        /// <summary>
        /// Transmittance- and reflectance-like units have their bands pointing down; every other
        /// unit, absorbance-like ones included, has them pointing up.
        /// </summary>
        public static bool GetPeaksUp(AxisTypes AxisType)
        {
            switch (AxisType)
            {
                case AxisTypes.PercentTransmittance:
                case AxisTypes.PercentTransmittanceGauss:
                case AxisTypes.Reflectance:
                case AxisTypes.ReflectanceGauss:
                    return false;

                default:
                    return true;
            }
        }
    }
}
