/*
 * Static helpers for data vectors that hold an X axis and a Y axis. They fetch axes and arrays,
 * convert between X positions and array indices, compare and intersect the X ranges of two
 * vectors, trim or pad a vector's ends, find and fill NaN gaps, and compute derived values such as
 * peak widths, unit conversions, a blackbody curve and colour coordinates. Most methods start from
 * a GetPointers overload or from GetAxisByType, and report failure through a bool result with
 * their outputs preset to defaults. An X axis is either implicit, described only by First, Last,
 * Spacing and a count, or explicit, with a stored array of positions, and most position logic
 * branches on that flag. SetLimits builds on AddElements and RemoveElements, which use the private
 * array padding and trimming helpers; the editing methods CopyData, SetNewDataAndRange, SetLimits,
 * AddElements and RemoveElements wrap their changes in StartObjectChange and EndObjectChange, and
 * the class itself keeps no state.
 */
using BasicMathOperations;
using DataVectorInterfaces;
using System;
using System.Collections.Generic;

namespace DataVectorOperations
{
    public class VectorTools
    {
        //******************************************************************************
        //* Returns the pointers to the arrays in the data vector. If not using implicit
        //* X-axis spacing, this function will also give the pointer to the X axis array.
        //* Otherwise, it will assume that the first and last X positions represent the
        //* entire range.
        //******************************************************************************
        public static bool GetPointers(IDataVector DataVector, out double[] YDataArray, out IVectorAxis XAxis, out IVectorAxis YAxis)
        {
            // Both axes must be found before the Y array is fetched. On any failure every out
            // value stays null, so a caller can test the result and ignore the outputs. This
            // overload fetches no X array; only the X axis object comes back.
            bool ReturnValue = false;

            XAxis = null;
            YAxis = null;
            YDataArray = null;

            if (DataVector != null)
            {
                ReturnValue = DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

                if (ReturnValue)
                    ReturnValue = DataVector.GetAxisByType(DimensionTypes.dtYAxis, ref YAxis);

                if (ReturnValue)
                    YAxis.GetData(ref YDataArray);
            }

            return ReturnValue;
        }
        /// <summary>
        /// Reads the Y array straight from the vector by dimension type, without going through axis
        /// objects. YDataArray stays null and the result is false when the vector is null or has no
        /// Y data.
        /// </summary>
        public static bool GetPointers(IDataVector DataVector, out double[] YDataArray)
        {
            bool ReturnValue = false;

            YDataArray = null;

            if (DataVector != null)
                ReturnValue = DataVector.GetDataByType(DimensionTypes.dtYAxis, ref YDataArray);

            return ReturnValue;
        }
        /// <summary>
        /// Returns only the two axis objects. AreVectorsSameRange, IsOverlapped, GetCommonRegions,
        /// SetLimits, AddElements, RemoveElements and others use this overload as their gate: the
        /// result is true only when both an X and a Y axis are found.
        /// </summary>
        public static bool GetPointers(IDataVector DataVector, out IVectorAxis XAxis, out IVectorAxis YAxis)
        {
            bool ReturnValue = false;

            XAxis = null;
            YAxis = null;

            if (DataVector != null)
            {
                ReturnValue = DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

                if (ReturnValue)
                    ReturnValue = DataVector.GetAxisByType(DimensionTypes.dtYAxis, ref YAxis);
            }

            return ReturnValue;
        }
        /// <summary>
        /// Fetches both axes and then both arrays, and the arrays are requested only after both
        /// axes are found. Reverse still tests XDataArray for null before using it.
        /// </summary>
        public static bool GetPointers(IDataVector DataVector, out double[] XDataArray, out double[] YDataArray, out IVectorAxis XAxis, out IVectorAxis YAxis)
        {
            bool ReturnValue = false;

            XAxis = null;
            YAxis = null;
            XDataArray = null;
            YDataArray = null;

            if (DataVector != null)
            {
                ReturnValue = DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

                if (ReturnValue)
                    ReturnValue = DataVector.GetAxisByType(DimensionTypes.dtYAxis, ref YAxis);

                if (ReturnValue)
                {
                    XAxis.GetData(ref XDataArray);
                    YAxis.GetData(ref YDataArray);
                }
            }

            return ReturnValue;
        }
        /// <summary>
        /// Reads both arrays by dimension type. The Y array is requested only when the X array was
        /// found, so a false result can leave both arrays null.
        /// </summary>
        public static bool GetPointers(IDataVector DataVector, out double[] XDataArray, out double[] YDataArray)
        {
            bool ReturnValue = false;

            XDataArray = null;
            YDataArray = null;

            if (DataVector != null)
            {
                ReturnValue = DataVector.GetDataByType(DimensionTypes.dtXAxis, ref XDataArray);

                if (ReturnValue)
                    ReturnValue = DataVector.GetDataByType(DimensionTypes.dtYAxis, ref YDataArray);
            }

            return ReturnValue;
        }
        /// <summary>
        /// Adds the implicit description of the X axis to the two arrays. ImplicitData starts as
        /// true, so a null vector or a missing axis reports implicit with FirstX, LastX and Spacing
        /// all 0. Those three are filled only when the X axis found is implicit, and they stay 0
        /// for an explicit axis.
        /// </summary>
        public static bool GetPointers(IDataVector DataVector, out bool ImplicitData, out double[] XDataArray, out double[] YDataArray, out double FirstX, out double LastX, out double Spacing)
        {
            bool ReturnValue = false;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            XDataArray = null;
            YDataArray = null;
            ImplicitData = true;
            FirstX = 0;
            LastX = 0;
            Spacing = 0;

            if (DataVector != null)
            {
                ReturnValue = DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

                if (ReturnValue)
                    ReturnValue = DataVector.GetAxisByType(DimensionTypes.dtYAxis, ref YAxis);

                if (ReturnValue)
                {
                    XAxis.GetData(ref XDataArray);
                    YAxis.GetData(ref YDataArray);

                    ImplicitData = XAxis.ImplicitData;

                    if (ImplicitData)
                    {
                        FirstX = XAxis.First;
                        LastX = XAxis.Last;
                        Spacing = XAxis.Spacing;
                    }
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Ensures that the all X positions are explicitly specified in an X axis. In
        //* other words, the implicit axis X axis option is turned off.
        //******************************************************************************
        public static bool GetXYPairs(ref IDataVector dataVector, out IVectorAxis xAxis, out IVectorAxis yAxis)
        {
            // Converts an implicit X axis to an explicit array first and fetches the axes
            // afterwards, so the axes handed back reflect the conversion. dataVector is taken by
            // ref only to pass it on; ChangeToXYDataPairs does not replace it.
            xAxis = null;
            yAxis = null;

            if (dataVector == null)
                return false;

            if (!ChangeToXYDataPairs(ref dataVector))
                return false;

            if (!GetPointers(dataVector, out xAxis, out yAxis))
                return false;

            return true;
        }

        //******************************************************************************
        //* Ensures that the all X positions are explicitly specified in an X axis. In
        //* other words, the implicit axis X axis option is turned off.
        //******************************************************************************
        public static bool MakeDataVectorExplicit(ref IDataVector dataVector)
        {
            // Performs the same conversion as GetXYPairs without returning the axes. An X axis
            // that is already explicit is left alone and still gives true.
            if (dataVector == null)
                return false;

            if (!ChangeToXYDataPairs(ref dataVector))
                return false;

            return true;
        }

        //******************************************************************************
        //* Returns the implicit/explicit state for the axis specified.
        //******************************************************************************
        public static bool IsImplicitData(IDataVector DataVector, DimensionTypes Dimension)
        {
            // False covers three cases: a null vector, no axis of that dimension, and an explicit
            // axis. A caller cannot tell these apart from the result alone.
            bool ReturnValue = false;

            if (DataVector != null)
            {
                IVectorAxis Axis = null;

                if (DataVector.GetAxisByType(Dimension, ref Axis))
                    ReturnValue = Axis.ImplicitData;
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Returns the array Index in an X Position. If XPosition is outside of the
        //* X axis range, IndexBeyondTheEnd will determine what value will be assigned
        //* to "Index". If True, the computed index is returned even when it lies
        //* outside of the data. If false, "Index" will snap to the start or end index,
        //* respectively, and the function returns false.
        //******************************************************************************
        public static bool XPositionToIndex(IDataVector DataVector, bool IndexBeyondTheEnd, double XPosition,
                                            ref int Index)
        {
            // Uses one of two routes. For an implicit axis the index is computed from First and
            // Spacing; for an explicit axis the stored positions are searched pair by pair. When
            // IndexBeyondTheEnd is false, an out-of-range result is clamped to the nearer end
            // index and the method returns false. When it is true, the implicit route returns the
            // raw index, which can be negative or too large, while the explicit route still snaps
            // to an end.
            IVectorAxis XAxis = null;
            bool ReturnValue = false;
            int LeftIndex, RightIndex;
            int NumElements = 0;
            double dAxisUnit = 0;
            double HalfUnit;
            double LeftPosition = 0, RightPosition = 0;
            double FirstX, LastX;

            if (DataVector == null)
                return false;

            DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

            // NumPopulatedElements, not NumElements, bounds the valid index range on both routes.
            NumElements = XAxis.NumPopulatedElements;

            if (XAxis.ImplicitData)
            {
                FirstX = XAxis.First;
                LastX = XAxis.Last;
                dAxisUnit = XAxis.Spacing;
                HalfUnit = dAxisUnit / 2;
                // Two candidate indices straddle XPosition by half a spacing each way, and the int
                // casts truncate toward zero. Example: First 400, Spacing 2 and XPosition 405 give
                // LeftIndex (405-400-1)/2 = 2 and RightIndex (405-400+1)/2 = 3, at positions 404
                // and 406.
                if (FirstX < LastX)
                {
                    LeftIndex = (int)((XPosition - FirstX - HalfUnit) / dAxisUnit);
                    RightIndex = (int)((XPosition - FirstX + HalfUnit) / dAxisUnit);
                }
                else
                {
                    // A descending axis has a negative spacing, so the offset is still counted
                    // from First, as IndexToXPosition counts it.
                    LeftIndex = (int)((XPosition - FirstX - HalfUnit) / dAxisUnit);
                    RightIndex = (int)((XPosition - FirstX + HalfUnit) / dAxisUnit);
                }

                // The candidates are turned back into positions so the nearer one wins by actual
                // distance. IndexToXPosition computes a position even for an index outside the
                // data, so the comparison also works beyond the ends.
                IndexToXPosition(DataVector, LeftIndex, ref LeftPosition);
                IndexToXPosition(DataVector, RightIndex, ref RightPosition);

                // Ties go to RightIndex: in the 405 example both candidates are 1 away, so Index
                // becomes 3. Before the start the truncation still picks correctly; for example
                // 398.5 gives candidates -1 and 0 at 398 and 400, and -1 is nearer.
                if (Math.Abs(XPosition - LeftPosition) < Math.Abs(XPosition - RightPosition))
                    Index = LeftIndex;
                else
                    Index = RightIndex;

                // With IndexBeyondTheEnd set, the raw index is returned, possibly negative or past
                // NumElements - 1, and the result on this route is always true.
                if (IndexBeyondTheEnd)
                    ReturnValue = true;
                else
                {
                    if (((Index >= 0)) && (Index < NumElements))
                        ReturnValue = true;
                    else
                    {
                        // Clamping keeps Index usable as an array subscript, while the false
                        // result tells the caller the position lay outside. With NumElements 0 the
                        // second test moves Index from 0 to -1.
                        if (Index < 0)
                            Index = 0;

                        if (Index > NumElements - 1)
                            Index = NumElements - 1;
                    }
                }
            }
            else
            {
                // The explicit route reads the whole position array. The end values and the
                // spacing scans use XData.Length, while the search below is bounded by
                // NumPopulatedElements.
                double[] XData = null;
                DataVector.GetDataByType(DimensionTypes.dtXAxis, ref XData);

                // Two or more points take the search below. A single point is matched against its
                // one position with tolerance 0.0001. An empty axis returns false and leaves Index
                // as it was passed in.
                if (NumElements > 1)
                {
                    double Diff = 0;
                    BasicMathTools.CompareValues Result = BasicMathTools.CompareValues.BCValuesAreEqual;

                    FirstX = XData[0];
                    LastX = XData[XData.Length - 1];

                    // Border is half the mean spacing over the whole array, and steps between
                    // neighbours at or below it are passed over. Example: positions 100, 100.01,
                    // 101, 102, 103 give Border 0.5 * 3 / 4 = 0.375.
                    double Spacing1 = Math.Abs(XData[1] - XData[0]);
                    double Spacing2 = Math.Abs(XData[XData.Length - 2] - XData[XData.Length - 1]);
                    double Border = 0.5 * Math.Abs(XData[XData.Length - 1] - XData[0]) / (XData.Length - 1);

                    // Check the spacing between the first two points to deal with digitizing errors, which are common.
                    // If the spacing exceeds the spacing limits, then we have corrupt data. As such, we don't do any
                    // correcting.
                    bool KeepGoing = true;
                    // Walks in from the start until a neighbour step exceeds Border, so Spacing1
                    // becomes the first real step. In the example the 0.01 step is passed over and
                    // Spacing1 is 0.99. The walk stops at the second-to-last pair, so Spacing1
                    // always holds some step even if none exceeds Border.
                    int Count = 0;
                    while (KeepGoing)
                    {
                        Spacing1 = Math.Abs(XData[Count + 1] - XData[Count]);
                        if (Spacing1 > Border)
                            KeepGoing = false;
                        else if (Count >= XData.Length - 2)
                            KeepGoing = false;
                        else
                            Count++;
                    }
                    KeepGoing = true;
                    // Runs the same walk from the end. Spacing2 becomes the last step larger than
                    // Border, or the first pair's step if no step is larger.
                    Count = XData.Length - 1;
                    while (KeepGoing)
                    {
                        Spacing2 = Math.Abs(XData[Count - 1] - XData[Count]);
                        if (Spacing2 > Border)
                            KeepGoing = false;
                        else if (Count <= 1)
                            KeepGoing = false;
                        else
                            Count--;
                    }
                    // Now, if the starting and ending points are outside the data range, they may contain errors. If they do, we
                    // correct the errors. If the user is just interested in getting wavenumbers outside the data range, then the
                    // correction won't hurt him.

                    if (FirstX < LastX)
                    {
                        // A position just outside an end, by less than the first real step at that
                        // end, is pulled onto that end so the search can match it. Example: with
                        // the data above, 99.5 lies 0.5 before 100, which is under 0.99, so it
                        // becomes 100. A descending array takes the mirrored tests in the else
                        // branch.
                        if ((XPosition < FirstX) && (Math.Abs(XPosition - FirstX) < Spacing1))
                            XPosition = FirstX;
                        else if ((XPosition > LastX) && (Math.Abs(XPosition - LastX) < Spacing2))
                            XPosition = LastX;
                    }
                    else
                    {
                        if ((XPosition > FirstX) && (Math.Abs(XPosition - FirstX) < Spacing1))
                            XPosition = FirstX;
                        else if ((XPosition < LastX) && (Math.Abs(XPosition - LastX) < Spacing2))
                            XPosition = LastX;
                    }

                    // Scans consecutive pairs with BasicMathTools.Compare. An equal, first-closer
                    // or second-closer result reports the left index i; a range or inverse-range
                    // result reports i + 1. Any other result moves on to the next pair, and the
                    // first accepted pair wins.
                    for (int i = 0; i < NumElements - 1; ++i)
                    {
                        Result = BasicMathTools.Compare(XPosition, XData[i], XData[i + 1], ref Diff);
                        if ((Result == BasicMathTools.CompareValues.BCValuesAreEqual) ||
                        (Result == BasicMathTools.CompareValues.BCFirstValueIsCloser) ||
                        (Result == BasicMathTools.CompareValues.BCSecondValueIsCloser))
                        {
                            Index = i;
                            ReturnValue = true;
                            break;
                        }
                        else if ((Result == BasicMathTools.CompareValues.BCValuesRange) ||
                        (Result == BasicMathTools.CompareValues.BCValuesInverseRange))
                        {
                            Index = i + 1;
                            ReturnValue = true;
                            break;
                        }
                        else
                            continue;
                    }

                    // With no match, Index snaps to the nearer end; the result is false unless
                    // out-of-range indices are allowed.
                    if (!ReturnValue)
                    {
                        // Got to the end and no match.
                        // The data may contain corrupt data at the ends
                        if (Math.Abs(XPosition - XData[0]) < Math.Abs(XPosition - XData[NumElements - 1]))
                            Index = 0;
                        else
                            Index = NumElements - 1;

                        // On this route the snapped Index is always 0 or NumElements - 1, even
                        // when IndexBeyondTheEnd is true; only the result flag depends on that
                        // setting.
                        ReturnValue = IndexBeyondTheEnd;
                    }
                }
                else if ((NumElements > 0) && (BasicMathTools.Compare(XPosition, XData[0], 0.0001)))
                {
                    Index = 0;
                    ReturnValue = true;
                }
            }

            return ReturnValue;
        }
        public static bool XPositionToIndex(IDataVector DataVector, double XPosition, ref int Index)
        {
            // This short form passes IndexBeyondTheEnd as false, so an outside position is clamped
            // to an end and the method returns false.
            return XPositionToIndex(DataVector, false, XPosition, ref Index);
        }

        //******************************************************************************
        //* Returns True if XPosition is within the range of DataVector
        //******************************************************************************
        public static bool IsXPositionValid(IDataVector DataVector, double XPosition)
        {
            // Runs the same index search as XPositionToIndex but only reports whether it lands
            // inside the data. The explicit route here has no end-point slack, so a position that
            // XPositionToIndex pulls onto an end can be reported invalid. A single stored point is
            // accepted within tolerance 0.0001.
            IVectorAxis XAxis = null;
            bool ReturnValue = false;
            int LeftIndex;
            int RightIndex;
            int NumElements = 0;
            double dAxisUnit = 0;
            double HalfUnit;
            double LeftPosition = 0;
            double RightPosition = 0;
            double FirstX;
            double LastX = 0;

            if (DataVector == null)
                return ReturnValue;

            DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

            NumElements = XAxis.NumPopulatedElements;

            if (XAxis.ImplicitData)
            {
                FirstX = XAxis.First;
                LastX = XAxis.Last;
                dAxisUnit = XAxis.Spacing;
                HalfUnit = dAxisUnit / 2;
                LeftIndex = (Int32)((XPosition - FirstX - HalfUnit) / dAxisUnit);
                RightIndex = (Int32)((XPosition - FirstX + HalfUnit) / dAxisUnit);

                IndexToXPosition(DataVector, LeftIndex, ref LeftPosition);
                IndexToXPosition(DataVector, RightIndex, ref RightPosition);

                // A tie keeps LeftIndex here, whereas XPositionToIndex takes RightIndex. The
                // difference shows at an edge: First 400, Spacing 2 and XPosition 399 give
                // candidates -1 and 0, both 1 away, so this method reports invalid while
                // XPositionToIndex picks 0.
                if (Math.Abs(XPosition - LeftPosition) > Math.Abs(XPosition - RightPosition))
                    LeftIndex = RightIndex;

                if ((LeftIndex >= 0) && (LeftIndex < NumElements))
                    ReturnValue = true;
            }
            else
            {
                double[] XData = null;
                DataVector.GetDataByType(DimensionTypes.dtXAxis, ref XData);

                if (NumElements > 1)
                {
                    double Diff = 0;
                    BasicMathTools.CompareValues Result = BasicMathTools.CompareValues.BCValuesAreEqual;

                    // A position is valid on the first pair for which Compare returns any of the
                    // five results that XPositionToIndex also accepts.
                    for (int i = 0; i < NumElements - 1; i++)
                    {
                        Result = BasicMathTools.Compare(XPosition, XData[i], XData[i + 1], ref Diff);
                        if ((Result == BasicMathTools.CompareValues.BCValuesAreEqual) ||
                        (Result == BasicMathTools.CompareValues.BCFirstValueIsCloser) ||
                        (Result == BasicMathTools.CompareValues.BCSecondValueIsCloser))
                        {
                            ReturnValue = true;
                            break;
                        }
                        else if ((Result == BasicMathTools.CompareValues.BCValuesRange) ||
                        (Result == BasicMathTools.CompareValues.BCValuesInverseRange))
                        {
                            ReturnValue = true;
                            break;
                        }
                        else
                            continue;
                    }
                }
                // Just 1 element. Check it out.
                else if ((NumElements > 0) && (BasicMathTools.Compare(XPosition, XData[0], 0.0001)))
                    ReturnValue = true;
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Returns the array X position of a given array Index, if valid. Returns
        //* false if the Index is out of range.
        //******************************************************************************
        public static bool IndexToXPosition(IDataVector DataVector, Int32 Index, ref double XPosition)
        {
            IVectorAxis XAxis = null;
            bool ReturnValue = false;

            if (DataVector == null)
                return false;

            DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

            if (XAxis.ImplicitData)
            {
                // The implicit route computes the position for any index, inside or outside the
                // range, and only the result flags it as out of range. XPositionToIndex relies on
                // this to measure candidates beyond the ends. Example: First 400, Spacing 2 and
                // Index -1 give 398 with a false result.
                XPosition = XAxis.First + (Index * XAxis.Spacing);

                if ((Index >= 0) && (Index < XAxis.NumPopulatedElements))
                    ReturnValue = true;
            }
            else
            {
                // The explicit route leaves XPosition unchanged when the index is out of range or
                // the array comes back null.
                if ((Index >= 0) && (Index < XAxis.NumPopulatedElements))
                {
                    double[] dArr = null;
                    XAxis.GetData(ref dArr);

                    if (dArr != null)
                    {
                        XPosition = dArr[Index];
                        ReturnValue = true;
                    }
                }
            }

            return ReturnValue;
        }
        public static bool IndexToXPosition(IDataVector DataVector, double XIndex, ref double XPosition)
        {
            IVectorAxis XAxis = null;
            bool ReturnValue = false;

            if (DataVector == null)
                return false;

            DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

            if (XAxis.ImplicitData)
            {
                // A fractional index interpolates on an implicit axis: First 400, Spacing 2 and
                // XIndex 2.5 give 405. The range test uses the fractional value, so 2.5 passes
                // when NumPopulatedElements is 3.
                XPosition = XAxis.First + (XIndex * XAxis.Spacing);

                if ((XIndex >= 0) && (XIndex < XAxis.NumPopulatedElements))
                    ReturnValue = true;
            }
            else
            {
                // The explicit route truncates the index toward zero and returns the stored
                // position with no interpolation, so 2.5 reads element 2. An index of -0.5
                // truncates to 0 and is accepted.
                int Index = (int)XIndex;

                if ((Index >= 0) && (Index < XAxis.NumPopulatedElements))
                {
                    double[] dArr = null;
                    XAxis.GetData(ref dArr);

                    if (dArr != null)
                    {
                        XPosition = dArr[Index];
                        ReturnValue = true;
                    }
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Returns the correct Start and End X-Region to use.
        //******************************************************************************
        public static bool StartRegionToEndRegion
        (IDataVector DataVector, ref double StartRegion, ref double EndRegion, ref int NumPoints)
        {
            // The indices the full overload computes are discarded here; only the snapped limits
            // and the count reach the caller.
            int StartIndex = 0;
            int EndIndex = 0;

            return
            StartRegionToEndRegion(DataVector, ref StartRegion, ref EndRegion, ref StartIndex, ref EndIndex, ref NumPoints);
        }
        public static bool StartRegionToEndRegion
        (IDataVector DataVector, ref double StartRegion, ref double EndRegion, ref int StartIndex, ref int EndIndex, ref int NumPoints)
        {
            bool ReturnValue = false;
            // Snaps both region limits onto the grid. Each limit is mapped to an index with
            // IndexBeyondTheEnd true, then written back as that index's position. On an implicit
            // axis a limit past the ends gives an out-of-range index, and the IndexToXPosition
            // step then fails the call. On an explicit axis the index has already been snapped to
            // an end, so the call succeeds with the end position.
            bool IndexBeyondTheEnd = true;

            if (DataVector == null)
                return false;

            ReturnValue = XPositionToIndex(DataVector, IndexBeyondTheEnd, StartRegion, ref StartIndex);

            if (ReturnValue)
                ReturnValue = XPositionToIndex(DataVector, IndexBeyondTheEnd, EndRegion, ref EndIndex);

            if (ReturnValue)
                ReturnValue = IndexToXPosition(DataVector, StartIndex, ref StartRegion);

            if (ReturnValue)
                ReturnValue = IndexToXPosition(DataVector, EndIndex, ref EndRegion);

            // NumPoints is the index distance, which is one less than the number of grid points
            // between and including both limits: indices 2 and 7 give 5. It is positive whichever
            // order the limits are in.
            if (ReturnValue)
                NumPoints = Math.Abs(EndIndex - StartIndex);

            return ReturnValue;
        }

        //******************************************************************************
        //* Copies all of the contents of the source to the new vector. This will include
        //* all data, metafiles, axes, attachments, and parameters.
        //******************************************************************************
        public static bool CopyData(IDataVector SourceVector, IDataVector TargetVector)
        {
            // Requires both vectors and an equal number of axes, and pairs the axes by index
            // position, not by dimension type. For an implicit source axis only the count and the
            // First and Last ends are copied. For an explicit one the source data array is passed
            // to SetDataCopy. Nothing else is copied here.
            bool Success = true;

            double[] Data = null;
            IVectorAxis SourceAxis = null;
            IVectorAxis TargetAxis = null;

            Success = (SourceVector != null && TargetVector != null && SourceVector.NumberOfAxes == TargetVector.NumberOfAxes);

            if (Success)
            {
                // The per-axis writes sit between StartObjectChange and EndObjectChange on the
                // target, with no exit in between, so each start is matched by an end.
                TargetVector.StartObjectChange();

                for (int i = 0; i < SourceVector.NumberOfAxes; i++)
                {
                    SourceVector.GetAxisByIndex(i, ref SourceAxis);
                    TargetVector.GetAxisByIndex(i, ref TargetAxis);

                    if (SourceAxis.ImplicitData)
                    {
                        // Spacing is not assigned directly; the target receives the source's count
                        // and its two end points.
                        TargetAxis.NumElements = SourceAxis.NumElements;
                        TargetAxis.First = SourceAxis.First;
                        TargetAxis.Last = SourceAxis.Last;
                    }
                    else
                    {
                        SourceAxis.GetData(ref Data);
                        TargetAxis.SetDataCopy(Data);
                    }
                }

                TargetVector.EndObjectChange();
            }

            return Success;
        }

        //******************************************************************************
        //* Confirms that the X axes data of vector 1 and 2 are within 0.001 of each other.
        //* If DataVector2 is either implicit or explicit, the number of points must
        //* be the same as the vector 1 points too.
        //******************************************************************************
        public static bool AreVectorsSameRange(IDataVector DataVector1, IDataVector DataVector2)
        {
            // Checks run from cheapest to most costly. Both axis pairs must exist; the element
            // counts, populated counts and implicit flags must match; only then are positions
            // compared. Implicit axes compare only First and Last within 0.001. Explicit axes
            // compare every populated position within 0.001 and stop at the first miss.
            bool ReturnValue = false;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;

            if (DataVector1 == null)
                return false;

            if (DataVector2 == null)
                return false;

            ReturnValue = GetPointers(DataVector1, out XAxis1, out YAxis1);

            if (ReturnValue)
                ReturnValue = GetPointers(DataVector2, out XAxis2, out YAxis2);

            if (ReturnValue)
            {
                if (XAxis1.NumElements != XAxis2.NumElements)
                    ReturnValue = false;
            }

            if (ReturnValue)
            {
                if (XAxis1.NumPopulatedElements != XAxis2.NumPopulatedElements)
                    ReturnValue = false;
            }

            if (ReturnValue)
            {
                if (XAxis1.ImplicitData != XAxis2.ImplicitData)
                    ReturnValue = false;
            }

            if (ReturnValue)
            {
                if (XAxis1.ImplicitData)
                {
                    if (!BasicMathTools.Compare(XAxis1.First, XAxis2.First, 0.001))
                        ReturnValue = false;

                    if (ReturnValue)
                    {
                        if (!BasicMathTools.Compare(XAxis1.Last, XAxis2.Last, 0.001))
                            ReturnValue = false;
                    }
                }
                else
                {
                    double[] dArr1 = null;
                    double[] dArr2 = null;

                    XAxis1.GetData(ref dArr1);
                    XAxis2.GetData(ref dArr2);

                    // Both arrays are indexed up to the shared populated count, which the earlier
                    // check has made equal.
                    for (int i = 0; i < XAxis1.NumPopulatedElements; ++i)
                    {
                        if (!BasicMathTools.Compare(dArr1[i], dArr2[i], 0.001))
                        {
                            ReturnValue = false;
                            break;
                        }
                    }
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Confirms that the X axes data of vector 1 and 2 have the same data spacing
        //* interval.
        //******************************************************************************
        public static bool AreVectorsSameDataSpacing(IDataVector DataVector1, IDataVector DataVector2)
        {
            // A mix of implicit and explicit X axes never matches. Otherwise the signed Spacing of
            // each X axis, as GetDataSpacing returns it, is passed to BasicMathTools.Compare with
            // tolerance 0.001.
            bool ReturnValue = true;
            double D1, D2;

            if (DataVector1 == null || DataVector2 == null)
                return false;

            IVectorAxis Axis1 = null, Axis2 = null;

            DataVector1.GetAxisByType(DimensionTypes.dtXAxis, ref Axis1);
            DataVector2.GetAxisByType(DimensionTypes.dtXAxis, ref Axis2);

            if (Axis1.ImplicitData == Axis2.ImplicitData)
            {
                D1 = GetDataSpacing(DataVector1);
                D2 = GetDataSpacing(DataVector2);
                ReturnValue = (BasicMathTools.Compare(D1, D2, 0.001));
            }
            else
                ReturnValue = false;

            return ReturnValue;
        }

        //******************************************************************************
        //* Confirms that the X axes data of both vectors have the same X positions.
        //******************************************************************************
        public static bool AreVectorsSameXPositions(IDataVector DataVector1, IDataVector DataVector2)
        {
            // This test is stricter than AreVectorsSameDataSpacing. As there, a mix of implicit
            // and explicit axes never matches, but positions are compared as well as spacing.
            bool ReturnValue = true;
            double D1, D2;

            if (DataVector1 == null || DataVector2 == null)
                return false;

            IVectorAxis Axis1 = null, Axis2 = null;

            DataVector1.GetAxisByType(DimensionTypes.dtXAxis, ref Axis1);
            DataVector2.GetAxisByType(DimensionTypes.dtXAxis, ref Axis2);

            if (Axis1.ImplicitData == Axis2.ImplicitData)
            {
                // Implicit axes match when their spacing and First agree within 0.001 and their
                // counts are equal.
                if (Axis1.ImplicitData)
                {
                    D1 = GetDataSpacing(DataVector1);
                    D2 = GetDataSpacing(DataVector2);
                    ReturnValue = (BasicMathTools.Compare(D1, D2, 0.001)) && BasicMathTools.Compare(Axis1.First, Axis2.First, 0.001) && (Axis1.NumPopulatedElements == Axis2.NumPopulatedElements);
                }
                else
                {
                    // ReturnValue starts false on the explicit branch. Unequal populated counts, a
                    // null array, or two empty axes therefore all report no match, because the
                    // loop that can set it true never runs.
                    ReturnValue = false;

                    if (Axis1.NumPopulatedElements == Axis2.NumPopulatedElements)
                    {
                        double[] dArr1 = null;
                        double[] dArr2 = null;

                        Axis1.GetData(ref dArr1);
                        Axis2.GetData(ref dArr2);

                        if ((dArr1 != null) && (dArr2 != null))
                        {
                            for (int i = 0; i < Axis1.NumPopulatedElements; ++i)
                            {
                                ReturnValue = BasicMathTools.Compare(dArr1[i], dArr2[i], (Double)0.001);

                                if (!ReturnValue)
                                    break;
                            }
                        }
                    }
                }
            }
            else
                ReturnValue = false;

            return ReturnValue;
        }

        //******************************************************************************
        //* Returns the X axis data spacing. Returns 0 if none was found.
        //******************************************************************************
        public static double GetDataSpacing(IDataVector DataVector)
        {
            // Returns the X axis Spacing with its sign, so a descending axis gives a negative
            // value. 0 means the vector is null, no X axis was found, or the spacing itself is 0.
            // Callers that need a size, such as LocateNans, take Math.Abs.
            IVectorAxis XAxis = null;
            double dSpacing = 0.0;

            if (DataVector == null)
                return dSpacing;

            if (DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis))
                dSpacing = XAxis.Spacing;

            return dSpacing;
        }

        //******************************************************************************
        //* Returns True if any of the data in vector 1 overlaps the data in Vector 2.
        //******************************************************************************
        public static bool IsOverlapped(IDataVector DataVector1, IDataVector DataVector2)
        {
            // Orders each vector's ends so the tests do not depend on axis direction, then asks
            // each axis whether the other vector's end points map onto it.
            bool ReturnValue = false;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;
            double FirstX1 = 0;
            double LastX1 = 0;
            double FirstX2 = 0;
            double LastX2 = 0;

            if (DataVector1 == null)
                return false;

            if (DataVector2 == null)
                return false;

            ReturnValue = GetPointers(DataVector1, out XAxis1, out YAxis1);

            if (ReturnValue)
                ReturnValue = GetPointers(DataVector2, out XAxis2, out YAxis2);

            if (ReturnValue)
            {
                bool InRange = false;
                Int32 Index = 0;

                FirstX1 = XAxis1.First;
                LastX1 = XAxis1.Last;
                FirstX2 = XAxis2.First;
                LastX2 = XAxis2.Last;

                BasicMathTools.OrderValues(ref FirstX1, ref LastX1);
                BasicMathTools.OrderValues(ref FirstX2, ref LastX2);

                // check either end of 2 against 1.
                InRange = XAxis1.PositionToIndex(LastX2, ref Index);

                if (!InRange)
                    InRange = XAxis1.PositionToIndex(FirstX2, ref Index);

                // Testing both directions covers a range that lies wholly inside the other. If
                // vector 1 spans 400 to 4000 and vector 2 spans 1000 to 2000, both ends of 2 land
                // on axis 1. If the ranges are swapped, the first two tests fail and the ends of 1
                // land on axis 2.
                if (!InRange)
                {
                    // Must be out of range. Check 1 against 2
                    InRange = XAxis2.PositionToIndex(LastX1, ref Index);

                    if (!InRange)
                        InRange = XAxis2.PositionToIndex(FirstX1, ref Index);

                    // When any of the four tests succeeds, ReturnValue keeps the true it received
                    // from GetPointers.
                    if (!InRange)
                        ReturnValue = false;
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Returns the common start and end regions between two data vectors, as well
        //* as the number of identical points in that region.
        //******************************************************************************
        public static bool GetCommonRegions(IDataVector DataVector1, IDataVector DataVector2,
                                            out double StartRegion, out double EndRegion,
                                            out Int32 StartIndex1, out Int32 EndIndex1, out Int32 StartIndex2, out Int32 EndIndex2,
                                            out Int32 NumPoints)
        {
            // Works in three passes with FromRegionToEndRegion, which takes a region by ref and
            // gives back the start and end indices and a point count, always with ExtendData
            // false. The first pass uses axis 1's own range, the second applies that same range to
            // axis 2, and the third applies the intersection to each axis.
            bool ReturnValue = false;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;

            double FirstX1 = 0;
            double LastX1 = 0;
            double FirstX2 = 0;
            double LastX2 = 0;

            StartRegion = 0.0;
            EndRegion = 0.0;
            NumPoints = 0;
            StartIndex1 = 0;
            EndIndex1 = 0;
            StartIndex2 = 0;
            EndIndex2 = 0;

            if (DataVector1 == null)
                return false;

            if (DataVector2 == null)
                return false;

            ReturnValue = GetPointers(DataVector1, out XAxis1, out YAxis1);

            if (ReturnValue)
                ReturnValue = GetPointers(DataVector2, out XAxis2, out YAxis2);

            if (ReturnValue)
            {
                Int32 NumPoints1 = 0;
                Int32 NumPoints2 = 0;
                Boolean ExtendData = false;

                FirstX1 = XAxis1.First;
                LastX1 = XAxis1.Last;
                // First pass: axis 1's own ends, as FromRegionToEndRegion returns them, become the
                // reference region for axis 2.
                ReturnValue = XAxis1.FromRegionToEndRegion(ref FirstX1, ref LastX1, ref StartIndex1, ref EndIndex1, ref NumPoints1, ExtendData);
                if (ReturnValue)
                {
                    FirstX2 = FirstX1; //< We want to check the same region on the second vector.
                    LastX2 = LastX1;
                    ReturnValue = XAxis2.FromRegionToEndRegion(ref FirstX2, ref LastX2, ref StartIndex2, ref EndIndex2, ref NumPoints2, ExtendData);
                }

                if (ReturnValue)
                {
                    // If the first and last points are out of order (last < first),
                    // then we don't have any correlation.
                    if (((FirstX1 < LastX1) && (FirstX2 > LastX2)) ||
                        ((FirstX1 > LastX1) && (FirstX2 < LastX2)))
                    {
                        ReturnValue = false;
                    }
                }

                if (ReturnValue)
                {
                    // The intersection depends on direction. An ascending pair takes the larger
                    // start and the smaller end: 400 to 4000 with 1000 to 5000 gives 1000 to 4000.
                    // A descending pair takes the smaller start and the larger end: 4000 to 400
                    // with 3000 to 600 gives 3000 to 600.
                    if (FirstX1 < LastX1)
                    {
                        StartRegion = ((FirstX1 < FirstX2) ? FirstX2 : FirstX1);
                        EndRegion = ((LastX1 < LastX2) ? LastX1 : LastX2);
                    }
                    else
                    {
                        StartRegion = ((FirstX1 < FirstX2) ? FirstX1 : FirstX2);
                        EndRegion = ((LastX1 < LastX2) ? LastX2 : LastX1);
                    }

                    // Now, get the correct start and end regions.
                    ReturnValue = XAxis1.FromRegionToEndRegion(ref StartRegion, ref EndRegion, ref StartIndex1, ref EndIndex1, ref NumPoints1, ExtendData);
                    // StartRegion and EndRegion now hold axis 1's result. FirstX2 and LastX2 start
                    // from them and then receive axis 2's own result, so the two stay separate.
                    FirstX2 = StartRegion;
                    LastX2 = EndRegion;
                    ReturnValue = XAxis2.FromRegionToEndRegion(ref FirstX2, ref LastX2, ref StartIndex2, ref EndIndex2, ref NumPoints2, ExtendData);
                }

                // Final verification that the number of points are equal.
                // This is important in cases where the data spacing is different.
                // Also need to update the indexes for wrong data spacing.
                if (AreVectorsSameDataSpacing(DataVector1, DataVector2))
                {
                    // When both axes share a spacing, the smaller point count wins, and the region
                    // then takes axis 2's bounds. The end indices are rebuilt from each start so
                    // both index ranges cover the same count: StartIndex1 10, StartIndex2 3 and 50
                    // points give EndIndex1 59 and EndIndex2 52.
                    if (NumPoints2 < NumPoints1)
                    {
                        NumPoints1 = NumPoints2;
                        StartRegion = FirstX2;
                        EndRegion = LastX2;
                    }
                    EndIndex1 = StartIndex1 + NumPoints1 - 1;
                    EndIndex2 = StartIndex2 + NumPoints1 - 1;
                    NumPoints = NumPoints1;
                }
                else
                {
                    // Otherwise, return 0 for the region and the number of points.
                    StartRegion = 0;
                    EndRegion = 0;
                    NumPoints = 0;
                }
            }

            return ReturnValue;
        }
        public static bool GetCommonRegions(IDataVector DataVector1, IDataVector DataVector2, out double FirstRegion, out double LastRegion)
        {
            // Uses the same overlap test as IsOverlapped. When it passes, the region is the
            // intersection of the ordered ranges.
            bool ReturnValue = false;
            IVectorAxis XAxis1 = null;
            IVectorAxis YAxis1 = null;
            IVectorAxis XAxis2 = null;
            IVectorAxis YAxis2 = null;

            double FirstX1 = 0;
            double LastX1 = 0;
            double FirstX2 = 0;
            double LastX2 = 0;

            FirstRegion = 0.0;
            LastRegion = 0.0;

            if (DataVector1 == null)
                return false;

            if (DataVector2 == null)
                return false;

            ReturnValue = GetPointers(DataVector1, out XAxis1, out YAxis1);

            if (ReturnValue)
                ReturnValue = GetPointers(DataVector2, out XAxis2, out YAxis2);

            if (ReturnValue)
            {
                bool InRange = false;
                Int32 Index = 0;

                FirstX1 = XAxis1.First;
                LastX1 = XAxis1.Last;
                FirstX2 = XAxis2.First;
                LastX2 = XAxis2.Last;

                // Ordering the ends first means FirstRegion never lies above LastRegion, whatever
                // direction either axis runs.
                BasicMathTools.OrderValues(ref FirstX1, ref LastX1);
                BasicMathTools.OrderValues(ref FirstX2, ref LastX2);

                // check either end of 2 against 1.
                InRange = XAxis1.PositionToIndex(LastX2, ref Index);

                if (!InRange)
                    InRange = XAxis1.PositionToIndex(FirstX2, ref Index);

                if (!InRange)
                {
                    // Must be out of range. Check 1 against 2
                    InRange = XAxis2.PositionToIndex(LastX1, ref Index);

                    if (!InRange)
                        InRange = XAxis2.PositionToIndex(FirstX1, ref Index);

                    if (!InRange)
                        ReturnValue = false;
                }
            }

            if (ReturnValue)
            {
                // Example: 4000 to 400 and 1000 to 5000 are ordered to 400 to 4000 and 1000 to
                // 5000, giving a region from 1000 to 4000.
                FirstRegion = Math.Max(FirstX1, FirstX2);
                LastRegion = Math.Min(LastX1, LastX2);
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Returns True if the peaks are up.
        //******************************************************************************
        public static bool PeaksUp(IDataVector DataVector)
        {
            // Reads the flag from the Y axis and falls back to false when no Y axis comes back.
            bool PeaksUp = false;

            IVectorAxis YAxis = null;
            DataVector.GetAxisByType(DimensionTypes.dtYAxis, ref YAxis);

            if (YAxis != null)
                PeaksUp = YAxis.PeaksUp;

            return PeaksUp;
        }

        //******************************************************************************
        //* Returns the baseline value for the axis
        //******************************************************************************
        public static double GetBaselineValueForAxisType(IDataVector DataVector)
        {
            // Falls back to 0 when no Y axis comes back.
            double dValue = 0;

            IVectorAxis YAxis = null;
            DataVector.GetAxisByType(DimensionTypes.dtYAxis, ref YAxis);
            if (YAxis != null)
                dValue = YAxis.BaselineValueForAxisType;

            return dValue;
        }

        //******************************************************************************
        //* Returns the type of Y axis units (eg % transmittance, etc)
        //******************************************************************************
        public static AxisTypes YAxisType(IDataVector DataVector)
        {
            // AxisUnit is stored as an int and cast to AxisTypes. Without a Y axis the result is
            // atIndeterminate.
            AxisTypes AxisType = AxisTypes.atIndeterminate;

            IVectorAxis YAxis = null;
            DataVector.GetAxisByType(DimensionTypes.dtYAxis, ref YAxis);
            if (YAxis != null)
                AxisType = (AxisTypes)YAxis.AxisUnit;

            return AxisType;
        }

        //******************************************************************************
        //* Returns the type of X axis units (eg wavenumbers, etc)
        //******************************************************************************
        public static AxisTypes XAxisType(IDataVector DataVector)
        {
            // Works like YAxisType, but for the X axis.
            AxisTypes AxisType = AxisTypes.atIndeterminate;

            IVectorAxis XAxis = null;
            DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);
            if (XAxis != null)
                AxisType = (AxisTypes)XAxis.AxisUnit;

            return AxisType;
        }

        //******************************************************************************
        //* Returns the data range. Does not correct the X units.
        //******************************************************************************
        public static bool XDataRange(IDataVector DataVector, out double XStart, out double XEnd)
        {
            // Returns First and Last as stored, so on a descending axis XStart lies above XEnd.
            // Callers that need an ascending pair must order the two values themselves.
            bool ReturnValue = false;
            IVectorAxis XAxis = null;

            XEnd = 0;
            XStart = 0;

            if (DataVector != null)
            {
                DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

                if (XAxis != null)
                {
                    XStart = XAxis.First;
                    XEnd = XAxis.Last;
                    ReturnValue = true;
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Returns true if the data overlaps the region, false if it does not. If it does
        //* overlap, then NumPoints is provided.
        //******************************************************************************
        public static bool OverlapPoints(IDataVector DataVector1, IDataVector DataVector2,
                            double StartRegion, double EndRegion, out Int32 NumPoints)
        {
            // Counts the index pairs in the common region where neither vector's Y value is NaN.
            // GetCommonRegions replaces the StartRegion and EndRegion passed in before anything
            // reads them, so the count depends only on the two vectors.
            bool ReturnValue = false;
            Int32 StartIndex1 = 0;
            Int32 EndIndex1 = 0;
            Int32 StartIndex2 = 0;
            Int32 EndIndex2 = 0;
            Int32 OverlapNumPoints = 0;

            NumPoints = 0;
            ReturnValue = GetCommonRegions(DataVector1, DataVector2, out StartRegion, out EndRegion, out StartIndex1, out EndIndex1, out StartIndex2, out EndIndex2, out OverlapNumPoints);


            if (ReturnValue)
            {
                double[] YData1 = null;
                double[] YData2 = null;

                GetPointers(DataVector1, out YData1);
                GetPointers(DataVector2, out YData2);

                if ((YData1 != null) && (YData2 != null))
                {
                    // Ordering each index pair lets the walk always step upward, whichever
                    // direction the axes run. Example: StartIndex1 20 and EndIndex1 10 become 10
                    // and 20, and the walk reads index 10, 11 and so on for OverlapNumPoints
                    // steps.
                    BasicMathTools.OrderValues(ref StartIndex1, ref EndIndex1);
                    BasicMathTools.OrderValues(ref StartIndex2, ref EndIndex2);

                    for (Int32 i = 0; i < OverlapNumPoints; ++i)
                    {
                        if (!(BasicMathTools.IsNaN(YData1[StartIndex1]) || BasicMathTools.IsNaN(YData2[StartIndex2])))
                            NumPoints = NumPoints + 1;

                        StartIndex1++;
                        StartIndex2++;
                    }
                    // A region in which every pair holds a NaN counts as no overlap. If either Y
                    // array is null the count is skipped, and the result stays true with NumPoints
                    // 0.
                    if (NumPoints == 0)
                        ReturnValue = false;
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Returns the peak half height by finding the first negative slope between
        //* the peak and the left baseline, and the first negative slope between the
        //* peak and the right baseline. Reads the change and returns the X difference.
        //******************************************************************************
        public static double PeakWidthAtHalfHeight(IDataVector DataVector, double XPosition)
        {
            // Uses 50 percent of the peak height as the threshold.
            return PeakWidthAtHalfHeight(DataVector, XPosition, 50);
        }
        public static double PeakWidthAtHalfHeight(IDataVector DataVector, double XPosition, double PctOfPeak)
        {
            // Walks outward from the peak one index per step on both sides at once; as the names
            // stand, LeftIndex moves right and RightIndex moves left. The walk stops at the first
            // step where either side falls below the threshold or either side rises again. The
            // width is a step count times the axis spacing, so the X array itself is never read.
            int LeftIndex = 0;
            int RightIndex = 0;
            int PeakIndex = 0;
            int NumElements = 0;
            double PeakHeight = 0;
            double Halfway = 0;
            double NewLeftValue = 0;
            double NewRightValue = 0;
            double OldLeftValue = 1;    // Dummy for compiler warning.
            double OldRightValue = 1;    // Dummy for compiler warning.
            double RangeBase = 1;    // Dummy for compiler warning.
            double dHalfWidth = 0;
            double[] YDataArray = null;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            GetPointers(DataVector, out YDataArray, out XAxis, out YAxis);
            // The width is built from the axis spacing, so each step walked is assumed to be one
            // spacing wide. The spacing is negative on a descending axis, so its size is taken.
            RangeBase = Math.Abs(XAxis.Spacing);

            // A zero or negative percentage falls back to 50.
            if (PctOfPeak <= 0)
                PctOfPeak = 50;

            // Halfway works out to PeakHeight * PctOfPeak / 100: 50 gives half the peak height,
            // and 25 gives a quarter.
            double PeakFactor = 100 / PctOfPeak;

            if (XAxis.PositionToIndex(XPosition, ref PeakIndex))
            {
                // The X axis NumElements serves as the bound for walking YDataArray.
                NumElements = XAxis.NumElements;

                PeakHeight = YDataArray[PeakIndex];
                OldRightValue = PeakHeight;
                OldLeftValue = PeakHeight;
                Halfway = PeakHeight / PeakFactor;

                LeftIndex = RightIndex = PeakIndex;

                // The loop ends when either index reaches an end of the array. Reaching an end
                // without meeting either stop condition leaves the width at 0, as does a failed
                // PositionToIndex.
                while ((LeftIndex < NumElements - 1) && (RightIndex > 0))
                {
                    NewRightValue = YDataArray[++LeftIndex];
                    NewLeftValue = YDataArray[--RightIndex];

                    if ((NewRightValue < Halfway) || (NewLeftValue < Halfway))
                    {
                        // The width counts the steps between the two walkers: spacing 2 with
                        // LeftIndex 13 and RightIndex 7 gives 2 * 6 = 12.
                        dHalfWidth = (RangeBase * (LeftIndex - RightIndex));
                        break;
                    }
                    else if ((NewRightValue > OldRightValue) || (NewLeftValue > OldLeftValue))
                    {
                        // A rise on either side stops the walk before the threshold is reached.
                        // The width drops back one step on each side (the - 2). The lower of the
                        // two current values is taken as a fraction of the peak, and the width is
                        // scaled by a quadratic in that fraction using the coefficients shown.
                        // Example: a fraction of 0.6 gives 1.6985*0.36 - 0.3153*0.6 + 0.7212,
                        // about 1.143.
                        dHalfWidth = (RangeBase * (LeftIndex - RightIndex - 2));
                        NewRightValue = Math.Min(NewRightValue, NewLeftValue);
                        NewLeftValue = (NewRightValue / PeakHeight);
                        // Correct for the half-areas.
                        dHalfWidth *= (1.6985f * NewLeftValue * NewLeftValue - 0.3153f * NewLeftValue + 0.7212f);
                        break;
                    }
                    else
                    {
                        // Both sides are still falling, so the current values become the reference
                        // for the next rise test.
                        OldRightValue = NewRightValue;
                        OldLeftValue = NewLeftValue;
                        continue;
                    }
                }
            }

            return dHalfWidth;
        }

        //******************************************************************************
        //* Ensures that the all X positions are explicitly specified in an X axis. In
        //* other words, the implicit axis X axis option is turned off.
        //******************************************************************************
        private static bool ChangeToXYDataPairs(ref IDataVector dataVector)
        {
            // The X axis must be found. An axis that is already explicit is left as it is and
            // still counts as success.
            IVectorAxis xAxis = null;

            if (!dataVector.GetAxisByType(DimensionTypes.dtXAxis, ref xAxis))
                return false;

            if (!xAxis.ImplicitData)
                return true;

            // Fills an explicit array with NumElements entries from the implicit description:
            // First 400, Spacing 2 and 4 elements give 400, 402, 404 and 406. The implicit flag is
            // then cleared and the array handed to SetData.
            double[] xData = new double[xAxis.NumElements];
            for (int i = 0; i < xData.Length; i++)
                xData[i] = xAxis.First + (i * xAxis.Spacing);

            xAxis.ImplicitData = false;
            xAxis.SetData(xData);

            return true;
        }

        //******************************************************************************
        //* Makes a copy of a segment (includes endpoints) of a data vector. The new vector
        //* will consist of all Axis info, plus all of the attachments.
        //******************************************************************************
        public static IDataVector ExtractDataVector(IDataVector DataVector, double XStart, double XEnd)
        {
            // Truncation is applied to the clone that CloneTo returns. If Truncate fails the clone
            // is dropped and null is returned. The limits reach Truncate in ascending order
            // whatever order the caller gave.
            IDataVector NewVector = null;
            DataVector.CloneTo(ref NewVector);

            if (NewVector != null)
            {
                if (XStart > XEnd)
                {
                    if (!VectorOperations.Truncate(NewVector, XEnd, XStart))
                        NewVector = null;
                }
                else
                {
                    if (!VectorOperations.Truncate(NewVector, XStart, XEnd))
                        NewVector = null;
                }
            }

            return NewVector;
        }

        //******************************************************************************
        //* Extracts the Y value at XPosition
        //******************************************************************************
        public static bool ExtractElement(IDataVector DataVector, double XPosition, out double ExtractedValue)
        {
            // Uses the axis's own PositionToIndex rather than XPositionToIndex, so that method's
            // matching decides which Y value is read. On failure ExtractedValue stays 0.
            bool ReturnValue = false;
            Int32 RetIndex = 0;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            double[] YDataArray = null;

            ExtractedValue = 0.0;

            if (DataVector != null)
            {
                ReturnValue = GetPointers(DataVector, out YDataArray, out XAxis, out YAxis);

                if (ReturnValue)
                {
                    ReturnValue = XAxis.PositionToIndex(XPosition, ref RetIndex);

                    if (ReturnValue)
                        ExtractedValue = YDataArray[RetIndex];
                }
            }

            return ReturnValue;
        }
        //******************************************************************************
        //* Extracts the Y value at XPosition
        //******************************************************************************
        public static bool ExtractElement(IDataVector DataVector, double XPosition, out double ExtractedXPosition, out double ExtractedYValue)
        {
            bool ReturnValue = false;
            Int32 RetIndex = 0;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            double[] YDataArray = null;

            ExtractedYValue = 0.0;
            ExtractedXPosition = 0.0;

            if (DataVector != null)
            {
                ReturnValue = GetPointers(DataVector, out YDataArray, out XAxis, out YAxis);

                if (ReturnValue)
                {
                    ReturnValue = XAxis.PositionToIndex(XPosition, ref RetIndex);

                    if (ReturnValue)
                    {
                        // Also reports the grid position of the chosen index, which can differ
                        // from the XPosition that was requested.
                        XAxis.IndexToPosition(RetIndex, ref ExtractedXPosition);
                        ExtractedYValue = YDataArray[RetIndex];
                    }
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* This function replaces all of the Y data in the vector with the new array.
        //* The old data is destroyed. The X data is set equally spaced.
        //******************************************************************************
        public static bool SetNewDataAndRange(IDataVector DataVector, double XStart, double XEnd, double[] YDataArray)
        {
            // Replaces Y with a copy of YDataArray, then gives X the same count and sets its ends.
            // An implicit X axis needs nothing more; an explicit one gets a fresh, evenly spaced
            // array.
            bool ReturnValue = false;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            if (DataVector == null || YDataArray == null)
                return false;

            ReturnValue = GetPointers(DataVector, out XAxis, out YAxis);

            if (ReturnValue)
            {
                DataVector.StartObjectChange();

                ReturnValue = YAxis.SetDataCopy(YDataArray);

                if (ReturnValue)
                {
                    XAxis.NumElements = YAxis.NumElements;
                    XAxis.First = XStart;
                    XAxis.Last = XEnd;

                    if (!XAxis.ImplicitData)
                    {
                        // Positions are built by repeated addition from XStart: XStart 0, XEnd 10
                        // and 6 points give a spacing of 2 and positions 0, 2, 4, 6, 8, 10.
                        // Floating-point rounding accumulates along the way, so the last entry can
                        // differ slightly from XEnd, while XAxis.Last is set to XEnd exactly.
                        double Spacing = (XEnd - XStart) / (XAxis.NumElements - 1);
                        double Current = XStart;
                        double[] XArray = new double[XAxis.NumElements];

                        for (int i = 0; i < XAxis.NumElements; i++)
                        {
                            XArray[i] = Current;
                            Current += Spacing;
                        }
                        ReturnValue = XAxis.SetDataCopy(XArray);
                    }
                }
                // EndObjectChange runs whether or not the copies succeeded, matching the
                // StartObjectChange above.
                DataVector.EndObjectChange();
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Accepts XStart and XEnd as values for the limits of the data range.
        //* - They do not have to be in order.
        //* - They are clipped to the closest X element within this vector.
        //* - ExtendData Points out at the ends may have the element values added or removed
        //* - as required to set the limits.
        //* - On return NumPoints will contain the final number of elements.
        //******************************************************************************
        public static bool SetLimits(IDataVector DataVector, ref double XStart, ref double XEnd, bool ExtendData, out Int32 NumPoints)
        {
            // Trims or pads the vector so its ends land on grid points at or just outside the
            // requested limits. The front end is handled first, removing LeftIndex points or
            // adding -LeftIndex points at the start. The back end is then located on the already
            // adjusted axis, so RightIndex counts from the new start. Example, with
            // PositionToIndex giving the nearest index: an axis from 0 to 10 with spacing 1 and
            // limits 2.3 and 7.6 loses 2 points at the start. On the new 2 to 10 axis, 7.6 is
            // nearest index 6 at position 8, so 2 points come off the end, leaving 2 to 8 with 7
            // points.
            bool ReturnValue = false;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            double[] YData = null;

            NumPoints = 0;

            if (DataVector == null)
                return false;

            ReturnValue = GetPointers(DataVector, out XAxis, out YAxis);

            if (ReturnValue)
            {
                double A = 0;
                double B = 0;
                double Spacing = 0;
                double dCalcX = 0;
                double Border = 2e-6;
                double Test = 0;
                int LeftIndex = 0;
                int RightIndex = 0;

                DataVector.StartObjectChange();

                A = XStart;
                B = XEnd;
                // A and B become the front and back limits in axis order. A is the lower limit on
                // an ascending axis and the higher limit on a descending axis.
                BasicMathTools.OrderValues(ref A, ref B);
                // On a descending axis the front limit is the higher one.
                if (XAxis.First > XAxis.Last)
                    BasicMathTools.OrderValues(ref B, ref A);
                // The slack Test is the larger of |A| * 2e-6 and Spacing * 2e-6. On a descending
                // axis Spacing is negative, so only the |A| term counts. Example: A 2000 on a
                // spacing-1 axis gives a slack of 0.004.
                Spacing = XAxis.Spacing * Border;

                XAxis.PositionToIndex(A, ref LeftIndex);
                XAxis.IndexToPosition(LeftIndex, ref dCalcX);
                Test = A * Border;
                Test = Math.Abs(Test);
                if (Test < Spacing)
                    Test = Spacing;
                // If the nearest grid point lies inside the start by more than the slack, the start
                // steps one point outward. The trimmed range then still includes the requested
                // start.
                if ((dCalcX - A) * Math.Sign(XAxis.Spacing) > Test)
                {
                    // Example: a front limit of 2.6 on a spacing-1 ascending axis whose nearest
                    // grid point is 3.0 lies 0.4 inside, more than the slack. LeftIndex therefore
                    // steps to 2 and A becomes 2.0.
                    LeftIndex--;
                    XAxis.IndexToPosition(LeftIndex, ref A);
                }
                else
                    A = dCalcX;

                // A negative LeftIndex means the front limit lies before the data, and -LeftIndex
                // points are added at the start. A positive value means that many points are
                // removed from the start.
                if (LeftIndex < 0)
                {
                    int index = -LeftIndex;
                    ReturnValue = AddElements(DataVector, index, true);
                    if (ReturnValue)
                    {
                        if (ExtendData)
                        {
                            YAxis.GetData(ref YData);
                            // With ExtendData, the new front points take the Y value of the first
                            // original point, which now sits at index.
                            double dPoint = YData[index];
                            for (int i = 0; i < index; i++)
                                YData[i] = dPoint;
                        }
                    }
                }
                else if (LeftIndex > 0)
                {
                    int index = LeftIndex;
                    ReturnValue = RemoveElements(DataVector, index, true);
                }

                // Fewer than two remaining points skips the back-end step and fails the call.
                // EndObjectChange still runs.
                if (XAxis.NumElements <= 1)
                    ReturnValue = false;

                if (ReturnValue)
                {
                    XAxis.PositionToIndex(B, ref RightIndex);
                    XAxis.IndexToPosition(RightIndex, ref dCalcX);
                    Test = B * Border;
                    Test = Math.Abs(Test);
                    if (Test < Spacing)
                        Test = Spacing;
                    // If the nearest grid point lies inside the end by more than the slack, the end
                    // steps one point outward.
                    if ((dCalcX - B) * Math.Sign(XAxis.Spacing) < -Test)
                    {
                        // Example: a back limit of 7.4 on a spacing-1 ascending axis whose nearest
                        // grid point is 7 lies 0.4 inside. RightIndex therefore moves up one and B
                        // becomes 8.
                        RightIndex++;
                        XAxis.IndexToPosition(RightIndex, ref B);
                    }
                    else
                        B = dCalcX;

                    if (RightIndex >= XAxis.NumElements)
                    {
                        // Points past the current last index are added at the end: RightIndex 12
                        // on a 10-point axis adds 3.
                        int index = RightIndex - (XAxis.NumElements) + 1;
                        ReturnValue = AddElements(DataVector, index, false);
                        if (ReturnValue)
                        {
                            if (ExtendData)
                            {
                                YAxis.GetData(ref YData);
                                // The fill loop walks back from RightIndex over the new points,
                                // copying the Y value of the last original point at RightIndex -
                                // index. With 10 points and RightIndex 12 it copies index 9 into
                                // 12, 11 and 10.
                                double dPoint = YData[RightIndex - index];
                                while (index > 0)
                                {
                                    YData[RightIndex] = dPoint;
                                    --index;
                                    --RightIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the points after RightIndex are removed from the end. None are
                        // removed when RightIndex is already the last index.
                        int index = XAxis.NumElements - RightIndex - 1;
                        if (index > 0)
                            ReturnValue = RemoveElements(DataVector, index, false);
                    }
                }
                DataVector.EndObjectChange();

                if (ReturnValue)
                {
                    // On success the snapped ends and the final count are written back for the
                    // caller. On failure XStart, XEnd and NumPoints are not updated.
                    XStart = XAxis.First;
                    XEnd = XAxis.Last;
                    NumPoints = XAxis.NumElements;
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Accepts XStart and XEnd as values for the limits of the data range.
        //* - They do not have to be in order.
        //* - They are clipped to the closest X element within this vector.
        //* - ExtendData Points out at the ends may have the element values added or removed
        //*   as required to set the limits.
        //* - Defers to extend points
        //* - On return NumPoints will contain the final number of elements.
        //******************************************************************************
        public static bool SetLimitsImplicitExtend(IDataVector DataVector, ref double XStart, ref double XEnd, bool ExtendData, out Int32 NumPoints)
        {
            // Follows SetLimits step for step, with two differences. Positions and indices go
            // through PositionToIndexImplicitExtend and IndexToPositionImplicitExtend, and the
            // slack factor is 2e-4, a hundred times wider, so a limit within 0.4 of A = 2000
            // counts as already on the grid.
            bool ReturnValue = false;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;
            double[] YData = null;

            NumPoints = 0;

            if (DataVector == null)
                return false;

            ReturnValue = GetPointers(DataVector, out XAxis, out YAxis);

            if (ReturnValue)
            {
                double A = 0;
                double B = 0;
                double Spacing = 0;
                double dCalcX = 0;
                double Border = 2e-4;
                double Test = 0;
                int LeftIndex = 0;
                int RightIndex = 0;

                DataVector.StartObjectChange();

                A = XStart;
                B = XEnd;
                BasicMathTools.OrderValues(ref A, ref B);
                // On a descending axis the front limit is the higher one.
                if (XAxis.First > XAxis.Last)
                    BasicMathTools.OrderValues(ref B, ref A);
                Spacing = XAxis.Spacing * Border;

                XAxis.PositionToIndexImplicitExtend(A, ref LeftIndex);
                XAxis.IndexToPositionImplicitExtend(LeftIndex, ref dCalcX);
                Test = A * Border;
                Test = Math.Abs(Test);
                if (Test < Spacing)
                    Test = Spacing;
                if ((dCalcX - A) * Math.Sign(XAxis.Spacing) > Test)
                {
                    LeftIndex--;
                    XAxis.IndexToPositionImplicitExtend(LeftIndex, ref A);
                }
                else
                    A = dCalcX;

                if (LeftIndex < 0)
                {
                    int index = -LeftIndex;
                    ReturnValue = AddElements(DataVector, index, true);
                    if (ReturnValue)
                    {
                        if (ExtendData)
                        {
                            YAxis.GetData(ref YData);
                            double dPoint = YData[index];
                            for (int i = 0; i < index; i++)
                                YData[i] = dPoint;
                        }
                    }
                }
                else if (LeftIndex > 0)
                {
                    int index = LeftIndex;
                    ReturnValue = RemoveElements(DataVector, index, true);
                }

                if (XAxis.NumElements <= 1)
                    ReturnValue = false;

                if (ReturnValue)
                {
                    XAxis.PositionToIndexImplicitExtend(B, ref RightIndex);
                    XAxis.IndexToPositionImplicitExtend(RightIndex, ref dCalcX);
                    Test = B * Border;
                    Test = Math.Abs(Test);
                    if (Test < Spacing)
                        Test = Spacing;
                    if ((dCalcX - B) * Math.Sign(XAxis.Spacing) < -Test)
                    {
                        RightIndex++;
                        XAxis.IndexToPositionImplicitExtend(RightIndex, ref B);
                    }
                    else
                        B = dCalcX;

                    if (RightIndex >= XAxis.NumElements)
                    {
                        int index = RightIndex - (XAxis.NumElements) + 1;
                        ReturnValue = AddElements(DataVector, index, false);
                        if (ReturnValue)
                        {
                            if (ExtendData)
                            {
                                YAxis.GetData(ref YData);
                                double dPoint = YData[RightIndex - index];
                                while (index > 0)
                                {
                                    YData[RightIndex] = dPoint;
                                    --index;
                                    --RightIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        int index = XAxis.NumElements - RightIndex - 1;
                        if (index > 0)
                            ReturnValue = RemoveElements(DataVector, index, false);
                    }
                }
                DataVector.EndObjectChange();

                if (ReturnValue)
                {
                    XStart = XAxis.First;
                    XEnd = XAxis.Last;
                    NumPoints = XAxis.NumElements;
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Adds N number of elements to the front or back of the data vector.
        //******************************************************************************
        public static bool AddElements(IDataVector DataVector, Int32 NumNewElements, bool AddAtStart)
        {
            // Extends both axes by NumNewElements at the front or the back. The step dAdd is the X
            // spacing, or the mean step (Last - First) / (NumElements - 1) when Spacing is 0.
            bool ReturnValue = false;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            if (DataVector == null)
                return false;

            ReturnValue = GetPointers(DataVector, out XAxis, out YAxis);

            if (ReturnValue)
            {
                double dAdd = XAxis.Spacing;

                if (dAdd == 0)
                    dAdd = ((XAxis.Last - XAxis.First) / (XAxis.NumElements - 1));

                DataVector.StartObjectChange();

                if (!XAxis.ImplicitData)
                {
                    double[] xData = null;
                    double[] newXData = null;

                    XAxis.GetData(ref xData);
                    // For explicit X, the padded array's new slots are filled here. New front
                    // points step back from First and are written outward from the slot next to
                    // the old data. Example: positions 0, 1, 2 with spacing 1 and 2 points added
                    // at the start give -2, -1, 0, 1, 2.
                    newXData = AddElementsToDataArray(xData, NumNewElements, AddAtStart);

                    if (newXData != null)
                    {
                        if (AddAtStart)
                        {
                            double currentValue = XAxis.First;
                            for (int i = 0; i < NumNewElements; i++)
                            {
                                int pos = NumNewElements - 1 - i;
                                currentValue = currentValue - dAdd;
                                newXData[pos] = currentValue;
                            }
                        }
                        else
                        {
                            int dataLength = xData.GetLength(0);
                            double currentValue = XAxis.Last;
                            for (int i = 0; i < NumNewElements; i++)
                            {
                                currentValue += dAdd;
                                // New back points step forward from Last into the slots after the
                                // old data.
                                newXData[dataLength + i] = currentValue;
                            }
                        }
                        ReturnValue = XAxis.SetData(newXData);
                    }
                }
                else
                    XAxis.NumElements += NumNewElements;

                // Both kinds of X axis then move the matching end by the span added; for example,
                // 2 points at spacing 1 move First from 0 to -2.
                if (AddAtStart)
                    XAxis.First -= (NumNewElements * dAdd);
                else
                    XAxis.Last += (NumNewElements * dAdd);

                // Explicit Y data is padded with copies of the edge value on the side that grew,
                // so the added Y points repeat the first or last original value. A Y axis marked
                // implicit is left as it is. ReturnValue ends as the result of the last SetData
                // call made.
                if (!YAxis.ImplicitData)
                {
                    double[] yData = null;
                    double[] newYData = null;

                    YAxis.GetData(ref yData);
                    newYData = AddElementsToDataArray(yData, NumNewElements, AddAtStart);

                    if (newYData != null)
                    {
                        if (AddAtStart)
                        {
                            double point = yData[0];
                            for (int i = 0; i < NumNewElements; i++)
                                newYData[i] = point;
                        }
                        else
                        {
                            int dataLength = yData.GetLength(0);
                            double point = yData[dataLength - 1];
                            for (int i = 0; i < NumNewElements; i++)
                                newYData[dataLength + i] = point;
                        }
                        ReturnValue = YAxis.SetData(newYData);
                    }
                }

                DataVector.EndObjectChange();
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Removes N number of elements from the front or back of the data vector.
        //******************************************************************************
        public static bool RemoveElements(IDataVector DataVector, Int32 NumElements, bool RemoveAtStart)
        {
            bool ReturnValue = false;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            if (DataVector == null)
                return false;

            ReturnValue = GetPointers(DataVector, out XAxis, out YAxis);

            if (ReturnValue)
            {
                // Mirrors AddElements: it trims the explicit arrays or reduces the implicit count,
                // then moves First forward or Last back by NumElements * Spacing. Example:
                // removing 2 points from the start of an axis that begins at 0 with spacing 1
                // moves First to 2.
                double dRemove = XAxis.Spacing;

                DataVector.StartObjectChange();

                if (!XAxis.ImplicitData)
                {
                    double[] xData = null;
                    double[] newXData = null;

                    XAxis.GetData(ref xData);
                    newXData = RemoveElementsFromDataArray(xData, NumElements, RemoveAtStart);

                    // When nothing would remain, RemoveElementsFromDataArray returns null and this
                    // axis's array is not replaced.
                    if (newXData != null)
                        ReturnValue = XAxis.SetData(newXData);
                }
                else
                    XAxis.NumElements -= NumElements;

                if (RemoveAtStart)
                    XAxis.First += (NumElements * dRemove);
                else
                    XAxis.Last -= (NumElements * dRemove);

                if (!YAxis.ImplicitData)
                {
                    double[] yData = null;
                    double[] newYData = null;

                    YAxis.GetData(ref yData);
                    newYData = RemoveElementsFromDataArray(yData, NumElements, RemoveAtStart);

                    if (newYData != null)
                        ReturnValue = YAxis.SetData(newYData);
                }

                DataVector.EndObjectChange();
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Uses a new array to pad the contents of the current array with elements at
        //* either the front or back.
        //******************************************************************************
        private static Double[] AddElementsToDataArray(Double[] YDataArray, Int32 NumNewElements, bool AddAtStart)
        {
            // Returns a new array NumNewElements longer. The old values are shifted to the back
            // when AddAtStart is set and kept at the front otherwise; the new slots hold 0 until
            // the caller fills them. Example: a, b, c with 2 added at the start gives 0, 0, a, b,
            // c. A null input returns null.
            Double[] NewYArray = null;
            Int32 dwLength = 0;

            if (YDataArray != null)
            {
                dwLength = YDataArray.GetLength(0);
                NewYArray = new Double[dwLength + NumNewElements];
            }

            if (NewYArray != null)
            {
                Int32 RightIndex = 0;

                if (AddAtStart)
                    RightIndex = NumNewElements;

                for (Int32 i = 0; i < dwLength; i++)
                {
                    NewYArray[RightIndex] = YDataArray[i];
                    ++RightIndex;
                }
            }

            return NewYArray;
        }

        //******************************************************************************
        //* Uses a new array to remove elements from the front or back of the current
        //* data array.
        //******************************************************************************
        private static Double[] RemoveElementsFromDataArray(Double[] DataArray, Int32 NumElements, bool RemoveAtStart)
        {
            // Returns a copy without the first or last NumElements values. It returns null for a
            // null input, or when NumElements is the whole length or more. Example: a, b, c, d
            // with 1 removed at the start gives b, c, d.
            Double[] NewArray = null;
            Int32 dwLength = 0;

            if (DataArray != null)
            {
                dwLength = DataArray.GetLength(0) - NumElements;

                if (dwLength > 0)
                    NewArray = new Double[dwLength];
            }

            if (NewArray != null)
            {
                Int32 RightIndex = 0;

                if (RemoveAtStart)
                    RightIndex = NumElements;

                for (Int32 i = 0; i < dwLength; i++)
                {
                    NewArray[i] = DataArray[RightIndex];
                    ++RightIndex;
                }
            }

            return NewArray;
        }

        //******************************************************************************
        //* Finds all NaNs in the datavector and makes a Start and End list to store the
        //* X-region value pairs.
        //******************************************************************************
        public static void LocateNans(IDataVector DataVector, List<Double> BlankStart, List<Double> BlankEnd)
        {
            // Records each run of NaN Y values as an X region widened by one spacing on both
            // sides, so each pair lies one spacing outside the run's first and last NaN positions.
            // On a monotonic axis every stored pair ends with its start above its end. With
            // spacing 2 and NaNs at 404, 406 and 408, an ascending axis gives start 410 and end
            // 402 after the swap, and a descending axis gives the same pair directly.
            Int32 i;
            bool XReversed = false;
            bool StartingToFindEndRegion = false;
            double dX = 0;
            double NoteX = 0;
            double[] YDataArray = null;
            double dSpacing = 0;

            if ((DataVector == null) || (BlankStart == null) || (BlankEnd == null))
                return;

            BlankStart.Clear();
            BlankEnd.Clear();

            // The spacing is signed; NoteX below gives the direction.
            dSpacing = Math.Abs(GetDataSpacing(DataVector));

            DataVector.GetDataByType(DimensionTypes.dtYAxis, ref YDataArray);

            // The direction comes from comparing the positions at index 1 and at the last index.
            // NoteX becomes the sign, +1 for rising and -1 for falling, used to push each bound
            // outward.
            IndexToXPosition(DataVector, 1, ref dX);
            IndexToXPosition(DataVector, YDataArray.GetLength(0) - 1, ref NoteX);

            if (NoteX < dX)
            {
                NoteX = -1.0;
                XReversed = false;
            }
            else
            {
                NoteX = 1.0;
                XReversed = true;
            }

            // Go through the entire data series. Find the regions where there are Nans.
            for (i = 0; i < YDataArray.GetLength(0); ++i)
            {
                if (!StartingToFindEndRegion)
                {
                    if (BasicMathTools.IsNaN(YDataArray[i]))
                    {
                        StartingToFindEndRegion = true;
                        IndexToXPosition(DataVector, i, ref dX);
                        // The start is placed one spacing back from the first NaN, against the
                        // direction of the axis.
                        BlankStart.Add(dX - (NoteX * dSpacing));
                    }
                }
                else if (!BasicMathTools.IsNaN(YDataArray[i]))
                {
                    StartingToFindEndRegion = false;

                    Int32 Index = i - 1;
                    IndexToXPosition(DataVector, Index, ref dX);
                    // The end is placed one spacing beyond the last NaN, at index i - 1, in the
                    // direction of the axis.
                    BlankEnd.Add(dX + (NoteX * dSpacing));

                    if (XReversed)
                    {
                        Int32 RetIndex = (BlankStart.Count - 1);
                        double Temp = BlankStart[RetIndex];
                        BlankStart[RetIndex] = BlankEnd[RetIndex];
                        BlankEnd[RetIndex] = Temp;
                    }
                }
            }

            if (StartingToFindEndRegion)
            {
                // The last region runs to the end of the data.
                i = YDataArray.GetLength(0) - 1;
                IndexToXPosition(DataVector, i, ref dX);
                BlankEnd.Add(dX + (NoteX * dSpacing));

                if (XReversed)
                {
                    Int32 RetIndex = 0;
                    double Temp = 0.0;

                    RetIndex = (BlankStart.Count - 1);
                    Temp = BlankStart[RetIndex];
                    BlankStart[RetIndex] = BlankEnd[RetIndex];
                    BlankEnd[RetIndex] = Temp;
                }
            }
        }

        //******************************************************************************
        //* Removes all NaNs from the array. The data is replaced with a linear
        //* taper between good values in the dataset. NaN regions at the beginning or
        //* end of the array are filled with the nearest good value, or with zero if
        //* there is no good value at all.
        //******************************************************************************
        public static bool RemoveNans(double[] DataArray)
        {
            // Walks the array once, tracking the last value seen in LeftValue. A NaN run records
            // its length in NoteIndex, its first index in LeftIndex and the value before it in
            // NewLeftValue; the first good value after it closes the run, and the gap is filled
            // along a straight line. The loop counter Index only bounds the loop, while i, which
            // advances in step with it, does the indexing.
            Int32 Index = 0;
            Double Average;
            bool InARegion = false;
            Int32 LeftIndex = 0;
            Int32 NoteIndex = 0;
            Double NewLeftValue = 0;
            Double NewRightValue = 0;
            Double LeftValue = Double.NaN;
            Int32 i = 0;

            if (DataArray != null)
            {
                Int32 ArrayLength = DataArray.GetLength(0);

                for (Index = 0; Index < ArrayLength; ++Index)
                {
                    if (BasicMathTools.IsNaN(DataArray[i]))
                    {
                        if (InARegion)
                            NoteIndex++;
                        else
                        {
                            InARegion = true;
                            NoteIndex = 1;
                            LeftIndex = i;
                            NewLeftValue = LeftValue;
                            NewRightValue = Double.NaN;
                        }
                    }
                    else if (InARegion)
                    {
                        InARegion = false;
                        NewRightValue = DataArray[i];

                        // A run at the very start has no left value, so it takes the right value
                        // and the fill is flat: NaN, NaN, 5 becomes 5, 5, 5.
                        if (BasicMathTools.IsNaN(NewLeftValue))
                        {
                            if (BasicMathTools.IsNaN(NewRightValue))
                                NewLeftValue = NewRightValue = 0;
                            else
                                NewLeftValue = NewRightValue;
                        }
                        else if (BasicMathTools.IsNaN(NewRightValue))
                            NewRightValue = NewLeftValue;

                        // Each filled point steps from the left value toward the right value by
                        // (right - left) / (gap + 1). For example, left 1, right 4 and two NaNs
                        // give a step of 1 and fills of 2 and 3, on the straight line.
                        Average = (NewRightValue - NewLeftValue) / (NoteIndex + 1);

                        for (Int32 j = 0; j < NoteIndex; ++j)
                        {
                            DataArray[LeftIndex] = NewLeftValue + (Average * (j + 1));
                            ++LeftIndex;
                        }

                        NoteIndex = 0;
                    }
                    // LeftValue is read after any fill, so it always holds the element just
                    // visited.
                    LeftValue = DataArray[i];
                    ++i;
                }

                // The last value was a NaN, so fill the trailing region.
                if (InARegion)
                {
                    // A trailing run has no right value. With a left value, Average is 0 and the
                    // run repeats it: 3, NaN, NaN becomes 3, 3, 3. An array of only NaNs has
                    // neither value; NewRightValue is still the NaN set when the run began, so
                    // every element becomes 0.
                    if (BasicMathTools.IsNaN(NewLeftValue))
                    {
                        Average = 0;
                        if (BasicMathTools.IsNaN(NewRightValue))
                            NewLeftValue = NewRightValue = 0;
                        else
                            NewLeftValue = NewRightValue;
                    }
                    else
                    {
                        NewRightValue = NewLeftValue;
                        Average = (NewRightValue - NewLeftValue) / (NoteIndex + 2);
                    }

                    for (Int32 j = 0; j < NoteIndex; ++j)
                    {
                        DataArray[LeftIndex] = NewLeftValue + (Average * (j + 1));
                        ++LeftIndex;
                    }
                }
            }

            // Always returns true, including for a null array.
            return true;
        }

        //******************************************************************************
        //* Finds all regions in the Y data array that are defined in the Lists as the
        //* start and end X-region pairs. It then sets the Y vector to the value
        //* assigned by the caller. Do not assume that the target vector is the same
        //* one that was used to generate the X-region pairs. Each list must be the same
        //* length, or this function returns False.
        //******************************************************************************
        public static bool ResetNans(IDataVector DataVector, List<Double> BlankStart, List<Double> BlankEnd)
        {
            // Lists of unequal length fail at once. Empty lists succeed without reading the
            // vector, even when the vector is null. Both lists are read before any null test, so
            // they must not be null.
            bool ReturnValue = false;

            // Lists of different lengths do not pair up.
            if (BlankStart.Count != BlankEnd.Count)
                return false;
            // If the IDataVector doesn't have a list of blanked regions, we don't have to do anything.
            if ((BlankStart.Count == 0) || (BlankEnd.Count == 0))
                return true;

            if (DataVector != null)
            {
                double[] YDataArray = null;

                DataVector.GetDataByType(DimensionTypes.dtYAxis, ref YDataArray);

                if (YDataArray != null)
                {
                    int count = YDataArray.GetLength(0);
                    double dWaveNumber = 0;
                    double dBlankStart = 0;
                    double dBlankEnd = 0;


                    // Each Y point's X position is tested against every pair after that pair is
                    // ordered, so pairs work in either order. The test is strict, so the bounds
                    // themselves are not blanked. On an evenly spaced grid, the pair 402 and 410
                    // from LocateNans blanks 404, 406 and 408 but leaves 402 and 410, restoring
                    // exactly the original run.
                    for (int i = 0; i < count; ++i)
                    {
                        IndexToXPosition(DataVector, i, ref dWaveNumber);

                        for (int j = 0; j < BlankStart.Count; ++j)
                        {
                            dBlankStart = Convert.ToDouble(BlankStart[j]);
                            dBlankEnd = Convert.ToDouble(BlankEnd[j]);
                            BasicMathTools.OrderValues(ref dBlankStart, ref dBlankEnd);

                            if ((dWaveNumber > dBlankStart) && (dWaveNumber < dBlankEnd))
                                YDataArray[i] = Double.NaN;
                        }
                    }
                    // True once the Y array is found, whether or not any point fell inside a
                    // region. A null vector or a missing Y array gives false.
                    ReturnValue = true;
                }
            }

            return ReturnValue;
        }

        //******************************************************************************
        //* Retuns the value that is the number of milliabsorbance units that the Y data
        //* is offset from the fundamental baseline.
        //******************************************************************************
        public static double GetAreaOffset(IDataVector DataVector)
        {
            // Maps the Y unit to a fixed offset: 100 for atPercentReflectance and
            // atPercentTransmittance, 1 for atDEPTransmittance and atP2ONormalized, the axis
            // maximum for atArbitraryIntensity, and 0 for every other unit or when the axes are
            // missing.
            double dOffset = 0.0;
            IVectorAxis XAxis = null;
            IVectorAxis YAxis = null;

            if (GetPointers(DataVector, out XAxis, out YAxis))
            {
                switch ((AxisTypes)YAxis.AxisUnit)
                {
                    case AxisTypes.atPercentReflectance:
                    case AxisTypes.atPercentTransmittance:
                        dOffset = 100;
                        break;

                    case AxisTypes.atDEPTransmittance:
                    case AxisTypes.atP2ONormalized:
                        dOffset = 1;
                        break;

                    case AxisTypes.atArbitraryIntensity:
                        dOffset = YAxis.MaxValue;
                        // A maximum that BasicMathTools.Compare treats as equal to 0 is replaced
                        // by 1.
                        if (BasicMathTools.Compare(YAxis.MaxValue, 0))
                            dOffset = 1;
                        break;

                    default:
                        dOffset = 0;
                        break;
                }
            }
            return (dOffset);
        }

        //******************************************************************************
        //* Converts the given value of units of AxisType to the new axis type.
        //******************************************************************************
        public static double ConvertValue(double Value, AxisTypes ValueType, AxisTypes ConvertType)
        {
            // Handles only the listed pairs of source and target units; any other pair, including
            // converting a unit to itself, returns Value unchanged. From atLogPercentReflectance
            // the absorbance-to-transmittance conversion is used for all four targets, and for
            // atP2ONormalized and atDEPTransmittance the result is then divided by 100.
            // atKubelkaMunk and atPhotoacousticAbsorbance convert only to atPercentReflectance,
            // which in turn converts to each of those two and to atLogPercentReflectance.
            double ReturnValue = Value;

            switch (ValueType)
            {
                case AxisTypes.atLogPercentReflectance:
                switch (ConvertType)
                {
                    case AxisTypes.atPercentReflectance:
                        ReturnValue = ValueConversions.FromAbsorbanceToTransmittance(Value);
                        break;

                    case AxisTypes.atPercentTransmittance:
                        ReturnValue = ValueConversions.FromAbsorbanceToTransmittance(Value);
                        break;

                    case AxisTypes.atP2ONormalized:
                        ReturnValue = ValueConversions.FromAbsorbanceToTransmittance(Value);
                        ReturnValue /= 100; ;
                        break;

                    case AxisTypes.atDEPTransmittance:
                        ReturnValue = ValueConversions.FromAbsorbanceToTransmittance(Value);
                        ReturnValue /= 100; ;
                        break;
                }
                break;
                
                case AxisTypes.atKubelkaMunk:
                if (ConvertType == AxisTypes.atPercentReflectance)
                    ReturnValue = ValueConversions.FromKubelkaMunkToTransmittance(Value);
                break;

                case AxisTypes.atPhotoacousticAbsorbance:
                if (ConvertType == AxisTypes.atPercentReflectance)
                    ReturnValue = ValueConversions.FromPASToTransmittance(Value);
                break;

                case AxisTypes.atPercentReflectance:

                switch (ConvertType)
                {
                    case AxisTypes.atLogPercentReflectance:
                        ReturnValue = ValueConversions.FromTransmittanceToAbsorbance(Value);
                        break;

                    case AxisTypes.atKubelkaMunk:
                        ReturnValue = ValueConversions.FromTransmittanceToKubelkaMunk(Value);
                        break;

                    case AxisTypes.atPhotoacousticAbsorbance:
                        ReturnValue = ValueConversions.FromTransmittanceToPAS(Value);
                        break;
                }
                break;
            }

            return (ReturnValue);
        }

        //******************************************************************************
        //* Reverses the X axis. The Wavenumbers and arrays are all confused... Wavenumbers
        //* are not arbitray values, and Y arrays and X arrays must be coordinated.
        //******************************************************************************
        public static void Reverse(IDataVector DataVector)
        {
            // Reverses the X array when one comes back, reverses the Y array, and swaps First and
            // Last so the implicit description runs the other way as well.
            double[] XData = null;
            double[] YData = null;
            IVectorAxis XAxis=null;
            IVectorAxis YAxis=null;

            if (GetPointers(DataVector, out XData, out YData, out XAxis, out YAxis))
            {
                if (XData != null)
                    Array.Reverse(XData);
                Array.Reverse(YData);

                double first = XAxis.First;
                XAxis.First = XAxis.Last;
                XAxis.Last = first;
            }
        }

        //******************************************************************************
        //* This function takes the axis unit and the value, and converts to weighted
        //* double beam units at the wavenumber. The data used to populate these value is
        //* hardcoded in this procedure.
        //* Location is in gray units of 0-1 (100 for 100% etc)
        //* Single Beam is in gray units of 1 (i.e. 0-1, 0-100 or 0-100000, depending
        //*  on the value of AxisValue.
        //* If wavenumber, Index1 & Index2 (long param) must point to the Nearest Two Points to the
        //* wavenumber requested. This function can be used multiple times in a row, as the points
        //* near location are not generally going to be very far from each other. If 1<Index1<33, or
        //* 1<Index2<33, then the functions ignore these values and search for the closest two parameters.
        //******************************************************************************
        public static bool GetDoubleBeamEquivalent(double Location, AxisTypes AxisValue, double SinglebeamValue, ref Int32 WaveIndex, ref Int32 GrayIndex, out double DoublebeamValue)
        {
            // x parameter is WaveNumber 300-1100.
            double[] WaveArray = { 300, 325, 350, 375, 400, 425, 450, 475, 500, 525, 550, 575, 600, 625,
                                    650, 675, 700, 725, 750, 775, 800, 825, 850, 875, 900, 925, 950, 975,
                                    1000, 1025, 1050, 1075, 1100 };

            // normalized transmittance.
            double[,] Thin = {
                            {0, 0.009, 0.053, 0.099, 0.192, 0.337, 0.378, 0.512, 0.636, 0.730, 0.791, 0.895, 0.956, 1.000},
                            {0, 0.009, 0.050, 0.095, 0.188, 0.329, 0.371, 0.505, 0.631, 0.725, 0.792, 0.898, 0.965, 1.000},
                            {0, 0.009, 0.050, 0.093, 0.184, 0.323, 0.366, 0.500, 0.627, 0.722, 0.790, 0.899, 0.970, 1.000},
                            {0, 0.009, 0.049, 0.092, 0.182, 0.319, 0.362, 0.495, 0.624, 0.718, 0.789, 0.898, 0.974, 1.000},
                            {0, 0.010, 0.048, 0.091, 0.181, 0.316, 0.360, 0.492, 0.623, 0.716, 0.789, 0.899, 0.978, 1.000},
                            {0, 0.010, 0.048, 0.091, 0.181, 0.314, 0.359, 0.491, 0.622, 0.715, 0.790, 0.899, 0.980, 1.000},
                            {0, 0.010, 0.048, 0.091, 0.182, 0.313, 0.358, 0.490, 0.623, 0.714, 0.791, 0.900, 0.981, 1.000},
                            {0, 0.010, 0.049, 0.091, 0.183, 0.313, 0.359, 0.491, 0.624, 0.715, 0.793, 0.902, 0.983, 1.000},
                            {0, 0.010, 0.049, 0.092, 0.184, 0.313, 0.359, 0.491, 0.624, 0.715, 0.794, 0.902, 0.983, 1.000},
                            {0, 0.010, 0.050, 0.092, 0.186, 0.313, 0.360, 0.492, 0.626, 0.716, 0.795, 0.903, 0.983, 1.000},
                            {0, 0.010, 0.050, 0.093, 0.187, 0.313, 0.361, 0.493, 0.627, 0.716, 0.797, 0.904, 0.983, 1.000},
                            {0, 0.010, 0.050, 0.093, 0.188, 0.314, 0.362, 0.495, 0.628, 0.717, 0.798, 0.905, 0.983, 1.000},
                            {0, 0.010, 0.051, 0.094, 0.190, 0.315, 0.364, 0.496, 0.629, 0.718, 0.800, 0.906, 0.983, 1.000},
                            {0, 0.010, 0.051, 0.095, 0.191, 0.316, 0.365, 0.497, 0.631, 0.719, 0.802, 0.907, 0.983, 1.000},
                            {0, 0.011, 0.052, 0.095, 0.193, 0.317, 0.366, 0.498, 0.632, 0.719, 0.803, 0.907, 0.983, 1.000},
                            {0, 0.011, 0.052, 0.096, 0.194, 0.317, 0.367, 0.499, 0.633, 0.720, 0.805, 0.908, 0.983, 1.000},
                            {0, 0.011, 0.053, 0.097, 0.195, 0.318, 0.368, 0.500, 0.634, 0.721, 0.806, 0.909, 0.983, 1.000},
                            {0, 0.011, 0.054, 0.098, 0.196, 0.319, 0.369, 0.501, 0.635, 0.721, 0.807, 0.910, 0.983, 1.000},
                            {0, 0.011, 0.054, 0.099, 0.198, 0.320, 0.370, 0.503, 0.637, 0.722, 0.809, 0.911, 0.983, 1.000},
                            {0, 0.012, 0.055, 0.100, 0.199, 0.321, 0.371, 0.504, 0.638, 0.723, 0.810, 0.912, 0.984, 1.000},
                            {0, 0.012, 0.056, 0.101, 0.200, 0.323, 0.372, 0.506, 0.640, 0.724, 0.812, 0.913, 0.984, 1.000},
                            {0, 0.012, 0.057, 0.102, 0.202, 0.324, 0.374, 0.507, 0.641, 0.725, 0.813, 0.913, 0.983, 1.000},
                            {0, 0.013, 0.057, 0.102, 0.203, 0.325, 0.375, 0.508, 0.642, 0.725, 0.813, 0.913, 0.982, 1.000},
                            {0, 0.013, 0.058, 0.104, 0.204, 0.326, 0.376, 0.509, 0.644, 0.726, 0.814, 0.912, 0.981, 1.000},
                            {0, 0.013, 0.059, 0.104, 0.206, 0.327, 0.377, 0.511, 0.645, 0.726, 0.814, 0.912, 0.980, 1.000},
                            {0, 0.014, 0.059, 0.105, 0.207, 0.328, 0.378, 0.512, 0.646, 0.727, 0.815, 0.913, 0.980, 1.000},
                            {0, 0.014, 0.060, 0.106, 0.208, 0.329, 0.379, 0.513, 0.647, 0.728, 0.817, 0.914, 0.980, 1.000},
                            {0, 0.014, 0.061, 0.107, 0.209, 0.331, 0.380, 0.515, 0.648, 0.728, 0.818, 0.914, 0.981, 1.000},
                            {0, 0.014, 0.061, 0.108, 0.210, 0.332, 0.381, 0.516, 0.650, 0.730, 0.820, 0.916, 0.981, 1.000},
                            {0, 0.014, 0.062, 0.108, 0.210, 0.333, 0.382, 0.517, 0.651, 0.730, 0.821, 0.917, 0.982, 1.000},
                            {0, 0.014, 0.062, 0.109, 0.211, 0.334, 0.383, 0.517, 0.652, 0.729, 0.818, 0.912, 0.976, 1.000},
                            {0, 0.014, 0.062, 0.110, 0.212, 0.334, 0.383, 0.518, 0.652, 0.728, 0.816, 0.909, 0.971, 1.000},
                            {0, 0.015, 0.063, 0.110, 0.213, 0.336, 0.385, 0.519, 0.654, 0.729, 0.817, 0.910, 0.972, 1.000}};

            // Thick has the same 33 by 14 shape as Thin. In both tables every row starts with 0
            // and ends with 1.000, so any input on the 0 to 1 scale falls between two neighbouring
            // columns.
            double[,] Thick = {
                            {0, 0.011, 0.065, 0.123, 0.231, 0.394, 0.436, 0.571, 0.691, 0.773, 0.825, 0.912, 0.964, 1.000},
                            {0, 0.011, 0.064, 0.121, 0.230, 0.392, 0.434, 0.571, 0.691, 0.774, 0.827, 0.915, 0.971, 1.000},
                            {0, 0.012, 0.064, 0.121, 0.230, 0.388, 0.432, 0.569, 0.692, 0.775, 0.829, 0.917, 0.975, 1.000},
                            {0, 0.011, 0.064, 0.122, 0.229, 0.387, 0.431, 0.568, 0.691, 0.771, 0.827, 0.917, 0.978, 1.000},
                            {0, 0.011, 0.064, 0.122, 0.230, 0.386, 0.431, 0.568, 0.692, 0.774, 0.832, 0.918, 0.983, 1.000},
                            {0, 0.011, 0.064, 0.122, 0.231, 0.385, 0.431, 0.567, 0.693, 0.775, 0.833, 0.918, 0.985, 1.000},
                            {0, 0.011, 0.064, 0.122, 0.232, 0.385, 0.432, 0.568, 0.693, 0.774, 0.833, 0.920, 0.986, 1.000},
                            {0, 0.011, 0.064, 0.122, 0.233, 0.385, 0.433, 0.568, 0.695, 0.775, 0.835, 0.921, 0.987, 1.000},
                            {0, 0.011, 0.064, 0.123, 0.235, 0.385, 0.433, 0.569, 0.696, 0.776, 0.836, 0.921, 0.987, 1.000},
                            {0, 0.011, 0.065, 0.123, 0.236, 0.385, 0.434, 0.570, 0.696, 0.775, 0.837, 0.922, 0.988, 1.000},
                            {0, 0.011, 0.065, 0.123, 0.238, 0.385, 0.435, 0.570, 0.698, 0.777, 0.839, 0.921, 0.988, 1.000},
                            {0, 0.011, 0.066, 0.124, 0.239, 0.386, 0.436, 0.570, 0.698, 0.776, 0.840, 0.924, 0.987, 1.000},
                            {0, 0.011, 0.066, 0.124, 0.240, 0.386, 0.436, 0.571, 0.698, 0.776, 0.840, 0.923, 0.988, 1.000},
                            {0, 0.011, 0.066, 0.125, 0.241, 0.386, 0.436, 0.572, 0.699, 0.777, 0.841, 0.924, 0.987, 1.000},
                            {0, 0.011, 0.067, 0.125, 0.243, 0.386, 0.437, 0.572, 0.699, 0.776, 0.841, 0.926, 0.988, 1.000},
                            {0, 0.011, 0.067, 0.126, 0.243, 0.386, 0.437, 0.572, 0.701, 0.777, 0.843, 0.924, 0.988, 1.000},
                            {0, 0.011, 0.068, 0.126, 0.245, 0.387, 0.438, 0.574, 0.702, 0.778, 0.843, 0.925, 0.988, 1.000},
                            {0, 0.011, 0.068, 0.127, 0.245, 0.388, 0.439, 0.575, 0.702, 0.776, 0.844, 0.926, 0.988, 1.000},
                            {0, 0.011, 0.068, 0.127, 0.246, 0.388, 0.440, 0.576, 0.703, 0.778, 0.845, 0.926, 0.988, 1.000},
                            {0, 0.011, 0.069, 0.128, 0.247, 0.388, 0.440, 0.575, 0.704, 0.778, 0.846, 0.926, 0.987, 1.000},
                            {0, 0.011, 0.069, 0.129, 0.249, 0.391, 0.440, 0.576, 0.704, 0.777, 0.846, 0.931, 0.990, 1.000},
                            {0, 0.011, 0.070, 0.130, 0.249, 0.391, 0.442, 0.578, 0.704, 0.777, 0.848, 0.930, 0.988, 1.000},
                            {0, 0.011, 0.071, 0.131, 0.251, 0.391, 0.442, 0.578, 0.704, 0.777, 0.848, 0.930, 0.990, 1.000},
                            {0, 0.012, 0.072, 0.132, 0.251, 0.391, 0.442, 0.578, 0.705, 0.778, 0.848, 0.929, 0.988, 1.000},
                            {0, 0.012, 0.072, 0.133, 0.252, 0.391, 0.441, 0.578, 0.706, 0.779, 0.851, 0.930, 0.988, 1.000},
                            {0, 0.012, 0.072, 0.133, 0.252, 0.391, 0.441, 0.579, 0.707, 0.781, 0.851, 0.930, 0.987, 1.000},
                            {0, 0.012, 0.072, 0.134, 0.252, 0.391, 0.442, 0.579, 0.709, 0.781, 0.851, 0.930, 0.988, 1.000},
                            {0, 0.013, 0.073, 0.134, 0.254, 0.392, 0.443, 0.579, 0.710, 0.781, 0.851, 0.931, 0.989, 1.000},
                            {0, 0.012, 0.073, 0.135, 0.255, 0.392, 0.443, 0.579, 0.710, 0.782, 0.854, 0.931, 0.988, 1.000},
                            {0, 0.012, 0.075, 0.135, 0.256, 0.393, 0.443, 0.580, 0.711, 0.781, 0.854, 0.932, 0.986, 1.000},
                            {0, 0.012, 0.075, 0.135, 0.256, 0.392, 0.444, 0.580, 0.712, 0.781, 0.855, 0.932, 0.988, 1.000},
                            {0, 0.012, 0.075, 0.136, 0.257, 0.394, 0.444, 0.582, 0.713, 0.783, 0.854, 0.931, 0.986, 1.000},
                            {0, 0.012, 0.076, 0.138, 0.257, 0.396, 0.445, 0.581, 0.714, 0.783, 0.856, 0.932, 0.988, 1.000}};


            // Maps SinglebeamValue through the two tables by interpolating in two directions:
            // along WaveArray for Location, and across the 14 columns for the value. The value is
            // brought to a 0 to 1 scale and placed between two interpolated Thin columns. The same
            // fraction is then applied between the matching interpolated Thick columns, and the
            // result is converted back to the input's scale. WaveIndex and GrayIndex are passed by
            // ref so a caller stepping through nearby points can pass them back as the next
            // starting guess.
            DoublebeamValue = -1; // this is returned on a bad request. No defined error param.

            // The shape checks protect the indexing below: Thin and Thick need one row per
            // WaveArray entry, 33 in all, and the same number of columns.
            Int32 NumElements = WaveArray.GetLength(0);
            int NumGrays = Thin.GetLength(1);
            if (Thin.GetLength(0) != NumElements)
                return false;

            if (Thick.GetLength(0) != NumElements)
                return false;

            if (Thick.GetLength(1) != NumGrays)
                return false;

            // From here on, early failures leave the input value in DoublebeamValue rather than
            // -1.
            DoublebeamValue = SinglebeamValue;

            if (Double.IsNaN(SinglebeamValue))
                return false;

            // Input scaling: log units become 10^-value (0.3 gives about 0.501), percent units are
            // divided by 100, atP2ONormalized and atDEPTransmittance are used as they are, and any
            // other unit fails.
            if ((AxisValue == AxisTypes.atLogPercentReflectance) || (AxisValue == AxisTypes.atLogPercentTransmittance))
                SinglebeamValue = Math.Pow(10, -SinglebeamValue);
            else if ((AxisValue == AxisTypes.atPercentReflectance) || (AxisValue == AxisTypes.atPercentTransmittance))
                SinglebeamValue /= 100;
            else if ((AxisValue == AxisTypes.atP2ONormalized) || (AxisValue == AxisTypes.atDEPTransmittance))
            {
                // do nothing.
            }
            else
                return false;


            // A value outside 0 to 1 after scaling fails, as does a Location outside the first and
            // last WaveArray entries, 300 and 1100.
            if ((SinglebeamValue < 0) || (SinglebeamValue > 1))
                return false;

            if (Location < WaveArray[0])    // Wavenumber too low.
                return false;

            if (Location > WaveArray[NumElements - 1])    // Wavenumber too high.
                return false;

            // Locate the nearest two points to the passed wavenumber.
            if (WaveIndex < 1)
                WaveIndex = 1;
            else if (WaveIndex > NumElements - 1)
                WaveIndex = NumElements - 1;

            // Like WaveIndex just above, GrayIndex is clamped to the range from 1 to the last
            // column. Each index names the upper member of a pair whose lower member sits at index
            // - 1.
            if (GrayIndex < 1)
                GrayIndex = 1;
            else if (GrayIndex > NumGrays - 1)
                GrayIndex = NumGrays - 1;

            // WaveIndex moves until WaveArray[WaveIndex - 1] ≤ Location ≤ WaveArray[WaveIndex].
            // Example: Location 610 from a guess of 1 climbs to index 13, between 600 and 625, and
            // WavePercent becomes (610 - 600) / 25 = 0.4.
            if (Location > WaveArray[WaveIndex])
            {
                while (Location > WaveArray[WaveIndex])
                    WaveIndex = WaveIndex + 1;
            }
            else if (Location < WaveArray[WaveIndex - 1])
            {
                while (Location < WaveArray[WaveIndex - 1])
                    WaveIndex = WaveIndex - 1;
            }

            double WavePercent = (Location - WaveArray[WaveIndex - 1]) / (WaveArray[WaveIndex] - WaveArray[WaveIndex - 1]);

            // A first GrayIndex bracket is found on row WaveIndex - 1 alone. The loop below
            // refines it against values interpolated between both rows at WavePercent.
            if (SinglebeamValue > Thin[WaveIndex - 1, GrayIndex])
            {
                while (SinglebeamValue > Thin[WaveIndex - 1, GrayIndex])
                    GrayIndex = GrayIndex + 1;
            }
            else if (SinglebeamValue < Thin[WaveIndex - 1, GrayIndex - 1])
            {
                while (SinglebeamValue < Thin[WaveIndex - 1, GrayIndex - 1])
                    GrayIndex = GrayIndex - 1;
            }

            // Each pass interpolates Thin columns GrayIndex - 1 and GrayIndex across the two rows,
            // then moves GrayIndex one column down or up until SinglebeamValue lies between them.
            // PercentFound is how far the value lies between them. DoublebeamValue is the point at
            // that same fraction between the same two Thick columns, interpolated across the rows
            // in the same way.
            bool KeepGoing = true;
            while (KeepGoing)
            {
                double PreThinL = Thin[WaveIndex - 1, GrayIndex - 1];
                double PreThinR = Thin[WaveIndex, GrayIndex - 1];
                double PostThinL = PreThinL + (WavePercent * (PreThinR - PreThinL));

                double PreThickL = Thin[WaveIndex - 1, GrayIndex];
                double PreThickR = Thin[WaveIndex, GrayIndex];
                double PostThickL = PreThickL + (WavePercent * (PreThickR - PreThickL));

                if (SinglebeamValue < PostThinL)
                    GrayIndex = GrayIndex - 1;
                else if (SinglebeamValue > PostThickL)
                    GrayIndex = GrayIndex + 1;
                else
                {
                    KeepGoing = false;
                    double PercentFound = (SinglebeamValue - PostThinL) / (PostThickL - PostThinL);
                    double PreValL = Thick[WaveIndex - 1, GrayIndex - 1];
                    double PreValR = Thick[WaveIndex, GrayIndex - 1];
                    double PostValL = PreValL + (WavePercent * (PreValR - PreValL));
                    double PreValThickL = Thick[WaveIndex - 1, GrayIndex];
                    double PreValThickR = Thick[WaveIndex, GrayIndex];
                    double PostValThickL = PreValThickL + (WavePercent * (PreValThickR - PreValThickL));
                    DoublebeamValue = PostValL + (PercentFound * (PostValThickL - PostValL));
                }
            }

            // The result is returned to the input's scale. Log units take -log10, giving NaN for a
            // result of 0 or below, and percent units are multiplied by 100.
            if ((AxisValue == AxisTypes.atLogPercentReflectance) || (AxisValue == AxisTypes.atLogPercentTransmittance))
            {
                if (DoublebeamValue > 0)
                    DoublebeamValue = -Math.Log10(DoublebeamValue);
                else
                    DoublebeamValue = Double.NaN;
            }
            else if ((AxisValue == AxisTypes.atPercentReflectance) || (AxisValue == AxisTypes.atPercentTransmittance))
                DoublebeamValue = DoublebeamValue * 100;

            return true;
        }

        //******************************************************************************
        //* Creates and returns a new vector that represents the graybody radiation curve
        //* that matches the given parameters.
        //* EndFrequency, StartFrequency and DataSpacing are all in cm-1.
        //* Final array will be size = (EndFreq - StartFreq)/DataSpacing + 1
        //* DegreesKelvin values is in Kelvins.
        //* Final Y axis values will be in arbitrary intensity units when returned.
        //******************************************************************************
        public static IDataVector BlackBody(double StartFrequency, double EndFrequency, double DataSpacing, double DegreesKelvin)
        {
            // Make sure we are humming along.
            if (DataSpacing < 0)
                DataSpacing = -DataSpacing;

            // The frequencies are swapped into ascending order so the point count below is
            // positive.
            if (StartFrequency > EndFrequency)
            {
                double temp = StartFrequency;
                StartFrequency = EndFrequency;
                EndFrequency = temp;
            }

            // The start is raised to at least one spacing so every frequency is positive. At a
            // frequency of 0 the denominator exp(0) - 1 would be 0.
            if (StartFrequency <= DataSpacing)
                StartFrequency = DataSpacing;


            // Var declarations. Only using what we need.
            double h = 6.6262e-27;              // Erg seconds (planck)
            double C = 2.99792e10;              // cm/s (speed of light in cgs)
            double k = 1.38070e-16;              // erg/k (boltsmann)
            // TwoPiHC2 and HCdivkT hold the constant parts of 2πhc²ν³ / (exp(hcν/kT) - 1), which
            // is evaluated for each point below with ν in cm-1.
            double TwoPiHC2 = (6.28318531 * h * C * C);     // 2 * pi * h * c^2
            double HCdivkT = (h * C) / (k * DegreesKelvin);       // used in exp part of equation.
            double FF = 0;                  // Temp variable for final frequency on each cycle.
            int i;

            // Create new vector.
            int DataPoints = (int)((EndFrequency - StartFrequency) / DataSpacing + 1.5);

            // DataPoints above is the span in steps plus one, rounded to the nearest whole number
            // by the + 1.5. For example, 400 to 4000 at spacing 4 gives 901, and a span of 3599
            // also gives 901.
            DataVectorBaseItems.GeneralContinuousDataVector NewVector =
            new DataVectorBaseItems.GeneralContinuousDataVector();

            string NewName = "Black Body Curve";

            // The curve is created from StartFrequency and EndFrequency, while the Y values below
            // are computed at StartFrequency + i * DataSpacing.
            NewVector.CreateNewCurve(DataPoints, StartFrequency, EndFrequency, 1, NewName);

            double[] XData;
            double[] YData;
            IVectorAxis XAxis;
            IVectorAxis YAxis;

            // The axis flags and units are set after creation: X is implicit in
            // atInverseCentimeters, and Y is explicit in atArbitraryIntensity. The Y values are
            // written into the array that GetPointers returned.
            if (GetPointers(NewVector, out XData, out YData, out XAxis, out YAxis))
            {
                XAxis.ImplicitData = true;
                XAxis.AxisUnit = (int)AxisTypes.atInverseCentimeters;
                YAxis.ImplicitData = false;
                YAxis.AxisUnit = (int)AxisTypes.atArbitraryIntensity;

                for (i = 0; i < DataPoints; ++i)
                {
                    FF = StartFrequency + (i * DataSpacing);
                    YData[i] = (TwoPiHC2 * FF * FF * FF) / (Math.Exp(HCdivkT * FF) - 1);
                }
            }

            return (NewVector);
        }

        //******************************************************************************
        //* Tristimulus Analysis will generate Lightness, Red-Green Color, Yelllow-Blue Color
        //* of this vector as if it were a reflectance vector.
        //* DataVector should be transmittance or reflectance.
        //******************************************************************************
        public static bool TristimulusAnalysis(IDataVector DataVector, out double Lightness, out double RedToGreenColor, out double YellowToBlueColor)
        {
            // Wavelengths in nm, 380-780.
            double[] WaveX = {
                            380, 385, 390, 395, 400, 405, 410, 415, 420, 425, 430, 435, 440, 445,
                            450, 455, 460, 465, 470, 475, 480, 485, 490, 495, 500, 505, 510, 515,
                            520, 525, 530, 535, 540, 545, 550, 555, 560, 565, 570, 575, 580, 585,
                            590, 595, 600, 605, 610, 615, 620, 625, 630, 635, 640, 645, 650, 655,
                            660, 665, 670, 675, 680, 685, 690, 695, 700, 705, 710, 715, 720, 725,
                            730, 735, 740, 745, 750, 755, 760, 765, 770, 775, 780 };

            // Illuminator and the three weight tables must each have one entry per WaveX
            // wavelength, 81 in all (380 to 780 in steps of 5). The length checks below fail the
            // call otherwise.
            double[] Illuminator = {                               33, 39.92, 47.40, 55.17, 63.30, 71.81, 80.60, 89.53, 98.10, 105.8,
                            112.4, 117.75, 121.5, 123.45, 124.00, 123.60, 123.10, 123.30, 123.80, 124.09, 123.90, 122.92, 120.70, 116.90,
                            112.1, 106.98, 102.30, 98.81, 96.90, 96.78, 98.00, 99.94, 102.10, 103.95, 105.20, 105.67, 105.30, 104.11, 102.30, 100.15,
                            97.80, 95.43, 93.20, 91.22, 89.70, 88.83, 88.40, 88.19, 88.10, 88.06, 88.00, 87.86, 87.80, 87.99, 88.20, 88.20, 87.9, 87.22, 
                            86.30, 85.30, 84.00, 82.21, 80.20, 78.24, 76.30, 74.36, 72.40, 70.40, 68.30, 66.30, 64.40, 62.80, 61.50, 60.20, 59.20, 58.50,
                            58.10, 58.00, 58.20, 58.50, 59.10};

            double[] Xvalue = {     0.0002, 0.0007, 0.0024, 0.0072, 0.0191,
                            0.0434, 0.0847, 0.1406, 0.2045, 0.2647, 0.3147, 0.3577, 0.3837, 0.3867, 0.3707, 0.343, 0.3023, 0.2541, 0.1956, 0.1323, 0.0805,
                            0.0411, 0.0162, 0.0051, 0.0038, 0.0154, 0.0375, 0.0714, 0.1177, 0.1730, 0.2365, 0.3042, 0.3768, 0.4516, 0.5298, 0.6161, 0.7052,
                            0.7938, 0.8787, 0.9512, 1.0142, 1.0743, 1.1185, 1.1343, 1.1240, 1.0891, 1.0305, 0.9507, 0.8563, 0.7549, 0.6475, 0.5351, 0.4316,
                            0.3437, 0.2683, 0.2043, 0.1526, 0.1122, 0.0813, 0.0579, 0.0409, 0.0286, 0.0199, 0.0138, 0.0096, 0.0066, 0.0046, 0.0031, 0.0022,
                            0.0015, 0.0010, 0.0007, 0.0005, 0.0004, 0.0003, 0.0002, 0.0001, 0.0001, 0.0001, 0.0000, 0.0000};

            double[] Yvalue = {                              0.0000, 0.0001, 0.0003, 0.0008, 0.0020, 0.0045, 0.0088, 0.0145, 0.0214, 0.0295,
                            0.0387, 0.0496, 0.0621, 0.0747, 0.0895, 0.1063, 0.1282, 0.1528, 0.1852, 0.2199, 0.2536, 0.2977, 0.3391, 0.3954, 0.4608, 0.5314,
                            0.6067, 0.6857, 0.7618, 0.8233, 0.8752, 0.9238, 0.9620, 0.9822, 0.9918, 0.9991, 0.9973, 0.9824, 0.9556, 0.9152, 0.8689, 0.8256,
                            0.7774, 0.7204, 0.6583, 0.5939, 0.5280, 0.4618, 0.3981, 0.3396, 0.2835, 0.2283, 0.1798, 0.1402, 0.1076, 0.0812, 0.0603, 0.0441,
                            0.0318, 0.0226, 0.0159, 0.0111, 0.0077, 0.0054, 0.0037, 0.0026, 0.0018, 0.0012, 0.0008, 0.0006, 0.0004, 0.0003, 0.0002, 0.0001,
                            0.0001, 0.0001, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000};

            double[] ZValue = {                              0.0007, 0.0029, 0.0105, 0.0323, 0.0860, 0.1971, 0.3894, 0.6568, 0.9725, 1.2825,
                            1.5535, 1.7985, 1.9673, 2.0273, 1.9948, 1.9007, 1.7454, 1.5549, 1.3176, 1.0302, 0.7721, 0.5701, 0.4153, 0.3024, 0.2185, 0.1592,
                            0.1120, 0.0822, 0.0607, 0.0431, 0.0305, 0.0206, 0.0137, 0.0079, 0.0040, 0.0011, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000,
                            0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000,
                            0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000,
                            0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000, 0.0000};

            double XWhitePoint = 97.285;
            double YWhitePoint = 100.0;
            double ZWhitePoint = 116.145;

            Lightness = -1.0; // this is returned on a bad request. No defined error param.
            RedToGreenColor = -1;
            YellowToBlueColor = -1;

            Int32 NumElements = WaveX.GetLength(0);

            if (Illuminator.GetLength(0) != NumElements)
                return false;

            if (Xvalue.GetLength(0) != NumElements)
                return false;

            if (Yvalue.GetLength(0) != NumElements)
                return false;

            if (ZValue.GetLength(0) != NumElements)
                return false;

            // Calculate Normalization factor
            double XNorm = 0.0;
            // ScaleFactor makes the illuminant weighted by Yvalue sum to 100, so a sample with
            // value 1 at every wavelength gives a YValue of 100.
            for (Int32 i = 0; i < NumElements; ++i)
                XNorm += Illuminator[i] * Yvalue[i];

            double ScaleFactor = (100.0 / XNorm);

            // Make sure that XaxisData is the same as our X values in the above tristimulus parameters.
            IVectorAxis XAxis = null;
            DataVector.GetAxisByType(DimensionTypes.dtXAxis, ref XAxis);

            // The X axis must cover 380 to 780 and have at least 81 points. Its MaxValue and
            // MinValue are compared with the table wavelengths as they are, with no unit
            // conversion.
            if (XAxis.MaxValue < WaveX[NumElements - 1])
                return false;

            if (XAxis.MinValue > WaveX[0])
                return false;

            if (XAxis.NumElements < NumElements)
                return false;

            // Get our data array.
            double[] CurveData;
            IDataVector NewVector = null;
            // The conversion to atP2ONormalized is applied to the clone that CloneTo returns, and
            // CurveData is read from that clone.
            DataVector.CloneTo(ref NewVector);
            VectorConversions.Convert(NewVector, AxisTypes.atP2ONormalized);
            GetPointers(NewVector, out CurveData);

            double XValue = 0.0;
            double YValue = 0.0;
            double ZValue2 = 0.0;

            for (int i = 0; i < NumElements; i++)
            {
                double Position = WaveX[i];
                int Index = 0;
                // Each table wavelength reads the sample at the index XPositionToIndex picks, with
                // no interpolation. A wavelength that XPositionToIndex rejects adds nothing to the
                // sums.
                if (XPositionToIndex(NewVector, Position, ref Index))
                {
                    XValue += CurveData[Index] * Illuminator[i] * Xvalue[i];
                    YValue += CurveData[Index] * Illuminator[i] * Yvalue[i];
                    ZValue2 += CurveData[Index] * Illuminator[i] * ZValue[i];
                }
            }

            XValue *= ScaleFactor;
            YValue *= ScaleFactor;
            ZValue2 *= ScaleFactor;

            double third = 1.0 / 3.0;

            // Normalize to the white point and cube root it.
            XValue = Math.Pow(XValue / XWhitePoint, third);
            // The three sums are divided by their white points, cube-rooted and combined. A sample
            // whose sums equal the white points gives a Lightness of 116 - 16 = 100 and both
            // colour values 0.
            YValue = Math.Pow(YValue / YWhitePoint, third);
            ZValue2 = Math.Pow(ZValue2 / ZWhitePoint, third);

            Lightness = (116.0 * YValue) - 16.0;             // Intensity
            RedToGreenColor = 500.0 * (XValue - YValue);      // Red = positive, Green = negative
            YellowToBlueColor = 200.0 * (YValue - ZValue2);    // Yellow = positive, Blue = negative

            return true;
        }
    }
}
