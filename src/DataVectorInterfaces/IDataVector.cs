namespace DataVectorInterfaces
{
    /// <summary>
    /// A spectrum: a Y axis (index 0) over an X axis (index 1).
    /// </summary>
    public interface IDataVector
    {
        int NumberOfAxes { get; }
        string Title { get; set; }

        bool GetAxisByType(DimensionTypes Dimension, ref IVectorAxis Axis);
        bool GetDataByType(DimensionTypes Dimension, ref double[] Data);
        bool SetDataByType(DimensionTypes Dimension, double[] Data);
        bool GetAxisByIndex(int Index, ref IVectorAxis Axis);
        bool SetAxisByIndex(int Index, IVectorAxis Axis);

        /// <summary>
        /// Brackets a change; the brackets nest, and an unmatched EndObjectChange is ignored.
        /// </summary>
        void StartObjectChange();
        void EndObjectChange();

        /// <summary>
        /// Deep copy of the axes, units, title and parameters into a new vector.
        /// </summary>
        bool CloneTo(ref IDataVector NewVector);

        /// <summary>
        /// Overwrites the whole target, its title included.
        /// </summary>
        bool CopyTo(IDataVector TargetVector);
    }
}
