namespace BasicMathOperations
{
    /// <summary>
    /// The window an interferogram is multiplied by before its transform.
    /// </summary>
    public enum ApodizationTypes
    {
        Boxcar,
        Triangular,
        HappGenzel
    }
}
