namespace BasicMathOperations
{
    /// <summary>
    /// A peak found by PeakLocation.FindPeaks: its index, and its apex refined between the
    /// points. The caller may turn both into X positions.
    /// </summary>
    public class PeakData
    {
        public double PeakLocation { get; set; }
        public double RealPeakLocation { get; set; }
    }
}
