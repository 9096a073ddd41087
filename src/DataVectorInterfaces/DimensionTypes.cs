namespace DataVectorInterfaces
{
    /// <summary>
    /// The two dimensions of a data vector. Each name below is a spelling of one of them; the Y
    /// (dependent) axis has index 0 and the X (independent) axis index 1.
    /// </summary>
    public enum DimensionTypes
    {
        YAxis = 0,
        dtYAxis = YAxis,
        IDD = YAxis,
        DataAxis = YAxis,
        Ydata = YAxis,
        OrdinateAxis = YAxis,
        Area = YAxis,

        XAxis = 1,
        dtXAxis = XAxis,
        IND = XAxis,
        ByPassData = XAxis,
        Xdata = XAxis,
        AbscissaAxis = XAxis,
        Range = XAxis
    }
}
