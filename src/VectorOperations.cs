/*
 * Applies arithmetic, statistical, smoothing, derivative, scaling, peak-finding, clipping and
 * normalisation operations to IDataVector objects. Apart from GetAreaOffset, every method returns
 * a bool success flag. Most methods take the dependent Y array and the X and Y axes through
 * VectorTools.GetPointers or GetAxisByType, hand the raw arrays to
 * BasicMathOperations.BasicArrayMath, and return that call's result. Many in-place edits are
 * wrapped in StartObjectChange and EndObjectChange, and each return after StartObjectChange closes
 * the pair first. Two-vector methods write into the first vector, into a Result the caller
 * supplies, or into a clone of the first vector returned through an out parameter.
 * SubtractReference chains unit conversion, optional resampling and
 * SubtractScaledCommonRange_Corrected, then restores the original units.
 */
using System;
using System.Collections.Generic;
using DataVectorInterfaces;
using BasicMathOperations;

namespace DataVectorOperations
{
    /// <summary>
    /// A stateless container of static methods with no fields, so calls share nothing except the
    /// vectors passed to them.
    /// </summary>
    public class VectorOperations
    {
        /// <summary>
        /// Looks only at the unit of the dependent axis and never at its data values. A null vector
        /// returns 0.0 before any axis lookup.
        /// </summary>
        public static double GetAreaOffset(IDataVector DataVector)
        {
            double AreaOffset = 0.0;

            if (DataVector == null)
                return AreaOffset;

            IVectorAxis Axis = null;
            // The offset depends only on the unit of the dependent (IDD) axis. Percent
            // transmittance and reflectance give 100, nanoseconds and seconds give 1, and any
            // other unit, absorbance included, or a missing axis gives 0.
            DataVector.GetAxisByType(DimensionTypes.IDD, ref Axis);
            if (Axis != null)
            {
                // AxisUnit is not typed as AxisTypes, so it is cast before the switch can compare
                // it with the enum members.
                switch ((AxisTypes)Axis.AxisUnit)
                {
                    case AxisTypes.Percent:
                    case AxisTypes.Reflectance:
                        AreaOffset = 100.0;
                        break;
                    case AxisTypes.NANOSEC:
                    case AxisTypes.SECONDS:
                        AreaOffset = 1.0;
                        break;
                    default:
                        break;
                }
            }

            return AreaOffset;
        }


        // Type 0 arithemtic operations
        public static bool Fill(IDataVector Sample, double Constant)
        {
            // The whole Y array goes to FillArrayWithAConstant. No SetData call follows, so the
            // new values reach Sample only through the array that GetPointers handed back.
            bool Successful = false;

            if (Sample == null)
                return false;

            // StartObjectChange comes after the null check. EndObjectChange below runs whether the
            // fill succeeded or not, so the pair stays balanced on both outcomes.
            Sample.StartObjectChange();

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            // XAxis and YAxis are fetched only because this GetPointers overload requires them as
            // out arguments. Only YData is used afterwards.
            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.FillArrayWithAConstant(YData, Constant);
            }

            Sample.EndObjectChange();
            return Successful;
        }


        /// <summary>
        /// Works like the whole-array Fill, but StartIndex and EndIndex go to
        /// FillArrayWithAConstant as given. The handling of an out-of-range or reversed span is
        /// whatever that call does, and its result becomes the return value.
        /// </summary>
        public static bool Fill(IDataVector Sample, int StartIndex, int EndIndex, double Constant)
        {
            bool Successful = false;

            if (Sample == null)
                return false;

            Sample.StartObjectChange();

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.
                    FillArrayWithAConstant(YData, StartIndex, EndIndex, Constant);
            }

            Sample.EndObjectChange();
            return Successful;
        }


        /// <summary>
        /// Keeps only the points between the indices that XPositionToIndex picks for the two X
        /// positions, both ends included, and rewrites both axes to that span. FirstRegion and
        /// LastRegion may come in either order, because the indices and positions are swapped when
        /// needed.
        /// </summary>
        public static bool Truncate(IDataVector Sample, double FirstRegion, double LastRegion)
        {
            bool Successful = false;

            if (Sample == null)
                return false;

            Sample.StartObjectChange();

            double[] YData = null;
            double[] XData = null;
            double[] NewY = null;
            double[] NewX = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            int StartIndex = 0;
            int EndIndex = 0;
            int NumNew = 0;
            // The revised bounds start as the requested positions. They are replaced below by the
            // X positions of the points actually chosen.
            double RevisedFirst = FirstRegion;
            double RevisedLast = LastRegion;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);

            if (Successful)
            {
                // Each index is converted back to an X position, so the new First holds the X of a
                // real data point. For example, if X runs 1000, 1002, 1004 and 1001.3 maps to
                // index 0, RevisedFirst becomes 1000, not 1001.3.
                Successful = VectorTools.XPositionToIndex(Sample, FirstRegion, ref StartIndex);
                Successful = VectorTools.IndexToXPosition(Sample, StartIndex, ref RevisedFirst);
            }
            if (Successful)
            {
                Successful = VectorTools.XPositionToIndex(Sample, LastRegion, ref EndIndex);
                Successful = VectorTools.IndexToXPosition(Sample, EndIndex, ref RevisedLast);
            }

            if (Successful)
            {
                int tempInt;
                double tempDbl;

                // reorder indices and regions if first index is greater than the last
                if (StartIndex > EndIndex)
                {
                    tempInt = StartIndex;
                    StartIndex = EndIndex;
                    EndIndex = tempInt;
                    tempDbl = RevisedFirst;
                    RevisedFirst = RevisedLast;
                    RevisedLast = tempDbl;
                }

                // Both end points are kept, so indices 3 to 7 give 7 - 3 + 1 = 5 points. After the
                // swap above StartIndex is never above EndIndex, so at least one point remains.
                NumNew = EndIndex - StartIndex + 1;
                NewY = new double[NumNew];
                if (NewY == null)
                    Successful = false;
                else
                {
                    // Only an axis with explicit X data has an array to slice. An implicit axis is
                    // described only by First, Last and NumElements, which are set below, in the
                    // same way that PolyXGivenY rebuilds X values from them.
                    if (!XAxis.ImplicitData)
                    {
                        XAxis.GetData(ref XData);
                        NewX = new double[NumNew];
                        if (NewX == null)
                            Successful = false;
                    }
                }
            }

            if (Successful)
            {
                // take values in the regions and copy them into a new array
                for (int i = 0; i < NumNew; i++)
                {
                    // i + StartIndex runs from StartIndex to EndIndex, so both new arrays are the
                    // same contiguous slice of the old ones.
                    NewY[i] = YData[i + StartIndex];
                    if (!XAxis.ImplicitData)
                        NewX[i] = XData[i + StartIndex];
                }

                // place new values into the axes
                YAxis.SetData(NewY);

                // The X count is read from YAxis after SetData, so it matches the new Y length.
                // First and Last take the snapped positions, so an implicit X axis describes
                // exactly the kept points.
                XAxis.NumElements = YAxis.NumElements;
                XAxis.First = RevisedFirst;
                XAxis.Last = RevisedLast;
                if (!XAxis.ImplicitData)
                    XAxis.SetData(NewX);
            }

            Sample.EndObjectChange();
            return Successful;
        }


        /// <summary>
        /// Shifts the Y values by Constant inside the array that GetPointers returned. As in Fill,
        /// no SetData follows, and the change bracket is closed on both success and failure.
        /// </summary>
        public static bool Add(IDataVector Sample, double Constant)
        {
            bool Successful = false;

            if (Sample == null)
                return false;

            Sample.StartObjectChange();

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.AddConstantToArray(YData, Constant);
            }

            Sample.EndObjectChange();
            return Successful;
        }


        /// <summary>
        /// Same flow as the constant Add, using SubtractConstantFromArray. Its result is passed
        /// straight back to the caller.
        /// </summary>
        public static bool Subtract(IDataVector Sample, double Constant)
        {
            bool Successful = false;

            if (Sample == null)
                return false;

            Sample.StartObjectChange();

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.SubtractConstantFromArray(YData, Constant);
            }

            Sample.EndObjectChange();
            return Successful;
        }


        /// <summary>
        /// Same flow as the constant Add, using MultiplyArrayByConstant on the live Y array inside
        /// the change bracket.
        /// </summary>
        public static bool Multiply(IDataVector Sample, double Constant)
        {
            bool Successful = false;

            if (Sample == null)
                return false;

            Sample.StartObjectChange();

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.MultiplyArrayByConstant(YData, Constant);
            }

            Sample.EndObjectChange();
            return Successful;
        }


        /// <summary>
        /// Same flow as the constant Add, using DivideArrayByConstant. A zero Constant is not
        /// screened here, so both the outcome and the return value for it come from that call.
        /// </summary>
        public static bool Divide(IDataVector Sample, double Constant)
        {
            bool Successful = false;

            if (Sample == null)
                return false;

            Sample.StartObjectChange();

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.DivideArrayByConstant(YData, Constant);
            }

            Sample.EndObjectChange();
            return Successful;
        }


        // Type 1 arithemtic operations
        public static bool Add(IDataVector DataVector1, IDataVector DataVector2, out IDataVector Result)
        {
            // Leaves both inputs unchanged and builds a new vector. The sums go into a temporary
            // array, then DataVector1 is cloned and the sums are copied over the clone's Y array.
            bool Successful = false;

            double[] TempData = null;
            double[] YData1 = null;
            double[] YData2 = null;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;

            // Result is set to null before the null checks, so the out parameter has a value on
            // every return path.
            Result = null;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            Successful = VectorTools.GetPointers(DataVector1, out YData1, out XAxis1, out YAxis1);
            if (Successful)
                Successful = VectorTools.GetPointers(DataVector2, out YData2, out XAxis2, out YAxis2);

            if (Successful)
            {
                // Unlike the Subtract overloads, this method does not call
                // AreVectorsSameXPositions, so how points are paired is left to AddArrays.
                // TempData is allocated by that call through ref.
                Successful = BasicMathOperations.BasicArrayMath.AddArrays(YData1, YData2, ref TempData);
            }

            if (Successful)
            {
                // The clone carries over DataVector1's X axis and other settings. Only its Y
                // values are then replaced.
                DataVector1.CloneTo(ref Result);

                if (Result != null)
                    Successful = VectorTools.GetPointers(Result, out YData1, out XAxis1, out YAxis1);

                if (Successful)
                    TempData.CopyTo(YData1, 0);
            }

            return Successful;
        }


        /// <summary>
        /// Adds into DataVector1's own Y array directly. It creates no clone and opens no
        /// StartObjectChange/EndObjectChange bracket, and DataVector2 supplies the second array.
        /// </summary>
        public static bool AddInPlace(IDataVector DataVector1, IDataVector DataVector2)
        {
            bool Successful = false;

            double[] YData1 = null;
            double[] YData2 = null;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            Successful = VectorTools.GetPointers(DataVector1, out YData1, out XAxis1, out YAxis1);
            if (Successful)
                Successful = VectorTools.GetPointers(DataVector2, out YData2, out XAxis2, out YAxis2);

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.AddArrayInPlace(YData1, YData2);
            }

            return Successful;
        }


        /// <summary>
        /// Same clone-and-copy flow as the two-vector Add. It first returns false unless
        /// AreVectorsSameXPositions accepts the pair, so a difference is only formed between
        /// vectors with matching X positions, and Result then stays null.
        /// </summary>
        public static bool Subtract(IDataVector DataVector1, IDataVector DataVector2, out IDataVector Result)
        {
            bool Successful = false;

            double[] TempData = null;
            double[] YData1 = null;
            double[] YData2 = null;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;

            Result = null;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            if (!VectorTools.AreVectorsSameXPositions(DataVector1, DataVector2))
                return false;

            Successful = VectorTools.GetPointers(DataVector1, out YData1, out XAxis1, out YAxis1);
            if (Successful)
                Successful = VectorTools.GetPointers(DataVector2, out YData2, out XAxis2, out YAxis2);

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.SubtractArrays(YData1, YData2, ref TempData);
            }

            if (Successful)
            {
                DataVector1.CloneTo(ref Result);

                if (Result != null)
                    Successful = VectorTools.GetPointers(Result, out YData1, out XAxis1, out YAxis1);

                if (Successful)
                    TempData.CopyTo(YData1, 0);
            }

            return Successful;
        }


        /// <summary>
        /// An in-place form. Both Y arrays are read with GetDataByType, and the difference is
        /// written back into DataVector1 with SetDataByType, so DataVector1 takes the new array and
        /// DataVector2 is not written.
        /// </summary>
        public static bool Subtract(IDataVector DataVector1, IDataVector DataVector2)
        {
            bool Successful = false;

            double[] TempData = null;
            double[] YData1 = null;
            double[] YData2 = null;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            if (!VectorTools.AreVectorsSameXPositions(DataVector1, DataVector2))
                return false;

            Successful = DataVector1.GetDataByType(DimensionTypes.IDD, ref YData1);
            if (Successful)
                Successful = DataVector2.GetDataByType(DimensionTypes.IDD, ref YData2);

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.SubtractArrays(YData1, YData2, ref TempData);
            }

            if (Successful)
            {
                DataVector1.SetDataByType(DimensionTypes.IDD, TempData);
            }

            return Successful;
        }


        /// <summary>
        /// The output goes into the Y array that GetDataByType returns for Result, so Result must
        /// already exist. Only DataVector1 and DataVector2 are compared for matching X positions;
        /// Result is not.
        /// </summary>
        public static bool SubtractScaled(IDataVector DataVector1, IDataVector DataVector2,
            IDataVector Result, double ScaleFactor)
        {
            bool Successful = false;

            double[] YData1 = null;
            double[] YData2 = null;
            double[] YData3 = null;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;
            if (Result == null)
                return false;

            if (!VectorTools.AreVectorsSameXPositions(DataVector1, DataVector2))
                return false;

            Successful = DataVector1.GetDataByType(DimensionTypes.IDD, ref YData1);
            if (Successful)
                Successful = DataVector2.GetDataByType(DimensionTypes.IDD, ref YData2);

            if (Successful)
            {
                Successful = Result.GetDataByType(DimensionTypes.IDD, ref YData3);
            }

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.
                    SubtractScaledArrays(YData1, YData2, YData3, ScaleFactor);
            }

            return Successful;
        }


        /// <summary>
        /// Form without an output vector. SubtractScaledArrays receives just the two arrays and the
        /// factor, so the result is whatever that overload leaves in them.
        /// </summary>
        public static bool SubtractScaled(IDataVector DataVector1, IDataVector DataVector2, double ScaleFactor)
        {
            bool Successful = false;

            double[] YData1 = null;
            double[] YData2 = null;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            if (!VectorTools.AreVectorsSameXPositions(DataVector1, DataVector2))
                return false;

            Successful = DataVector1.GetDataByType(DimensionTypes.IDD, ref YData1);
            if (Successful)
                Successful = DataVector2.GetDataByType(DimensionTypes.IDD, ref YData2);

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.
                    SubtractScaledArrays(YData1, YData2, ScaleFactor);
            }

            return Successful;
        }


        /// <summary>
        /// Restricts the scaled subtraction to the X range both vectors share and writes the output
        /// into Result's Y array. Start1Index..End1Index and Start2Index..End2Index are the
        /// matching index spans in each input.
        /// </summary>
        public static bool SubtractScaledCommonRange(IDataVector DataVector1, IDataVector DataVector2,
            IDataVector Result, double ScaleFactor)
        {
            bool Successful = false;

            double[] YData1 = null;
            double[] YData2 = null;
            double[] YData3 = null;

            double Start1 = 0, End1 = 0;
            int Start1Index = 0, End1Index = 0;
            int Start2Index = 0, End2Index = 0;
            int Start3Index = 0;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;
            if (Result == null)
                return false;

            VectorTools.XDataRange(DataVector1, out Start1, out End1);
            // GetCommonRegions fills Start1 and End1 with the shared X span and gives the start
            // and end index of that span in each vector. If it returns false, every later step is
            // skipped.
            Successful = VectorTools.GetCommonRegions(DataVector1, DataVector2,
                out Start1, out End1,
                out Start1Index, out End1Index,
                out Start2Index, out End2Index,
                out Start3Index);

            if (Successful)
                Successful = DataVector1.GetDataByType(DimensionTypes.IDD, ref YData1);
            if (Successful)
                Successful = DataVector2.GetDataByType(DimensionTypes.IDD, ref YData2);

            if (Successful)
            {
                Successful = Result.GetDataByType(DimensionTypes.IDD, ref YData3);
            }

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.
                    SubtractScaledArrays(
                    YData1, Start1Index, End1Index,
                    YData2, Start2Index, End2Index,
                    YData3, ScaleFactor);
            }

            return Successful;
        }


        /// <summary>
        /// Subtracts inside DataVector1's own Y array over the shared range, then shrinks
        /// DataVector1 so its X axis covers only that range.
        /// </summary>
        public static bool SubtractScaledCommonRange(IDataVector DataVector1,
            IDataVector DataVector2, double ScaleFactor)
        {
            bool Successful = false;

            double[] YData1 = null;
            double[] YData2 = null;

            double Start1 = 0, End1 = 0;
            int Start1Index = 0, End1Index = 0;
            int Start2Index = 0, End2Index = 0;
            int Start3Index = 0;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            Successful = VectorTools.GetCommonRegions(DataVector1, DataVector2,
                out Start1, out End1,
                out Start1Index, out End1Index,
                out Start2Index, out End2Index,
                out Start3Index);

            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            if (Successful)
            {
                Successful = VectorTools.GetPointers(DataVector1, out YData1, out XAxis1, out YAxis1);
            }

            if (Successful)
                Successful = DataVector2.GetDataByType(DimensionTypes.IDD, ref YData2);

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.
                    SubtractScaledArrays(
                    YData1, Start1Index, End1Index,
                    YData2, Start2Index, End2Index,
                    ScaleFactor);
            }

            if (Successful)
            {
                // remove extra points at the end of the Sample array
                if ((End1Index - Start1Index + 1) < YData1.GetLength(0))
                {
                    double[] t = new double[End1Index - Start1Index + 1];
                    if (t != null)
                    {
                        for (int i = 0; i < End1Index - Start1Index + 1; i++)
                            t[i] = YData1[i];

                        YData1 = t;
                        YAxis1.SetData(YData1);
                    }
                }

                // First, Last and NumElements are set from the common span even when no trimming
                // happened, so the X description always matches the Y length.
                XAxis1.First = Start1;
                XAxis1.Last = End1;
                XAxis1.NumElements = YData1.GetLength(0);
            }

            return Successful;
        }


        /// <summary>
        /// Trims Result to the common X range and then subtracts into it. The first and last
        /// indices of the common range in DataVector1 are mapped to X positions and then to indices
        /// in Result, and points outside those indices are removed from Result.
        /// </summary>
        public static bool SubtractScaledCommonRange_Corrected(IDataVector DataVector1, IDataVector DataVector2,
            IDataVector Result, double ScaleFactor)
        {
            bool Successful = false;

            double[] YData1 = null;
            double[] YData2 = null;
            double[] YData3 = null;

            double Start1 = 0, End1 = 0;
            int Start1Index = 0, End1Index = 0;
            int Start2Index = 0, End2Index = 0;
            int Start3Index = 0;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;
            if (Result == null)
                return false;

            VectorTools.XDataRange(DataVector1, out Start1, out End1);
            Successful = VectorTools.GetCommonRegions(DataVector1, DataVector2,
                out Start1, out End1,
                out Start1Index, out End1Index,
                out Start2Index, out End2Index,
                out Start3Index);

            if (Successful)
            {
                double Position = 0;
                int newResultStartIndex = 0;
                int newResultEndIndex = 0;

                // Going through X positions, rather than reusing DataVector1's indices, lets
                // Result have a different point layout from DataVector1 and still be cut at the
                // same X values.
                Successful = VectorTools.IndexToXPosition(DataVector1, Start1Index, ref Position);
                Successful = VectorTools.XPositionToIndex(Result, Position, ref newResultStartIndex);

                Successful = VectorTools.IndexToXPosition(DataVector1, End1Index, ref Position);
                Successful = VectorTools.XPositionToIndex(Result, Position, ref newResultEndIndex);

                // delete unused data out of range in Result
                Successful = Result.GetDataByType(DimensionTypes.IDD, ref YData3);
                // Counts the points after the end index. With 1000 points and newResultEndIndex
                // 899, 1000 - 1 - 899 = 100 points are removed.
                int deleteCount = YData3.Length - 1 - newResultEndIndex;
                if (deleteCount > 0)
                {
                    // The count past the end index is passed with false, and the count before the
                    // start index with true. Both counts are computed from the array as it was
                    // before any removal.
                    Successful = VectorTools.RemoveElements(Result, deleteCount, false);
                }
                if (newResultStartIndex > 0)
                {
                    Successful = VectorTools.RemoveElements(Result, newResultStartIndex, true);
                }
            }

            if (Successful)
                Successful = DataVector1.GetDataByType(DimensionTypes.IDD, ref YData1);
            if (Successful)
                Successful = DataVector2.GetDataByType(DimensionTypes.IDD, ref YData2);

            if (Successful)
            {
                // Result's Y array is read again here, after the removals, so the array passed to
                // SubtractScaledArrays matches Result's trimmed length.
                Successful = Result.GetDataByType(DimensionTypes.IDD, ref YData3);
            }

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.
                    SubtractScaledArrays(
                    YData1, Start1Index, End1Index,
                    YData2, Start2Index, End2Index,
                    YData3, ScaleFactor);
            }

            return Successful;
        }


        /// <summary>
        /// Returns a clone of Sample from which Factor times Reference has been subtracted, over
        /// the X range both share. Absorbance is taken to Transmission and Percent to Fraction
        /// first, then the saved units are put back afterwards.
        /// </summary>
        public static bool SubtractReference(IDataVector Sample, IDataVector Reference,
            double Factor, out IDataVector Result)
        {
            bool Successful = false;
            // ReferenceClone starts as the caller's Reference object itself. The in-place unit
            // conversions below act on that object unless MatchResolution has returned a different
            // vector, so its units are converted back at the end.
            IDataVector ReferenceClone = Reference;
            Result = null;
            double ReferenceStart = 0;
            double ReferenceEnd = 0;

            Sample.CloneTo(ref Result);
            if (ReferenceClone != null && Result != null)
            {
                double ResultSpacing = VectorTools.GetDataSpacing(Result); //cm-1
                double ReferenceSpacing = VectorTools.GetDataSpacing(ReferenceClone); //cm-1

                double spacingDif = Math.Abs(ResultSpacing - ReferenceSpacing); //cm-1
                double spacingBig = ResultSpacing > ReferenceSpacing ? ResultSpacing : ReferenceSpacing; //cm-1
                // The relative spacing difference decides whether to resample. Spacings 1.0 and
                // 0.5 give 0.5 / 1.0 = 50 percent, above the 1 percent limit, so the reference is
                // resampled to Result's spacing; 1.0 and 0.995 give 0.5 percent and no resampling.
                // If IsZero judges the larger spacing zero, the test and the division are skipped.
                if (!BasicMathTools.IsZero(spacingBig))
                {
                    if ((spacingDif / spacingBig) > 0.01)
                    {
                        VectorTools.XDataRange(ReferenceClone, out ReferenceStart, out ReferenceEnd);
                        ReferenceClone = DataResolveOperations.MatchResolution(
                            ReferenceClone, ReferenceStart, ReferenceEnd, ResultSpacing);
                    }
                }

                // Both saved units start at WAVENUMBERS, which here only means that no conversion
                // was made, because the restore steps act only on Absorbance and Percent.
                AxisTypes SavedResultUnits = AxisTypes.WAVENUMBERS;
                AxisTypes SavedReferenceUnits = AxisTypes.WAVENUMBERS;
                AxisTypes yUnit = VectorTools.YAxisType(Result);
                if (yUnit == AxisTypes.Absorbance)
                {
                    SavedResultUnits = AxisTypes.Absorbance;
                    VectorConversions.Convert(Result, AxisTypes.Transmission);
                }
                else if (yUnit == AxisTypes.Percent)
                {
                    SavedResultUnits = AxisTypes.Percent;
                    VectorConversions.Convert(Result, AxisTypes.Fraction);
                }

                yUnit = VectorTools.YAxisType(ReferenceClone);
                if (yUnit == AxisTypes.Absorbance)
                {
                    SavedReferenceUnits = AxisTypes.Absorbance;
                    VectorConversions.Convert(ReferenceClone, AxisTypes.Transmission);
                }
                else if (yUnit == AxisTypes.Percent)
                {
                    SavedReferenceUnits = AxisTypes.Percent;
                    VectorConversions.Convert(ReferenceClone, AxisTypes.Fraction);
                }

                // The arithmetic reads a copy of the converted Result, since Sample keeps its own
                // unit. Result receives the output and is cut down to the common range.
                IDataVector ConvertedSample = null;
                Result.CloneTo(ref ConvertedSample);
                Successful = SubtractScaledCommonRange_Corrected(ConvertedSample, ReferenceClone, Result, Factor);

                // Result is returned to the Y unit it had when cloned from Sample. Units other
                // than Absorbance and Percent were never converted and are left as they are.
                if (SavedResultUnits == AxisTypes.Absorbance)
                    VectorConversions.Convert(Result, AxisTypes.Absorbance);
                else if (SavedResultUnits == AxisTypes.Percent)
                    VectorConversions.Convert(Result, AxisTypes.Percent);

                if (SavedReferenceUnits == AxisTypes.Absorbance)
                    VectorConversions.Convert(ReferenceClone, AxisTypes.Absorbance);
                else if (SavedReferenceUnits == AxisTypes.Percent)
                    VectorConversions.Convert(ReferenceClone, AxisTypes.Percent);
            }

            return Successful;
        }


        /// <summary>
        /// Same clone-and-copy flow as the two-vector Add, with products from MultiplyArrays and no
        /// X-position comparison.
        /// </summary>
        public static bool Multiply(IDataVector DataVector1, IDataVector DataVector2, out IDataVector Result)
        {
            bool Successful = false;

            double[] TempData = null;
            double[] YData1 = null;
            double[] YData2 = null;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;

            Result = null;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            Successful = VectorTools.GetPointers(DataVector1, out YData1, out XAxis1, out YAxis1);
            if (Successful)
                Successful = VectorTools.GetPointers(DataVector2, out YData2, out XAxis2, out YAxis2);

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.MultiplyArrays(YData1, YData2, ref TempData);
            }

            if (Successful)
            {
                DataVector1.CloneTo(ref Result);

                if(Result != null)
                    Successful = VectorTools.GetPointers(Result, out YData1, out XAxis1, out YAxis1);

                if (Successful)
                    TempData.CopyTo(YData1, 0);
            }

            return Successful;
        }


        /// <summary>
        /// Same clone-and-copy flow, with quotients from DivideArrays. How a zero element in
        /// DataVector2 is handled is decided there.
        /// </summary>
        public static bool Divide(IDataVector DataVector1, IDataVector DataVector2, out IDataVector Result)
        {
            bool Successful = false;

            double[] TempData = null;
            double[] YData1 = null;
            double[] YData2 = null;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;

            Result = null;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            Successful = VectorTools.GetPointers(DataVector1, out YData1, out XAxis1, out YAxis1);
            if (Successful)
                Successful = VectorTools.GetPointers(DataVector2, out YData2, out XAxis2, out YAxis2);

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.DivideArrays(YData1, YData2, ref TempData);
            }

            if (Successful)
            {
                DataVector1.CloneTo(ref Result);

                if (Result != null)
                    Successful = VectorTools.GetPointers(Result, out YData1, out XAxis1, out YAxis1);

                if (Successful)
                    TempData.CopyTo(YData1, 0);
            }

            return Successful;
        }


        /// <summary>
        /// Works in place on DataVector1's Y array, with DataVector2's array and ScaleFactor passed
        /// to DivideAndScaleArray. It creates no clone and opens no change bracket.
        /// </summary>
        public static bool DivideAndScale(IDataVector DataVector1, IDataVector DataVector2, double ScaleFactor)
        {
            bool Successful = false;

            double[] YData1 = null;
            double[] YData2 = null;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            Successful = VectorTools.GetPointers(DataVector1, out YData1, out XAxis1, out YAxis1);
            if (Successful)
                Successful = VectorTools.GetPointers(DataVector2, out YData2, out XAxis2, out YAxis2);

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.DivideAndScaleArray(YData1, YData2, ScaleFactor);
            }

            return Successful;
        }


        // Type 0 statistical operations
        public static bool MinMax(IDataVector Sample, out double Min, out double Max,
                                    out int MinIndex, out int MaxIndex)
        {
            // Min, Max and both indices are set to 0 before the null check, so a false return
            // still leaves them defined as 0. The indices refer to positions in the Y array.
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Min = 0.0;
            Max = 0.0;

            MinIndex = 0;
            MaxIndex = 0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.MinMax(
                    YData, ref Min, ref Max, ref MinIndex, ref MaxIndex);
            }

            return Successful;
        }

        /// <summary>
        /// Index-range form. startIndex and endIndex go to BasicArrayMath.MinMax as given, and the
        /// outputs start at 0 as in the whole-array form.
        /// </summary>
        public static bool MinMax(IDataVector Sample, int startIndex, int endIndex, out double Min, out double Max,
                                    out int MinIndex, out int MaxIndex)
        {
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Min = 0.0;
            Max = 0.0;

            MinIndex = 0;
            MaxIndex = 0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.MinMax(
                    YData, startIndex, endIndex, ref Min, ref Max, ref MinIndex, ref MaxIndex);
            }

            return Successful;
        }


        // find min and max values within range argument
        public static bool MinMax(IDataVector Sample, double LeftValue, double RightValue,
                             out double Min, out double Max, out int MinIndex, out int MaxIndex)
        {
            // Maps LeftValue and RightValue to indices with the XPositionToIndex overload that
            // takes true, and the &= keeps a failure of the first lookup. MinIndex and MaxIndex
            // come back as array indices, not X positions.
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Min = 0.0;
            Max = 0.0;

            MinIndex = 0;
            MaxIndex = 0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                int Left = 0;
                int Right = 0;

                Successful = VectorTools.XPositionToIndex(Sample, true, LeftValue, ref Left);
                Successful &= VectorTools.XPositionToIndex(Sample, true, RightValue, ref Right);

                if (Successful)
                {
                    Successful = BasicMathOperations.BasicArrayMath.MinMax(
                        YData, Left, Right, ref Min, ref Max, ref MinIndex, ref MaxIndex);
                }
            }

            return Successful;
        }


        /// <summary>
        /// Result stays 0.0 when Sample is null or any step fails. Otherwise it is the value
        /// BasicArrayMath.Sum reports for the whole Y array.
        /// </summary>
        public static bool Sum(IDataVector Sample, out double Result)
        {
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Result = 0.0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.Sum(YData, ref Result);
            }

            return Successful;
        }


        /// <summary>
        /// Index-range form. StartIndex and EndIndex are not checked here, so validating them is
        /// left to BasicArrayMath.Sum.
        /// </summary>
        public static bool Sum(IDataVector Sample, int StartIndex, int EndIndex, out double Result)
        {
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Result = 0.0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.Sum(YData, StartIndex, EndIndex, ref Result);
            }

            return Successful;
        }


        /// <summary>
        /// Result starts at 0.0 and is overwritten only through BasicArrayMath.Mean on the full Y
        /// array.
        /// </summary>
        public static bool Mean(IDataVector Sample, out double Result)
        {
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Result = 0.0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.Mean(YData, ref Result);
            }

            return Successful;
        }


        /// <summary>
        /// Index-range form of Mean. The indices go through unchanged.
        /// </summary>
        public static bool Mean(IDataVector Sample, int StartIndex, int EndIndex, out double Result)
        {
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Result = 0.0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.Mean(YData, StartIndex, EndIndex, ref Result);
            }

            return Successful;
        }


        /// <summary>
        /// Result starts at 0.0 and is filled by BasicArrayMath.Variance over the whole Y array.
        /// </summary>
        public static bool Variance(IDataVector Sample, out double Result)
        {
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Result = 0.0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.Variance(YData, ref Result);
            }

            return Successful;
        }


        /// <summary>
        /// Index-range form of Variance. The span is passed on as given.
        /// </summary>
        public static bool Variance(IDataVector Sample, int StartIndex, int EndIndex,
                    out double Result)
        {
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Result = 0.0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.Variance(
                                             YData, StartIndex, EndIndex, ref Result);
            }

            return Successful;
        }


        /// <summary>
        /// Each vector contributes its own index range, so segments at different places in the two
        /// vectors can be paired. Any rule on matching range lengths belongs to
        /// BasicArrayMath.DotProduct.
        /// </summary>
        public static bool DotProduct(IDataVector LeftSample, int LeftStart, int LeftEnd,
                    IDataVector RightSample, int RightStart, int RightEnd,
                    out double DotProduct)
        {
            bool Successful = false;

            double[] YData1 = null;
            double[] YData2 = null;
            IVectorAxis XAxis1, YAxis1;
            IVectorAxis XAxis2, YAxis2;

            DotProduct = 0.0;

            if (LeftSample == null)
                return false;
            if (RightSample == null)
                return false;

            Successful = VectorTools.GetPointers(LeftSample, out YData1, out XAxis1, out YAxis1);
            if (Successful)
                Successful = VectorTools.GetPointers(RightSample, out YData2, out XAxis2, out YAxis2);

            if (Successful)
            {

                Successful = BasicMathOperations.BasicArrayMath.
                                        DotProduct(YData1, LeftStart, LeftEnd,
                                                    YData2, RightStart, RightEnd, ref DotProduct);
            }

            return Successful;
        }


        // Type 1 statistical operations
        public static bool StandardDeviation(IDataVector Sample, out double Result)
        {
            // Result starts at 0.0 and is filled by BasicArrayMath.StandardDeviation over the
            // whole Y array.
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Result = 0.0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.StandardDeviation(YData, ref Result);
            }

            return Successful;
        }


        /// <summary>
        /// Index-range form of StandardDeviation. The indices go through unchanged.
        /// </summary>
        public static bool StandardDeviation(IDataVector Sample, int StartIndex, int EndIndex,
                     out double Result)
        {
            bool Successful = false;

            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            Result = 0.0;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.
                                            StandardDeviation(YData, StartIndex, EndIndex, ref Result);
            }

            return Successful;
        }


        // Type 2 operations
        public static bool Smooth(IDataVector dataVector, int width)
        {
            // Smooths the Y data over width points and stores it back with SetData. The
            // independent axis is fetched only so that a vector without one is rejected; its
            // values are not used.
            if (dataVector == null)
                return false;

            dataVector.StartObjectChange();

            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            // Every early return after StartObjectChange calls EndObjectChange first, so a failure
            // never leaves the change bracket open.
            if (!dataVector.GetAxisByType(DimensionTypes.IND, ref XAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }
            if (!dataVector.GetAxisByType(DimensionTypes.IDD, ref YAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }

            double[] YData = null;
            // GetData fills a local array, and the SetData below is what stores the smoothed
            // values. If Smooth returns false, SetData is skipped.
            YAxis.GetData(ref YData);

            if (!BasicMathOperations.BasicArrayMath.Smooth(YData, width))
            {
                dataVector.EndObjectChange();
                return false;
            }

            YAxis.SetData(YData);

            dataVector.EndObjectChange();
            return true;
        }


        /// <summary>
        /// Adds a polynomial order to the smoothing call. The flow, including the bracket handling
        /// on each return, matches the width-only form.
        /// </summary>
        public static bool Smooth(IDataVector dataVector, int width, int polynomialOrder)
        {
            if (dataVector == null)
                return false;

            dataVector.StartObjectChange();

            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            if (!dataVector.GetAxisByType(DimensionTypes.IND, ref XAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }
            if (!dataVector.GetAxisByType(DimensionTypes.IDD, ref YAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }

            double[] YData = null;
            YAxis.GetData(ref YData);

            if (!BasicMathOperations.BasicArrayMath.Smooth(YData, width, polynomialOrder))
            {
                dataVector.EndObjectChange();
                return false;
            }

            YAxis.SetData(YData);

            dataVector.EndObjectChange();
            return true;
        }


        /// <summary>
        /// smoothEdges is passed on to BasicArrayMath.Smooth; everything else matches the
        /// polynomial-order form.
        /// </summary>
        public static bool Smooth(IDataVector dataVector, int width, int polynomialOrder, bool smoothEdges)
        {
            if (dataVector == null)
                return false;

            dataVector.StartObjectChange();

            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            if (!dataVector.GetAxisByType(DimensionTypes.IND, ref XAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }
            if (!dataVector.GetAxisByType(DimensionTypes.IDD, ref YAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }

            double[] YData = null;
            YAxis.GetData(ref YData);

            if (!BasicMathOperations.BasicArrayMath.Smooth(YData, width, polynomialOrder, smoothEdges))
            {
                dataVector.EndObjectChange();
                return false;
            }
            YAxis.SetData(YData);

            dataVector.EndObjectChange();
            return true;
        }

        /// <summary>
        /// Replaces the Y data with its derivative of derivativeOrder, using the X axis spacing,
        /// with a sign set by direction, as the step.
        /// </summary>
        public static bool Derivative(IDataVector dataVector,
            int derivativeOrder, int width, int polynomialOrder)
        {
            if (dataVector == null)
                return false;

            dataVector.StartObjectChange();

            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            if (!dataVector.GetAxisByType(DimensionTypes.IND, ref XAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }
            if (!dataVector.GetAxisByType(DimensionTypes.IDD, ref YAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }

            double Multiplier = 1.0;
            // A descending X axis, where Last is below First, flips the sign of the spacing's size
            // so the derivative is taken with respect to the increasing X value.
            if (XAxis.Last < XAxis.First)
                Multiplier = -1.0;

            double[] YData = null;
            YAxis.GetData(ref YData);

            // For example, with Spacing 2 or -2, an axis running from 4000 to 400 gives
            // Math.Abs(Spacing) * -1 = -2, and one running from 400 to 4000 gives +2, whatever
            // sign Spacing itself has.
            if (!BasicMathOperations.BasicArrayMath.
                                       Derivative(YData, derivativeOrder,
                                       width, polynomialOrder, Math.Abs(XAxis.Spacing) * Multiplier))
            {
                dataVector.EndObjectChange();
                return false;
            }

            YAxis.SetData(YData);

            dataVector.EndObjectChange();
            return true;
        }


        /// <summary>
        /// The step is the caller's integer spacing, not the axis spacing. Only its sign follows
        /// the axis direction, so spacing 1 on a descending axis is passed as -1.
        /// </summary>
        public static bool Derivative(IDataVector dataVector, int derivativeOrder,
            int width, int polynomialOrder, int spacing)
        {
            if (dataVector == null)
                return false;

            dataVector.StartObjectChange();

            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            if (!dataVector.GetAxisByType(DimensionTypes.IND, ref XAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }
            if (!dataVector.GetAxisByType(DimensionTypes.IDD, ref YAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }

            int Multiplier = 1;
            if (XAxis.Last < XAxis.First)
                Multiplier = -1;

            double[] YData = null;
            YAxis.GetData(ref YData);

            if (!BasicMathOperations.BasicArrayMath.
                Derivative(YData, derivativeOrder, width, polynomialOrder, spacing * Multiplier))
            {
                dataVector.EndObjectChange();
                return false;
            }

            YAxis.SetData(YData);

            dataVector.EndObjectChange();
            return true;
        }


        /// <summary>
        /// Adds segmentSize and gap, which are passed after the signed integer spacing. Axis
        /// direction is handled as in the other integer-spacing form.
        /// </summary>
        public static bool Derivative(IDataVector dataVector, int derivativeOrder,
            int width, int polynomialOrder, int spacing, int segmentSize, int gap)
        {
            if (dataVector == null)
                return false;

            dataVector.StartObjectChange();

            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            if (!dataVector.GetAxisByType(DimensionTypes.IND, ref XAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }
            if (!dataVector.GetAxisByType(DimensionTypes.IDD, ref YAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }

            int Multiplier = 1;
            if (XAxis.Last < XAxis.First)
                Multiplier = -1;

            double[] YData = null;
            YAxis.GetData(ref YData);

            if (!BasicMathOperations.BasicArrayMath.
                Derivative(YData, derivativeOrder, width, polynomialOrder,
                spacing * Multiplier, segmentSize, gap))
            {
                dataVector.EndObjectChange();
                return false;
            }

            YAxis.SetData(YData);

            dataVector.EndObjectChange();
            return true;
        }


        /// <summary>
        /// Accepts only derivative orders 1 and 2, and rejects others before the null check so that
        /// no change bracket is opened. The constants 3 and 2 fill the argument positions that hold
        /// width and polynomialOrder in the other overloads, and the signed axis spacing comes
        /// last, after segmentSize and gap.
        /// </summary>
        public static bool NorrisDerivative(IDataVector dataVector,
            int derivativeOrder, int segmentSize, int gap)
        {
            if (derivativeOrder != 1 && derivativeOrder != 2)
                return false;

            if (dataVector == null)
                return false;

            dataVector.StartObjectChange();

            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            if (!dataVector.GetAxisByType(DimensionTypes.IND, ref XAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }
            if (!dataVector.GetAxisByType(DimensionTypes.IDD, ref YAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }

            double Multiplier = 1.0;
            if (XAxis.Last < XAxis.First)
                Multiplier = -1.0;

            double[] YData = null;
            YAxis.GetData(ref YData);

            if (!BasicMathOperations.BasicArrayMath.
                Derivative(YData, derivativeOrder, 3, 2,
                segmentSize, gap, Multiplier * Math.Abs(XAxis.Spacing)))
            {
                dataVector.EndObjectChange();
                return false;
            }

            YAxis.SetData(YData);

            dataVector.EndObjectChange();
            return true;
        }


        /// <summary>
        /// Applies caller-supplied coefficients to the Y data, passing XAxis.Spacing as it is.
        /// Unlike Derivative, the direction of the X axis does not change the sign here, and
        /// dataVector is never reassigned even though it is passed by ref.
        /// </summary>
        public static bool RawSmooth(double[] coefficients, int derivativeOrder, bool smoothEdges,
                                ref IDataVector dataVector)
        {
            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            if (dataVector == null)
                return false;

            dataVector.StartObjectChange();

            if (!dataVector.GetAxisByType(DimensionTypes.IND, ref XAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }
            if (!dataVector.GetAxisByType(DimensionTypes.IDD, ref YAxis))
            {
                dataVector.EndObjectChange();
                return false;
            }

            YAxis.GetData(ref YData);

            if (!BasicMathOperations.BasicArrayMath.
                    RawSmooth(YData, coefficients, derivativeOrder, XAxis.Spacing, smoothEdges))
            {
                dataVector.EndObjectChange();
                return false;
            }

            YAxis.SetData(YData);

            dataVector.EndObjectChange();
            return true;
        }


        // Misc operations
        public static bool ScaleFactor(IDataVector DataVector1, IDataVector DataVector2,
                                   out double Factor)
        {
            // Uses each vector's full X extent, First to Last, as its region and delegates to the
            // position-based overload, which passes Option 0.
            bool Successful = false;
            IVectorAxis Axis = null;
            double Start1 = 0.0;
            double End1 = 0.0;
            double Start2 = 0.0;
            double End2 = 0.0;

            Factor = 0.0;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            Successful = DataVector1.GetAxisByType(DimensionTypes.IND, ref Axis);
            if (Successful)
            {
                Start1 = Axis.First;
                End1 = Axis.Last;
            }

            if (Successful)
            {
                // Axis is reused for the second vector, and the first vector's First and Last were
                // copied out before it is overwritten.
                Successful = DataVector2.GetAxisByType(DimensionTypes.IND, ref Axis);
                if (Successful)
                {
                    Start2 = Axis.First;
                    End2 = Axis.Last;
                }
            }

            if (Successful)
            {
                Successful = ScaleFactor(Start1, End1, DataVector1,
                                   Start2, End2, DataVector2,
                                   out Factor);
            }

            return Successful;
        }


        /// <summary>
        /// Supplies Option 0 to the full overload, which passes it on to
        /// BasicArrayMath.ScaleFactor.
        /// </summary>
        public static bool ScaleFactor(double Start1, double End1, IDataVector DataVector1,
                   double Start2, double End2, IDataVector DataVector2,
                   out double Factor)
        {
            return ScaleFactor(Start1, End1, DataVector1,
                   Start2, End2, DataVector2, 0, out Factor);
        }


        /// <summary>
        /// Converts the four X bounds to indices, normalises each index pair, and asks
        /// BasicArrayMath.ScaleFactor for the factor relating the two spans, using Option.
        /// </summary>
        public static bool ScaleFactor(double Start1, double End1, IDataVector DataVector1,
                   double Start2, double End2, IDataVector DataVector2,
                   int Option, out double Factor)
        {
            bool Successful = false;
            double[] YData1 = null;
            double[] YData2 = null;

            int Start1Index = 0;
            int End1Index = 0;
            int Start2Index = 0;
            int End2Index = 0;

            Factor = 0.0;

            if (DataVector1 == null)
                return false;
            if (DataVector2 == null)
                return false;

            // This GetPointers overload returns only the Y array, because the axes are not needed
            // here.
            Successful = VectorTools.GetPointers(DataVector1, out YData1);
            if (Successful)
                Successful = VectorTools.GetPointers(DataVector2, out YData2);

            if (Successful)
            {
                Successful = VectorTools.XPositionToIndex(DataVector1, Start1, ref Start1Index);
            }

            if (Successful)
            {
                Successful = VectorTools.XPositionToIndex(DataVector1, End1, ref End1Index);
            }

            if (Successful)
            {
                Successful = VectorTools.XPositionToIndex(DataVector2, Start2, ref Start2Index);
            }

            if (Successful)
            {
                Successful = VectorTools.XPositionToIndex(DataVector2, End2, ref End2Index);
            }

            // A failed step ends here, before the array lengths are read.
            if (!Successful)
                return false;
            int DataPoints1 = YData1.GetLength(0);
            int DataPoints2 = YData2.GetLength(0);

            // Equal start and end indices, for example when First equals Last, select the whole
            // array, 0 to DataPoints1 - 1. Otherwise OrderValues is applied to the pair before the
            // clamping below.
            if (Start1Index == End1Index)
            {
                Start1Index = 0;
                End1Index = DataPoints1 - 1;
            }
            else
            {
                BasicMathTools.OrderValues(ref Start1Index, ref End1Index);
            }

            // Clamping applies only when the span overlaps the array. With 200 points, indices -5
            // to 50 become 0 to 50 and 10 to 250 become 10 to 199, while 300 to 400 is left as it
            // is.
            if (Start1Index < 0 && End1Index >= 0)
                Start1Index = 0;
            if (Start1Index < DataPoints1 && End1Index >= DataPoints1)
                End1Index = DataPoints1 - 1;

            if (Start2Index == End2Index)
            {
                Start2Index = 0;
                End2Index = DataPoints2 - 1;
            }
            else
            {
                BasicMathTools.OrderValues(ref Start2Index, ref End2Index);
            }

            if (Start2Index < 0 && End2Index >= 0)
                Start2Index = 0;
            if (Start2Index < DataPoints2 && End2Index >= DataPoints2)
                End2Index = DataPoints2 - 1;

            // Successful is always true at this point, because every failure above has already
            // returned false.
            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.ScaleFactor(
                        Start1Index, End1Index, YData1,
                        Start2Index, End2Index, YData2, Option, ref Factor);
            }

            return Successful;
        }


        /// <summary>
        /// Finds peaks between two X positions and returns them with their locations converted from
        /// Y-array indices to X values. StartRegionToEndRegion may adjust StartValue and EndValue
        /// through ref. Fewer than three points, or a sensitivity outside 0 to 100, gives false.
        /// </summary>
        public static bool FindPeaks(IDataVector Sample, double StartValue, double EndValue, double PercentSensitivity,
           double Threshold, out List<PeakData> PeakList)
        {
            bool Successful = false;
            double[] YData = null;
            int NumberData = 0;
            int StartIndex = 0;
            int EndIndex = 0;
            bool PeaksUp = false;

            IVectorAxis XAxis, YAxis;

            PeakList = null;

            if (Sample == null)
                return false;

            // PeaksUp is read from the axis in GetPointers' fourth out position, the position
            // whose PeaksUp Clip and Normalize also use.
            Successful = VectorTools.GetPointers(Sample, out YData, out YAxis, out XAxis);
            if (Successful)
            {
                PeaksUp = XAxis.PeaksUp;
                Successful = VectorTools.StartRegionToEndRegion(Sample, ref StartValue, ref EndValue,
                        ref StartIndex, ref EndIndex, ref NumberData);
            }

            if (Successful)
            {
                if (NumberData > 2 && PercentSensitivity >= 0.0 && PercentSensitivity <= 100.0)
                {
                    // convert xAxis dimension X
                    double NewStart = 0.0;
                    double NewEnd = 0.0;
                    double NewPctSens = 0.0;

                    // ConvertSensitivity derives NewStart from the range and the percent
                    // sensitivity, and that value is what PeakLocation.FindPeaks receives after
                    // Threshold.
                    Successful = VectorConversions.ConvertSensitivity(Sample, StartValue, EndValue,
                                                                  PercentSensitivity,
                                                                  out NewStart, out NewEnd, out NewPctSens);
                    if (Successful)
                    {
                        Successful = BasicMathOperations.PeakLocation.
                                FindPeaks(YData, StartIndex, EndIndex, Threshold, NewStart, PeaksUp, ref PeakList);
                    }

                    if (Successful)
                    {
                        double xPosition = 0.0;
                        // Each peak's PeakLocation and RealPeakLocation come in as positions in
                        // YData and are replaced in place by X positions on Sample's axis, so the
                        // list is returned in X units.
                        foreach (PeakData peak in PeakList)
                        {
                            VectorTools.IndexToXPosition(Sample, peak.PeakLocation, ref xPosition);
                            peak.PeakLocation = xPosition;
                            VectorTools.IndexToXPosition(Sample, peak.RealPeakLocation, ref xPosition);
                            peak.RealPeakLocation = xPosition;
                        }
                    }
                }
                else
                    Successful = false;
            }

            return Successful;
        }


        /// <summary>
        /// ClipValue is given in ValueType units and converted to the Y axis unit first, so a limit
        /// stated in one unit can be applied to data stored in another. ClipNeeded is false unless
        /// ClipArray sets it.
        /// </summary>
        public static bool Clip(IDataVector Sample, double ClipValue, AxisTypes ValueType, out bool ClipNeeded)
        {
            bool Successful = false;
            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            ClipNeeded = false;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);

            if (Successful)
            {
                double DataClipValue = VectorTools.ConvertValue(ClipValue, ValueType, (AxisTypes)YAxis.AxisUnit);

                // The change bracket opens only after GetPointers succeeds, and clipping acts on
                // the live Y array without a SetData call.
                Sample.StartObjectChange();
                Successful = BasicMathOperations.BasicArrayMath.ClipArray(YData, DataClipValue,
                                              YAxis.PeaksUp, ref ClipNeeded);
                Sample.EndObjectChange();
            }

            return Successful;
        }


        /// <summary>
        /// Same as the whole-array Clip, limited to StartIndex through EndIndex, which go to
        /// ClipArray as given.
        /// </summary>
        public static bool Clip(IDataVector Sample, int StartIndex, int EndIndex, double ClipValue,
                        AxisTypes ValueType, out bool ClipNeeded)
        {
            bool Successful = false;
            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            ClipNeeded = false;

            if (Sample == null)
                return false;

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);

            if (Successful)
            {
                double DataClipValue = VectorTools.ConvertValue(ClipValue, ValueType, (AxisTypes)YAxis.AxisUnit);

                Sample.StartObjectChange();
                Successful = BasicMathOperations.BasicArrayMath.ClipArray(YData, StartIndex, EndIndex,
                                              DataClipValue, YAxis.PeaksUp, ref ClipNeeded);
                Sample.EndObjectChange();
            }

            return Successful;
        }


        /// <summary>
        /// HighValue is converted from ValueType to the Y axis unit. A NaN LowValue skips
        /// conversion, so BasicArrayMath.Normalize receives NaN itself instead of a converted
        /// number.
        /// </summary>
        public static bool Normalize(IDataVector Sample, double HighValue, double LowValue, AxisTypes ValueType)
        {
            bool Successful = false;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            double[] YData = null;
            double DataHighValue = 0.0;
            double DataLowValue = 0.0;

            if (Sample == null)
                return false;

            Sample.StartObjectChange();

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);

            if (Successful)
            {
                DataHighValue = VectorTools.ConvertValue(HighValue, ValueType, (AxisTypes)YAxis.AxisUnit);
                if (double.IsNaN(LowValue))
                    DataLowValue = LowValue;
                else
                    DataLowValue = VectorTools.ConvertValue(LowValue, ValueType, (AxisTypes)YAxis.AxisUnit);

                Successful = BasicMathOperations.BasicArrayMath.
                    Normalize(YData, DataHighValue, DataLowValue, YAxis.PeaksUp);
                // CalculateMinMax is called after the array was changed in place, so the axis's
                // stored range reflects the new values. It runs even when Normalize returned
                // false.
                YAxis.CalculateMinMax();
            }

            Sample.EndObjectChange();
            return Successful;
        }


        /// <summary>
        /// Normalizes only the span between the X positions Start and End, mapped to indices by the
        /// X axis's own PositionToIndex. The targets are converted as in the whole-array form, and
        /// a failed lookup still reaches EndObjectChange.
        /// </summary>
        public static bool Normalize(IDataVector Sample,
            double Start, double End,
            double HighValue, double LowValue, AxisTypes ValueType)
        {
            bool Successful = false;
            double[] YData = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            int StartIndex = 0;
            int EndIndex = 0;

            if (Sample == null)
                return false;

            Sample.StartObjectChange();

            Successful = VectorTools.GetPointers(Sample, out YData, out XAxis, out YAxis);

            if (Successful)
            {
                // If start and end are both zero assume whole data set
                if (Start == 0.0 && End == 0.0)
                {
                    Start = XAxis.MinValue;
                    End = XAxis.MaxValue;
                }
                Successful = XAxis.PositionToIndex(Start, ref StartIndex);
            }

            if (Successful)
            {
                Successful = XAxis.PositionToIndex(End, ref EndIndex);
            }

            if (Successful)
            {
                double DataHighValue = VectorTools.ConvertValue(HighValue, ValueType, (AxisTypes)YAxis.AxisUnit);
                double DataLowValue;
                if (double.IsNaN(LowValue))
                    DataLowValue = LowValue;
                else
                    DataLowValue = VectorTools.ConvertValue(LowValue, ValueType, (AxisTypes)YAxis.AxisUnit);

                Successful = BasicMathOperations.BasicArrayMath.
                    Normalize(YData, StartIndex, EndIndex, DataHighValue, DataLowValue, YAxis.PeaksUp);
                YAxis.CalculateMinMax();
            }

            Sample.EndObjectChange();
            return Successful;
        }


        /// <summary>
        /// Combines spectrum2's Y data into spectrum1's Y array through
        /// BasicArrayMath.DeltaAbsorbance, after checks on spacing and range. YData1 is passed to
        /// that call by ref.
        /// </summary>
        public static bool DeltaAbsorbance(ref IDataVector spectrum1, IDataVector spectrum2)
        {
            bool Successful = false;
            double[] YData1 = null;
            double[] YData2 = null;
            IVectorAxis XAxis1 = null, YAxis1 = null;
            IVectorAxis XAxis2 = null, YAxis2 = null;

            if (spectrum1 == null || spectrum2 == null)
                return false;

            spectrum1.StartObjectChange();

            // The axes are read in the checks below only when GetPointers found them.
            Successful = VectorTools.GetPointers(spectrum1, out YData1, out XAxis1, out YAxis1);
            if (Successful)
                Successful = VectorTools.GetPointers(spectrum2, out YData2, out XAxis2, out YAxis2);

            // spectra need to be the same wavelength spacing and intensities
            if (Successful && ((XAxis1.Spacing < (XAxis2.Spacing - 10000000000.0)) || (XAxis1.Spacing > (XAxis2.Spacing + 10000000000.0)) ||
                (YAxis1.Spacing < (YAxis2.Spacing - 10000000000.0)) || (YAxis1.Spacing > (YAxis2.Spacing + 10000000000.0))))
            {
                // spacing must be the same - for now, this doesn't work
                Successful = false;
            }

            // Requires spectrum1's X extent to lie inside spectrum2's, within 1e-10. For example,
            // 400 to 4000 against 350 to 4000 passes, but 300 to 4000 fails.
            if (Successful && ((XAxis1.MinValue < (XAxis2.MinValue - 0.0000000001)) || (XAxis1.MaxValue > (XAxis2.MaxValue + 0.0000000001))))
            {
                // spectrum to be subtracted from is not within the range of the reference spectrum - cannot handle yet
                Successful = false;
            }

            if (Successful)
            {
                Successful = BasicMathOperations.BasicArrayMath.DeltaAbsorbance(ref YData1, YData2);
            }

            spectrum1.EndObjectChange();
            return Successful;
        }


        /// <summary>
        /// Finds the X at which the curve reaches YValue, starting from XGuess. PctOutOfRange below
        /// 1 is treated as a fraction and multiplied by 100, so 0.05 becomes 5, 0 stays 0, and
        /// values of 1 or more pass unchanged.
        /// </summary>
        public static bool PolyXGivenY(IDataVector PolyCurve, double YValue, double XGuess,
                                        double PctOutOfRange, out double XValue)
        {
            bool Successful = false;
            double[] XData = null;
            double[] YData = null;

            // XValue starts as NaN, so a null curve or a failed step leaves it as NaN, not 0.
            XValue = double.NaN;

            if (PolyCurve == null)
                return false;

            if (PctOutOfRange < 1)
                PctOutOfRange = PctOutOfRange * 100.0;

            IVectorAxis YAxis,XAxis;
            // This GetPointers overload returns the X data before the Y data, and the axes in X, Y
            // order.
            Successful = VectorTools.GetPointers(PolyCurve, out XData, out YData, out XAxis, out YAxis);
            if (Successful)
            {
                // An implicit axis stores no positions, so they are rebuilt evenly from First to
                // Last. For example, 5 points from 400 to 800 give a spacing of (800 - 400) / 4 =
                // 100 and X values of 400, 500, 600, 700 and 800, and at least 2 points are needed
                // for a finite spacing.
                if (XAxis.ImplicitData)
                {
                    int NumElements = YData.GetLength(0);
                    double Spacing = (XAxis.Last - XAxis.First) / (NumElements - 1);
                    XData = new double[NumElements];
                    for (int i = 0; i < NumElements; i++)
                        XData[i] = XAxis.First + Spacing * i;

                    Successful = BasicMathOperations.BasicArrayMath.PolyXGivenY(
                                                XData, YData, YValue, XGuess, PctOutOfRange, ref XValue);
                }
                else
                {
                    Successful = BasicMathOperations.BasicArrayMath.PolyXGivenY(
                                            XData, YData, YValue, XGuess, PctOutOfRange, ref XValue);
                }
            }
            return Successful;
        }

        /// <summary>
        /// Passes 0.0 for PctOutOfRange, which the fraction scaling leaves at 0.
        /// </summary>
        public static bool PolyXGivenY(IDataVector PolyCurve, double YValue, double XGuess, out double XValue)
        {
            return PolyXGivenY(PolyCurve, YValue, XGuess, 0.0, out XValue);
        }


    }
}
