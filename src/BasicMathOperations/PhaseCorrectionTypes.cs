namespace BasicMathOperations
{
    /// <summary>
    /// How a transform is made real: Mertz phase correction, or the magnitude (power spectrum).
    /// </summary>
    public enum PhaseCorrectionTypes
    {
        Mertz,
        PowerSpectrum
    }
}
