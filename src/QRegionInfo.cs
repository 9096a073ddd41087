/*
 * A plain holder of public fields for one quantitative region calculation. It groups region and
 * peak positions, two base regions, search limits, threshold settings, fit terms, and paired
 * corrected and uncorrected results. It has no logic of its own, so any checking of these values
 * is left to the code that reads them.
 */
using DataVectorInterfaces;

namespace DataVectorOperations
{
    /// <summary>
    /// Settings and results of a quantitative region calculation.
    /// </summary>
    public class QRegionInfo
    {
        public int wQBasePts;
        public bool bQAllowEndpointAdjust;
        public double dbFractionHeight;
        public double dbLocationOffset;
        public double dbQAdjustedPeakLoc;
        public double dbQPeakLoc;
        public double dbQSRegion;
        public double dbQERegion;
        public double dbOffset;
        public double dbZeroOffset;
        public int wQBaseRegion;
        public double dbQ1BaseXLoc;
        public double dbQ1BaseYVal;
        public double dbQ1SBase;
        public double dbQ1EBase;
        public double dbQ2BaseXLoc;
        public double dbQ2BaseYVal;
        public double dbQ2SBase;
        public double dbQ2EBase;
        public double dbStartSearchLimit;
        public double dbEndSearchLimit;
        public bool bUseThreshold;
        public double dbThresholdLow;
        public double dbThresholdHigh;
        public double dbPercentThreshold;
        public double dbSlope;
        public double dbYIntercept;
        public double dbXOffset;
        public double dbYQuad;
        public double dbCorrArea;
        public double dbUnCorrArea;
        public double dbCorrPointLoc;
        public double dbUnCorrPointLoc;
        public double dbCorrHeight;
        public double dbUnCorrHeight;
        public double dbCorrInterpLoc;
        public double dbUnCorrInterpLoc;
        public double dbCorrInterpVal;
        public double dbUnCorrInterpVal;
        public int numComputedPts;
        /// <summary>
        /// Only the four enum fields start with a chosen value; every other field starts at zero or
        /// false until a caller sets it.
        /// </summary>
        public QRegionTypes wQRegionType = QRegionTypes.QArea;
        public QBaselineTypes wQBaselineType = QBaselineTypes.AveInRange;
        public QCalculationTypes wQCalculationType = QCalculationTypes.QCorrected;
        public QBaselineSearchAlgs wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;

        public QRegionInfo()
        {
        }
    }
}
