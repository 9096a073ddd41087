using System;
using DataVectorInterfaces;

namespace DataVectorBaseItems
{
    /// <summary>
    /// The axis of a GeneralContinuousDataVector. An implicit axis keeps only First, Last and
    /// NumElements; an explicit axis keeps an array, and its First and Last are the array's ends.
    /// </summary>
    public class VectorAxis : IVectorAxis
    {
        private double[] data = null;
        private bool implicitData = false;
        private double first = 0;
        private double last = 0;
        private double minValue = 0;
        private double maxValue = 0;

        public VectorAxis()
        {
            NumElements = 0;
            AxisUnit = (int)AxisTypes.Arbitrary;
            AxisUnitTextLong = "";
            AxisUnitTextShort = "";
            PeaksUp = true;
        }

        public double First
        {
            get { return (HasArray ? data[0] : first); }
            set { first = value; }
        }

        public double Last
        {
            get { return (HasArray ? data[data.Length - 1] : last); }
            set { last = value; }
        }

        public int NumElements { get; set; }

        public int NumPopulatedElements
        {
            get
            {
                if (implicitData)
                    return NumElements;
                return (data == null ? 0 : Math.Min(NumElements, data.Length));
            }
        }

        /// <summary>
        /// The step from one point to the next: negative on a descending axis.
        /// </summary>
        public double Spacing
        {
            get { return (NumElements > 1 ? (Last - First) / (NumElements - 1) : 0); }
        }

        /// <summary>
        /// Making the axis implicit drops its array.
        /// </summary>
        public bool ImplicitData
        {
            get { return implicitData; }
            set
            {
                implicitData = value;
                if (implicitData)
                    data = null;
            }
        }

        public int AxisUnit { get; set; }
        public string AxisUnitTextLong { get; set; }
        public string AxisUnitTextShort { get; set; }
        public bool PeaksUp { get; set; }
        /// <summary>
        /// The extremes as CalculateMinMax last found them; an axis without an array gives its
        /// ends as they are now.
        /// </summary>
        public double MinValue
        {
            get { return (HasArray ? minValue : Math.Min(First, Last)); }
        }

        public double MaxValue
        {
            get { return (HasArray ? maxValue : Math.Max(First, Last)); }
        }

        /// <summary>
        /// The level of no absorption in the axis's unit: 100 for the percent units, 1 for the
        /// 0–1 units and 0 for every other unit.
        /// </summary>
        public double BaselineValueForAxisType
        {
            get
            {
                switch ((AxisTypes)AxisUnit)
                {
                    case AxisTypes.PercentTransmittance:
                    case AxisTypes.Reflectance:
                        return 100;

                    case AxisTypes.PercentTransmittanceGauss:
                    case AxisTypes.ReflectanceGauss:
                        return 1;

                    default:
                        return 0;
                }
            }
        }

        private bool HasArray
        {
            get { return (!implicitData && data != null && data.Length > 0); }
        }

        public bool GetData(ref double[] Data)
        {
            Data = (implicitData ? null : data);
            return true;
        }

        public bool SetData(double[] Data)
        {
            if (Data == null)
                return false;

            data = Data;
            NumElements = Data.Length;
            CalculateMinMax();
            return true;
        }

        public bool SetDataCopy(double[] Data)
        {
            if (Data == null)
                return false;

            return SetData((double[])Data.Clone());
        }

        public bool PositionToIndex(double Position, ref int Index)
        {
            if (!PositionToIndexImplicitExtend(Position, ref Index))
                return false;

            return ((Index >= 0) && (Index < NumPopulatedElements));
        }

        public bool IndexToPosition(int Index, ref double Position)
        {
            IndexToPositionImplicitExtend(Index, ref Position);

            return ((Index >= 0) && (Index < NumPopulatedElements));
        }

        /// <summary>
        /// The nearest index, counted on past either end of the data with the axis's Spacing.
        /// </summary>
        public bool PositionToIndexImplicitExtend(double Position, ref int Index)
        {
            int numPoints = NumPopulatedElements;

            if (numPoints <= 0)
                return false;

            double rawIndex = 0;
            double spacing = Spacing;

            if (!HasArray)
            {
                if (spacing != 0)
                    rawIndex = (Position - First) / spacing;
            }
            else if (numPoints > 1)
            {
                bool ascending = (data[numPoints - 1] > data[0]);

                if ((Position < data[0]) == ascending && Position != data[0])
                    rawIndex = (Position - data[0]) / spacing;
                else if ((Position > data[numPoints - 1]) == ascending && Position != data[numPoints - 1])
                    rawIndex = numPoints - 1 + (Position - data[numPoints - 1]) / spacing;
                else
                {
                    int i = 0;

                    while ((i < numPoints - 2) && ((Position > data[i + 1]) == ascending) && Position != data[i + 1])
                        i++;
                    double step = data[i + 1] - data[i];
                    rawIndex = i + (step != 0 ? (Position - data[i]) / step : 0);
                }
            }

            Index = (int)Math.Round(rawIndex, MidpointRounding.AwayFromZero);
            return true;
        }

        public bool IndexToPositionImplicitExtend(int Index, ref double Position)
        {
            int numPoints = NumPopulatedElements;

            if (!HasArray)
                Position = First + Index * Spacing;
            else if (Index < 0)
                Position = data[0] + Index * Spacing;
            else if (Index >= numPoints)
                Position = data[numPoints - 1] + (Index - numPoints + 1) * Spacing;
            else
                Position = data[Index];

            return true;
        }

        /// <summary>
        /// Snaps the region to the nearest points, in the axis's order, and gives their indexes
        /// and the count of points from one to the other. Unless ExtendData is set, the region is
        /// cut to the data, and a region wholly outside the data fails.
        /// </summary>
        public bool FromRegionToEndRegion(ref double StartRegion, ref double EndRegion, ref int StartIndex, ref int EndIndex, ref int NumPoints, bool ExtendData)
        {
            int numPoints = NumPopulatedElements;
            int startIndex = 0;
            int endIndex = 0;

            if (!PositionToIndexImplicitExtend(StartRegion, ref startIndex) ||
                !PositionToIndexImplicitExtend(EndRegion, ref endIndex))
                return false;

            if (startIndex > endIndex)
            {
                int temp = startIndex;
                startIndex = endIndex;
                endIndex = temp;
            }

            if (!ExtendData)
            {
                if ((endIndex < 0) || (startIndex >= numPoints))
                    return false;

                startIndex = Math.Max(startIndex, 0);
                endIndex = Math.Min(endIndex, numPoints - 1);
            }

            StartIndex = startIndex;
            EndIndex = endIndex;
            NumPoints = endIndex - startIndex + 1;
            IndexToPositionImplicitExtend(startIndex, ref StartRegion);
            IndexToPositionImplicitExtend(endIndex, ref EndRegion);
            return true;
        }

        public bool CalculateMinMax()
        {
            if (!HasArray)
                return true;

            double min = double.MaxValue;
            double max = double.MinValue;

            foreach (double value in data)
            {
                if (double.IsNaN(value))
                    continue;
                if (value < min)
                    min = value;
                if (value > max)
                    max = value;
            }
            minValue = min;
            maxValue = max;
            return true;
        }

        public bool CloneTo(out IVectorAxis NewAxis)
        {
            VectorAxis copy = (VectorAxis)MemberwiseClone();

            if (data != null)
                copy.data = (double[])data.Clone();
            NewAxis = copy;
            return true;
        }
    }
}
