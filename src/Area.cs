using System;
using System.Linq;
using DataVectorInterfaces;
using BasicMathOperations;
using FunctionOptimization;

namespace DataVectorOperations
{
    /// <summary>
    /// A class that contains functions to compute
    /// the area underneath a peak (simple trapezoidal
    /// algorithm).
    /// </summary>
    public class Area
    {
        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the area underneath the sample vector .
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="BaselineStart">At what start of the baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="BaselineEnd">At what end of the baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="FullArea">Calculated area is returned here.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean AreaCalc( IDataVector SampleInfo, 
					Double Start, 
					Double End,
					Double BaselineStart, 
					Double BaselineEnd,
					out double FullArea )
        {
            Boolean bRet = false;
            QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

	        // pick a peak region type
	        rinfo.wQRegionType = QRegionTypes.QArea;      // area

	        // set the peak region
	        rinfo.dbQSRegion = Start;
	        rinfo.dbQERegion = End;

            // A negative baseline position means "not given". If both are negative the area is
            // measured with no baseline.
            if (BaselineStart < 0.0 && BaselineEnd < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
	            rinfo.wQBasePts = 0;
	            rinfo.dbQ1SBase = 0.0;
	            rinfo.dbQ1EBase = 0.0;
	            rinfo.dbQ2SBase = 0.0;
	            rinfo.dbQ2EBase = 0.0;
            }
	        // set the baseline type
	        else if (BaselineStart < 0.0)
            {
		        // With only one position given, the baseline is flat through that single point.
		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 1;
		        rinfo.dbQ1SBase = BaselineEnd;
		        rinfo.dbQ1EBase = BaselineEnd;
		        rinfo.dbQ2SBase = BaselineEnd;
		        rinfo.dbQ2EBase = BaselineEnd;
            }
	        else if ( BaselineEnd < 0.0 )
            {
		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 1;
		        rinfo.dbQ1SBase = BaselineStart;
		        rinfo.dbQ1EBase = BaselineStart;
		        rinfo.dbQ2SBase = BaselineStart;
		        rinfo.dbQ2EBase = BaselineStart;
            }
            else if (BaselineStart == BaselineEnd)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BaselineStart;
                rinfo.dbQ1EBase = BaselineStart;
                rinfo.dbQ2SBase = BaselineEnd;
                rinfo.dbQ2EBase = BaselineEnd;
            }
            else
            {
		        // Two distinct positions give a straight baseline between the two samples.
		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 2;
		        rinfo.dbQ1SBase = BaselineStart;
		        rinfo.dbQ1EBase = BaselineStart;
		        rinfo.dbQ2SBase = BaselineEnd;
		        rinfo.dbQ2EBase = BaselineEnd;
	        }

	        // set the baseline region indexing
	        rinfo.wQBaseRegion = 0; // interp is default mode


	        // caculate peak area
            if (CalculateArea(SampleInfo, rinfo))
            {
		        bRet = true;

		        // save results
		        if( rinfo.wQRegionType == QRegionTypes.QHeightToDataPoint )
                {
			        FullArea = rinfo.dbCorrHeight;
                }
		        else
                {
			        FullArea = rinfo.dbCorrArea;
                }
	        }
            else
            {
                FullArea = 0.0;
            }

            rinfo = null;

            return bRet;
        }

        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the area underneath the sample vector .
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="BLType1">Type of calculation (Average, Min, Max) on the
        /// first Baseline Start and Baseline End axis values.</param>
        /// <param name="BLStart1">At what start of the first baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="BLEnd1">At what end of the first baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="BLType2">Type of calculation (Average, Min, Max) on the
        /// second Baseline Start and Baseline End axis values.</param>
        /// <param name="BLStart2">At what start of the second baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="BLEnd2">At what end of the second baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="FullArea">Calculated area is returned here.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean AreaCalc(IDataVector SampleInfo,
                    Double Start,
                    Double End,
                    Double BLType1,
                    Double BLStart1,
                    Double BLEnd1,
                    Double BLType2,
                    Double BLStart2,
                    Double BLEnd2,
                    out double FullArea)
        {
            Boolean bRet = false;

            QRegionInfo rinfo = new QRegionInfo();

            rinfo.wQCalculationType = QCalculationTypes.QCorrected;       // use corrected region
            rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;     // use maximum from pick region

            // pick a peak region type
            rinfo.wQRegionType = QRegionTypes.QArea;      // area

            // set the peak region
            rinfo.dbQSRegion = Start;
            rinfo.dbQERegion = End;

            // Negative range starts mean "not given"; the decision keys only on the starts of the
            // two ranges.
            if (BLStart1 < 0.0 && BLStart2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
                rinfo.wQBasePts = 0;
                rinfo.dbQ1SBase = 0.0;
                rinfo.dbQ1EBase = 0.0;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            // set the baseline type
            else if (BLStart2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // Type codes 1, 2 and 3 take the average, minimum or maximum over the range. Any
                // other value keeps fixed points, which uses only the range start.
                if (BLType1 == 1.0) // Average
                    rinfo.wQBaselineType = QBaselineTypes.AveInRange;
                else if (BLType1 == 2.0) // Min
                    rinfo.wQBaselineType = QBaselineTypes.MinInRange;
                else if (BLType1 == 3.0) // Max
                    rinfo.wQBaselineType = QBaselineTypes.MaxInRange;

                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BLStart1;
                rinfo.dbQ1EBase = BLEnd1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BLStart1 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                if (BLType2 == 1.0) // Average
                    rinfo.wQBaselineType = QBaselineTypes.AveInRange;
                else if (BLType2 == 2.0) // Min
                    rinfo.wQBaselineType = QBaselineTypes.MinInRange;
                else if (BLType2 == 3.0) // Max
                    rinfo.wQBaselineType = QBaselineTypes.MaxInRange;

                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BLStart2;
                rinfo.dbQ1EBase = BLEnd2;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BLStart1 == BLStart2 && BLEnd1 == BLEnd2)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                if (BLType1 == 1.0) // Average
                    rinfo.wQBaselineType = QBaselineTypes.AveInRange;
                else if (BLType1 == 2.0) // Min
                    rinfo.wQBaselineType = QBaselineTypes.MinInRange;
                else if (BLType1 == 3.0) // Max
                    rinfo.wQBaselineType = QBaselineTypes.MaxInRange;

                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BLStart1;
                rinfo.dbQ1EBase = BLEnd1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // Two ranges give a line between the two range results. A pair of codes outside
                // 1–3 falls back to fixed points.
                if (BLType1 == 1.0 && BLType2 == 1.0) // Average, Average
                    rinfo.wQBaselineType = QBaselineTypes.AveInRange;
                else if (BLType1 == 1.0 && BLType2 == 2.0) // Average, Min
                    rinfo.wQBaselineType = QBaselineTypes.AveMinInRange;
                else if (BLType1 == 1.0 && BLType2 == 3.0) // Average, Max
                    rinfo.wQBaselineType = QBaselineTypes.AveMaxInRange;
                else if (BLType1 == 2.0 && BLType2 == 1.0) // Min, Average
                    rinfo.wQBaselineType = QBaselineTypes.MinAveInRange;
                else if (BLType1 == 2.0 && BLType2 == 2.0) // Min, Min
                    rinfo.wQBaselineType = QBaselineTypes.MinInRange;
                else if (BLType1 == 2.0 && BLType2 == 3.0) // Min, Max
                    rinfo.wQBaselineType = QBaselineTypes.MinMaxInRange;
                else if (BLType1 == 3.0 && BLType2 == 1.0) // Max, Average
                    rinfo.wQBaselineType = QBaselineTypes.MaxAveInRange;
                else if (BLType1 == 3.0 && BLType2 == 2.0) // Max, Min
                    rinfo.wQBaselineType = QBaselineTypes.MaxMinInRange;
                else if (BLType1 == 3.0 && BLType2 == 3.0) // Max, Max
                    rinfo.wQBaselineType = QBaselineTypes.MaxInRange;

                rinfo.wQBasePts = 2;
                rinfo.dbQ1SBase = BLStart1;
                rinfo.dbQ1EBase = BLEnd1;
                rinfo.dbQ2SBase = BLStart2;
                rinfo.dbQ2EBase = BLEnd2;
            }

            // set the baseline region indexing
            rinfo.wQBaseRegion = 0; // interp is default mode


            // caculate peak area
            if (CalculateArea(SampleInfo, rinfo))
            {
                bRet = true;

                // save results
                if (rinfo.wQRegionType == QRegionTypes.QHeightToDataPoint)
                {
                    FullArea = rinfo.dbCorrHeight;
                }
                else
                {
                    FullArea = rinfo.dbCorrArea;
                }
            }
            else
            {
                FullArea = 0.0;
            }

            rinfo = null;

            return bRet;
        }


        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the height underneath the sample vector .
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Location">At what location of the X axis do I need to
        /// measure the Y height.</param>
        /// <param name="BaselineStart">At what start of the baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="BaselineEnd">At what end of the baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="FullArea">Calculated area is returned here.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean HeightCalc(IDataVector SampleInfo,
					Double Location,
					Double BaselineStart, 
					Double BaselineEnd,
					out double FullArea)
        {
	        Boolean bRet = false;

	        QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

	        // pick a peak region type
	        rinfo.wQRegionType = QRegionTypes.QHeightToDataPointAbsolute;         // Absolute peak height

	        // set the peak calc point and its region
	        rinfo.dbQPeakLoc = Location;
	        // The region is collapsed to the single location; only dbQPeakLoc drives the height
	        // calculation.
	        rinfo.dbQSRegion = Location;
	        rinfo.dbQERegion = Location;

            if (BaselineStart < 0.0 && BaselineEnd < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
                rinfo.wQBasePts = 0;
                rinfo.dbQ1SBase = 0.0;
                rinfo.dbQ1EBase = 0.0;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
	        // set the baseline type
	        else if (BaselineStart < 0.0)
	        {
		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 1;
		        rinfo.dbQ1SBase = BaselineEnd;
		        rinfo.dbQ1EBase = BaselineEnd;
		        rinfo.dbQ2SBase = BaselineEnd;
		        rinfo.dbQ2EBase = BaselineEnd;
	        }
	        else if (BaselineEnd < 0.0)
	        {
		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 1;
		        rinfo.dbQ1SBase = BaselineStart;
		        rinfo.dbQ1EBase = BaselineStart;
		        rinfo.dbQ2SBase = BaselineStart;
		        rinfo.dbQ2EBase = BaselineStart;
	        }
            else if (BaselineStart == BaselineEnd)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BaselineStart;
                rinfo.dbQ1EBase = BaselineStart;
                rinfo.dbQ2SBase = BaselineEnd;
                rinfo.dbQ2EBase = BaselineEnd;
            }
	        else
	        {
		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 2;
		        rinfo.dbQ1SBase = BaselineStart;
		        rinfo.dbQ1EBase = BaselineStart;
		        rinfo.dbQ2SBase = BaselineEnd;
		        rinfo.dbQ2EBase = BaselineEnd;
	        }

	        // set the baseline region indexing
	        rinfo.wQBaseRegion = 0; 


	        // caculate peak height
	        if (CalculateArea(SampleInfo, rinfo))
            {
		        bRet = true;

		        // The corrected height is returned; for no-baseline absolute heights it is the raw
		        // Y value.
		        FullArea = rinfo.dbCorrHeight;
	        }
            else
            {
                FullArea = 0.0;
            }

            rinfo = null;

            return bRet;
        }

        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the interpolated height underneath the sample vector .
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Location">At what interpolated location of the X axis do I need to
        /// measure the Y height.</param>
        /// <param name="BaselineStart">At what start of the baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="BaselineEnd">At what end of the baseline axis do I need to
        /// perform my calculations.</param>
        /// <param name="FullArea">Calculated area is returned here.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean InterpHeightCalc(IDataVector SampleInfo,
					Double Location,
					Double BaselineStart, 
					Double BaselineEnd,
					out double FullArea)
        {
	        Boolean bRet = false;

	        QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

	        // pick a peak region type
	        rinfo.wQRegionType = QRegionTypes.QHeightAbsolute;         // Absolute interpolated peak height

	        // set the peak calc point and its region
	        rinfo.dbQPeakLoc = Location;
	        // The interpolated height fits a parabola around the nearest sample, unless the
	        // location sits exactly on a sample or there are fewer than three points.
	        rinfo.dbQSRegion = Location;
	        rinfo.dbQERegion = Location;

	        // set the baseline type
            if (BaselineStart < 0.0 && BaselineEnd < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
                rinfo.wQBasePts = 0;
                rinfo.dbQ1SBase = 0.0;
                rinfo.dbQ1EBase = 0.0;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
	        else if (BaselineStart < 0.0)
	        {
		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 1;
		        rinfo.dbQ1SBase = BaselineEnd;
		        rinfo.dbQ1EBase = BaselineEnd;
		        rinfo.dbQ2SBase = BaselineEnd;
		        rinfo.dbQ2EBase = BaselineEnd;
	        }
	        else if (BaselineEnd < 0.0)
	        {
		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 1;
		        rinfo.dbQ1SBase = BaselineStart;
		        rinfo.dbQ1EBase = BaselineStart;
		        rinfo.dbQ2SBase = BaselineStart;
		        rinfo.dbQ2EBase = BaselineStart;
	        }
            else if (BaselineStart == BaselineEnd)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BaselineStart;
                rinfo.dbQ1EBase = BaselineStart;
                rinfo.dbQ2SBase = BaselineEnd;
                rinfo.dbQ2EBase = BaselineEnd;
            }
	        else
	        {
		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 2;
		        rinfo.dbQ1SBase = BaselineStart;
		        rinfo.dbQ1EBase = BaselineStart;
		        rinfo.dbQ2SBase = BaselineEnd;
		        rinfo.dbQ2EBase = BaselineEnd;
	        }

	        // set the baseline region indexing
	        rinfo.wQBaseRegion = 0; 


	        // caculate peak height
	        if (CalculateArea(SampleInfo, rinfo))
	        {
		        bRet = true;

		        FullArea = rinfo.dbCorrInterpVal;
	        }
            else
            {
                FullArea = 0.0;
            }

            rinfo = null;

            return bRet;
        }


        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the smallest Y value in the given range of the
        /// IDataVector.
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="BL1">Starting position to start the peak search.  If
        /// the baseline region is zero to start the calculation, or the value 
        /// of the baseline region are equal, the peak is measured from the 
        /// zero base-line.  
        /// If the baseline is greater than zero and less than the smallest
        /// and largest point in the dataset, then it is assumed that the
        /// baseline value is the peak of the sample.  In this case the
        /// calculated answer is the peak height.
        /// If this value the same as BL2 and this value is less than
        /// the smallest or larger then the dataset (i.e. this value is 
        /// outside the sample dataset) then, the peak is measured from the 
        /// zero base-line.</param>
        /// <param name="BL2">Ending position of the base-line to use in
        /// the search of the peak.</param>
        /// <param name="MinValue">Minimum value if it detects one.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean PkMinCalc(IDataVector SampleInfo,
					Double Start, 
					Double End, 
					Double BL1, 
					Double BL2, 
					out double MinValue)
        {
            Boolean bRet = false;

            QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

	        // pick a peak region type
	        rinfo.wQRegionType = QRegionTypes.QMinRegionHeightAbsolute;          // Absolute minimum peak height

	        // set the peak region
	        rinfo.dbQSRegion = Start;
	        rinfo.dbQERegion = End;

            // Same rule for the baseline positions: negative means unset. A single given or
            // repeated position gives a flat baseline.
            if (BL1 < 0.0 && BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
                rinfo.wQBasePts = 0;
                rinfo.dbQ1SBase = 0.0;
                rinfo.dbQ1EBase = 0.0;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            // set the baseline type
            else if (BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL1 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL2;
                rinfo.dbQ1EBase = BL2;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL1 == BL2)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 2;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = BL2;
                rinfo.dbQ2EBase = BL2;
            }

	        // set the baseline region indexing
	        rinfo.wQBaseRegion = 0;	// interp is default mode

	        // caculate peak area
	        if (CalculateArea(SampleInfo,rinfo))
	        {
		        bRet = true;

		        // save results
		        MinValue = rinfo.dbCorrArea;
	        }
            else
	        {
		        MinValue = 0.0;
	        }

            rinfo = null;

            return bRet;
        }


        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the largest Y value in the given range of the
        /// IDataVector.
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="BL1">Starting position to start the peak search.  If
        /// the baseline region is zero to start the calculation, or the value 
        /// of the baseline region are equal, the peak is measured from the 
        /// zero base-line.  
        /// If the baseline is greater than zero and less than the smallest
        /// and largest point in the dataset, then it is assumed that the
        /// baseline value is the peak of the sample.  In this case the
        /// calculated answer is the peak height.
        /// If this value the same as BL2 and this value is less than
        /// the smallest or larger then the dataset (i.e. this value is 
        /// outside the sample dataset) then, the peak is measured from the 
        /// zero base-line.</param>
        /// <param name="BL2">Ending position of the base-line to use in
        /// the search of the peak.</param>
        /// <param name="MaxValue">Maximum value if it detects one.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean PkMaxCalc(IDataVector SampleInfo,
					Double Start, 
					Double End, 
					Double BL1, 
					Double BL2, 
					out double MaxValue)
        {
            Boolean bRet = false;

            QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

	        // pick a peak region type
	        rinfo.wQRegionType = QRegionTypes.QMaxRegionHeightAbsolute;      // Absolute maximum peak height

	        // set the peak region
	        rinfo.dbQSRegion = Start;
	        rinfo.dbQERegion = End;


            if (BL1 < 0.0 && BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
                rinfo.wQBasePts = 0;
                rinfo.dbQ1SBase = 0.0;
                rinfo.dbQ1EBase = 0.0;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            // set the baseline type
            else if (BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL1 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL2;
                rinfo.dbQ1EBase = BL2;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL1 == BL2)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 2;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = BL2;
                rinfo.dbQ2EBase = BL2;
            }

	        // set the baseline region indexing
	        rinfo.wQBaseRegion = 0;	// interp is default mode

	        // caculate peak area
            if (CalculateArea(SampleInfo, rinfo))
            {
		        bRet = true;

		        // save results
		        MaxValue = rinfo.dbCorrArea;
	        }
            else
	        {
		        MaxValue = 0.0;
	        }

            rinfo = null;

            return bRet;
        }

        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the largest Y value in the given range of the
        /// IDataVector and return the X location of that
        /// value.
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="BL1">Starting position to start the peak search.  If
        /// the baseline region is zero to start the calculation, or the value 
        /// of the baseline region are equal, the peak is measured from the 
        /// zero base-line.  
        /// If the baseline is greater than zero and less than the smallest
        /// and largest point in the dataset, then it is assumed that the
        /// baseline value is the peak of the sample.  In this case the
        /// calculated answer is the peak height.
        /// If this value the same as BL2 and this value is less than
        /// the smallest or larger then the dataset (i.e. this value is 
        /// outside the sample dataset) then, the peak is measured from the 
        /// zero base-line.</param>
        /// <param name="BL2">Ending position of the base-line to use in
        /// the search of the peak.</param>
        /// <param name="LocValue">X-axis location of the max value if it is 
        /// found.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean PkLocCalc(IDataVector SampleInfo,
					Double Start, 
					Double End, 
					Double BL1, 
					Double BL2, 
					out double LocValue)
        {
            Boolean bRet = false;

            QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

	        // pick a peak region type
            rinfo.wQRegionType = QRegionTypes.QMaxRegionHeightAbsolute;      // Absolute maximum peak height

	        // set the peak region
	        rinfo.dbQSRegion = Start;
	        rinfo.dbQERegion = End;

            if (BL1 < 0.0 && BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
                rinfo.wQBasePts = 0;
                rinfo.dbQ1SBase = 0.0;
                rinfo.dbQ1EBase = 0.0;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            // set the baseline type
            else if (BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL1 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL2;
                rinfo.dbQ1EBase = BL2;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL1 == BL2)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 2;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = BL2;
                rinfo.dbQ2EBase = BL2;
            }



	        // set the baseline region indexing
	        rinfo.wQBaseRegion = 0;	// interp is default mode

	        // caculate peak area
            if (CalculateArea(SampleInfo, rinfo))
            {
		        bRet = true;

		        // save results
		        LocValue = rinfo.dbCorrPointLoc;
	        }
            else
	        {
		        LocValue = 0.0;
	        }

            rinfo = null;

            return bRet;
        }

        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the largest Y value in the given range of the
        /// IDataVector and return the interpolated X location of that
        /// value.
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="BL1">Starting position to start the peak search.  If
        /// the baseline region is zero to start the calculation, or the value 
        /// of the baseline region are equal, the peak is measured from the 
        /// zero base-line.  
        /// If the baseline is greater than zero and less than the smallest
        /// and largest point in the dataset, then it is assumed that the
        /// baseline value is the peak of the sample.  In this case the
        /// calculated answer is the peak height.
        /// If this value the same as BL2 and this value is less than
        /// the smallest or larger then the dataset (i.e. this value is 
        /// outside the sample dataset) then, the peak is measured from the 
        /// zero base-line.</param>
        /// <param name="BL2">Ending position of the base-line to use in
        /// the search of the peak.</param>
        /// <param name="LocValue">X-axis location of the max value if it is 
        /// found.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean TQPkLocCalc(IDataVector SampleInfo,
					Double Start, 
					Double End, 
					Double BL1, 
					Double BL2, 
					out double LocValue)
        {
            Boolean bRet = false;

            QRegionInfo rinfo = new QRegionInfo();

	        // With the threshold window on, an interpolated peak whose corrected height falls
	        // outside -1000 to 1000000 gives NaN as the location instead of a number.
	        rinfo.bUseThreshold = true;
            rinfo.dbThresholdLow = -1000.0;
            rinfo.dbThresholdHigh = 1000000.0;
            rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	    // use maximum from pick region

	        // pick a peak region type
            rinfo.wQRegionType = QRegionTypes.QMaxRegionHeight;             // maximum peak height

	        // set the peak region
	        rinfo.dbQSRegion = Start;
	        rinfo.dbQERegion = End;

            if (BL1 < 0.0 && BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
                rinfo.wQBasePts = 0;
                // -1.0 marks the baseline positions as unset. With one base point only the first
                // pair is ever read.
                rinfo.dbQ1SBase = -1.0;
                rinfo.dbQ1EBase = -1.0;
                rinfo.dbQ2SBase = -1.0;
                rinfo.dbQ2EBase = -1.0;
            }
            // set the baseline type
            else if (BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = -1.0;
                rinfo.dbQ2EBase = -1.0;
            }
            else if (BL1 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL2;
                rinfo.dbQ1EBase = BL2;
                rinfo.dbQ2SBase = -1.0;
                rinfo.dbQ2EBase = -1.0;
            }
            else if (BL1 == BL2)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = -1.0;
                rinfo.dbQ2EBase = -1.0;
            }
            else
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 2;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = BL2;
                rinfo.dbQ2EBase = BL2;
            }



	        // set the baseline region indexing
	        rinfo.wQBaseRegion = 0;	// interp is default mode

	        // caculate peak area
	        if (CalculateArea(SampleInfo, rinfo))
	        {
		        // The second pass reuses rinfo, whose region ends were already snapped to sample
		        // positions by the first pass. The peak location comes from the first pass's
		        // data-point maximum.
		        rinfo.dbQPeakLoc = rinfo.dbCorrPointLoc;

		        // Switching to the interpolated type makes the next call fit a parabola through
		        // the maximum and its two neighbours.
		        rinfo.wQRegionType = QRegionTypes.QPeakLocInterp;	    // Do an Interpolation get this point

                if (CalculateArea(SampleInfo, rinfo))
                {
                    bRet = true;

                    // save results
                    LocValue = rinfo.dbCorrInterpLoc;
                }
                else
                {
                    LocValue = 0.0;
                }
	        }
            else
	        {
		        LocValue = 0.0;
	        }

            rinfo = null;

            return bRet;
        }


        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the average Y value in the given range of the
        /// IDataVector.
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="BL1">Starting position to start the peak search.  If
        /// the baseline region is zero to start the calculation, or the value 
        /// of the baseline region are equal, the peak is measured from the 
        /// zero base-line.  
        /// If the baseline is greater than zero and less than the smallest
        /// and largest point in the dataset, then it is assumed that the
        /// baseline value is the peak of the sample.  In this case the
        /// calculated answer is the peak height.
        /// If this value the same as BL2 and this value is less than
        /// the smallest or larger then the dataset (i.e. this value is 
        /// outside the sample dataset) then, the peak is measured from the 
        /// zero base-line.</param>
        /// <param name="BL2">Ending position of the base-line to use in
        /// the search of the peak.</param>
        /// <param name="AvgValue">Average Y-value<br>Area or intial height value</br></param> 
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean PkAvgCalc(IDataVector SampleInfo,
					Double Start, 
					Double End, 
					Double BL1, 
					Double BL2, 
					out double AvgValue)
        {
            Boolean bRet = false;

            QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

	        // pick a peak region type
            rinfo.wQRegionType = QRegionTypes.QAverageHeightAbsolute;             // Absolute peak average height

	        // set the peak region
	        rinfo.dbQSRegion = Start;
	        rinfo.dbQERegion = End;

            if (BL1 < 0.0 && BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
                rinfo.wQBasePts = 0;
                rinfo.dbQ1SBase = 0.0;
                rinfo.dbQ1EBase = 0.0;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            // set the baseline type
            else if (BL2 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL1 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL2;
                rinfo.dbQ1EBase = BL2;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL1 == BL2)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // set number of points and points as well
                rinfo.wQBasePts = 2;
                rinfo.dbQ1SBase = BL1;
                rinfo.dbQ1EBase = BL1;
                rinfo.dbQ2SBase = BL2;
                rinfo.dbQ2EBase = BL2;
            }


	        // set the baseline region indexing
	        rinfo.wQBaseRegion = 0;	// interp is default mode

	        // caculate peak average
	        if (CalculateArea(SampleInfo,rinfo))
	        {
		        bRet = true;

		        // save results
		        AvgValue = rinfo.dbCorrArea;
	        }
            else
	        {
		        AvgValue = 0.0;
	        }

            rinfo = null;

            return bRet;
        }

        /// <summary>
        /// Call the Area Obj which performs the calculation
        /// of the average Y value in the given range of the
        /// IDataVector.
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="BL1Type">Type of calculation (Average, Min, Max) on the
        /// first Baseline Start and Baseline End axis values.</param>
        /// <param name="BL11">Starting position to start the peak search.  If
        /// the baseline region is zero to start the calculation, or the value 
        /// of the baseline region are equal, the peak is measured from the 
        /// zero base-line.  
        /// If the baseline is greater than zero and less than the smallest
        /// and largest point in the dataset, then it is assumed that the
        /// baseline value is the peak of the sample.  In this case the
        /// calculated answer is the peak height.
        /// If this value the same as BL2 and this value is less than
        /// the smallest or larger then the dataset (i.e. this value is 
        /// outside the sample dataset) then, the peak is measured from the 
        /// zero base-line.</param>
        /// <param name="BL12">Ending position of the first base-line to use in
        /// the search of the peak.</param>
        /// <param name="BL2Type">Type of calculation (Average, Min, Max) on the
        /// second Baseline Start and Baseline End axis values.</param>
        /// <param name="BL21">Starting position of the second base-line to use in
        /// the search of the peak.</param>
        /// <param name="BL22">Ending position of the second base-line to use in
        /// the search of the peak.</param>
        /// <param name="AvgValue">Average Y-value<br>Area or intial height value</br></param>        
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean PkAvgCalc(IDataVector SampleInfo,
                    Double Start,
                    Double End,
                    Double BL1Type,
                    Double BL11,
                    Double BL12,
                    Double BL2Type,
                    Double BL21,
                    Double BL22,
                    out double AvgValue)
        {
            Boolean bRet = false;

            QRegionInfo rinfo = new QRegionInfo();

            rinfo.wQCalculationType = QCalculationTypes.QCorrected;       // use corrected region
            rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;     // use maximum from pick region

            // pick a peak region type
            rinfo.wQRegionType = QRegionTypes.QAverageHeightAbsolute;     // Absolute peak average height

            // set the peak region
            rinfo.dbQSRegion = Start;
            rinfo.dbQERegion = End;

            if (BL11 < 0.0 && BL21 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
                rinfo.wQBasePts = 0;
                rinfo.dbQ1SBase = 0.0;
                rinfo.dbQ1EBase = 0.0;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            // set the baseline type
            else if (BL21 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                if (BL1Type == 1.0) // Average
                    rinfo.wQBaselineType = QBaselineTypes.AveInRange;
                else if (BL1Type == 2.0) // Min
                    rinfo.wQBaselineType = QBaselineTypes.MinInRange;
                else if (BL1Type == 3.0) // Max
                    rinfo.wQBaselineType = QBaselineTypes.MaxInRange;

                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL11;
                rinfo.dbQ1EBase = BL12;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL11 < 0.0)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                if (BL2Type == 1.0) // Average
                    rinfo.wQBaselineType = QBaselineTypes.AveInRange;
                else if (BL2Type == 2.0) // Min
                    rinfo.wQBaselineType = QBaselineTypes.MinInRange;
                else if (BL2Type == 3.0) // Max
                    rinfo.wQBaselineType = QBaselineTypes.MaxInRange;

                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL21;
                rinfo.dbQ1EBase = BL22;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else if (BL11 == BL21 && BL12 == BL22)
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                // In the equal-ranges case this overload picks the baseline type from BL2Type,
                // while the other overload uses the first type.
                if (BL2Type == 1.0) // Average
                    rinfo.wQBaselineType = QBaselineTypes.AveInRange;
                else if (BL2Type == 2.0) // Min
                    rinfo.wQBaselineType = QBaselineTypes.MinInRange;
                else if (BL2Type == 3.0) // Max
                    rinfo.wQBaselineType = QBaselineTypes.MaxInRange;

                // set number of points and points as well
                rinfo.wQBasePts = 1;
                rinfo.dbQ1SBase = BL11;
                rinfo.dbQ1EBase = BL12;
                rinfo.dbQ2SBase = 0.0;
                rinfo.dbQ2EBase = 0.0;
            }
            else
            {
                rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
                if (BL1Type == 1.0 && BL2Type == 1.0) // Average, Average
                    rinfo.wQBaselineType = QBaselineTypes.AveInRange;
                else if (BL1Type == 1.0 && BL2Type == 2.0) // Average, Min
                    rinfo.wQBaselineType = QBaselineTypes.AveMinInRange;
                else if (BL1Type == 1.0 && BL2Type == 3.0) // Average, Max
                    rinfo.wQBaselineType = QBaselineTypes.AveMaxInRange;
                else if (BL1Type == 2.0 && BL2Type == 1.0) // Min, Average
                    rinfo.wQBaselineType = QBaselineTypes.MinAveInRange;
                else if (BL1Type == 2.0 && BL2Type == 2.0) // Min, Min
                    rinfo.wQBaselineType = QBaselineTypes.MinInRange;
                else if (BL1Type == 2.0 && BL2Type == 3.0) // Min, Max
                    rinfo.wQBaselineType = QBaselineTypes.MinMaxInRange;
                else if (BL1Type == 3.0 && BL2Type == 1.0) // Max, Average
                    rinfo.wQBaselineType = QBaselineTypes.MaxAveInRange;
                else if (BL1Type == 3.0 && BL2Type == 2.0) // Max, Min
                    rinfo.wQBaselineType = QBaselineTypes.MaxMinInRange;
                else if (BL1Type == 3.0 && BL2Type == 3.0) // Max, Max
                    rinfo.wQBaselineType = QBaselineTypes.MaxInRange;


                // set number of points and points as well
                rinfo.wQBasePts = 2;
                rinfo.dbQ1SBase = BL11;
                rinfo.dbQ1EBase = BL12;
                rinfo.dbQ2SBase = BL21;
                rinfo.dbQ2EBase = BL22;
            }


	        // set the baseline region indexing
	        rinfo.wQBaseRegion = 0;	// interp is default mode

	        // caculate peak average
	        if (CalculateArea(SampleInfo,rinfo))
	        {
		        bRet = true;

		        // save results
		        AvgValue = rinfo.dbCorrArea;
	        }
            else
	        {
		        AvgValue = 0.0;
	        }

            rinfo = null;

            return bRet;
        }

        /// <summary>
        /// Call the Q Area Obj which performs the calculation of the 
        /// Gaussian Full Width Maximum (i.e. perform a gaussian 
        /// Full Width at Half Maximum ( or given maximum) calculation of the 
        /// range of your X-axis).  It will return the 
        /// corrected Width.
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Pct">Percent threshold.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="WidthValue">Corrected width of data set.</param> 
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns> 
        public static Boolean PkWidthCalc(IDataVector SampleInfo,
					Double Pct,
					Double Start,
					Double End, 
					out double WidthValue)
        {
            Boolean bRet = false;
            Boolean bNegYAxis = false;

            // A percentage offset by ±1000 selects the variant that returns the threshold Y value
            // instead of a width. For example 1050 becomes 50 and -1030 becomes -30; the sign is
            // kept for the baseline choice below.
            if (Pct >= 1000.0 && Pct <= 1100.0)
            {
                bNegYAxis = true;
                Pct -= 1000.0;
            }
            else if (Pct >= -1100.0 && Pct <= -1000.0)
            {
                bNegYAxis = true;
                Pct += 1000.0;
            }

            // Zero means "not given" and defaults to half height, so 0 behaves like 50.
            if (Pct == 0.0)
                Pct = 50.0;

            QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

	        // pick a peak region type
            if (!bNegYAxis)
                rinfo.wQRegionType = QRegionTypes.QXXHAbsolute;	                // XX peak height

            else
                rinfo.wQRegionType = QRegionTypes.QXXHAbsolute_Y;

	        rinfo.dbPercentThreshold = Pct;
	        rinfo.dbQSRegion = Start;
	        rinfo.dbQERegion = End;

	        // set the baseline type
	        if( Pct >= 0.0 )
            {
                rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
	            rinfo.wQBasePts = 0;
	            rinfo.dbQ1SBase = 0.0;
	            rinfo.dbQ1EBase = 0.0;
	            rinfo.dbQ2SBase = 0.0;
	            rinfo.dbQ2EBase = 0.0;
            }
            else
	        {
                rinfo.dbPercentThreshold = -Pct;

		        rinfo.wQBaselineType = QBaselineTypes.FixedPoints;
		        // set number of points and points as well
		        rinfo.wQBasePts = 2;
		        rinfo.dbQ1SBase = Start;
		        rinfo.dbQ1EBase = Start;
		        rinfo.dbQ2SBase = End;
		        rinfo.dbQ2EBase = End;
	        }
            
	        rinfo.bUseThreshold = false;
            rinfo.wQBaseRegion = 0;	// interp is default mode

	        // caculate peak area
            if (CalculateArea(SampleInfo, rinfo))
            {
		        bRet = true;

		        // save results
		        WidthValue = rinfo.dbCorrArea;
	        }
            else
	        {
		        WidthValue = 0.0;
	        }

            rinfo = null;

            return bRet;
        }

        /// <summary>
        /// Call the Q Area Obj which performs the calculation of the 
        /// Gaussian Full Width Half-Maximum (i.e. perform a gaussian 
        /// Full Width at Half Max calculation of the range of your X-axis).  
        /// It will return the corrected Width at half height.
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Pct">Percent threshold but uses Half Max (= 50).</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="WidthValue">Corrected half width of data set.</param> 
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns> 
        public static Boolean GaussHalfWidthCalc(IDataVector SampleInfo,
						Double Pct,
						Double Start,
						Double End,
						out double WidthValue)
        {
            Boolean bRet = false;

            QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

            // Here Pct only chooses the result variant; the Gaussian fit does not use it as a
            // threshold.
            if (Pct >= 1000.0 && Pct <= 1100.0)
            {
                rinfo.wQRegionType = QRegionTypes.QGaussHalfWidth_Y;
            }
            else
            {
                rinfo.wQRegionType = QRegionTypes.QGaussHalfWidth;
            }

	        rinfo.dbQSRegion = Start;
	        rinfo.dbQERegion = End;
	        rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
	        rinfo.wQBasePts = 0;
	        rinfo.dbQ1SBase = 0.0;
	        rinfo.dbQ1EBase = 0.0;
	        rinfo.dbQ2SBase = 0.0;
            rinfo.dbQ2EBase = 0.0;
            rinfo.wQBaseRegion = 0;	// interp is default mode

	        // caculate peak area
            if (CalculateArea(SampleInfo, rinfo))
	        {
		        bRet = true;

		        // save results
		        WidthValue = rinfo.dbCorrArea;
	        }
            else
	        {
		        WidthValue = 0.0;
	        }

            rinfo = null;

            return bRet;
        }

        /// <summary>
        /// Call the Q Area Obj which performs the calculation of the 
        /// Cuton or X% Height for a dataset 
        /// It will return the corrected cuton.
        /// </summary>
        /// <param name="SampleInfo">IDataVector object containing the X and Y axis
        /// information for the sample being analyzed.</param>
        /// <param name="Pct">Percent threshold.</param>
        /// <param name="Start">At what start of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="End">At what end of the X axis do I need to
        /// perform my calculations.</param>
        /// <param name="CutonValue">Corrected Cuton or X% value of the data set.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean PkCutonCalc(IDataVector SampleInfo,
					Double Pct,
					Double Start,
					Double End, 
					out double CutonValue)
        {
            Boolean bRet = false;

            QRegionInfo rinfo = new QRegionInfo();

	        rinfo.wQCalculationType = QCalculationTypes.QCorrected;	      	// use corrected region
	        rinfo.wQBaselineSearchAlg = QBaselineSearchAlgs.CloseMax;	     // use maximum from pick region

	        // pick a peak region type
            rinfo.wQRegionType = QRegionTypes.QPctXX;		                // XX peak height

	        // The percentage is passed as given; the calculation clamps it to 1–99.9 %.
	        rinfo.dbPercentThreshold = Pct;
	        rinfo.dbQSRegion = Start;
	        rinfo.dbQERegion = End;

	        // The cut-on search here is always from the raw data without a baseline.
	        rinfo.wQBaselineType = QBaselineTypes.NoBaseline;
	        rinfo.wQBasePts = 0;
	        rinfo.dbQ1SBase = 0.0;
	        rinfo.dbQ1EBase = 0.0;
	        rinfo.dbQ2SBase = 0.0;
            rinfo.dbQ2EBase = 0.0;
            rinfo.wQBaseRegion = 0;	// interp is default mode
		
	        // caculate peak area
	        if (CalculateArea(SampleInfo, rinfo))
	        {
		        bRet = true;

		        // save results
		        CutonValue = rinfo.dbCorrArea;
	        }
            else
	        {
		        CutonValue = 0.0;
	        }

            rinfo = null;

            return bRet;
        }

        /// <summary>
        /// This function calculate the interpolated location and height
        /// of the points before, at and after the given point.
        /// </summary> 
		/// <param name="XDataArray">X values to use in the calculation.</param>
		/// <param name="YDataArray">Y values to use in the calculation.</param>
        /// <param name="PeaksUp">Flag to set whether the peaks are up or down.</param>
        /// <param name="nf1">X location of the point before.</param>
        /// <param name="nf2">X location of the center point.</param>
        /// <param name="nf3">X location of the point after.</param>
        /// <param name="nfIntLoc">Interpolated X location.</param>
        /// <param name="nfIntVal">Interpolated height.</param>
        private static void GetInterpolatedLocAndHeight(
                double[] XDataArray,
                double[] YDataArray,
                Boolean PeaksUp,
                Double nf1,
                Double nf2,
                Double nf3,
                out Double nfIntLoc,
                out Double nfIntVal )
        {
	        // Fits a parabola through three points and returns its apex position and height,
	        // mapped back to real X.
	        double a = 0.0, b = 0.0, c = 0.0, dErrorSq = 0.0, dCorrelationSq = 0.0, distance1, distance2, X0 = 0.0;
	        double[] aans = null;

            nfIntLoc = 0;
            nfIntVal = 0;
            try
            {
                distance1 = (nf2 - nf1);
		        distance2 = (nf3 - nf2);

		        // if the x points are not equally spaced, default to the center point
		        if( !BasicMathTools.Compare(distance1, distance2) )
		        {
			        nfIntLoc = nf2;
			        nfIntVal = YDataArray[1];
		        }

		        // estimate interpolation by quadratic fit
		        // a quick way to solve for the terms (assuming the center at 0 to minimize potential floating point errors)
		        if( BasicArrayMath.PolynomialLeastSquares( XDataArray, YDataArray, 2, false, false, false, false, ref dErrorSq, ref aans, ref dCorrelationSq, ref X0) )
		        {
                    if (aans == null)
			        {
				        a = 0.0;
				        b = 0.0;
				        c = 0.0;
			        }
			        else if( aans.GetLength(0) == 1 )
			        {
				        a = 0.0;
				        b = 0.0;
				        c = aans[0];
			        }
			        else if( aans.GetLength(0) == 2 )
			        {
				        a = 0.0;
				        b = aans[1];
				        c = aans[0];
			        }
			        else 
			        {
				        a = aans[2];
				        b = aans[1];
				        c = aans[0];
			        }

                    aans = null;
		        }
		        else
		        {
			        // sample may be too small, use simple variation
			        a = 0.50*(YDataArray[0] - 2.0*YDataArray[1] + YDataArray[2]);
			        b = 0.50*(YDataArray[2] - YDataArray[0]);
			        c = YDataArray[1];
		        }

                // A zero curvature means there is no apex. A flat line returns the centre point; a
                // sloped line returns whichever end lies in the peak direction.
                if (BasicMathTools.Compare(a, 0.0))
                {
			        if( BasicMathTools.Compare(b, 0.0) )
			        {
				        nfIntVal = YDataArray[1];
				        nfIntLoc = nf2;
			        }
			        else
			        {
				        if( YDataArray[0] > YDataArray[2] )
				        {
					        if( PeaksUp )
					        {
						        nfIntLoc = nf1;
						        nfIntVal = YDataArray[0];
					        }
					        else
					        {
						        nfIntLoc = nf3;
						        nfIntVal = YDataArray[2];
					        }
				        }
				        else
				        {
					        if( PeaksUp )
					        {
						        nfIntLoc = nf3;
						        nfIntVal = YDataArray[2];
					        }
					        else
					        {
						        nfIntLoc = nf1;
						        nfIntVal = YDataArray[0];
					        }
				        }
			        }
		        }
		        else
		        {
			        // The apex of a + b·t + c·t² lies at t = -b/2a. It is clamped to [-1, 1] so
			        // the answer never leaves the outer points.
			        nfIntLoc = -0.5 * b / a;		// simple quadratic solution to the slope = 0

			        if( nfIntLoc < -1.0 )
				        nfIntLoc = -1.0;
			        else if( nfIntLoc > 1.0 )
				        nfIntLoc = 1.0;

			        nfIntVal = c + nfIntLoc * (b + nfIntLoc * a);
			        // The apex position is converted back to X using the left gap. For example,
			        // with t = 0.25 and X 10, 12, 14 the location is 12.5.
			        nfIntLoc = nf2 + nfIntLoc * (nf2 - nf1);
		        }
            }
            catch (NullReferenceException)
            {
                // A null result from the fit leaves the centre location with a height of 0.
                nfIntLoc = nf2;
                nfIntVal = 0.0;
            }

	        return;
        }

        /// <summary>
        /// Performs the work of calculating the area underneath the curve.
        /// </summary> 
		/// <param name="DataVector">Data vector that contains the X and Y axis
		/// points, axis types, and sample information.</param>
		/// <param name="QRegionObj">QRegion Object with the initialization
		/// variables and settings.</param>
        /// <param name="ErrorValue">Reference variable used for error numbering.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean CalculateArea(IDataVector DataVector, QRegionInfo QRegionObj, out int ErrorValue)
        {
	        Boolean retVal = false;
	        Boolean bAnswer = false;
	        Boolean PeaksUp = false;
	        int numPts = 0, numRegionPts = 0, i = 0, ii = 0, MaxHeightLoc = 0;
	        double m = 0.0, b = 0.0, xOffset = 0.0, a2 = 0.0;
	        double x1Value = 0.0, x2Value = 0.0, x1Loc = 0.0, x2Loc = 0.0, x1 = 0.0;
	        double x_value = 0.0, x_prev = 0.0, x_next = 0.0, x_start = 0.0, x_valueStart = 0.0, xSpacing = 0.0;
	        double val = 0.0, val2 = 0.0, xout = 0.0, xout2 = 0.0, zeroBase = 0.0, far = 0.0;
	        double height1 = 0.0, height2 = 0.0, height3 = 0.0, heightNew = 0.0;
            double I_X0 = 0.0, I_X1 = 0.0, I_X2 = 0.0;
            double I_Y0 = 0.0, I_Y1 = 0.0, I_Y2 = 0.0;
            double I_YC0 = 0.0, I_YC1 = 0.0, I_YC2 = 0.0;
            double locCorr = 0.0, locUnCorr = 0.0, valCorr = 0.0, valUnCorr = 0.0;
            double dbThreshold = 0.0, threshold = -1.0, fullHeight = -1.0;
            double[] xLocInterpolated, yvals;

	        DataVectorInterfaces.IVectorAxis xAxis = null, dataAxis = null;
	        IDataVector tmpVect = null;

            // initialize answers to failures
            ErrorValue = 0;

            // sanity check input variables
            if (DataVector == null)
	        {
		        ErrorValue = 1;
		        return false;
	        }
            retVal = false;

            // Setup axis pointers etc.
            DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref xAxis);
            DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref dataAxis);

            // when doing adjusted calcs or answers, pick the baselines
	        int baseError = BaselinePick(DataVector, QRegionObj);

	        if( baseError != 0 )
	        {
		        // BaselinePick codes are scaled by 100 so they stay apart from this method's own
		        // codes 1 to 7 (for example, baseline code 3 comes back as 300).
		        ErrorValue = 100*baseError;
		        return retVal;
	        }

            // pull out a few variables in the correct subtype
	        m = QRegionObj.dbSlope;
	        b = QRegionObj.dbYIntercept;
	        xOffset = QRegionObj.dbXOffset;
	        a2 = QRegionObj.dbYQuad;

            numPts = xAxis.NumElements;
            x1Value = xAxis.First;
	        x2Value = xAxis.Last;

	        // make sure you travel especially correctly
	        if( x1Value > x2Value )
	        {
		        xout = x1Value;
		        x1Value = x2Value;
		        x2Value = xout;
	        }

            PeaksUp = dataAxis.PeaksUp;
	        // The zero offset is stored on the region object so callers can see the level
	        // uncorrected results were measured from.
	        double dbDefaultData = VectorTools.GetAreaOffset(DataVector);

            // load up the baseline offset back to this object
	        QRegionObj.dbZeroOffset = dbDefaultData;

            // initialize fixed, so users do not have to
	        QRegionTypes wRegion = QRegionObj.wQRegionType;
	        QBaselineTypes wBaseline = QRegionObj.wQBaselineType;

	        // first fix a special case where only one point has been given for the
	        // height calculation, this must be height to data point
            if (wRegion == QRegionTypes.QHeight)
	        {
		        // With fewer than three points, or a peak location exactly on a sample, there is
		        // nothing to interpolate, so the data-point calculation is used.
		        if( numPts < 3 )
			        wRegion = QRegionTypes.QHeightToDataPoint;
                else
                {
				    xAxis.PositionToIndex(QRegionObj.dbQPeakLoc, ref MaxHeightLoc);
				    xAxis.IndexToPosition(MaxHeightLoc, ref x1);
			        if( QRegionObj.dbQPeakLoc == x1 )
				        wRegion = QRegionTypes.QHeightToDataPoint;
                }
	        }
            else if (wRegion == QRegionTypes.QHeightAbsolute)
	        {
		        if( numPts < 3 )
			        wRegion = QRegionTypes.QHeightToDataPointAbsolute;
                else
                {
				    xAxis.PositionToIndex(QRegionObj.dbQPeakLoc, ref MaxHeightLoc);
				    xAxis.IndexToPosition(MaxHeightLoc, ref x1);
			        if( QRegionObj.dbQPeakLoc == x1 )
				        wRegion = QRegionTypes.QHeightToDataPointAbsolute;
                }
	        }

            // numComputedPts counts the valid samples used. Branches set it to -1 when the region
            // could not be read.
            QRegionObj.numComputedPts = 0;

            // pick which subalgorithm to call
            switch (wRegion)
	        {
                case QRegionTypes.QCog:
                case QRegionTypes.QNistCog:
			        {
				        // initialize output to failure
				        far = -1.0;

				        // get percentage threshold, if not given, use 50%
				        Double Pct = QRegionObj.dbPercentThreshold;

				        // A zero percentage means 50 %. Other values are clamped to 0.1–99.9 so
				        // the fraction stays strictly between 0 and 1.
				        if( Pct == 0.0 )
					        Pct = 50.0;
				        else if( Pct < 0.1 )
					        Pct = 0.1;
				        else if( Pct > 99.9 )
					        Pct = 99.9;

				        // This converts the percentage into the fraction of the maximum at which
				        // the edges are cut. For example Pct 20 gives 0.8, so the weighting only
				        // includes the top 20 % of the peak above the baseline.
				        Pct = (100.0 - Pct)/100.0;

                        // get peak region to compute area
				        if (QRegionObj.dbQSRegion < 0.0 && ( QRegionObj.dbQSRegion == QRegionObj.dbQERegion ))
				        {
					        // setup full region
					        xAxis.IndexToPosition(0, ref x1Loc);
					        QRegionObj.dbQSRegion = x1Loc;

                            xAxis.IndexToPosition(numPts - 1, ref x2Loc);
                            QRegionObj.dbQERegion = x2Loc;
				        }
				        else
				        {
					        // setup desired region
					        x1Loc = QRegionObj.dbQSRegion;
					        // Region ends are snapped to the nearest sample index and clamped to
					        // the array, so out-of-range positions select the first or last point
					        // rather than failing.
					        xAxis.PositionToIndex(x1Loc, ref i);
					        if( i < 0 ) i = 0;
                            if (i >= numPts) i = numPts - 1;
					        xAxis.IndexToPosition(i, ref x1Loc);
					        QRegionObj.dbQSRegion = x1Loc;

					        x2Loc = QRegionObj.dbQERegion;
					        xAxis.PositionToIndex(x2Loc, ref i);
					        if( i < 0 ) i = 0;
                            if (i >= numPts) i = numPts-1;
					        xAxis.IndexToPosition(i, ref x2Loc);
					        QRegionObj.dbQERegion = x2Loc;
				        }

				        // extract region range to use, uses index normalized x axis
				        tmpVect = VectorTools.ExtractDataVector(DataVector,
														        QRegionObj.dbQSRegion,
														        QRegionObj.dbQERegion);

				        if( tmpVect != null )
				        {
					        int nYLoc = 0;
					        double maxHeight = 0.0;
					        int nMaxLoc = 0;

					        double[] aYPtArr = null, aXPtArr = null;
					        DataVectorInterfaces.IVectorAxis tmpxAxis = null, tmpdataAxis = null;
					
					        tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref tmpxAxis);
					        tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref tmpdataAxis);

					        numRegionPts = tmpxAxis.NumElements;
					        tmpdataAxis.GetData(ref aYPtArr);

					        if( tmpxAxis.ImplicitData == false )
					        { 
						        tmpxAxis.GetData(ref aXPtArr);
						        // The edge weights and the moment walk take the region's mean step.
						        xSpacing = tmpxAxis.Spacing;
					        }
					        else
					        {
                                // implicit axis, use the spacing
						        xSpacing = xAxis.Spacing;

						        // The spacing sign is made to follow the direction of the
						        // extracted region, so x = First + spacing*i walks the same way as
						        // the data on a descending axis.
						        if( (xSpacing > 0.0) && (tmpxAxis.First > tmpxAxis.Last))
							        xSpacing = -xSpacing;
						        else if( (xSpacing < 0.0) && (tmpxAxis.First < tmpxAxis.Last))
							        xSpacing = -xSpacing;
					        }

					        if( aYPtArr != null )
					        {
                                x_start = tmpxAxis.First;
						        far = 0.0;
						        height2 = 0.0;
						        height1 = 0.0;

                                // first find the maximum value in the array
						        for (i=0; i<numRegionPts; i++) 
						        { 
							        if( tmpxAxis.ImplicitData == false )
								        x_value = aXPtArr[nYLoc];
							        else
                                        x_value = x_start + (xSpacing * i);

							        val = aYPtArr[nYLoc]; 
							        nYLoc++; 
        							
							        // A NaN or infinite sample is set to the zero offset for both
							        // the data and the baseline, so it adds zero height. It is
							        // also left out of numComputedPts.
							        if( BasicMathTools.IsNanOrInfinity(val) )
							        {
								        val = dbDefaultData;
								        xout = dbDefaultData;
							        }
							        else 
							        {
                                        xout = b + m * (x_value - xOffset);
      						            xout += a2 * (x_value - xOffset) * (x_value - xOffset);
						        
      							        QRegionObj.numComputedPts++;
							        }

							        if( i == 0 )
							        { 
								        height2 = val - xout; 
                                        // Heights of a downward peak are negated so "largest"
                                        // always means the peak apex.
                                        if (!PeaksUp)
									        height2 = -height2; 

                                        maxHeight = height2; 
                                        nMaxLoc = i; 
							        } 
							        else 
							        {
								        height3 = val - xout;
                                        if (!PeaksUp)
									        height3 = -height3; 

                                        if( height3 > maxHeight )
								        { 
									        maxHeight = height3; 
									        nMaxLoc = i; 
								        }
							        } 
						        } 

						        // now that we know the maximum value, find the threshold
						        // crossings on the left and right side
						        threshold = Pct * maxHeight;

						        double leftCross = 0.0, leftPrev = 0.0;
						        int leftLoc = 0;
						        Boolean bLeftOpen = true;

						        if( tmpxAxis.ImplicitData )
							        x_value = tmpxAxis.First + xSpacing * nMaxLoc;
						        else
							        x_value = aXPtArr[nMaxLoc];

						        height2 = 0.0;
						        nYLoc = nMaxLoc;

						        // first search left to find where we cross the threshold
						        if( nMaxLoc > 0 )
						        {
							        for( i=nMaxLoc; bLeftOpen && (i >= 0); i-- )
							        {
								        x_prev = x_value;

								        if( tmpxAxis.ImplicitData == false )
									        x_value = aXPtArr[nYLoc]; 
								        else
									        x_value = tmpxAxis.First + xSpacing * i;

								        val = aYPtArr[nYLoc];
								        nYLoc--;
								        if( BasicMathTools.IsNanOrInfinity(val) )
								        {
									        val = dbDefaultData;
									        xout = dbDefaultData;
								        }
								        else 
								        {
                                            xout = b + m * (x_value - xOffset);
                                            xout += a2 * (x_value - xOffset) * (x_value - xOffset);
								        }

								        // store away the old last value and calculate the new value
								        height1 = height2;
								        height2 = PeaksUp ? val - xout : xout - val;

								        // The walk stops at the first point below the threshold.
								        // If it reaches the array end without one, the side stays
								        // open and the result is -1.
								        if( height2 < threshold )
								        {
									        bLeftOpen = false;
									        leftLoc = i+1;
									        // Linear interpolation between the last point above
									        // the threshold and the first point below it. For
									        // example, with x_prev 10 at height 8, x 11 at height
									        // 2 and threshold 5, the crossing is 11 +
									        // (10-11)*(3/-6) = 10.5.
									        leftCross = x_value + (x_prev - x_value) * ((threshold - height2) / (height1 - height2));
									        leftPrev = x_prev;
								        } 
							        }
						        }

						        double rightCross = 0.0, rightPrev = 0.0;
						        int rightLoc = 0;
						        Boolean bRightOpen = true;

						        if( tmpxAxis.ImplicitData )
							        x_value = tmpxAxis.First + xSpacing * nMaxLoc;
						        else
							        x_value = aXPtArr[nMaxLoc];

						        height2 = 0.0;
						        nYLoc = nMaxLoc;

						        // now search right to find where we cross the threshold
						        if( nMaxLoc < numRegionPts - 1 )
						        {
							        for( i=nMaxLoc; bRightOpen && (i < numRegionPts); i++)
							        {
								        x_prev = x_value;

								        if( tmpxAxis.ImplicitData == false )
									        x_value = aXPtArr[nYLoc]; 
								        else
									        x_value = tmpxAxis.First + xSpacing * i;

								        val = aYPtArr[nYLoc];
								        nYLoc++;
								        // special case for handling nan's
								        if( BasicMathTools.IsNanOrInfinity(val) )
								        {
									        val = dbDefaultData;
									        xout = dbDefaultData;
								        }
								        else 
								        {
                                            xout = b + m * (x_value - xOffset);
                                            xout += a2 * (x_value - xOffset) * (x_value - xOffset);
								        }

								        height1 = height2;
								        height2 = PeaksUp ? val - xout : xout - val;

								        if( height2 < threshold )
								        {
									        bRightOpen = false;
									        rightLoc = i-1;

									        // calculate the intersected values
									        rightCross = x_value + (x_prev - x_value) * ((threshold - height2) / (height1 - height2));
									        rightPrev = x_prev;
								        }
							        }
						        }

						        // time to test
						        if( bLeftOpen | bRightOpen )
						        {
							        far = -1.0;
							        threshold = -1.0;
						        }
						        else
						        {
							        val = aYPtArr[leftLoc];
							        if( BasicMathTools.IsNanOrInfinity(val) )
							        {
								        val = dbDefaultData;
								        xout = dbDefaultData;
							        }
							        else 
							        {
                                        xout = b + m * (leftPrev - xOffset);
                                        xout += a2 * (leftPrev - xOffset) * (leftPrev - xOffset);
							        }
							        height2 = PeaksUp ? val - xout : xout - val;

							        // now calculate the moment and weight of the left edge
							        double sumMoment = (leftPrev - leftCross) / xSpacing * ((height2 + threshold) / 2.0 - threshold) * ((leftPrev + leftCross) / 2.0);
							        double sumWeight = (leftPrev - leftCross) / xSpacing * ((height2 + threshold) / 2.0 - threshold);

							        Boolean bHavePrev = false;
							        double prevHeight = 0.0;
							        double xMid = leftPrev - xSpacing;

                                    for (i = leftLoc; i <= rightLoc; i++)
                                    {
                                        xMid += xSpacing;

                                        // Both the current sample and the previous one must be
                                        // numbers. The first accepted point only seeds prevHeight,
                                        // so each later point adds one trapezoid between
                                        // neighbours.
                                        if (!double.IsNaN(aYPtArr[i - 1]) && !double.IsNaN(aYPtArr[i]))
                                        {
                                            // now convert this value back to a baselined value
                                            heightNew = aYPtArr[i] - b - m * (xMid - xOffset);
                                            heightNew -= a2 * (xMid - xOffset) * (xMid - xOffset);
                                            if (!PeaksUp)
                                                heightNew = -heightNew;

                                            if (!bHavePrev)
                                                bHavePrev = true;
                                            else
                                            {
                                                sumMoment += (((heightNew + prevHeight) / 2.0) - threshold) * ((xMid + xMid - xSpacing) / 2.0);
                                                sumWeight += (((heightNew + prevHeight) / 2.0) - threshold);
                                            }
                                            prevHeight = heightNew;
                                        }
                                    }

							        val = aYPtArr[rightLoc];
							        if( BasicMathTools.IsNanOrInfinity(val) )
							        {
								        val = dbDefaultData;
								        xout = dbDefaultData;
							        }
							        else 
							        {
                                        xout = b + m * (rightPrev - xOffset);
                                        xout += a2 * (rightPrev - xOffset) * (rightPrev - xOffset);
							        }

							        height2 = PeaksUp ? val - xout : xout - val;

							        sumMoment += (rightCross - rightPrev) / xSpacing * ((threshold + height2) / 2.0 - threshold) * ((rightCross + rightPrev) / 2.0);
							        sumWeight += (rightCross - rightPrev) / xSpacing * ((threshold + height2) / 2.0 - threshold);

							        // A zero total weight would divide by zero, so the result is
							        // left at its initial value.
							        if( sumWeight != 0.0 )
							        {
								        far = sumMoment;
								        far /= sumWeight;
							        }
						        }
					        }
				        }
				        else
				        {
					        QRegionObj.numComputedPts = -1;
				        }

				        // and setup and return success
				        QRegionObj.dbCorrArea = far;

				        retVal = true;
			        }
			        break;

		        case QRegionTypes.QHeight:
		        case QRegionTypes.QHeightToInterpPoint:
		        case QRegionTypes.QPeakLocInterp:
		        case QRegionTypes.QPeakValInterp:
                case QRegionTypes.QHeightAbsolute:
                    // An absolute height with no baseline measures raw Y from zero. The offset is
                    // cleared and the peak is treated as upward so the sign is never flipped.
                    if (QRegionObj.wQRegionType == QRegionTypes.QHeightAbsolute && QRegionObj.wQBaselineType == QBaselineTypes.NoBaseline)
                    {
                        dbDefaultData = 0.0;
                        PeaksUp = true;
                    }
			        bAnswer = true;

			        // if given peak point is out of the array range, ERROR OUT!
			        if( QRegionObj.dbQPeakLoc < x1Value || QRegionObj.dbQPeakLoc > x2Value )
			        {
				        ErrorValue = 2;
				        bAnswer = false;
			        }

			        if( bAnswer )
			        {
                        // find peak X axis point to use
                        numRegionPts = xAxis.NumElements;
				        x_valueStart = QRegionObj.dbQPeakLoc;

                        xAxis.PositionToIndex(x_valueStart, ref MaxHeightLoc);
      
      					// adjust to fit actual array indexes so the interpolated values
		    		    // don't index the array with -1 or numPts+1
						if (MaxHeightLoc < 1)
							MaxHeightLoc = 1;
						// The centre index is kept between 1 and n-2 so that both neighbours
						// exist. For example, on 100 points an index of 0 becomes 1 and samples 0,
						// 1 and 2 are used.
						if (MaxHeightLoc > (numRegionPts-2))
							MaxHeightLoc = (numRegionPts-2);

                        MaxHeightLoc--;
					    
                        xAxis.IndexToPosition(MaxHeightLoc, ref I_X0);
                        MaxHeightLoc++;

				        VectorTools.ExtractElement(DataVector, I_X0, out I_Y0);
				        if( BasicMathTools.IsNanOrInfinity(I_Y0) == false )
				        {
					        I_YC0 = I_Y0 - b - m * (I_X0 - xOffset);
					        I_YC0 -= a2 * (I_X0 - xOffset) * (I_X0 - xOffset);
				        }
				        else
				        {
					        ErrorValue = 3;
					        bAnswer = false;
				        }

				        xAxis.IndexToPosition(MaxHeightLoc, ref I_X1);
				        MaxHeightLoc++;

				        VectorTools.ExtractElement(DataVector, I_X1, out I_Y1);
				        if( BasicMathTools.IsNanOrInfinity(I_Y1) == false )
				        {
					        I_YC1 = I_Y1 - b - m * (I_X1 - xOffset);
					        I_YC1 -= a2 * (I_X1 - xOffset) * (I_X1 - xOffset);
				        }
				        else
				        {
					        ErrorValue = 3;
					        bAnswer = false;
				        }

				        xAxis.IndexToPosition(MaxHeightLoc, ref I_X2);
				        MaxHeightLoc++;

				        VectorTools.ExtractElement(DataVector, I_X2, out I_Y2);
				        if( BasicMathTools.IsNanOrInfinity(I_Y2) == false )
				        {
					        I_YC2 = I_Y2 - b - m * (I_X2 - xOffset);
					        I_YC2 -= a2 * (I_X2 - xOffset) * (I_X2 - xOffset);
				        }
				        else
				        {
					        ErrorValue = 3;
					        bAnswer = false;
				        }
			        }

			        if( bAnswer )
			        {
                        if (QRegionObj.wQRegionType == QRegionTypes.QPeakLocInterp)
				        {
                            // The location offset shifts all three X values equally, which moves
                            // the interpolated location but not the rescaled spacing.
                            I_X0 += QRegionObj.dbLocationOffset;
                            I_X1 += QRegionObj.dbLocationOffset;
                            I_X2 += QRegionObj.dbLocationOffset;
				        }

                        // the central point is zero and the rest of the locations are spaced relative to it
                        xLocInterpolated = new double[] { -1, 0, (I_X2 - I_X1) / (I_X1 - I_X0) };

                        // now use the xLoc and Yvalues to calculate the interpolated locations
				        yvals = new double[] { I_Y0, I_Y1, I_Y2 };
				        // Raw and baseline-corrected values are interpolated separately, because
				        // the baseline slope can move the apex.
				        GetInterpolatedLocAndHeight(xLocInterpolated, yvals, PeaksUp,
													        I_X0, I_X1, I_X2,
													        out locUnCorr, out valUnCorr);

                        xLocInterpolated = new double[] { -1, 0, (I_X2 - I_X1) / (I_X1 - I_X0) };

				        yvals = new double[] { I_YC0, I_YC1, I_YC2 };
				        GetInterpolatedLocAndHeight(	xLocInterpolated, 
													        yvals,
													        PeaksUp,
													        I_X0, I_X1, I_X2,
													        out locCorr, out valCorr);

				        // put back in any corrected values
                        if (QRegionObj.wQCalculationType == 0)
                            QRegionObj.dbQAdjustedPeakLoc = locUnCorr;
				        else
                            QRegionObj.dbQAdjustedPeakLoc = locCorr;

				        // The uncorrected height is measured from the zero offset. Values of
				        // downward peaks are negated so heights come back positive.
				        I_Y1 -= dbDefaultData;
				        valUnCorr -= dbDefaultData;
				        if( PeaksUp == false )
				        {
					        I_Y1 = -I_Y1;
					        I_YC1 = -I_YC1;
					        valUnCorr = -valUnCorr;
					        valCorr = -valCorr;
				        }

				        // save results
                        QRegionObj.dbCorrPointLoc = I_X1;
                        QRegionObj.dbUnCorrPointLoc = I_X1;
                        QRegionObj.dbCorrHeight = I_YC1;
                        QRegionObj.dbUnCorrHeight = I_Y1;

				        // The threshold window applies only when it is enabled and its two limits
				        // differ. Reversed limits are swapped first, so the order the caller gives
				        // does not matter.
				        if( QRegionObj.bUseThreshold && BasicMathTools.Compare(QRegionObj.dbThresholdLow, QRegionObj.dbThresholdHigh) == false )
				        {
					        // check for Y value outside of the range
					        if( QRegionObj.dbThresholdHigh < QRegionObj.dbThresholdLow )
					        {
						        xout = QRegionObj.dbThresholdHigh;
						        QRegionObj.dbThresholdHigh = QRegionObj.dbThresholdLow;
						        QRegionObj.dbThresholdLow = xout;
					        }

					        if( valCorr < QRegionObj.dbThresholdLow )
					        {
                                QRegionObj.dbCorrInterpLoc = double.NaN;
					        }
					        else if( valCorr > QRegionObj.dbThresholdHigh )
					        {
                                QRegionObj.dbCorrInterpLoc = double.NaN;
					        }
					        else
					        {
							    QRegionObj.dbCorrInterpLoc = locCorr;
					        }
				        }
				        else
				        {
						    QRegionObj.dbCorrInterpLoc = locCorr;
				        }

                        QRegionObj.dbUnCorrInterpLoc = locUnCorr;
                        QRegionObj.dbCorrInterpVal = valCorr;
                        QRegionObj.dbUnCorrInterpVal = valUnCorr;

                        QRegionObj.numComputedPts = 3;
                        retVal = true;
			        }
                    else
				        QRegionObj.numComputedPts = -1;
			        break;

		        case QRegionTypes.QHeightToDataPoint:
		        case QRegionTypes.QHeightToDataPointAbsolute:
                    // As for interpolated heights, an absolute height without a baseline reads raw
                    // Y with no sign change.
                    if (QRegionObj.wQRegionType == QRegionTypes.QHeightToDataPointAbsolute && QRegionObj.wQBaselineType == QBaselineTypes.NoBaseline)
                    {
                        dbDefaultData = 0.0;
                        PeaksUp = true;
                    }
			        bAnswer = true;

			        // if given peak point is out of the array range, ERROR OUT!
                    if (QRegionObj.dbQPeakLoc < x1Value || QRegionObj.dbQPeakLoc > x2Value)
			        {
				        ErrorValue = 2;
				        bAnswer = false;
			        }

			        if( bAnswer )
			        {
                        // find peak X axis point to use
                        numRegionPts = xAxis.NumElements;
				        x_valueStart = QRegionObj.dbQPeakLoc;

                        xAxis.PositionToIndex(x_valueStart, ref MaxHeightLoc);
                        xAxis.IndexToPosition(MaxHeightLoc, ref x_value);

				        VectorTools.ExtractElement(DataVector, x_value, out val);
				        if( BasicMathTools.IsNanOrInfinity(val) == false )
				        {
                            // Without a baseline the corrected height is the raw value, and the
                            // offset and sign flip below are skipped.
                            if (QRegionObj.wQBaselineType == QBaselineTypes.NoBaseline )
						        height1 = val;
					        else
					        {
						        height1 = val - b - m * (x_value - xOffset);
						        height1 -= a2 * (x_value - xOffset) * (x_value - xOffset);
					        }
				        }
				        else
				        {
					        ErrorValue = 3;
					        bAnswer = false;
				        }
			        }

			        if( bAnswer )
			        {
                        QRegionObj.dbQAdjustedPeakLoc = x_value;

				        // save results
                        if (QRegionObj.wQBaselineType != QBaselineTypes.NoBaseline)
				        {
					        val -= dbDefaultData;
					        if( PeaksUp == false )
					        {
						        val = -val;
						        height1 = -height1;
					        }
				        }

                        QRegionObj.dbCorrPointLoc = x_value;
                        QRegionObj.dbUnCorrPointLoc = x_value;
                        QRegionObj.dbCorrHeight = height1;
                        QRegionObj.dbUnCorrHeight = val;

                        QRegionObj.dbCorrInterpLoc = x_value;
                        QRegionObj.dbUnCorrInterpLoc = x_value;
                        QRegionObj.dbCorrInterpVal = height1;
                        QRegionObj.dbUnCorrInterpVal = val;

                        QRegionObj.numComputedPts = 1;
                        retVal = true;
			        }
                    else
				        QRegionObj.numComputedPts = -1;
			        break;

                case QRegionTypes.QAveRegionHeight:
                case QRegionTypes.QAveRegionHeightAbsolute:
                    if (QRegionObj.wQRegionType == QRegionTypes.QAveRegionHeightAbsolute && QRegionObj.wQBaselineType == QBaselineTypes.NoBaseline)
                    {
                        dbDefaultData = 0.0;
                        PeaksUp = true;
                    }

                    // get peak region to compute area
                    if (QRegionObj.dbQSRegion < 0.0 && (QRegionObj.dbQSRegion == QRegionObj.dbQERegion))
                    {
                        // setup full region
                        xAxis.IndexToPosition(0, ref x1Loc);
                        QRegionObj.dbQSRegion = x1Loc;

                        xAxis.IndexToPosition(numPts - 1, ref x2Loc);
                        QRegionObj.dbQERegion = x2Loc;
                    }
                    else
                    {
                        // setup desired region
                        x1Loc = QRegionObj.dbQSRegion;
                        xAxis.PositionToIndex(x1Loc, ref i);
                        if (i < 0) i = 0;
                        if (i >= numPts) i = numPts - 1;
                        xAxis.IndexToPosition(i, ref x1Loc);
                        QRegionObj.dbQSRegion = x1Loc;

                        x2Loc = QRegionObj.dbQERegion;
                        xAxis.PositionToIndex(x2Loc, ref i);
                        if (i < 0) i = 0;
                        if (i >= numPts) i = numPts - 1;
                        xAxis.IndexToPosition(i, ref x2Loc);
                        QRegionObj.dbQERegion = x2Loc;
                    }

                    // extract region range to use, uses index normalized x axis
                    tmpVect = VectorTools.ExtractDataVector(DataVector, QRegionObj.dbQSRegion, QRegionObj.dbQERegion);

                    if (tmpVect != null)
                    {
                        int nYLoc = 0;
                        double[] aYPtArr = null, aXPtArr = null;
                        DataVectorInterfaces.IVectorAxis tmpxAxis = null, tmpdataAxis = null;

                        tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref tmpxAxis);
                        tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref tmpdataAxis);

                        numRegionPts = tmpxAxis.NumElements;
                        tmpdataAxis.GetData(ref aYPtArr);

                        if (tmpxAxis.ImplicitData == false)
                        {
                            tmpxAxis.GetData(ref aXPtArr);
                        }
                        else
                        {
                            // implicit axis, use the spacing
                            xSpacing = xAxis.Spacing;

                            if ((xSpacing > 0.0) && (tmpxAxis.First > tmpxAxis.Last))
                                xSpacing = -xSpacing;
                            else if ((xSpacing < 0.0) && (tmpxAxis.First < tmpxAxis.Last))
                                xSpacing = -xSpacing;

                        }

					    if( aYPtArr != null )
					    {
						    x_start = tmpxAxis.First;
						    I_Y0 = I_Y1 = 0.0;
						    double sumX = 0.0, count = 0.0, sumUnCorr = 0.0, sumCorr = 0.0;

                            for (i = 0; i < numRegionPts; i++) 
						    { 
							    if( tmpxAxis.ImplicitData == false )
								    x_value = aXPtArr[nYLoc];
							    else
                                    x_value = x_start + (xSpacing * i);

							    val = aYPtArr[nYLoc]; 
							    nYLoc++; 
							    if( BasicMathTools.IsNanOrInfinity(val) )
							    {
								    val = dbDefaultData;
								    xout = dbDefaultData;
							    }
							    else 
							    {
								    xout = b + m * (x_value - xOffset);
								    xout += a2 * (x_value - xOffset) * (x_value - xOffset);

								    QRegionObj.numComputedPts++;
							    }

							    // The uncorrected average uses the zero offset as its reference
							    // and the corrected average uses the baseline. Both are negated
							    // for downward peaks before summing.
							    zeroBase = dbDefaultData;

							    // check if not using absolute height, keep sign bit
							    height1 = val - zeroBase;
								height2 = val - xout;
								if( PeaksUp == false )
								{
									height1 = -height1;
									height2 = -height2;
								}

                                count++;
                                sumX += x_value;
                                sumUnCorr += height1;
                                sumCorr += height2;
						    } 

							// An empty region leaves both averages at zero but still reports
							// success.
							if( count > 0.0 )
							{
								sumX /= count;
                                I_Y0 = sumUnCorr / count;
                                I_Y1 = sumCorr / count;
							}

							QRegionObj.dbCorrArea = I_Y1;
							QRegionObj.dbCorrPointLoc = sumX;
							QRegionObj.dbUnCorrArea = I_Y0;
                            QRegionObj.dbUnCorrPointLoc = sumX;
						    retVal = true;
					    }
                        else
                        {
                            ErrorValue = 4;
                            QRegionObj.numComputedPts = -1;
                        }
                    }
                    else
                    {
                        ErrorValue = 4;
                        QRegionObj.numComputedPts = -1;
                    }
			        break;

		        case QRegionTypes.QMaxRegionHeight:
		        case QRegionTypes.QMinRegionHeight:
		        case QRegionTypes.QMaxRegionHeightAbsolute:
		        case QRegionTypes.QMinRegionHeightAbsolute:
		        case QRegionTypes.QMaxRegionHeightInterp:
		        case QRegionTypes.QMinRegionHeightInterp:
                    {
                    if (QRegionObj.wQRegionType == QRegionTypes.QMaxRegionHeightAbsolute || QRegionObj.wQRegionType == QRegionTypes.QMinRegionHeightAbsolute)
                    {
                        if (QRegionObj.wQBaselineType == QBaselineTypes.NoBaseline)
                        {
                            dbDefaultData = 0.0;
                            PeaksUp = true;
                        }
                    }

			        Boolean bFindMax = true;
			        switch( wRegion )
			        {
				        default:
					        break;

				        case QRegionTypes.QMinRegionHeight:
				        case QRegionTypes.QMinRegionHeightAbsolute:
				        case QRegionTypes.QMinRegionHeightInterp:
					        bFindMax = false;
					        break;
			        }

			        // get peak region to compute area
			        if( QRegionObj.dbQSRegion < 0.0 && ( QRegionObj.dbQSRegion == QRegionObj.dbQERegion ))
			        {
				        // setup full region
				        xAxis.IndexToPosition(0, ref x1Loc);
				        QRegionObj.dbQSRegion = x1Loc;

                        xAxis.IndexToPosition(numPts-1, ref x2Loc);
			            QRegionObj.dbQERegion = x2Loc;
			        }
			        else
			        {
				        // setup desired region
				        x1Loc = QRegionObj.dbQSRegion;
				        x2Loc = QRegionObj.dbQERegion;

				        if( x1Loc> x2Loc)
				        {
					        x1Loc = QRegionObj.dbQERegion;
					        x2Loc = QRegionObj.dbQSRegion;
				        }

				        xAxis.PositionToIndex(x1Loc, ref i);
                        // Interpolated min/max types widen the region by one sample on each side.
                        // This gives an extreme at the region edge neighbours for the three-point
                        // fit; those extra samples are skipped in the scan below.
                        if (wRegion == QRegionTypes.QMaxRegionHeightInterp || wRegion == QRegionTypes.QMinRegionHeightInterp)
					        i--;

					    if( i < 0 ) i = 0;
                        if (i >= numPts) i = numPts - 1;
					    xAxis.IndexToPosition(i, ref x1Loc);
					    QRegionObj.dbQSRegion = x1Loc;

					    xAxis.PositionToIndex(x2Loc, ref i);
                        if (wRegion == QRegionTypes.QMaxRegionHeightInterp || wRegion == QRegionTypes.QMinRegionHeightInterp)
					        i++;

					    if( i < 0 ) i = 0;
                        if (i >= numPts) i = numPts - 1;
					    xAxis.IndexToPosition(i, ref x2Loc);
					    QRegionObj.dbQERegion = x2Loc;
			        }

			        // extract region range to use, uses index normalized x axis
			        tmpVect = VectorTools.ExtractDataVector(DataVector,QRegionObj.dbQSRegion,QRegionObj.dbQERegion);

					if( tmpVect != null )
					{
						int nYLoc = 0;
						double[] aYPtArr = null, aXPtArr = null;
						DataVectorInterfaces.IVectorAxis tmpxAxis = null, tmpdataAxis = null;

						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref tmpxAxis);
						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref tmpdataAxis);

						numRegionPts = tmpxAxis.NumElements;
						tmpdataAxis.GetData(ref aYPtArr);

						if( tmpxAxis.ImplicitData == false )
						{ 
							tmpxAxis.GetData(ref aXPtArr);
						}
						else
						{
							// implicit axis, use the spacing
							xSpacing = xAxis.Spacing;

							if( (xSpacing > 0.0) && (tmpxAxis.First > tmpxAxis.Last))
								xSpacing = -xSpacing;
							else if( (xSpacing < 0.0) && (tmpxAxis.First < tmpxAxis.Last))
								xSpacing = -xSpacing;

						}

						if( aYPtArr != null )
						{
							x_start = tmpxAxis.First;
							height1 = height2 = 0.0;
							locUnCorr = locCorr = 0.0;
							int nStart = 0;
							int nEnd = numRegionPts;

							// adjust for inclusion of extra dataset
							if( wRegion == QRegionTypes.QMaxRegionHeightInterp || wRegion == QRegionTypes.QMinRegionHeightInterp )
							{
								// The scan starts one sample in, so the extra edge samples are
								// only neighbours and never the reported extreme.
								nYLoc = 1;
								nStart = 1;
								nEnd = numRegionPts - 1;
							}

							// for each point, scan for largest or smallest value
							for (i = nStart; i < nEnd; i++) 
							{ 
								if( tmpxAxis.ImplicitData == false )
									x_value = aXPtArr[nYLoc];
								else
									x_value = x_start + (xSpacing * i);

								val = aYPtArr[nYLoc]; 
								nYLoc++; 
								if( BasicMathTools.IsNanOrInfinity(val) )
								{
									val = dbDefaultData;
									xout = dbDefaultData;
								}
								else 
								{
									// compute offset for this x_value
									xout = b + m * (x_value - xOffset);
									xout += a2 * (x_value - xOffset) * (x_value - xOffset);
									QRegionObj.numComputedPts++;
								}

								zeroBase = dbDefaultData;

								if( i == nStart )
								{
                                    height1 = val - zeroBase;
									// Only the absolute-maximum type compares magnitudes. The
									// minimum types keep the sign, so the most negative value
									// wins.
									if( wRegion == QRegionTypes.QMaxRegionHeightAbsolute)
										height1 = System.Math.Abs(height1);

									locUnCorr = x_value;
                                    height2 = val - xout;
                                    if (wRegion == QRegionTypes.QMaxRegionHeightAbsolute)
										height2 = System.Math.Abs(height2);

									locCorr = x_value;
								}
								else
								{
									// check if not using absolute height, keep sign bit
									height3 = val - zeroBase;
									if( wRegion == QRegionTypes.QMaxRegionHeightAbsolute)
										height3 = System.Math.Abs(height3);
									heightNew = val - xout;
                                    if (wRegion == QRegionTypes.QMaxRegionHeightAbsolute)
										heightNew = System.Math.Abs(heightNew);

									// Strict comparisons keep the first point on a tie.
									if( ( height3 > height1 && bFindMax ) || ( height3 < height1 && !bFindMax ) )
									{
										height1 = height3;
										locUnCorr = x_value;
									}

									if( ( heightNew > height2 && bFindMax ) || ( heightNew < height2 && !bFindMax ) )
									{
										height2 = heightNew;
										locCorr = x_value;
									}
								}
							} 

							// Negating after the scan returns downward peaks with their original
							// sign.
							if( PeaksUp == false )
							{
								height1 = -height1;
								height2 = -height2;    
							}

							// save results for all returns
							QRegionObj.dbCorrArea = height2;
							QRegionObj.dbCorrPointLoc = locCorr;	
							QRegionObj.dbUnCorrArea = height1;
							QRegionObj.dbUnCorrPointLoc = locUnCorr;	

							// setup location of interpolated maximum
							if( wRegion == QRegionTypes.QMaxRegionHeightInterp || wRegion == QRegionTypes.QMinRegionHeightInterp )
							{
								bAnswer = true;

								// The located extreme is mapped back to an index in the extracted
								// region and clamped to 1..n-2, so its neighbours exist for the
								// fit.
								tmpxAxis.PositionToIndex(locCorr, ref MaxHeightLoc);
								if( MaxHeightLoc < 1 )
									MaxHeightLoc = 1;
								if( MaxHeightLoc > (numRegionPts-2) )
									MaxHeightLoc = (numRegionPts-2);

								MaxHeightLoc--;
								    
								tmpxAxis.IndexToPosition(MaxHeightLoc, ref I_X0);
								MaxHeightLoc++;
				
								VectorTools.ExtractElement(DataVector, I_X0, out I_Y0);
								if( BasicMathTools.IsNanOrInfinity(I_Y0) == false )
								{
									I_YC0 = I_Y0 - b - m * (I_X0 - xOffset);
									I_YC0 -= a2 * (I_X0 - xOffset) * (I_X0 - xOffset);
								}
								else
								{
									bAnswer = false;
								}

								tmpxAxis.IndexToPosition(MaxHeightLoc, ref I_X1);
								MaxHeightLoc++;

								VectorTools.ExtractElement(DataVector, I_X1, out I_Y1);
								if( BasicMathTools.IsNanOrInfinity(I_Y1) == false )
								{
									I_YC1 = I_Y1 - b - m * (I_X1 - xOffset);
									I_YC1 -= a2 * (I_X1 - xOffset) * (I_X1 - xOffset);
								}
								else
								{
									bAnswer = false;
								}

								tmpxAxis.IndexToPosition(MaxHeightLoc, ref I_X2);
								MaxHeightLoc++;

								VectorTools.ExtractElement(DataVector, I_X2, out I_Y2);
								if( BasicMathTools.IsNanOrInfinity(I_Y2) == false )
								{
									I_YC2 = I_Y2 - b - m * (I_X2 - xOffset);
									I_YC2 -= a2 * (I_X2 - xOffset) * (I_X2 - xOffset);
								}
								else
								{
									bAnswer = false;
								}

								if( bAnswer )
								{
                                    xLocInterpolated = new double[] { -1, 0, (I_X2 - I_X1) / (I_X1 - I_X0) };

                                    // now use the xLoc and Yvalues to calculate the interpolated locations
									yvals = new double[] { I_Y0, I_Y1, I_Y2 };
									GetInterpolatedLocAndHeight(	xLocInterpolated, 
																	yvals,
																	PeaksUp,
																	I_X0, I_X1, I_X2,
																	out locUnCorr, out valUnCorr);

                                    xLocInterpolated = new double[] { -1, 0, (I_X2 - I_X1) / (I_X1 - I_X0) };

									yvals = new double[] { I_YC0, I_YC1, I_YC2 };
									GetInterpolatedLocAndHeight(	xLocInterpolated, 
																	yvals,
																	PeaksUp,
																	I_X0, I_X1, I_X2,
																	out locCorr, out valCorr);

									// save results for all returns
									valUnCorr -= dbDefaultData;
									if( PeaksUp == false )
									{
										valUnCorr = -valUnCorr;
										valCorr = -valCorr;
									}

									QRegionObj.dbCorrArea = valCorr;
									QRegionObj.dbCorrPointLoc = locCorr;	
									QRegionObj.dbUnCorrArea = valUnCorr;
									QRegionObj.dbUnCorrPointLoc = locUnCorr;	
								}
							}
						
							retVal = true;
						}
                        else
                        {
                            ErrorValue = 4;
                            QRegionObj.numComputedPts = -1;
                        }
					}
                    else
                    {
                        ErrorValue = 4;
                        QRegionObj.numComputedPts = -1;
                    }
                    }
			        break;

                case QRegionTypes.QAbsMaxRegionHeight:
	            case QRegionTypes.QMaxRegionHgtLocN:
	            case QRegionTypes.QMinRegionHgtLocN:
				    // Unsupported types set code 5 and return false without touching the results.
				    ErrorValue = 5;
				    break;

		        case QRegionTypes.QAreaToHalfHeight:
		        case QRegionTypes.QAreaToFractionHeight:
			        // we really aren't doing this so, don't act like we will
			        ErrorValue = 5;
			        break;

		        case QRegionTypes.QArea:
		        case QRegionTypes.QComputeAreaRegion:
			        // get peak region to compute area
			        x1Loc = QRegionObj.dbQSRegion;
			        xAxis.PositionToIndex(x1Loc, ref i);
					if( i < 0 ) i = 0;
                    if (i >= numPts) i = numPts - 1;
                    xAxis.IndexToPosition(i, ref x1Loc);
			        QRegionObj.dbQSRegion= x1Loc;

			        x2Loc = QRegionObj.dbQERegion;
			        xAxis.PositionToIndex(x2Loc, ref i);
					if( i < 0 ) i = 0;
                    if (i >= numPts) i = numPts - 1;
                    xAxis.IndexToPosition(i, ref x2Loc);
			        QRegionObj.dbQERegion= x2Loc;

			        // extract region range to use, uses index normalized x axis
			        tmpVect = VectorTools.ExtractDataVector(DataVector,QRegionObj.dbQSRegion, QRegionObj.dbQERegion);

					if( tmpVect != null )
					{
						int nYLoc = 0;
						double[] aYPtArr = null, aXPtArr = null;
						DataVectorInterfaces.IVectorAxis tmpxAxis = null, tmpdataAxis = null;

						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref tmpxAxis);
						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref tmpdataAxis);

						numRegionPts = tmpxAxis.NumElements;
						tmpdataAxis.GetData(ref aYPtArr);

						if( tmpxAxis.ImplicitData == false )
						{ 
							tmpxAxis.GetData(ref aXPtArr);
						}
						else
						{
							// implicit axis, use the spacing
							xSpacing = xAxis.Spacing;

							if( (xSpacing > 0.0) && (tmpxAxis.First > tmpxAxis.Last))
								xSpacing = -xSpacing;
							else if( (xSpacing < 0.0) && (tmpxAxis.First < tmpxAxis.Last))
								xSpacing = -xSpacing;

						}

						if( aYPtArr != null )
						{
							x_start = tmpxAxis.First;
							I_Y0 = I_Y1 = far = 0.0;

							// for each pair of points, sum the trapezoids
							for (i = 0; i < (numRegionPts-1); i++) 
							{ 
								if( tmpxAxis.ImplicitData == false )
								{ 
									x_value = aXPtArr[nYLoc];
									x_next = aXPtArr[nYLoc+1];
								}
								else
								{
									x_value = x_start + (xSpacing * i);
									x_next = x_value + xSpacing;
								}

								val = aYPtArr[nYLoc]; 
								val2 = aYPtArr[nYLoc+1]; 
								nYLoc++; 
								if( BasicMathTools.IsNanOrInfinity(val))
								{
									val = dbDefaultData;
									xout = dbDefaultData;
								}
								else 
								{
									xout = b + m * (x_value - xOffset);
									xout += a2 * (x_value - xOffset) * (x_value - xOffset);

									QRegionObj.numComputedPts++;
								}

								if( BasicMathTools.IsNanOrInfinity(val2) )
								{
									val2 = dbDefaultData;
									xout2 = dbDefaultData;
								}
								else 
								{
                                    xout2 = b + m * (x_next - xOffset);
                                    xout2 += a2 * (x_next - xOffset) * (x_next - xOffset);
								}

								zeroBase = dbDefaultData;

								double width = x_next - x_value;
								// The absolute width keeps areas positive on a descending X axis.
								if( width < 0.0 )
									width = -width;

								// Trapezoid sums. For example, with one interval of width 1, data
								// 4 and 6, and baseline 1 and 1: data area 5, baseline area 1,
								// corrected area 4.
								I_Y0 += width * (val + val2)/2.0;                   // area under the data
								I_Y1 += width * (xout + xout2)/2.0;                 // area under the baseline
								far += width * zeroBase;                            // area under the zero offset
							} 

                            // Corrected area is the data minus the baseline; uncorrected area is
                            // the data minus the flat zero-offset level.
                            I_Y1 = I_Y0 - I_Y1;
                            I_Y0 -= far;
				
							// Negating gives a downward peak a positive area.
							if( PeaksUp == false )
							{
								I_Y0 = -I_Y0;
								I_Y1 = -I_Y1;
							}

							// save results for all returns
							QRegionObj.dbCorrArea = I_Y1;
							QRegionObj.dbUnCorrArea = I_Y0;
							retVal = true;
						}
                        else
                        {
                            ErrorValue = 4;
                            QRegionObj.numComputedPts = -1;
                        }
					}
                    else
                    {
                        ErrorValue = 4;
                        QRegionObj.numComputedPts = -1;
                    }
			        break;

		        case QRegionTypes.QAverageHeight:
		        case QRegionTypes.QAverageHeightAbsolute:
                    if (QRegionObj.wQRegionType == QRegionTypes.QAverageHeightAbsolute && QRegionObj.wQBaselineType == QBaselineTypes.NoBaseline)
                    {
                        dbDefaultData = 0.0;
                        PeaksUp = true;
                    }

			        // get peak calc region
			        x1Loc = QRegionObj.dbQSRegion;
			        xAxis.PositionToIndex(x1Loc, ref i);
					if( i < 0 ) i = 0;
                    if (i >= numPts) i = numPts - 1;
                    xAxis.IndexToPosition(i, ref x1Loc);
			        QRegionObj.dbQSRegion = x1Loc;

			        x2Loc = QRegionObj.dbQERegion;
			        xAxis.PositionToIndex(x2Loc, ref i);
					if( i < 0 ) i = 0;
                    if (i >= numPts) i = numPts - 1;
                    xAxis.IndexToPosition(i, ref x2Loc);
			        QRegionObj.dbQERegion = x2Loc;

			        // extract region range to use, uses index normalized x axis
			        tmpVect = VectorTools.ExtractDataVector(DataVector,QRegionObj.dbQSRegion,QRegionObj.dbQERegion);

					if( tmpVect != null )
					{
						int nYLoc = 0;
						double[] aYPtArr = null, aXPtArr = null;
						DataVectorInterfaces.IVectorAxis tmpxAxis = null, tmpdataAxis = null;

						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref tmpxAxis);
						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref tmpdataAxis);

						numRegionPts = tmpxAxis.NumElements;
						tmpdataAxis.GetData(ref aYPtArr);

						if( tmpxAxis.ImplicitData == false )
						{ 
							tmpxAxis.GetData(ref aXPtArr);
						}
						else
						{
							// implicit axis, use the spacing
							xSpacing = xAxis.Spacing;

							if( (xSpacing > 0.0) && (tmpxAxis.First > tmpxAxis.Last))
								xSpacing = -xSpacing;
							else if( (xSpacing < 0.0) && (tmpxAxis.First < tmpxAxis.Last))
								xSpacing = -xSpacing;

						}

						if( aYPtArr != null )
						{
							x_start = tmpxAxis.First;
							double count = 0.0;
							I_Y0 = I_Y1 = far = 0.0;

							// for each point, sum the data, baseline and offset values
							for (i = 0; i < numRegionPts; i++) 
							{ 
								if( tmpxAxis.ImplicitData == false )
									x_value = aXPtArr[nYLoc];
								else
									x_value = x_start + (xSpacing * i);

								val = aYPtArr[nYLoc];
								nYLoc++; 
								if( BasicMathTools.IsNanOrInfinity(val) )
								{
									val = dbDefaultData;
									xout = dbDefaultData;
								}
								else 
								{
									xout = b + m * (x_value - xOffset);
									xout += a2 * (x_value - xOffset) * (x_value - xOffset);

									QRegionObj.numComputedPts++;
								}

								zeroBase = dbDefaultData;

								I_Y0 += val;
								I_Y1 += xout;
								far += zeroBase;
								count++;
							} 

							// Subtracting the totals before dividing gives the mean corrected
							// height. For example, data 3, 5, 7 over baseline 1, 1, 1 gives
							// (15-3)/3 = 4.
							I_Y1 = I_Y0 - I_Y1;
							I_Y0 -= far;

							if( count > 0.0 )
							{
								I_Y1 /= count;
								I_Y0 /= count;
							}

							// save results for all returns
							QRegionObj.dbCorrArea = I_Y1;
							QRegionObj.dbUnCorrArea = I_Y0;
							retVal = true;
						}
                        else
                        {
                            ErrorValue = 4;
                            QRegionObj.numComputedPts = -1;
                        }
                    }
                    else
                    {
                        ErrorValue = 4;
                        QRegionObj.numComputedPts = -1;
                    }
			        break;

		        case QRegionTypes.QFWHM:
		        case QRegionTypes.QXXH:
		        case QRegionTypes.QFWHMAbsolute:
		        case QRegionTypes.QXXHAbsolute:
		        case QRegionTypes.QFWHM_Y:
		        case QRegionTypes.QXXH_Y:
		        case QRegionTypes.QFWHMAbsolute_Y:
		        case QRegionTypes.QXXHAbsolute_Y:
		        case QRegionTypes.QFWHMFromZero:
		        {
			        // initialize answer
			        far = -1.0;

					// get percentage threshold
                    dbThreshold = QRegionObj.dbPercentThreshold/100.0;

					// Half-maximum types ignore the given percentage and always use 0.5.
					if( QRegionObj.wQRegionType == QRegionTypes.QFWHM || QRegionObj.wQRegionType == QRegionTypes.QFWHMAbsolute || QRegionObj.wQRegionType == QRegionTypes.QFWHM_Y || QRegionObj.wQRegionType == QRegionTypes.QFWHMAbsolute_Y || QRegionObj.wQRegionType == QRegionTypes.QFWHMFromZero )
						dbThreshold = 0.5;		// half max is 0.5*max

					// Clamping to 1–99.9 % keeps the threshold strictly between the bottom and the
					// top, so crossings can exist on both sides.
					if( dbThreshold < 0.01 )
						dbThreshold = 0.01;		// clamp to 1%
					else if( dbThreshold > (0.999))
						dbThreshold = 0.999;		// clamp to 99.9%

                    // Without a baseline, absolute width types measure raw Y with no offset or sign flip.
                    if ((QRegionObj.wQRegionType == QRegionTypes.QFWHMAbsolute || QRegionObj.wQRegionType == QRegionTypes.QXXHAbsolute || QRegionObj.wQRegionType == QRegionTypes.QFWHMAbsolute_Y || QRegionObj.wQRegionType == QRegionTypes.QXXHAbsolute_Y) && QRegionObj.wQBaselineType == QBaselineTypes.NoBaseline)
                    {
                        dbDefaultData = 0.0;
                        PeaksUp = true;
                    }

			        // get peak calc region
                    if (QRegionObj.dbQSRegion < 0.0 && (QRegionObj.dbQSRegion == QRegionObj.dbQERegion))
			        {
				        // setup full region
				        xAxis.IndexToPosition(0, ref x1Loc);
				        QRegionObj.dbQSRegion = x1Loc;

				        xAxis.IndexToPosition(numPts-1, ref x2Loc);
				        QRegionObj.dbQERegion = x2Loc;
			        }
			        else
			        {
				        // setup desired region
				        x1Loc = QRegionObj.dbQSRegion;
				        xAxis.PositionToIndex(x1Loc, ref i);
						if( i < 0 ) i = 0;
                        if (i >= numPts) i = numPts - 1;
                        xAxis.IndexToPosition(i, ref x1Loc);
				        QRegionObj.dbQSRegion = x1Loc;

				        x2Loc = QRegionObj.dbQERegion;
				        xAxis.PositionToIndex(x2Loc, ref i);
						if( i < 0 ) i = 0;
                        if (i >= numPts) i = numPts - 1;
                        xAxis.IndexToPosition(i, ref x2Loc);
				        QRegionObj.dbQERegion = x2Loc;
			        }

			        // extract region range to use, uses index normalized x axis
			        tmpVect = VectorTools.ExtractDataVector(DataVector,
													        QRegionObj.dbQSRegion,
													        QRegionObj.dbQERegion);

					if( tmpVect != null )
					{
						int nYLoc = 0, nMaxLoc = 0;
						double maxHeight = 0.0, minHeight = 0.0;
						double[] aYPtArr = null, aXPtArr = null;
						DataVectorInterfaces.IVectorAxis tmpxAxis = null, tmpdataAxis = null;

						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref tmpxAxis);
						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref tmpdataAxis);

						numRegionPts = tmpxAxis.NumElements;
						tmpdataAxis.GetData(ref aYPtArr);

						if( tmpxAxis.ImplicitData == false )
						{ 
							tmpxAxis.GetData(ref aXPtArr);
						}
						else
						{
							// implicit axis, use the spacing
							xSpacing = xAxis.Spacing;

							if( (xSpacing > 0.0) && (tmpxAxis.First > tmpxAxis.Last))
								xSpacing = -xSpacing;
							else if( (xSpacing < 0.0) && (tmpxAxis.First < tmpxAxis.Last))
								xSpacing = -xSpacing;

						}

						if( aYPtArr != null )
						{
							x_start = tmpxAxis.First;
							far = 0.0;

							// first look for the top and bottom of the data
							for (i=0; i<numRegionPts; i++) 
							{ 
								if( tmpxAxis.ImplicitData == false )
									x_value = aXPtArr[nYLoc];
								else
									x_value = x_start + (xSpacing * i);

								val = aYPtArr[nYLoc]; 
								nYLoc++; 
								if( BasicMathTools.IsNanOrInfinity(val) )
								{
									val = dbDefaultData;
									xout = dbDefaultData;
								}
								else 
								{
									xout = b + m * (x_value - xOffset);
									xout += a2 * (x_value - xOffset) * (x_value - xOffset);

									QRegionObj.numComputedPts++;
								}

								if( i == 0 )
								{
									height2 = val - xout;
									if( PeaksUp == false )
										height2 = -height2;
									minHeight = height2;    // init variables
									maxHeight = height2;    // init variables
									nMaxLoc = i;
								} 
								else
								{
									height3 = val - xout;
									if( PeaksUp == false )
										height3 = -height3;

									if( height3 < minHeight )
										minHeight = height3;
                                    if (height3 > maxHeight)
									{
										maxHeight = height3;
										nMaxLoc = i;
									}
								}
                            } 

                            double leftCross, rightCross;
                            Boolean bLeftOpen, bRightOpen;
                            if (wRegion == QRegionTypes.QFWHMFromZero)
                            {
                                double[] height1m = new double[3];
                                double[] height2m = new double[3];
                                
                                // The apex index is kept off the region edges so the three-point
                                // fit has neighbours on both sides.
                                if (nMaxLoc <= 0)
                                    nMaxLoc = 1;
                                else if (nMaxLoc >= (numRegionPts - 1))
                                    nMaxLoc = numRegionPts - 2;

                                if (tmpxAxis.ImplicitData == false)
                                {
                                    height1m[0] = aXPtArr[nMaxLoc - 1];
                                    height1m[1] = aXPtArr[nMaxLoc];
                                    height1m[2] = aXPtArr[nMaxLoc + 1];
                                }
                                else
                                {
                                    height1m[0] = tmpxAxis.First + xSpacing * (nMaxLoc - 1);
                                    height1m[1] = tmpxAxis.First + xSpacing * nMaxLoc;
                                    height1m[2] = tmpxAxis.First + xSpacing * (nMaxLoc + 1);
                                }

                                I_X0 = height1m[0];
                                I_X1 = height1m[1];
                                I_X2 = height1m[2];

                                height1m[0] = -1;
                                height1m[1] = 0;
                                height1m[2] = (I_X2 - I_X1) / (I_X1 - I_X0);

                                xout = b + m * (I_X0 - xOffset);
                                xout += a2 * (I_X0 - xOffset) * (I_X0 - xOffset);
                                height2m[0] = aYPtArr[nMaxLoc - 1] - xout;

                                xout = b + m * (I_X1 - xOffset);
                                xout += a2 * (I_X1 - xOffset) * (I_X1 - xOffset);
                                height2m[1] = aYPtArr[nMaxLoc] - xout;

                                xout = b + m * (I_X2 - xOffset);
                                xout += a2 * (I_X2 - xOffset) * (I_X2 - xOffset);
                                height2m[2] = aYPtArr[nMaxLoc + 1] - xout;

                                if (PeaksUp == false)
                                {
                                    height2m[0] = -height2m[0];
                                    height2m[1] = -height2m[1];
                                    height2m[2] = -height2m[2];
                                }

                                GetInterpolatedLocAndHeight(height1m, height2m, PeaksUp,
                                                                                I_X0, I_X1, I_X2,
                                                                                out locCorr, out valCorr);

                                // Measured from zero, the full height is the interpolated apex
                                // height and the threshold is a fraction of it.
                                fullHeight = valCorr;
                                threshold = dbThreshold * valCorr;
                            }
                            else
                            {
                                fullHeight = maxHeight - minHeight;
                                // Otherwise the threshold is a fraction of the span above the
                                // region minimum. For example, with min 2, max 12 and 50 %, the
                                // threshold is 7.
                                threshold = dbThreshold * (maxHeight - minHeight) + minHeight;
                            }

					        // now that we know how tall the signal is, find the crossings
					        leftCross = 0.0;
					        bLeftOpen = true;

							if( tmpxAxis.ImplicitData )
								x_value = tmpxAxis.First + (xSpacing * nMaxLoc);
							else
								x_value = aXPtArr[nMaxLoc];

							height2 = 0.0;
							nYLoc = nMaxLoc;
							// scan to the left of indicated peak to find crossover bottom
							for( i=nMaxLoc; bLeftOpen && (i >= 0); i-- )
							{
								x_prev = x_value;

								if( tmpxAxis.ImplicitData == false )
									x_value = aXPtArr[nYLoc];
								else
									x_value = tmpxAxis.First + (xSpacing * i); 

								val = aYPtArr[nYLoc];
								nYLoc--;
								if( BasicMathTools.IsNanOrInfinity(val) )
								{
									val = dbDefaultData;
									xout = dbDefaultData;
								}
								else 
								{
									xout = b + m * (x_value - xOffset);
									xout += a2 * (x_value - xOffset) * (x_value - xOffset);
								}

								// store away the old last value and calculate the new value
                                height1 = height2;
                                height2 = val - xout;

                                if (PeaksUp == false)
                                    height2 = -height2;

								// get crossing location
								if( height2 < threshold )
								{
									bLeftOpen = false;
									leftCross = x_value + (x_prev - x_value) * ((threshold - height2) / (height1 - height2));
								}
							}

							rightCross = 0.0;
							bRightOpen = true;

							if( tmpxAxis.ImplicitData )
								x_value = tmpxAxis.First + (xSpacing * nMaxLoc);
							else
								x_value = aXPtArr[nMaxLoc];

							height2 = 0.0;
							nYLoc = nMaxLoc;

							// scan to the right of indicated peak to find crossover bottom
							for( i=nMaxLoc; bRightOpen && (i < numRegionPts); i++)
							{
								x_prev = x_value;

								if( tmpxAxis.ImplicitData == false )
									x_value = aXPtArr[nYLoc]; 
								else
                                    x_value = tmpxAxis.First + (xSpacing * i); 

								val = aYPtArr[nYLoc];
								nYLoc++;

								// special case for handling nan's
                                if (BasicMathTools.IsNanOrInfinity(val))
								{
									val = dbDefaultData;
									xout = dbDefaultData;
								}
								else 
								{
									xout = b + m * (x_value - xOffset);
									xout += a2 * (x_value - xOffset) * (x_value - xOffset);
								}

                                height1 = height2;
                                height2 = val - xout;

                                if (PeaksUp == false)
                                    height2 = -height2;

								// get crossing location
								if( height2 < threshold )
								{
									bRightOpen = false;
									rightCross = x_value + (x_prev - x_value) * ((threshold - height2) / (height1 - height2));
								}
							}

							// time to test
							if( bLeftOpen | bRightOpen )
							{
                                far = -1.0;
                                threshold = -1.0;
							}
                            else if (QRegionObj.bUseThreshold && BasicMathTools.Compare(QRegionObj.dbThresholdLow, QRegionObj.dbThresholdHigh) == false)
                            {
                                if (QRegionObj.dbThresholdHigh < QRegionObj.dbThresholdLow)
                                {
                                    xout = QRegionObj.dbThresholdHigh;
                                    QRegionObj.dbThresholdHigh = QRegionObj.dbThresholdLow;
                                    QRegionObj.dbThresholdLow = xout;
                                }

                                // The threshold window here filters on the full peak height. A
                                // peak outside the window reports -1 instead of a width.
                                if (fullHeight < QRegionObj.dbThresholdLow)
                                {
                                    far = -1.0;
                                }
                                else if (fullHeight > QRegionObj.dbThresholdHigh)
                                {
                                    far = -1.0;
                                }
                                else if (rightCross > leftCross)
                                    far = rightCross - leftCross;
                                else
                                    far = leftCross - rightCross;
                            }
							else if( rightCross > leftCross )
								far = rightCross - leftCross;
							else
								far = leftCross - rightCross;
						}
                        else
                        {
                            ErrorValue = 4;
                            QRegionObj.numComputedPts = -1;
                        }
                    }
                    else
                    {
                        ErrorValue = 4;
                        QRegionObj.numComputedPts = -1;
                    }

			        // and setup and return success
			        QRegionObj.dbCorrArea = far;
                    // The _Y variants return the threshold height rather than the width, and this
                    // overrides the width set above.
                    if (QRegionObj.wQRegionType == QRegionTypes.QXXH_Y || QRegionObj.wQRegionType == QRegionTypes.QXXHAbsolute_Y || QRegionObj.wQRegionType == QRegionTypes.QFWHM_Y || QRegionObj.wQRegionType == QRegionTypes.QFWHMAbsolute_Y)
                        QRegionObj.dbCorrArea = threshold;

			        // Success is reported even when extraction failed or no crossing was found;
			        // the result is then -1 or 0 and ErrorValue tells the cases apart.
			        retVal = true;
    		    }
			    break;

		        case QRegionTypes.QRMSNoise:	// root-mean-square (RMS) noise between two points
		        case QRegionTypes.QPPNoise:		 // peak to peak noise between two points
					{
						// get peak region to compute area
						x1Loc = QRegionObj.dbQSRegion;
						xAxis.PositionToIndex(x1Loc, ref i);
						if( i < 0 ) i = 0;
                        if (i >= numPts) i = numPts - 1;
						xAxis.IndexToPosition(i, ref x1Loc);
						QRegionObj.dbQSRegion = x1Loc;

						x2Loc = QRegionObj.dbQERegion;
						xAxis.PositionToIndex(x2Loc, ref i);
						if( i < 0 ) i = 0;
                        if (i >= numPts) i = numPts - 1;
						xAxis.IndexToPosition(i, ref x2Loc);
						QRegionObj.dbQERegion = x2Loc;

						// extract region range to use, uses index normalized x axis
						tmpVect = VectorTools.ExtractDataVector(DataVector,QRegionObj.dbQSRegion,QRegionObj.dbQERegion);

						if( tmpVect != null )
						{
							double[] aYPtArr = null;
							DataVectorInterfaces.IVectorAxis tmpxAxis = null, tmpdataAxis = null;

							tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref tmpxAxis);
							tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref tmpdataAxis);

							numRegionPts = tmpxAxis.NumElements;
							tmpdataAxis.GetData(ref aYPtArr);

							if( aYPtArr != null )
							{
                                far = 0.0;
                                // With a removed linear or quadratic baseline the noise helpers
                                // get true; all other baselines pass false.
                                if( wBaseline == QBaselineTypes.LinearRemoved || wBaseline == QBaselineTypes.QuadRemoved )
								{
									if( QRegionObj.wQRegionType == QRegionTypes.QPPNoise )
										far = BasicArrayMath.PPNoise( aYPtArr, true );
									else
										far = BasicArrayMath.RMSNoise( aYPtArr, true );
								}
								else
								{
									if( QRegionObj.wQRegionType == QRegionTypes.QPPNoise )
										far = BasicArrayMath.PPNoise( aYPtArr, false );
									else
										far = BasicArrayMath.RMSNoise( aYPtArr, false );
								}
							
								QRegionObj.dbCorrArea = far;
								// The point count includes every extracted value, including any
								// NaN.
								QRegionObj.numComputedPts = aYPtArr.GetLength(0);

                                retVal = true;
                            }
                            else
                            {
                                ErrorValue = 4;
                                QRegionObj.numComputedPts = -1;
                            }
                        }
                        else
                        {
                            ErrorValue = 4;
                            QRegionObj.numComputedPts = -1;
                        }
					}
					break;

		        case QRegionTypes.QPct1:
		        case QRegionTypes.QPct2:
		        case QRegionTypes.QPct5:
		        case QRegionTypes.QPct10:
		        case QRegionTypes.QPctXX:
		        case QRegionTypes.QPct1FromZero:
		        case QRegionTypes.QPct2FromZero:
		        case QRegionTypes.QPct5FromZero:
		        case QRegionTypes.QPct10FromZero:
		        case QRegionTypes.QPctXXFromZero:
			    case QRegionTypes.QPctXXFixed:
                {
			        // initialize answer
			        far = -1.0;

					// get percentage threshold
					dbThreshold = QRegionObj.dbPercentThreshold/100.0;

					// Fixed-percentage types override the caller's percentage; only the XX types
					// use dbPercentThreshold.
					if( QRegionObj.wQRegionType == QRegionTypes.QPct1 || QRegionObj.wQRegionType == QRegionTypes.QPct1FromZero )
						dbThreshold = 0.01;			// 1% height
					else if( QRegionObj.wQRegionType == QRegionTypes.QPct2 || QRegionObj.wQRegionType == QRegionTypes.QPct2FromZero )
						dbThreshold = 0.02;		// 2% height
					else if( QRegionObj.wQRegionType == QRegionTypes.QPct5 || QRegionObj.wQRegionType == QRegionTypes.QPct5FromZero )
						dbThreshold = 0.05;		// 5% height
					else if( QRegionObj.wQRegionType == QRegionTypes.QPct10 || QRegionObj.wQRegionType == QRegionTypes.QPct10FromZero )
						dbThreshold = 0.10;		// 10% height
					// With a zero offset, the peak is treated as upward for the cut-on search.
					if( dbDefaultData == 0.0 && PeaksUp == false )
						PeaksUp = true;

					if( dbThreshold < 0.01 )
						dbThreshold = 0.01;		// clamp to 1%
					else if( dbThreshold > (0.999))
						dbThreshold = 0.999;		// clamp to 99.9%

					// get peak calc region
                    if (QRegionObj.dbQSRegion < 0.0 && (QRegionObj.dbQSRegion == QRegionObj.dbQERegion))
					{
						// setup full region
						xAxis.IndexToPosition(0, ref x1Loc);
						QRegionObj.dbQSRegion = x1Loc;

						xAxis.IndexToPosition(numPts-1, ref x2Loc);
						QRegionObj.dbQERegion = x2Loc;
					}
					else
					{
						// setup desired region
						x1Loc = QRegionObj.dbQSRegion;
						xAxis.PositionToIndex(x1Loc, ref i);
						if( i < 0 ) i = 0;
                        if (i >= numPts) i = numPts - 1;
						xAxis.IndexToPosition(i, ref x1Loc);
						QRegionObj.dbQSRegion = x1Loc;

						x2Loc = QRegionObj.dbQERegion;
						xAxis.PositionToIndex(x2Loc, ref i);
						if( i < 0 ) i = 0;
                        if (i >= numPts) i = numPts - 1;
						xAxis.IndexToPosition(i, ref x2Loc);
						QRegionObj.dbQERegion = x2Loc;
					}

					double pctLoc = 0.0;

					// extract region range to use, uses index normalized x axis
					tmpVect = VectorTools.ExtractDataVector(DataVector,
													        QRegionObj.dbQSRegion,
													        QRegionObj.dbQERegion);
					if( tmpVect != null )
					{
						int nYLoc = 0;
						double[] aYPtArr = null, aXPtArr = null;
						DataVectorInterfaces.IVectorAxis tmpxAxis = null, tmpdataAxis = null;

						double maxHeight = 0.0, minHeight = 0.0;
						int nMaxLoc = 0, nMinLoc = 0;

						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref tmpxAxis);
						tmpVect.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref tmpdataAxis);

						numRegionPts = tmpxAxis.NumElements;
						tmpdataAxis.GetData(ref aYPtArr);

						if( tmpxAxis.ImplicitData == false )
						{ 
							tmpxAxis.GetData(ref aXPtArr);
						}
						else
						{
							xSpacing = tmpxAxis.Spacing;

							if( (xSpacing > 0.0) && (tmpxAxis.First > tmpxAxis.Last))
								xSpacing = -xSpacing;
							else if( (xSpacing < 0.0) && (tmpxAxis.First < tmpxAxis.Last))
								xSpacing = -xSpacing;

						}

						if( aYPtArr != null )
						{
                            Boolean bBreak;
                            // In the fixed mode, the baseline-corrected values at the two region
                            // ends serve as bottom and top. The lower one becomes the start of the
                            // search.
                            if(QRegionObj.wQRegionType == QRegionTypes.QPctXXFixed)
                            {
                                // use the two region endpoints as the bottom and top
                                tmpxAxis.PositionToIndex(QRegionObj.dbQSRegion, ref i);
                                if (i < 0) i = 0;
                                if (i >= numPts) i = numPts - 1;
                                tmpxAxis.IndexToPosition(i, ref I_X0);

                                VectorTools.ExtractElement(tmpVect, I_X0, out I_Y0);
                                I_Y0 -= b + m * (I_X0 - xOffset) + a2 * (I_X0 - xOffset) * (I_X0 - xOffset);

                                int numFixedPts = tmpxAxis.NumElements;
                                tmpxAxis.PositionToIndex(QRegionObj.dbQERegion, ref ii);
                                if (ii < 0) ii = 0;
                                if (ii >= numPts) ii = numFixedPts - 1;
                                tmpxAxis.IndexToPosition(ii, ref I_X1);

                                VectorTools.ExtractElement(tmpVect, I_X1, out I_Y1);
                                I_Y1 -= b + m * (I_X1 - xOffset) + a2 * (I_X1 - xOffset) * (I_X1 - xOffset);

                                if (I_Y0 < I_Y1)
                                {
                                    nMinLoc = i;
                                    minHeight = I_Y0;
                                    nMaxLoc = ii;
                                    maxHeight = I_Y1;
                                }
                                else
                                {
                                    nMinLoc = ii;
                                    minHeight = I_Y1;
                                    nMaxLoc = i;
                                    maxHeight = I_Y0;
                                }

                                QRegionObj.numComputedPts = 2;

                                threshold = dbThreshold * (maxHeight - minHeight) + minHeight;
                            }
                            else
                            {
                                x_start = tmpxAxis.First;

							    // get the Max and Min values
							    for (i=0; i<numRegionPts; i++) 
							    { 
								    if( tmpxAxis.ImplicitData == false )
									    x_value = aXPtArr[nYLoc];
								    else
									    x_value = x_start + (xSpacing * i);

								    val = aYPtArr[nYLoc]; 
								    nYLoc++; 
								    if( BasicMathTools.IsNanOrInfinity(val) )
								    {
									    val = dbDefaultData;
									    xout = dbDefaultData;
								    }
								    else 
								    {
									    xout = b + m * (x_value - xOffset);
									    xout += a2 * (x_value - xOffset) * (x_value - xOffset);

									    QRegionObj.numComputedPts++;
								    }

                                    if (i == 0)
                                    {
                                        height2 = val - xout;
                                        minHeight = height2;
                                        nMinLoc = i;
                                        maxHeight = height2;
                                        nMaxLoc = i;
                                    }
                                    else
                                    {
                                        height3 = val - xout;
                                        if (height3 < minHeight)
                                        {
                                            minHeight = height3;
                                            nMinLoc = i;
                                        }
                                        if (height3 > maxHeight)
                                        {
                                            maxHeight = height3;
                                            nMaxLoc = i;
                                        }
                                    }
							    } 

							    // From-zero types take the threshold as a fraction of the
							    // interpolated apex height rather than the min-to-max span.
							    if( wRegion == QRegionTypes.QPct1FromZero || wRegion == QRegionTypes.QPct2FromZero 
								    || wRegion == QRegionTypes.QPct5FromZero || wRegion == QRegionTypes.QPct10FromZero 
								    || wRegion == QRegionTypes.QPctXXFromZero )
                                {
                                    double[] height1m = new double[3];
                                    double[] height2m = new double[3];

                                    int nPeakLoc;
                                    if (PeaksUp)
                                        nPeakLoc = nMaxLoc;
                                    else
                                        nPeakLoc = nMinLoc;

                                    if (nPeakLoc <= 0)
                                        nPeakLoc = 1;
                                    else if (nPeakLoc >= (numRegionPts - 1))
                                        nPeakLoc = numRegionPts - 2;

                                    if (tmpxAxis.ImplicitData == false)
                                    {
                                        height1m[0] = aXPtArr[nPeakLoc - 1];
                                        height1m[1] = aXPtArr[nPeakLoc];
                                        height1m[2] = aXPtArr[nPeakLoc + 1];
                                    }
                                    else
                                    {
                                        height1m[0] = tmpxAxis.First + xSpacing * (nPeakLoc - 1);
                                        height1m[1] = tmpxAxis.First + xSpacing * nPeakLoc;
                                        height1m[2] = tmpxAxis.First + xSpacing * (nPeakLoc + 1);
                                    }

                                    I_X0 = height1m[0];
                                    I_X1 = height1m[1];
                                    I_X2 = height1m[2];

                                    height1m[0] = -1;
                                    height1m[1] = 0;
                                    height1m[2] = (I_X2 - I_X1) / (I_X1 - I_X0);

                                    xout = b + m * (I_X0 - xOffset);
                                    xout += a2 * (I_X0 - xOffset) * (I_X0 - xOffset);
                                    height2m[0] = aYPtArr[nPeakLoc - 1] - xout;
                                    xout = b + m * (I_X1 - xOffset);
                                    xout += a2 * (I_X1 - xOffset) * (I_X1 - xOffset);
                                    height2m[1] = aYPtArr[nPeakLoc] - xout;
                                    xout = b + m * (I_X2 - xOffset);
                                    xout += a2 * (I_X2 - xOffset) * (I_X2 - xOffset);
                                    height2m[2] = aYPtArr[nPeakLoc + 1] - xout;

                                    GetInterpolatedLocAndHeight(height1m, height2m, PeaksUp, I_X0, I_X1, I_X2, out locCorr, out valCorr);

                                    threshold = dbThreshold * valCorr;
                                }
                                else
                                {
                                    threshold = dbThreshold * (maxHeight - minHeight) + minHeight;
                                }
                            }

							bBreak = true;
							x_start = tmpxAxis.First;
							x_value = 0.0;
							height2 = 0.0;
							nYLoc = nMinLoc;

							// scan from the bottom towards the top to find the threshold crossing
							if( nMinLoc < nMaxLoc )
							{
								for( i=nMinLoc; bBreak && (i <= nMaxLoc); i++ )
								{
									x_prev = x_value;

									if( tmpxAxis.ImplicitData == false )
										x_value = aXPtArr[nYLoc];
									else
										x_value = x_start + (xSpacing * i); 

									val = aYPtArr[nYLoc];
									nYLoc++;
									if( BasicMathTools.IsNanOrInfinity(val) )
									{
										val = dbDefaultData;
										xout = dbDefaultData;
									}
									else 
									{
										xout = b + m * (x_value - xOffset);
										xout += a2 * (x_value - xOffset) * (x_value - xOffset);
									}

									height1 = height2;
      								height2 = val - xout;

									if( height2 > threshold )
									{
										bBreak = false;
										// The same linear interpolation as for the width
										// crossings, here for an upward crossing.
										pctLoc = x_value + (x_prev - x_value) * ((threshold - height2) / (height1 - height2));
									}
								}
							}
							else
							{
								for( i=nMinLoc; bBreak && (i >= nMaxLoc); i-- )
								{
									x_prev = x_value;

									if( tmpxAxis.ImplicitData == false )
										x_value = aXPtArr[nYLoc]; 
									else
										x_value = x_start + (xSpacing * i);

									val = aYPtArr[nYLoc];
									nYLoc--;

									// special case for handling nan's
									if( BasicMathTools.IsNanOrInfinity(val) )
									{
										val = dbDefaultData;
										xout = dbDefaultData;
									}
									else 
									{
										xout = b + m * (x_value - xOffset);
										xout += a2 * (x_value - xOffset) * (x_value - xOffset);
									}

									height1 = height2;
                                    height2 = val - xout;

									if( height2 > threshold )
									{
										bBreak = false;
										pctLoc = x_value + (x_prev - x_value) * ((threshold - height2) / (height1 - height2));
									}
								}
							}
                        }
                        else
                        {
                            ErrorValue = 4;
                            QRegionObj.numComputedPts = -1;
                        }
					 }
                    else
                    {
                        ErrorValue = 4;
                        QRegionObj.numComputedPts = -1;
                    }

					// save results for all returns
					QRegionObj.dbCorrArea = pctLoc;
					retVal = true;
				}
				break;

                case QRegionTypes.QGaussHalfWidth:		
	            case QRegionTypes.QGaussHalfWidth_Y:
                    {
                    double[] dArr = null;
                    int numParams = 0;
                    LevenbergMarquardt QRegions;
				    // initialize answer
				    far = -1.0;

                    // The Gaussian fit runs over the region as given; it is not snapped to samples
                    // first.
                    QRegions = new LevenbergMarquardt(7, 7, DataVector, QRegionObj.dbQSRegion, QRegionObj.dbQERegion, null);
				    QRegions.Iterate(-1, -1);
				    QRegions.GetParams(ref dArr, ref numParams);

				    if( dArr != null )
				    {
					    // The _Y variant combines fit parameters 3 and 2/2, while the plain
					    // variant returns parameter 0 as the width. The parameter order is fixed
					    // by LevenbergMarquardt.
					    if( wRegion == QRegionTypes.QGaussHalfWidth_Y )
						    far = dArr[3] + dArr[2]/2.0;
					    else
						    far = dArr[0];	 // width
				    }
				    else
				    {
					    // A failed fit still returns true with a result of -1, so callers must
					    // check the value as well as the flag.
					    ErrorValue = 6;
				    }

				    // and setup and return success
				    QRegionObj.dbCorrArea = far; 
				    retVal = true;
                    }
				    break;

		        case QRegionTypes.QWidthLow:
		        case QRegionTypes.QWidthHigh:
			        ErrorValue = 5;
			        break;

		        case QRegionTypes.QYLocNLow:
		        case QRegionTypes.QYLocNHigh:
			        ErrorValue = 5;
			        break;

		        case QRegionTypes.QEuclidDistance:
			        ErrorValue = 5;
			        break;

		        case QRegionTypes.QTrendSlope:
			        ErrorValue = 5;
			        break;

		        case QRegionTypes.QSpectrumRange:
		        case QRegionTypes.QSpectrumDifference:
		        case QRegionTypes.QSpectrumDerivative:
		        case QRegionTypes.QSpectrum2Derivative:
			        // Whole-spectrum operations are not handled here and report code 7.
			        ErrorValue = 7;
			        break;
	        }

            return retVal;
        }

        /// <summary>
        /// Performs the work of calculating the area underneath the curve.
        /// </summary> 
		/// <param name="DataVector">Data vector that contains the X and Y axis
		/// points, axis types, and sample information.</param>
		/// <param name="QRegionObj">QRegion Object with the initialization
		/// variables and settings.</param>
        /// <returns>true - if calculation was performed
        /// <br>false - if an error occurred</br></returns>
        public static Boolean CalculateArea(IDataVector DataVector, QRegionInfo QRegionObj)
	    {
            int ErrorValue;
            // Discards the error code; callers that need to know why a calculation failed must use
            // the three-argument overload.
            return CalculateArea(DataVector, QRegionObj, out ErrorValue);
	    }

        /// <summary>
        /// Calculates the baseline for the data vector.
        /// </summary>
        /// <param name="DataVector">Data vector that contains the X and Y axis
        /// points, axis types, and sample information.</param>
		/// <param name="QRegionObj">QRegion Object with the initialization
		/// variables and settings.</param>
        /// <returns>0 - if the baseline was calculated
        /// <br>otherwise the number of the error that occurred</br></returns>
		public static int BaselinePick(
					IDataVector DataVector,
					QRegionInfo QRegionObj)
        {
	        bool bZeroBase, found1, found2, found3, foundAll;
	        bool PeaksUp = false;
	        int retVal;
	        int numPts = 0, low_index = 0, high_index = 0;
	        double yval1 = 0.0, yval2 = 0.0, xLoc1 = 0.0, xLoc2 = 0.0;

            retVal = 0;

	        // sanity check input variables
	        if (DataVector == null) {
		        return 1;
	        }

	        double nDataOffset;
	        bool ImplicitX;
            double[] xArray, yArray, xArray2, yArray2;
            double x1Ans, y1Ans, numEvaluated, x2Ans, y2Ans, minX, maxX, xOffset;

	        DataVectorInterfaces.IVectorAxis xAxis = null, dataAxis = null;

	        // Setup axis pointers and query general information
	        DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, ref xAxis);
	        DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, ref dataAxis);

  	        numPts = xAxis.NumElements;

            PeaksUp = dataAxis.PeaksUp;
	        nDataOffset = VectorTools.GetAreaOffset(DataVector);

	        QBaselineTypes wBaseline = QRegionObj.wQBaselineType;

	        switch( wBaseline )
	        {
		        case QBaselineTypes.Offset:
			        // offset value
			        QRegionObj.dbSlope = 0.0;
			        QRegionObj.dbYIntercept = QRegionObj.dbOffset;
			        QRegionObj.dbXOffset = 0.0;
			        QRegionObj.dbYQuad = 0.0;
			        retVal = 0;
			        break;

		        case QBaselineTypes.LinearRemoved:
			        // linear value
			        QRegionObj.dbSlope = 0.0;
			        QRegionObj.dbYIntercept = 0.0;
			        QRegionObj.dbXOffset = 0.0;
			        QRegionObj.dbYQuad = 0.0;

			        if( QRegionObj.dbQSRegion < 0.0 || QRegionObj.dbQERegion < 0.0 )
			        {
				        retVal = 2;
			        }
			        else
			        {
				        // use the region between the two endpoints for the baseline fit
				        double regionStart = QRegionObj.dbQSRegion;
				        double regionEnd = QRegionObj.dbQERegion;

						// Base-point count 10 selects fitting the linear baseline over the first
						// valid base sub-range, or else the second, instead of over the peak
						// region. A sub-range needs non-negative, distinct ends.
						if( QRegionObj.wQBasePts == 10 )
						{
							if( QRegionObj.dbQ1SBase >= 0.0 && QRegionObj.dbQ1EBase >= 0.0 && QRegionObj.dbQ1SBase != QRegionObj.dbQ1EBase )
							{
								regionStart = QRegionObj.dbQ1SBase;
								regionEnd = QRegionObj.dbQ1EBase;
							}
							else if( QRegionObj.dbQ2SBase >= 0.0 && QRegionObj.dbQ2EBase >= 0.0 && QRegionObj.dbQ2SBase != QRegionObj.dbQ2EBase )
							{
								regionStart = QRegionObj.dbQ2SBase;
								regionEnd = QRegionObj.dbQ2EBase;
							}
						}

                        VectorTools.GetPointers(VectorTools.ExtractDataVector(DataVector, regionStart, regionEnd),
                                 out ImplicitX, out xArray, out yArray,
                                 out minX, out maxX, out xOffset);

                        int count = yArray.GetLength(0);
				        // A line needs at least two points. Code 3 leaves the baseline at zero and
				        // makes CalculateArea fail with 300.
				        if( count < 2 )
				        {
					        // silently set to no baseline
					        retVal = 3;
				        }
				        else
				        {
					        double slope = 0.0, sumSq = 0.0, n = 0.0, meanX = 0.0, meanY = 0.0, xVal = 0.0;

					        for (int i = 0; i < count; i++) 
					        { 
						        n += 1.0;
						        if( ImplicitX )
							        meanX += minX + (maxX - minX) * i / (count - 1);
						        else
							        meanX += xArray[i]; 

						        meanY += yArray[i]; 
					        } 
					        // Least-squares line centred on the mean X, so the intercept is the
					        // mean Y. For example, (0,1), (1,3), (2,5) gives mean X 1, intercept 3
					        // and slope 2.
					        meanX /= n;
					        meanY /= n;

					        for (int i = 0; i < count; i++) 
					        { 
						        if( ImplicitX )
							        xVal = minX + (maxX - minX) * i / (count - 1);
						        else
							        xVal = xArray[i]; 

						        slope += (xVal - meanX) * (yArray[i] - meanY);
						        sumSq += (xVal - meanX) * (xVal - meanX); 
					        } 
					 
					        // If all X values coincide, the slope stays 0, giving a flat baseline
					        // at the mean.
					        if( sumSq > 0.0 )
                            {
						        slope /= sumSq;
                            }

					        QRegionObj.dbYIntercept = meanY;
					        QRegionObj.dbSlope = slope;
					        QRegionObj.dbXOffset = meanX;
					        QRegionObj.dbYQuad = 0.0;
					        retVal = 0;
				        }
			        }
			        break;

		        case QBaselineTypes.QuadRemoved:
			        // quadratic value
			        QRegionObj.dbSlope = 0.0;
			        QRegionObj.dbYIntercept = 0.0;
			        QRegionObj.dbXOffset = 0.0;
			        QRegionObj.dbYQuad = 0.0;

			        if( QRegionObj.dbQSRegion < 0.0 || QRegionObj.dbQERegion < 0.0 )
			        {
				        retVal = 2;
			        }
			        else
			        {
                        VectorTools.GetPointers(VectorTools.ExtractDataVector(DataVector, QRegionObj.dbQSRegion, QRegionObj.dbQERegion),
                                 out ImplicitX, out xArray, out yArray,
                                 out minX, out maxX, out xOffset);

                        int count = yArray.GetLength(0);
				        // A quadratic needs at least three points; otherwise code 3 is returned as
				        // for the line.
				        if( count < 3 )
				        {
					        // silently set to no baseline
					        retVal = 3;
				        }
				        else
				        {
					        double sumXY = 0.0, sumXXY = 0.0, n = 0.0, meanX = 0.0, meanY = 0.0;
					        double sumXX = 0.0, sumXXX = 0.0, sumXXXX = 0.0, dx = 0.0;

					        for (int i = 0; i < count; i++) 
					        { 
						        n += 1.0; 
						        if( ImplicitX )
							        meanX += minX + (maxX - minX) * i / (count - 1);
						        else
							        meanX += xArray[i]; 

						        meanY += yArray[i]; 
					        } 

					        meanX /= n;
					        meanY /= n;

					        // use mean x-value as center of system
					        for (int i = 0; i < count; i++) 
					        { 
						        if( ImplicitX )
							        dx = minX + (maxX - minX) * i / (count - 1);
						        else
							        dx = xArray[i]; 
						        dx -= meanX;

						        sumXY += dx * (yArray[i] - meanY);          // x*y
						        sumXXY += dx * dx * (yArray[i] - meanY);    // x*x*y
						        sumXX += dx * dx;                           // x*x
						        sumXXX += dx * dx * dx;                     // x*x*x
						        sumXXXX += dx * dx * dx * dx;               // x*x*x*x
					        } 
						        				 
					        // The 3×3 normal equations are solved in mean-centred coordinates by
					        // Cramer's rule. Centring keeps the powers of X small. If the
					        // determinant is not positive, the fit collapses to a flat line at
					        // mean Y.
					        double det = n * sumXX * sumXXXX - sumXX * sumXX * sumXX - n * sumXXX * sumXXX;
					        double c0 = sumXX * sumXXX;
					        double c1 = -sumXX * sumXX;
					        double c2 = n * sumXXXX - sumXX * sumXX;
					        double c3 = -n * sumXXX;
					        double c4 = n * sumXX;

					        double intercept = 0.0, slope = 0.0, quad = 0.0;
					        if( det > 0.0 )
					        {
						        intercept = (c0 * sumXY + c1 * sumXXY) / det;
						        slope = (c2 * sumXY + c3 * sumXXY) / det;
						        quad = (c3 * sumXY + c4 * sumXXY) / det;
					        }

					        QRegionObj.dbXOffset = meanX;
					        // The centred fit's intercept is relative to mean Y, so mean Y is
					        // added back.
					        QRegionObj.dbYIntercept = meanY + intercept;
					        QRegionObj.dbSlope = slope;
					        QRegionObj.dbYQuad = quad;
					        retVal = 0;
				        }
			        }
			        break;

		        case QBaselineTypes.NoBaseline:
					// Absolute types and from-zero types measure from Y = 0, so the area offset is
					// dropped.
					switch( QRegionObj.wQRegionType )
					{
						case QRegionTypes.QHeightAbsolute:
						case QRegionTypes.QAveRegionHeightAbsolute:
						case QRegionTypes.QHeightToDataPointAbsolute:
						case QRegionTypes.QMinRegionHeightAbsolute:
						case QRegionTypes.QMaxRegionHeightAbsolute:
						case QRegionTypes.QXXHAbsolute:
						case QRegionTypes.QFWHMAbsolute:
						case QRegionTypes.QXXHAbsolute_Y:
						case QRegionTypes.QFWHMAbsolute_Y:
						case QRegionTypes.QAverageHeightAbsolute:
							// Reset to zero since we are calcuating an absolute height from min to max
							nDataOffset = 0.0;
							break;
					}

					switch( QRegionObj.wQRegionType )
					{
						case QRegionTypes.QPct1FromZero:
						case QRegionTypes.QPct2FromZero:
						case QRegionTypes.QPct5FromZero:
						case QRegionTypes.QPct10FromZero:
						case QRegionTypes.QPctXXFromZero:
						case QRegionTypes.QFWHMFromZero:
							// Reset to zero since we are calcuating a FWHM/percentage from a zero-base
							nDataOffset = 0.0;
							break;
					}

			        // setup base line
                    QRegionObj.wQBasePts = 0;
			        QRegionObj.dbQ1BaseYVal = nDataOffset;
			        QRegionObj.dbQ2BaseYVal = nDataOffset;
			        QRegionObj.dbSlope = 0.0;
			        QRegionObj.dbYIntercept = nDataOffset;
			        QRegionObj.dbXOffset = 0.0;
			        QRegionObj.dbYQuad = 0.0;
			        retVal = 0;

					// Region computation and this centre-of-gravity type need two baseline points,
					// so the no-baseline case returns code 5.
					if( QRegionObj.wQRegionType == QRegionTypes.QComputeAreaRegion || QRegionObj.wQRegionType == QRegionTypes.QNistCog )
					{
				          retVal = 5;
					}
			        break;

		        case QBaselineTypes.FixedPoints:
			        // validate that range endpoints exist in array
			        bZeroBase = false;
			        found1 = false;
			        found2 = false;
			        // found3 and foundAll start true and nothing clears them, so only found1 and
			        // found2 decide the outcome below.
			        found3 = true;
			        foundAll = true;

			        if( QRegionObj.wQBasePts == 1 || QRegionObj.wQBasePts == 2 )
			        {
				        // find x axis index that is less than or equal to
				        xLoc1 = QRegionObj.dbQ1SBase;
					    // The base positions are snapped to sample positions and written back, so
					    // repeated calls with the same object see snapped values.
					    xAxis.PositionToIndex(xLoc1, ref low_index);
					    if( low_index < 0 ) low_index = 0;
					    if( low_index >= numPts ) low_index = numPts - 1;
					    xAxis.IndexToPosition(low_index, ref xLoc1);
					    QRegionObj.dbQ1SBase = xLoc1;

					    if( found3 )
					    {
    						VectorTools.ExtractElement(DataVector, xLoc1, out yval1);
						    if( BasicMathTools.IsNanOrInfinity(yval1) == false )
						    {
							    found1 = true;
						    }
					    }
			        }

			        if( QRegionObj.wQBasePts == 2 )
			        {
				        xLoc2 = QRegionObj.dbQ2SBase;
					    xAxis.PositionToIndex(xLoc2, ref high_index);
					    if( high_index < 0 ) high_index = 0;
					    if( high_index >= numPts ) high_index = numPts - 1;
					    xAxis.IndexToPosition(high_index, ref xLoc2);
					    QRegionObj.dbQ2SBase = xLoc2;

					    // The second point is only read when it snaps to a different sample than
					    // the first. Two equal positions therefore end up as a one-point flat
					    // baseline.
					    if( foundAll && high_index != low_index )
					    {
    						VectorTools.ExtractElement(DataVector, xLoc2, out yval2);
						    if( BasicMathTools.IsNanOrInfinity(yval2) == false )
						    {
							    found2 = true;
						    }
					    }
			        }

					if( QRegionObj.bQAllowEndpointAdjust )
						found3 = true;
					else
						found3 = found3 & foundAll;

					// If neither point has a numeric Y value, the baseline falls back to the flat
					// zero offset.
					if( !found1 && !found2 )
						bZeroBase = true;

					// indicate that baseline array is to be zeroed
					if( found3 && bZeroBase )
					{
						QRegionObj.wQBasePts = 0;
						QRegionObj.dbQ1BaseYVal = nDataOffset;
						QRegionObj.dbQ2BaseYVal = nDataOffset;
						QRegionObj.dbSlope = 0.0;
						QRegionObj.dbYIntercept = nDataOffset;
						QRegionObj.dbXOffset = 0.0;
						QRegionObj.dbYQuad = 0.0;
						retVal = 0;
					}
					// calculate slope and build straight line baseline
					else if( found3 && found1 && found2 )
					{
						QRegionObj.wQBasePts = 2;
						QRegionObj.dbQ1BaseXLoc = xLoc1;
						QRegionObj.dbQ2BaseXLoc = xLoc2;
						QRegionObj.dbQ1BaseYVal = yval1;
						QRegionObj.dbQ2BaseYVal = yval2;
						if( QRegionObj.wQRegionType == QRegionTypes.QNistCog )
						{
							// This type uses a flat baseline at one end: the higher end value for
							// upward peaks and the lower one for downward peaks.
							if( !PeaksUp && ( yval1 > yval2 ) || PeaksUp && ( yval1 < yval2 ))
								QRegionObj.dbYIntercept = yval2;
							else
								QRegionObj.dbYIntercept = yval1;

							QRegionObj.dbSlope = 0.0;
						}
						else if( xLoc2 == xLoc1 )
						{
							QRegionObj.dbSlope = 0.0;
							QRegionObj.dbYIntercept = (yval1 + yval2)/2.0;
						}
						else
						{
							// A straight line through both points anchored at the first, so
							// baseline(x) = y1 + slope*(x - x1).
							QRegionObj.dbSlope = (yval2 - yval1)/(xLoc2 - xLoc1);
							QRegionObj.dbYIntercept = yval1;
						}

						QRegionObj.dbXOffset = xLoc1;
						QRegionObj.dbYQuad = 0.0;
						retVal = 0;
					}
					// indicate that baseline is flat through the first point
					else if( found3 && found1 )
					{
						QRegionObj.wQBasePts = 1;
						QRegionObj.dbQ1BaseXLoc = xLoc1;
						QRegionObj.dbQ2BaseXLoc = xLoc1;
						QRegionObj.dbQ1BaseYVal = yval1;
						QRegionObj.dbQ2BaseYVal = yval1;
						QRegionObj.dbSlope = 0.0;
						QRegionObj.dbYIntercept = yval1;
						QRegionObj.dbXOffset = xLoc1;
						QRegionObj.dbYQuad = 0.0;
						retVal = 0;
					}
					// indicate that baseline is flat through the second point
					else if( found3 && found2 )
					{
						QRegionObj.wQBasePts = 1;
						QRegionObj.dbQ1BaseXLoc = xLoc2;
						QRegionObj.dbQ2BaseXLoc = xLoc2;
						QRegionObj.dbQ1BaseYVal = yval2;
						QRegionObj.dbQ2BaseYVal = yval2;
						QRegionObj.dbSlope = 0.0;
						QRegionObj.dbYIntercept = yval2;
						QRegionObj.dbXOffset = xLoc2;
						QRegionObj.dbYQuad = 0.0;
						retVal = 0;
					}

					if( QRegionObj.wQRegionType == QRegionTypes.QComputeAreaRegion || QRegionObj.wQRegionType == QRegionTypes.QNistCog )
					{
						// set resulting range
						if( QRegionObj.wQBasePts != 2 )
						{
							retVal = 6;
						}
						else if( found3 && ( found2 || found1 ) )
						{
							if( QRegionObj.wQRegionType == QRegionTypes.QComputeAreaRegion )
							{
								// The area region becomes the span between the two baseline
								// points.
								QRegionObj.dbQSRegion = QRegionObj.dbQ1BaseXLoc;
								QRegionObj.dbQERegion = QRegionObj.dbQ2BaseXLoc;
							}
						}
						else
						{
  							retVal = 7;
						}
					}
			        break;

		        case QBaselineTypes.AveInRange:
		        case QBaselineTypes.MinInRange:
		        case QBaselineTypes.MaxInRange:
		        case QBaselineTypes.AveMinInRange:
		        case QBaselineTypes.AveMaxInRange:
		        case QBaselineTypes.MinAveInRange:
		        case QBaselineTypes.MinMaxInRange:
		        case QBaselineTypes.MaxAveInRange:
		        case QBaselineTypes.MaxMinInRange:
			        // setup first region
			        bool bFindMin = true;
			        // The first range takes the maximum only for types whose first part is Max;
			        // otherwise it takes the minimum or the average.
			        if( QRegionObj.wQBaselineType == QBaselineTypes.MaxInRange
				        || QRegionObj.wQBaselineType == QBaselineTypes.MaxAveInRange ||
				        QRegionObj.wQBaselineType == QBaselineTypes.MaxMinInRange )
					        bFindMin = false;

			        VectorTools.GetPointers(VectorTools.ExtractDataVector(DataVector, QRegionObj.dbQ1SBase, QRegionObj.dbQ1EBase),
                                 out ImplicitX, out xArray, out yArray,
                                 out minX, out maxX, out xOffset);

			        if( QRegionObj.wQBaselineType == QBaselineTypes.AveInRange
				        || QRegionObj.wQBaselineType == QBaselineTypes.AveMinInRange ||
				        QRegionObj.wQBaselineType == QBaselineTypes.AveMaxInRange )
			        {
				        AvgInRange(xArray, yArray, ImplicitX, minX, maxX, out x1Ans, out y1Ans, out numEvaluated);
			        }
			        else
			        {
				        FindMinOrMaxInRange(bFindMin, xArray, yArray, ImplicitX, minX, maxX, out x1Ans, out y1Ans, out numEvaluated);
			        }

			        QRegionObj.dbSlope = 0.0;
			        QRegionObj.dbYIntercept = y1Ans;
			        QRegionObj.dbXOffset = x1Ans;
			        QRegionObj.dbYQuad = 0.0;

			        // second range, if required
			        if( QRegionObj.wQBasePts == 2 )
			        {
				        bFindMin = true;
				        // The second range takes the maximum for types whose second part is Max.
				        if( QRegionObj.wQBaselineType == QBaselineTypes.MaxInRange
					        || QRegionObj.wQBaselineType == QBaselineTypes.AveMaxInRange ||
					        QRegionObj.wQBaselineType == QBaselineTypes.MinMaxInRange )
						        bFindMin = false;

				        VectorTools.GetPointers(VectorTools.ExtractDataVector(DataVector, QRegionObj.dbQ2SBase, QRegionObj.dbQ2EBase),
                                 out ImplicitX, out xArray2, out yArray2,
                                 out minX, out maxX, out xOffset);

				        if( QRegionObj.wQBaselineType == QBaselineTypes.AveInRange
					        || QRegionObj.wQBaselineType == QBaselineTypes.MinAveInRange ||
					        QRegionObj.wQBaselineType == QBaselineTypes.MaxAveInRange )
				        {
					        AvgInRange(xArray2, yArray2, ImplicitX, minX, maxX, out x2Ans, out y2Ans, out numEvaluated);
				        }
				        else
				        {
					        FindMinOrMaxInRange(bFindMin, xArray2, yArray2, ImplicitX, minX, maxX, out x2Ans, out y2Ans, out numEvaluated);
				        }

				        // setup slope
				        if( x1Ans == x2Ans )
				        {
					        QRegionObj.dbSlope = 0.0;
					        // The line passes through the midpoint of the two range results. For
					        // example, (2,4) and (6,8) give slope 1 and intercept 6 at X offset 4.
					        QRegionObj.dbYIntercept = (y1Ans + y2Ans)/2.0;
				        }
				        else
				        {
					        QRegionObj.dbSlope = (y2Ans - y1Ans)/(x2Ans - x1Ans);
					        QRegionObj.dbYIntercept = (y1Ans + y2Ans)/2.0;
				        }

				        // pick correct X offset
				        QRegionObj.dbXOffset = (x1Ans + x2Ans)/2.0;

				        QRegionObj.dbYQuad = 0.0;
                    }
			        retVal = 0;
			        break;

		        default:
			        // illegal baseline type
			        retVal = 8;
			        break;
	        }


	        return retVal;
        }

        /// <summary>
        /// Averages the X and Y values of all points whose Y value is a number.
        /// </summary>
		/// <param name="XArray">X array values</param>
		/// <param name="YArray">Y array values</param>
		/// <param name="ImplicitX">Boolean value that sets the behavior pattern of how to
        /// interpret the XArray.</param>
		/// <param name="FirstX">First X value</param>
		/// <param name="LastX">Last X value</param>
		/// <param name="XAns">Average X value that will be returned.</param>
		/// <param name="YAns">Average Y value that will be returned.</param>
		/// <param name="numEvaluated">Total number of values that meet the above calculation.</param>
		public static void AvgInRange(
                double[] XArray,
			    double[] YArray,
 			    Boolean ImplicitX,
			    Double FirstX,
			    Double LastX,
                out Double XAns,
			    out Double YAns,
			    out Double numEvaluated)
        {
	        int i, FullSize;

            // YArray sets the length; with an explicit axis XArray must be at least as long.
            FullSize = YArray.GetLength(0);
	        numEvaluated = 0.0;
	       
            XAns = 0.0;
            YAns = 0.0;
            Double diff = LastX - FirstX;

	        for(i=0; i < FullSize; i++)
	        {
		        // NaN samples are skipped; infinities are not.
		        if( !double.IsNaN(YArray[i]) )
		        {
			        numEvaluated+=1.0;
			        if( ImplicitX == false )
			        {
				        XAns += XArray[i];
			        }
			        else
			        {
				        // On an implicit axis the positions are spread evenly from FirstX to LastX
				        // across the full array.
				        XAns += FirstX + diff*i/(FullSize-1);
			        }

			        YAns += YArray[i];
		        }
	        }

	        // If no sample is a number, both averages stay 0.
	        if( numEvaluated!= 0.0 )
	        {
		        XAns/=numEvaluated;
		        YAns/=numEvaluated;
	        }
        }


        /// <summary>
        /// Finds the smallest or largest Y value of all points whose Y value is a number.
        /// </summary>
		/// <param name="FindMin">Boolean value that sets the function to find the Minimum value</param>
		/// <param name="XArray">X array values</param>
		/// <param name="YArray">Y array values</param>
		/// <param name="ImplicitX">Boolean value that sets the behavior pattern of how to
        /// interpret the XArray.</param>
		/// <param name="FirstX">First X value</param>
		/// <param name="LastX">Last X value</param>
		/// <param name="XAns">X location of the found value that will be returned.</param>
		/// <param name="YAns">Found Y value that will be returned.</param>
		/// <param name="numEvaluated">Total number of values that meet the above calculation.</param>
		public static void FindMinOrMaxInRange(
				Boolean FindMin,
				double[] XArray,
				double[] YArray,
 				Boolean ImplicitX,
				Double FirstX,
				Double LastX,
				out Double XAns,
				out Double YAns,
				out Double numEvaluated)
        {
	        int i, FullSize;
	        Double nXLoc;
	        numEvaluated = 0.0;

	        XAns = 0.0;
	        YAns = 0.0;

	        FullSize = YArray.GetLength(0);
	        for(i=0;i < FullSize; i++)
	        {
		        // As in AvgInRange, only NaN is skipped.
		        if( !double.IsNaN(YArray[i]) )
		        {
			        if( ImplicitX == false )
			        {
				        nXLoc = XArray[i];
			        }
			        else
			        {
                        nXLoc = FirstX + (LastX - FirstX) * i / (FullSize - 1);
			        }
                    // The first numeric sample seeds the answer; strict comparisons after that
                    // keep the earliest point on ties.
                    if (numEvaluated == 0.0)
                    {
				        XAns = nXLoc;
                        YAns = YArray[i];
			        }
			        else if( FindMin )
			        {
				        if( YArray[i] < YAns )
				        {
					        XAns = nXLoc;
				            YAns = YArray[i];
				        }
			        }
			        else
			        { 
				        if( YArray[i] > YAns)
				        {
					        XAns = nXLoc;
				            YAns = YArray[i];
				        }
			        }

			        numEvaluated+=1;
		        }
	        }
        }
    }
}
