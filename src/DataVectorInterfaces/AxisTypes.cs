/*
 * Gives each axis unit an int code and lets several spellings share it, since each alias is
 * assigned an earlier member's value rather than a new number. Because aliases are equal, turning
 * a value back into a name may yield any of its spellings, and a switch can list only one name per
 * value.
 */
namespace DataVectorInterfaces
{
    /// <summary>
    /// The unit of an axis, stored as its int value in IVectorAxis.AxisUnit. Names that mean the
    /// same unit share one value.
    /// </summary>
    public enum AxisTypes
    {
        Arbitrary = 0,
        atArbitraryIntensity = Arbitrary,

        Absorbance = 1,
        LogAbsorbance = Absorbance,
        atLogPercentTransmittance = Absorbance,

        /// <summary>
        /// DataVectorStrings.GetPeaksUp returns false for codes 2 to 5 only, so every other code,
        /// LogReflectance at 6 included, counts as peaks up.
        /// </summary>
        PercentTransmittance = 2,
        atPercentTransmittance = PercentTransmittance,
        Transmittance = PercentTransmittance,
        Transmission = PercentTransmittance,
        Percent = PercentTransmittance,

        PercentTransmittanceGauss = 3,
        Fraction = PercentTransmittanceGauss,
        atDEPTransmittance = PercentTransmittanceGauss,

        Reflectance = 4,
        atPercentReflectance = Reflectance,

        ReflectanceGauss = 5,
        atP2ONormalized = ReflectanceGauss,

        LogReflectance = 6,
        atLogPercentReflectance = LogReflectance,

        KubelkaMunk = 7,
        atKubelkaMunk = KubelkaMunk,

        PhotoAcoustic = 8,
        atPhotoacousticAbsorbance = PhotoAcoustic,

        AbsorbanceFluor = 9,
        LogAbsAbsorbance = 10,
        SingleBeam = 11,
        Transform = 12,
        RamanIntensity = 13,
        NANOSEC = 14,
        SECONDS = 15,
        atIndeterminate = 16,

        /// <summary>
        /// Codes from 100 on form a separate block, and the 1000 in VectorUnits matches no name
        /// here.
        /// </summary>
        WaveNumber = 100,
        Wavenumber = WaveNumber,
        Wavenumbers = WaveNumber,
        WAVENUMBERS = WaveNumber,
        atInverseCentimeters = WaveNumber,

        RamanShift = 101,
        RelativeRaman = RamanShift,
        RelativeRamanShift = RamanShift,
        RamanShiftCM_1 = RamanShift,

        WaveLengthNM = 102,
        WaveLengthMicrons = 103,
        WaveNumberSq = 104,
        DataPoints = 105
    }
}
