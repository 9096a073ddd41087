namespace DataVectorInterfaces
{
    /// <summary>
    /// One axis of a data vector. An implicit axis is defined by First, Last and NumElements alone
    /// and has no array; an explicit axis holds one value per point.
    /// </summary>
    public interface IVectorAxis
    {
        double First { get; set; }
        double Last { get; set; }
        int NumElements { get; set; }
        int NumPopulatedElements { get; }
        double Spacing { get; }
        bool ImplicitData { get; set; }
        int AxisUnit { get; set; }
        string AxisUnitTextLong { get; set; }
        string AxisUnitTextShort { get; set; }
        bool PeaksUp { get; set; }
        double MinValue { get; }
        double MaxValue { get; }
        double BaselineValueForAxisType { get; }

        /// <summary>
        /// Hands out the axis's own array (null for an implicit axis), so writes to it change the axis.
        /// </summary>
        bool GetData(ref double[] Data);
        bool SetData(double[] Data);
        bool SetDataCopy(double[] Data);
        bool PositionToIndex(double Position, ref int Index);
        bool IndexToPosition(int Index, ref double Position);
        bool PositionToIndexImplicitExtend(double Position, ref int Index);
        bool IndexToPositionImplicitExtend(int Index, ref double Position);
        bool FromRegionToEndRegion(ref double StartRegion, ref double EndRegion, ref int StartIndex, ref int EndIndex, ref int NumPoints, bool ExtendData);
        bool CalculateMinMax();
        bool CloneTo(out IVectorAxis NewAxis);
    }
}
