using System.Linq;

namespace DataVectorOperations
{
    /// <summary>
    /// Holds the types of region measurements that are used in DataRobot.
    /// </summary>
    public enum QRegionTypes
    {
        //
        // When adding new types below, use underscores to keep the enumerated values organized
        //

        /// <summary>
        /// The height for a height determination.
        /// </summary>
        QHeight = 101,

        /// <summary>
        /// The index corresponding to the location of a height determination.
        /// </summary>
        QHeightToDataPoint = 102,

        /// <summary>
        /// The average of a selected number of points in a data region.
        /// </summary>
        QAveRegionHeight = 103,

        /// <summary>
        /// The maximum of a selected number of points in a data region.
        /// </summary>
        QMaxRegionHeight = 104,

        /// <summary>
        /// The minimum of a selected number of points in a data region.
        /// </summary>
        QMinRegionHeight = 105,

        /// <summary>
        /// The absolute maximum of a selected number of points in a data region.
        /// </summary>
        QAbsMaxRegionHeight = 106,

        /// <summary>
        /// The area of the selected region.
        /// </summary>
        QArea = 107,
        
        /// <summary>
        /// The intersection of the region and a horizontal line drawn through half of the total height.
        /// </summary>
        QAreaToHalfHeight = 108,

        /// <summary>
        /// The range of the spectral data.
        /// </summary>
        QSpectrumRange = 109,

        /// <summary>
        /// The difference in the spectral data (X(i) - X(i+1))
        /// </summary>
        QSpectrumDifference = 110,

        /// <summary>
        /// The dervative in the spectral data (X(i) - X(i+1))/ (Wl(i) - Wl(i +1)).
        /// </summary>
        QSpectrumDerivative = 111,
        
        /// <summary>
        /// The intersection of the region and a horizontal line drawn through a fraction of the total height.
        /// </summary>
        QAreaToFractionHeight = 112,

        /// <summary>
        /// QSpectrum2Derivative
        /// </summary>
        QSpectrum2Derivative = 113,

        /// <summary>
        /// QComputeAreaRegion
        /// </summary>
        QComputeAreaRegion = 114,

        /// <summary>
        /// QRMSNoise
        /// </summary>
        QRMSNoise = 115,

        /// <summary>
        /// QPPNoise
        /// </summary>
        QPPNoise = 116,

        /// <summary>
        /// QHeightToInterpPoint
        /// </summary>
        QHeightToInterpPoint = 117,

        /// <summary>
        /// QPeakLocInterp
        /// </summary>
        QPeakLocInterp = 118,

        /// <summary>
        /// QFWHM
        /// </summary>
        QFWHM = 119,

        /// <summary>
        /// QPct1
        /// </summary>
        QPct1 = 120,

        /// <summary>
        /// QPct2
        /// </summary>
        QPct2 = 121,

        /// <summary>
        /// QPct5
        /// </summary>
        QPct5 = 122,

        /// <summary>
        /// QPct10
        /// </summary>
        QPct10 = 123,

        /// <summary>
        /// QPeakValInterp
        /// </summary>
        QPeakValInterp = 124,

        /// <summary>
        /// QXXArea
        /// </summary>
        QXXArea = 125,
        
        /// <summary>
        /// QCog
        /// </summary>
        QCog = 126,
        /// <summary>
        /// QNistCog
        /// </summary>
        QNistCog = 127,

        /// <summary>
        /// QXXH
        /// </summary>
        QXXH = 128,

        /// <summary>
        /// QPctXX
        /// </summary>
        QPctXX = 129,

       /// <summary>
        /// QYLocNLow
        /// </summary>
        QYLocNLow = 130,

        /// <summary>
        /// QYLocNHigh
        /// </summary>
        QYLocNHigh = 131,

        /// <summary>
        /// QWidthLow
        /// </summary>
        QWidthLow = 132,

        /// <summary>
        /// QWidthHigh
        /// </summary>
        QWidthHigh = 133,

        /// <summary>
        /// QEuclidDistance
        /// </summary>
        QEuclidDistance = 134,

        /// <summary>
        /// QMaxRegionHgtLocN
        /// </summary>
        QMaxRegionHgtLocN = 135,

        /// <summary>
        /// QMinRegionHgtLocN
        /// </summary>
        QMinRegionHgtLocN = 136,

        /// <summary>
        /// QTrendSlope
        /// </summary>
        QTrendSlope = 137,

        /// <summary>
        /// QAverageHeight
        /// </summary>
        QAverageHeight = 138,

        /// <summary>
        /// QGaussHalfWidth
        /// </summary>
        QGaussHalfWidth = 139,

        /// <summary>
        /// QGaussHalfWidth_Y
        /// </summary>
        QGaussHalfWidth_Y = 140,

        // The following selections are the same as those above except they are evaluated relative to zero
        /// <summary>
        /// The height for a height determination.
        /// </summary>
        QHeightAbsolute = 151,

        /// <summary>
        /// The index corresponding to the location of a height determination.
        /// </summary>
        QHeightToDataPointAbsolute = 152,

        /// <summary>
        /// The average of a selected number of points in a data region.
        /// </summary>
        QAveRegionHeightAbsolute = 153,

        /// <summary>
        /// The maximum of a selected number of points in a data region.
        /// </summary>
        QMaxRegionHeightAbsolute = 154,

        /// <summary>
        /// The minimum of a selected number of points in a data region.
        /// </summary>
        QMinRegionHeightAbsolute = 155,

        /// <summary>
        /// QFWHMAbsolute
        /// </summary>
        QFWHMAbsolute = 156,

        /// <summary>
        /// QXXHAbsolute
        /// </summary>
        QXXHAbsolute = 157,

        /// <summary>
        /// QFWHM_Y
        /// </summary>
        QFWHM_Y = 158,

        /// <summary>
        /// QXXH_Y
        /// </summary>
        QXXH_Y = 159,

        /// <summary>
        /// QFWHMAbsolute_Y
        /// </summary>
        QFWHMAbsolute_Y = 160,

        /// <summary>
        /// QXXHAbsolute_Y
        /// </summary>
        QXXHAbsolute_Y = 161,

        /// <summary>
        /// QFWHMFromZero
        /// </summary>
        QFWHMFromZero = 162,

        /// <summary>
        /// QPct1FromZero
        /// </summary>
        QPct1FromZero = 163,

        /// <summary>
        /// QPct2FromZero
        /// </summary>
        QPct2FromZero = 164,

        /// <summary>
        /// QPct5FromZero
        /// </summary>
        QPct5FromZero = 165,

        /// <summary>
        /// QPct10FromZero
        /// </summary>
        QPct10FromZero = 166,

        /// <summary>
        /// QPctXXFromZero
        /// </summary>
        QPctXXFromZero = 167,

        /// <summary>
        /// QPctXXFixed
        /// </summary>
        QPctXXFixed = 168,

        /// <summary>
        /// QAverageHeightAbsolute
        /// </summary>
        QAverageHeightAbsolute = 169,

        //
        // Summary options that combine data over many spectra
        //

        /// <summary>
        /// The maximum of a selected number of points in a data region for all data
        /// </summary>
        QMaxRegionHeightInterp = 174,

        /// <summary>
        /// The minimum of a selected number of points in a data region for all data
        /// </summary>
        QMinRegionHeightInterp = 175,

        // leave this one last as an indicator of the last valid case
        QInvalidType = 199
    }

    /// <summary>
    /// Holds the types of baseline selected for use in DataRobot.
    /// </summary>
    public enum QBaselineTypes
    {
        /// <summary>
        /// Data is to be corrected by subtracting a fixed height determiend by the approriate drag region.
        /// </summary>
        Offset = 0,

        /// <summary>
        /// A line is fit between the corresponding drag regions and is subtracted from the 
        /// correspodning data.
        /// </summary>
        LinearRemoved = 1,

        /// <summary>
        /// Allows a fixed input to be used to subtract out the baseline. If fixed value is not set, one will be calculated from the
        /// drag regions.
        /// </summary>
        FixedPoints = 2,

        /// <summary>
        /// Mean drag region value is subtracted
        /// </summary>
        AveInRange = 3,

        /// <summary>
        /// Minimum drag region value is subtracted
        /// </summary>
        MinInRange = 4,

        /// <summary>
        /// Maximum drag region value is subtracted
        /// </summary>
        MaxInRange = 5,

        /// <summary>
        /// No baseline is subtracted
        /// </summary>
        NoBaseline = 6,

        /// <summary>
        /// A quadratic baseline is computed and removed based on the two drag points
        /// </summary>
        QuadRemoved = 7,

        /// <summary>
        /// Numbering jumps from QuadRemoved = 7 to 13 here, so 8 through 12 name no member of this
        /// enum. Casting one of those integers to QBaselineTypes still compiles and runs, but
        /// Enum.IsDefined returns false for it and a switch over the named members will not match
        /// it. Every member of this enum has an explicit number, so moving lines around keeps each
        /// value the same, while changing a number changes the value that member stands for.
        /// </summary>
        AveMinInRange = 13,
        AveMaxInRange = 14,
        MinAveInRange = 15,
        MinMaxInRange = 16,
        MaxAveInRange = 17,
        /// <summary>
        /// This is the highest value in the enum. Unlike QRegionTypes, which ends with QInvalidType
        /// = 199 as a marker, this enum has no sentinel member, so code should not look for one
        /// when deciding where the valid values end.
        /// </summary>
        MaxMinInRange = 18
    }

    /// <summary>
    /// Indicates whether to use uncorrected data or corrected data.
    /// </summary>
    public enum QCalculationTypes
    {
        /// <summary>
        /// Does not correct data.
        /// </summary>
        QUncorrected,

        /// <summary>
        /// Corrects data
        /// </summary>
        QCorrected
    }




    /// <summary>
    /// Selection of baseline search algorithms
    /// </summary>
    public enum QBaselineSearchAlgs
    {
        /// <summary>
        /// Select BL that is closest to the target spectrum peak
        /// </summary>
        Closest,

        /// <summary>
        /// Select BL with the maximum peak value
        /// </summary>
        MaxBL,

        /// <summary>
        /// Among BL's above a threshold, select the one closest to the target peak
        /// </summary>
        CloseMax
    }

    /// <summary>
    /// No member here has an explicit value, so declaration order sets the numbers: Linear = 0,
    /// Poly = 1, Spline = 2. Inserting a new member above Spline shifts every later value by one.
    /// Adding new members only at the end keeps the existing numbers stable.
    /// </summary>
    public enum BaselineCorrectTypes
    {
        /// <summary>
        /// use a linear fit
        /// </summary>
        Linear,

        /// <summary>
        /// use a polynomial fit
        /// </summary>
        Poly,

        /// <summary>
        /// use a spline fit
        /// </summary>
        Spline
    }
}
