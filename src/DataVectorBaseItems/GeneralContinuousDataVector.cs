/*
 * Holds one Y axis and one X axis, a title and one named parameter block. CreateNewCurve, CopyTo
 * and callers group their edits between StartObjectChange and EndObjectChange. These calls nest
 * through a shared depth counter, and only the outermost EndObjectChange refreshes each axis's
 * extremes. Data is read and written by dimension, which is mapped to an axis index and then
 * passed on to that axis. CloneTo builds a new vector and fills it through CopyTo.
 */
using DataVectorInterfaces;
using NorleriaDefines;
using ParamObj;

namespace DataVectorBaseItems
{
    /// <summary>
    /// The library's data vector: a Y axis (index 0) over an X axis (index 1), with a title and
    /// the "DataContainers.SpectralInfo" parameter block.
    /// </summary>
    public class GeneralContinuousDataVector : IDataVector, ICreateAble, IParamObjectList
    {
        private const string SpectralInfoName = "DataContainers.SpectralInfo";
        private const int YAxisIndex = 0;
        private const int XAxisIndex = 1;

        private IVectorAxis[] axes = new IVectorAxis[2];
        private ParamObject spectralInfo = new ParamObject();
        /// <summary>
        /// Counts the open Start/End brackets; the axes' extremes are refreshed only when it falls
        /// back to zero.
        /// </summary>
        private int changeDepth = 0;

        public GeneralContinuousDataVector()
        {
            Title = "";
            axes[YAxisIndex] = new VectorAxis();
            axes[XAxisIndex] = new VectorAxis();
            // X starts implicit, holding only its ends and point count, with no array.
            axes[XAxisIndex].ImplicitData = true;
        }

        public int NumberOfAxes
        {
            get { return axes.Length; }
        }

        public string Title { get; set; }

        /// <summary>
        /// Makes an implicit X axis of NumPoints points from FirstX to LastX and a Y array of
        /// NumPoints zeros. Only one Y axis is held, so NumYAxes must be 1.
        /// </summary>
        public bool CreateNewCurve(int NumPoints, double FirstX, double LastX, int NumYAxes, string Name)
        {
            if ((NumPoints < 1) || (NumYAxes != 1))
                return false;

            // The bracket means that, when no outer bracket is open, each axis's extremes are
            // refreshed once, after every setting below is done.
            StartObjectChange();
            IVectorAxis xAxis = axes[XAxisIndex];
            xAxis.ImplicitData = true;
            xAxis.NumElements = NumPoints;
            xAxis.First = FirstX;
            xAxis.Last = LastX;
            // Y must be explicit before SetData, or GetData would return null for it. For
            // NumPoints 5, FirstX 0 and LastX 4, X steps by 1 and Y holds five zeros.
            axes[YAxisIndex].ImplicitData = false;
            axes[YAxisIndex].SetData(new double[NumPoints]);
            Title = Name;
            EndObjectChange();
            return true;
        }

        public bool GetAxisByType(DimensionTypes Dimension, ref IVectorAxis Axis)
        {
            // Every dimension other than YAxis maps to the X axis.
            return GetAxisByIndex(Dimension == DimensionTypes.YAxis ? YAxisIndex : XAxisIndex, ref Axis);
        }

        public bool GetDataByType(DimensionTypes Dimension, ref double[] Data)
        {
            IVectorAxis axis = null;

            if (!GetAxisByType(Dimension, ref axis))
                return false;

            return axis.GetData(ref Data);
        }

        public bool SetDataByType(DimensionTypes Dimension, double[] Data)
        {
            IVectorAxis axis = null;

            if (!GetAxisByType(Dimension, ref axis))
                return false;

            return axis.SetData(Data);
        }

        public bool GetAxisByIndex(int Index, ref IVectorAxis Axis)
        {
            if ((Index < 0) || (Index >= axes.Length))
                return false;

            Axis = axes[Index];
            // A slot holding null gives false, though Axis is still overwritten.
            return (Axis != null);
        }

        public bool SetAxisByIndex(int Index, IVectorAxis Axis)
        {
            if ((Index < 0) || (Index >= axes.Length) || (Axis == null))
                return false;

            axes[Index] = Axis;
            return true;
        }

        public void StartObjectChange()
        {
            changeDepth++;
        }

        /// <summary>
        /// Closing the outermost bracket refreshes each axis's extremes.
        /// </summary>
        public void EndObjectChange()
        {
            // An unmatched End is ignored, so the depth never drops below zero.
            if (changeDepth == 0)
                return;

            changeDepth--;
            if (changeDepth == 0)
            {
                // An implicit axis has no array, so its extremes come from First and Last and this
                // call leaves it unchanged.
                foreach (IVectorAxis axis in axes)
                    axis.CalculateMinMax();
            }
        }

        public bool CloneTo(ref IDataVector NewVector)
        {
            GeneralContinuousDataVector copy = new GeneralContinuousDataVector();

            if (!CopyTo(copy))
                return false;

            NewVector = copy;
            return true;
        }

        public bool CopyTo(IDataVector TargetVector)
        {
            // The target must have the same number of axes, two here.
            if ((TargetVector == null) || (TargetVector.NumberOfAxes != NumberOfAxes))
                return false;

            TargetVector.StartObjectChange();
            for (int i = 0; i < axes.Length; i++)
            {
                IVectorAxis axisCopy = null;

                // Cloning keeps the target from sharing an axis object with this vector; a
                // VectorAxis clone also copies its data array.
                axes[i].CloneTo(out axisCopy);
                TargetVector.SetAxisByIndex(i, axisCopy);
            }
            TargetVector.Title = Title;
            // The parameter block is cloned only into a target of this class; another IDataVector
            // keeps its own.
            GeneralContinuousDataVector target = TargetVector as GeneralContinuousDataVector;
            if (target != null)
                target.spectralInfo = spectralInfo.Clone();
            TargetVector.EndObjectChange();
            return true;
        }

        /// <summary>
        /// An empty vector of the same class.
        /// </summary>
        public object CreateNewObject()
        {
            return new GeneralContinuousDataVector();
        }

        public object GetParamObjectByName(string Name)
        {
            // Only the exact name returns the block; any other name, null included, returns null.
            return (Name == SpectralInfoName ? spectralInfo : null);
        }
    }
}
