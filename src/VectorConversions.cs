/*
 * Converts spectral data vectors between Y-axis units (transmittance, absorbance, reflectance,
 * photoacoustic, Kubelka-Munk and log forms) and X-axis units (nanometres, micrometres,
 * wavenumbers, Raman shift), and derives a sensitivity threshold from the data range. Each method
 * finds the Y axis through DimensionTypes.DataAxis and the X axis through
 * DimensionTypes.ByPassData, reports success as a bool, and writes changed values and unit codes
 * back onto the sample's axes. Y-unit conversions go through percent transmittance: Convert first
 * calls ConvertToPercentTransmittance and then applies the target transform. The X-unit methods
 * chain the same way: ConvertToNanometers and ConvertToMicrometers call
 * ConvertFromWaveNumberToWavelengthNM, and most edits sit between StartObjectChange and
 * EndObjectChange.
 */
using System;
using DataVectorInterfaces;
using BasicMathOperations;
using NorleriaUtilities;
using DataVectorResources;
using ParamObj;

namespace DataVectorOperations
{
	/// <summary>
	/// Stateless helpers; every member is static and acts only on the IDataVector passed in.
	/// </summary>
	public class VectorConversions
	{

		/// <summary>
		/// Returns the unit code of the Y (DataAxis) axis, or Arbitrary when the vector has no such
		/// axis.
		/// </summary>
		public static AxisTypes GetDataVectorYAxisType(IDataVector DataVector)
		{
			AxisTypes sourceType = AxisTypes.Arbitrary;
			IVectorAxis dummyAxis = null;
			if(DataVector.GetAxisByType(DimensionTypes.DataAxis,ref dummyAxis))
			{
				sourceType = (AxisTypes) dummyAxis.AxisUnit;
			}
			
			return sourceType;
		}

		/// <summary>
		/// Returns the unit code of the X (ByPassData) axis, or Arbitrary when the vector has no
		/// such axis.
		/// </summary>
		public static AxisTypes GetDataVectorXAxisType(IDataVector DataVector)
		{
			AxisTypes sourceType = AxisTypes.Arbitrary;
			IVectorAxis dummyAxis = null;
			if(DataVector.GetAxisByType(DimensionTypes.ByPassData,ref dummyAxis))
			{
				sourceType = (AxisTypes) dummyAxis.AxisUnit;
			}
			
			return sourceType;
		}
		/// <summary>
		/// Changes the Y unit of Sample to ConvertTo and returns true on success, or when the unit
		/// already matches. Both the Y and X axes must exist; if either is missing, sourceType
		/// stays equal to ConvertTo, the conversion block is skipped and false is returned. A
		/// target not listed in the switch leaves Status false, so the axis is left unrelabelled.
		/// </summary>
		public static bool Convert(IDataVector Sample, AxisTypes ConvertTo)
		{
			bool Status = false;
			IVectorAxis dummyAxis = null;
			IVectorAxis dummyAxis1 = null;
			AxisTypes sourceType;
			double[] Data = null;

			if(Sample == null)
			{
				return false;
			}
			Status = Sample.GetAxisByType(DimensionTypes.DataAxis,ref dummyAxis);
			if(Status)
			{
				Status = Sample.GetAxisByType(DimensionTypes.ByPassData,ref dummyAxis1);
			}
			if(Status)
			{
				dummyAxis.GetData(ref Data);
			}
			// Presetting sourceType to ConvertTo makes the inequality test below fail whenever the
			// axes could not be read.
			sourceType = ConvertTo;
			if(Status)
			{
				sourceType = (AxisTypes) dummyAxis.AxisUnit;
			}
			
			if(ConvertTo != sourceType)
			{
				Status = false;
				Sample.StartObjectChange();
				switch(ConvertTo)
				{
					// Absorbance and AbsorbanceFluor share one path: normalise to percent
					// transmittance, then convert Data to absorbance.
					case AxisTypes.Absorbance:
					case AxisTypes.AbsorbanceFluor:
						Status = ConvertToPercentTransmittance(Sample);
						if(Status)
						{
							Status = ArrayConversions.FromTransmittanceToAbsorbance(Data);
						}
						if(Status)
						{
							dummyAxis.AxisUnit = (int) ConvertTo;
						}
						break;
					// The Gauss variant is percent transmittance divided by 100, so a value of 50
					// becomes 0.5.
					case AxisTypes.PercentTransmittanceGauss:
					case AxisTypes.PercentTransmittance:
						Status = ConvertToPercentTransmittance(Sample);
						if(Status && ConvertTo == AxisTypes.PercentTransmittanceGauss)
						{
							Status = BasicArrayMath.DivideArrayByConstant(Data,100.0);
						}
						if(Status)
						{
							dummyAxis.AxisUnit = (int) ConvertTo;
						}
						break;
					case AxisTypes.PhotoAcoustic:
						Status = ConvertToPercentTransmittance(Sample);
						if(Status)
						{
							Status = ArrayConversions.FromTransmittanceToPAS(Data);
						}
						if(Status)
						{
							dummyAxis.AxisUnit = (int) ConvertTo;
						}
						break;
					case AxisTypes.KubelkaMunk:
						Status = ConvertToPercentTransmittance(Sample);
						if(Status)
						{
							Status = ArrayConversions.FromTransmittanceToKubelkaMunk(Data);
						}
						if(Status)
						{
							dummyAxis.AxisUnit = (int) ConvertTo;
						}
						break;
					// Reflectance keeps the percent-transmittance values as they are;
					// ReflectanceGauss divides them by 100.
					case AxisTypes.ReflectanceGauss:
					case AxisTypes.Reflectance:
						Status = ConvertToPercentTransmittance(Sample);
						if(Status)
						{
							if(ConvertTo == AxisTypes.ReflectanceGauss)
							{
								Status = BasicArrayMath.DivideArrayByConstant(Data,100.0);
							}
							dummyAxis.AxisUnit = (int) ConvertTo;
						}
						break;
					// LogReflectance uses the same transmittance-to-absorbance transform as
					// Absorbance; only the unit code differs.
					case AxisTypes.LogReflectance:
						Status = ConvertToPercentTransmittance(Sample);
						if(Status)
						{
							Status = ArrayConversions.FromTransmittanceToAbsorbance(Data);
						}
						if(Status)
						{
							dummyAxis.AxisUnit = (int) ConvertTo;
						}
						break;
					// The route to LogAbsAbsorbance depends on the current unit: values already in
					// absorbance or LogReflectance only need log10, Reflectance and
					// PercentTransmittance go to absorbance first, and anything else is normalised
					// to percent transmittance first.
					case AxisTypes.LogAbsAbsorbance:
						switch(sourceType)
						{
							case AxisTypes.LogReflectance:
							case AxisTypes.Absorbance:
								Status = BasicArrayMath.Log10(ref Data);
								break;
							case AxisTypes.Reflectance:
							case AxisTypes.PercentTransmittance:
								Status = ArrayConversions.FromTransmittanceToAbsorbance(Data);
								if(Status)
								{
									Status = BasicArrayMath.Log10(ref Data);
								}
								break;
							default:
								Status = ConvertToPercentTransmittance(Sample);
								if(Status)
								{
									Status = ArrayConversions.FromTransmittanceToAbsorbance(Data);
								}
								if(Status)
								{
									Status = BasicArrayMath.Log10(ref Data);
								}
								break;
						}
						if(Status)
						{
							dummyAxis.AxisUnit = (int) ConvertTo;
						}
						break;
				}
				// After a successful change the unit texts are blanked, PeaksUp is looked up for
				// the new unit and min/max are recomputed to match the new values.
				if(Status)
				{
					dummyAxis.AxisUnitTextLong = "";
					dummyAxis.AxisUnitTextShort = "";
					dummyAxis.PeaksUp = DataVectorStrings.GetPeaksUp((AxisTypes)dummyAxis.AxisUnit);
					dummyAxis.CalculateMinMax();
				}
				Sample.EndObjectChange();
				
			}
			return Status;
			
		}

		/// <summary>
		/// Normalises the Y axis to percent transmittance. It returns true without touching
		/// anything when the axis is already in that unit, and false when either axis is missing or
		/// the current unit has no inverse here.
		/// </summary>
		public static bool ConvertToPercentTransmittance(IDataVector Sample)
		{
			bool Status = false;
			IVectorAxis dummyAxis = null;
			IVectorAxis dummyAxis1 = null;
			double[] Data = null;

			if(Sample == null)
			{
				return false;
			}
			Status = Sample.GetAxisByType(DimensionTypes.DataAxis,ref dummyAxis);
			if(Status)
			{
				Status = Sample.GetAxisByType(DimensionTypes.ByPassData,ref dummyAxis1);
			}
			if(Status)
			{
				dummyAxis.GetData(ref Data);
			}
				
			if(Status && dummyAxis.AxisUnit != (int) AxisTypes.PercentTransmittance)
			{
				Sample.StartObjectChange();
				// Gauss forms are fractions, so multiplying by 100 turns 0.5 into 50.
				if(dummyAxis.AxisUnit == (int) AxisTypes.PercentTransmittanceGauss || dummyAxis.AxisUnit == (int) AxisTypes.ReflectanceGauss)
					{
					Status = BasicArrayMath.MultiplyArrayByConstant(Data,100.0);
					}
				else
				{
					if(dummyAxis.AxisUnit == (int) AxisTypes.Absorbance || dummyAxis.AxisUnit == (int) AxisTypes.AbsorbanceFluor || dummyAxis.AxisUnit == (int) AxisTypes.LogReflectance)
					{
						Status = ArrayConversions.FromAbsorbanceToTransmittance(Data);
					}
					else
					{
						switch(dummyAxis.AxisUnit)
						{
							case (int) AxisTypes.PhotoAcoustic:
								Status = ArrayConversions.FromPASToTransmittance(Data);
								break;
							case (int) AxisTypes.KubelkaMunk:
								Status = ArrayConversions.FromKubelkaMunkToTransmittance(Data);
								break;
							// LogAbsAbsorbance is undone in two steps: 10 to the power of each
							// value gives absorbance, which is then turned into transmittance.
							case (int) AxisTypes.LogAbsAbsorbance:
								Status = BasicArrayMath.Pow10(ref Data);
								if(Status)
								{
									Status = ArrayConversions.FromAbsorbanceToTransmittance(Data);
								}
								break;
							// Reflectance values are taken as already in percent transmittance, so
							// only the unit code changes.
							case (int) AxisTypes.Reflectance:
								break;
							// Any other unit fails, and the axis keeps its unit and values.
							default:
								Status = false;
								break;
						}
					}
				}
				if(Status)
				{
					dummyAxis.AxisUnit = (int) AxisTypes.PercentTransmittance;
					dummyAxis.CalculateMinMax();
					dummyAxis.AxisUnitTextLong = "";
					dummyAxis.AxisUnitTextShort = "";
				}
				Sample.EndObjectChange();
			}
				
			return Status;
		}

		/// <summary>
		/// Derives a threshold from the Y range within [StartRegion, EndRegion]. MaxValue becomes
		/// half the range, capped by a per-unit limit. RealSensitivity then decays from that cap
		/// toward 0 as PercentSensitivity rises. Example: Absorbance, region min 0.1 and max 1.5
		/// give MaxValue 0.7; the cap is 0.004*200 = 0.8, so 0.7 stays; PercentSensitivity 50 gives
		/// factor 10^-1.15 ≈ 0.0708 and RealSensitivity ≈ 0.0496.
		/// </summary>
		public static bool ConvertSensitivity(IDataVector Sample, double StartRegion, double EndRegion, double PercentSensitivity, out double RealSensitivity, out double MinValue, out double MaxValue)
		{
			bool Status = false;
			IVectorAxis pDataUnit;
			IVectorAxis pDataAxis;
			double[] pData = null;
			AxisTypes axisType = AxisTypes.Absorbance;
			int StartIndex = 0;
			int EndIndex = 0;
			int Elements = 0;
			int MaxInd = 0;
			int MinInd = 0;

			RealSensitivity = 0;
			MinValue = 0;
			MaxValue = 0;

			if(Sample == null)
			{
				return false;
			}
			Status = VectorTools.GetPointers(Sample,out pData,out pDataAxis,out pDataUnit);
			if(Status)
			{
				axisType = (AxisTypes) pDataUnit.AxisUnit;
				// StartRegionToEndRegion takes the region bounds by ref and also fills the start
				// and end indices and the element count used below.
				Status = VectorTools.StartRegionToEndRegion(Sample,ref StartRegion, ref EndRegion, ref StartIndex, ref EndIndex, ref Elements);
			}
			if(Status)
			{
				// Regions of two points or fewer, or a NaN min/max, get the 1e10 placeholder, so
				// the per-unit cap below decides MaxValue.
				if(Elements > 2)
				{
					VectorOperations.MinMax(Sample, StartRegion, EndRegion, out MinValue, out MaxValue, out MinInd, out MaxInd);
					if(!BasicMathTools.IsNaN(MinValue) && !BasicMathTools.IsNaN(MaxValue))
					{
						MaxValue = (MaxValue-MinValue)/2.0;
					}
					else
					{
						MaxValue = 10000000000.0;
					}
				}
				else
				{
					MaxValue = 10000000000.0;
				}
			}
			// MinValue is reported as 0 on every path past the null check, whatever the region
			// minimum was.
			MinValue = 0;
			if(Status)
			{
				double sensiMax;
				double min;
				double max;
				switch((AxisTypes) axisType)
				{
					case AxisTypes.Reflectance:
					case AxisTypes.PhotoAcoustic:
						sensiMax = 0.4;
						break;
					case AxisTypes.PercentTransmittance:
						sensiMax = 0.4;
						break;
					case AxisTypes.PercentTransmittanceGauss:
					case AxisTypes.ReflectanceGauss:
					case AxisTypes.LogReflectance:
					case AxisTypes.Absorbance:
						sensiMax = 0.004;
						break;
					case AxisTypes.KubelkaMunk:
						sensiMax = 0.04;
						break;
					// Units without a fixed limit use the full-vector range: (max-min)/200 here,
					// then times 200 below, which is exactly max-min.
					default:
						VectorOperations.MinMax(Sample,out min,out max, out MinInd, out MaxInd);
						sensiMax = (max-min)/200.0;
						break;
				}
				// After this scaling the fixed caps are 80 for Reflectance, PhotoAcoustic and
				// PercentTransmittance, 0.8 for the Gauss, LogReflectance and Absorbance units,
				// and 8 for KubelkaMunk.
				sensiMax *= 200.0;
				MaxValue = Math.Min(MaxValue,sensiMax);
				// Sensitivity 100 maps straight to MinValue (0); any other value uses the
				// 10^(-0.023*PercentSensitivity) factor.
				if(BasicMathTools.Compare(PercentSensitivity,100.0))
				{
					RealSensitivity = MinValue;
				}
				else
				{
					double exponent = -0.023 * PercentSensitivity;
					double factor = Math.Pow(10.0,exponent);
					RealSensitivity = MinValue + factor * (MaxValue- MinValue);					
				}
				Status = true;
			}
			return Status;
		}

		/// <summary>
		/// Replaces each Y value of a nanometre-axis sample with the value
		/// VectorTools.GetDoubleBeamEquivalent returns for its X position and the current Y unit.
		/// It returns false if the axes cannot be read or the X unit is not WaveLengthNM. The
		/// results overwrite the array returned by GetData.
		/// </summary>
		public static bool SinglebeamSubstitution(IDataVector Sample)
		{
			IVectorAxis pDataUnit;
			IVectorAxis pDataAxis;
			// pointsperwavenumber and Division are passed by ref to every GetDoubleBeamEquivalent
			// call, so whatever one point leaves in them carries over to the next.
			int pointsperwavenumber = 1000;
			int Division = 0;
			double[] pData = null;
			double[] xData = null;
			double xx,yy,zz;
			AxisTypes axisType  = AxisTypes.Absorbance;

			if(Sample == null)
			{
				return false;
			}

			bool Status = VectorTools.GetPointers(Sample,out pDataAxis,out pDataUnit);
			if(!Status || pDataAxis.AxisUnit != (int) AxisTypes.WaveLengthNM)
			{
				return false;
			}
			// presetting axis type
			if(Status)
			{
				axisType = (AxisTypes) pDataUnit.AxisUnit;
			}
			else
			{
				return false;
			}
			// presetting factors
			pDataUnit.GetData(ref pData);
			int Elements = pData.GetLength(0);
			double Spacing = 1;
			double Start = 0;
			// An explicit X axis supplies its own positions; an implicit one is rebuilt as First +
			// Spacing*i, so with First 400 and Spacing 2 the fourth point (i = 3) sits at 406.
			if(!pDataAxis.ImplicitData)
			{
				pDataAxis.GetData(ref xData);
			}
			else
			{
				Spacing = pDataAxis.Spacing;
				Start = pDataAxis.First;
			}
			// calculating new values
			for(int i= 0;i<Elements;i++)
			{
				yy = pData[i];
				if(!pDataAxis.ImplicitData)
				{
					xx = xData[i];
				}
				else
				{
					xx = Start + Spacing * i;
				}
				VectorTools.GetDoubleBeamEquivalent(xx,axisType,yy,ref pointsperwavenumber,ref Division,out zz);
				pData[i] = zz;
			}
			return true;
		}
		
		/// <summary>
		/// Moves the X axis to nanometres, resampling to Step where the spacing differs. Nanometre
		/// input returns true with no change, micrometre input is scaled by 1000, wavenumber input
		/// is resampled by ConvertFromWaveNumberToWavelengthNM, and any other unit returns false.
		/// Every path after StartObjectChange also calls EndObjectChange.
		/// </summary>
		public static bool ConvertToNanometers(IDataVector Sample,double Step)
		{
			bool Status = false;
			if(Sample == null)
			{
				return false;
			}
			IVectorAxis dummyAxis = null;
			Status = Sample.GetAxisByType(DimensionTypes.ByPassData,ref dummyAxis);

			if(!Status)
			{
				return false;
			}
			
			if(dummyAxis.AxisUnit == (int) AxisTypes.WaveLengthNM)
			{
				return true;
			}
			if(dummyAxis.AxisUnit != (int) AxisTypes.WaveLengthMicrons &&  dummyAxis.AxisUnit != (int) AxisTypes.WaveNumber)
			{
				return false;
			}

			Sample.StartObjectChange();
			
			if(dummyAxis.AxisUnit == (int) AxisTypes.WaveLengthMicrons)
			{
				// Scaling the ends converts micrometres to nanometres: 2.5 to 25 µm becomes 2500
				// to 25000 nm.
				dummyAxis.First *= 1000;
				dummyAxis.Last *= 1000;
				if(dummyAxis.Spacing != Step)
				{
					// The resampled vector replaces the sample's axes, so the X axis is fetched again.
					IDataVector Resampled = DataResolveOperations.InterpDeresolve(Sample,dummyAxis.First,dummyAxis.Last,Step);
					if(Resampled != null && Resampled.CopyTo(Sample))
						Sample.GetAxisByType(DimensionTypes.ByPassData,ref dummyAxis);
				}
				Status = true;
			}
			// If the wavenumber conversion fails, the change block is closed before returning
			// false so the sample is not left mid-change.
			if(dummyAxis.AxisUnit == (int) AxisTypes.WaveNumber)
			{
				Status = ConvertFromWaveNumberToWavelengthNM(Sample,Step);
				if(!Status)
				{
					Sample.EndObjectChange();
					return false;
				}
			}
			dummyAxis.AxisUnit = (int) AxisTypes.WaveLengthNM;
			dummyAxis.AxisUnitTextLong = "";
			Sample.EndObjectChange();
			
			return Status;
		}
	
		/// <summary>
		/// Moves the X axis to micrometres, the mirror of ConvertToNanometers: nanometre ends are
		/// divided by 1000, and wavenumber input is resampled to nanometres and then scaled. A
		/// micrometre axis is not accepted and returns false.
		/// </summary>
		public static bool ConvertToMicrometers(IDataVector Sample, double Step)
		{
			bool Status = false;
			if(Sample == null)
			{
				return false;
			}
			IVectorAxis dummyAxis = null;
			Status = Sample.GetAxisByType(DimensionTypes.ByPassData,ref dummyAxis);

			if(!Status)
			{
				return false;
			}
			
			if(dummyAxis.AxisUnit != (int) AxisTypes.WaveLengthNM &&  dummyAxis.AxisUnit != (int) AxisTypes.WaveNumber)
			{
				return false;
			}
			
			Sample.StartObjectChange();
			
			if(dummyAxis.AxisUnit == (int) AxisTypes.WaveLengthNM)
			{
				dummyAxis.First /= 1000;
				dummyAxis.Last /= 1000;
				if(dummyAxis.Spacing != Step)
				{
					// The resampled vector replaces the sample's axes, so the X axis is fetched again.
					IDataVector Resampled = DataResolveOperations.InterpDeresolve(Sample,dummyAxis.First,dummyAxis.Last,Step);
					if(Resampled != null && Resampled.CopyTo(Sample))
						Sample.GetAxisByType(DimensionTypes.ByPassData,ref dummyAxis);
				}
				Status = true;
			}
			if(dummyAxis.AxisUnit == (int) AxisTypes.WaveNumber)
			{
				// Resampling to nanometres at Step*1000 means the spacing equals Step after the
				// ends are divided by 1000; for example, Step 0.01 µm becomes 10 nm.
				if(!ConvertFromWaveNumberToWavelengthNM(Sample,Step * 1000))
				{
					Sample.EndObjectChange();
					return false;
				}
				dummyAxis.First /= 1000;
				dummyAxis.Last /= 1000;
				Status = true;
			}
			dummyAxis.AxisUnit = (int) AxisTypes.WaveLengthMicrons;
			dummyAxis.AxisUnitTextLong = "";
			Sample.EndObjectChange();
			
			return Status;
		}

		/// <summary>
		/// Resamples a wavelength axis onto an even wavenumber grid by linear interpolation. The
		/// grid step is Spacing*laserFrequency/16384, with laserFrequency read from the sample's
		/// "DataContainers.SpectralInfo" parameters and 15798 used when it is absent or zero. It
		/// fails if the X unit is not a wavelength, the parameter object is missing, or the grid
		/// has one point or fewer.
		/// </summary>
		public static bool ConvertToWaveNumbers(IDataVector Sample, double Spacing)
		{
			bool Status = false;
			if(Sample == null)
			{
				return false;
			}
			IVectorAxis dummyAxis = null;
			Status = Sample.GetAxisByType(DimensionTypes.ByPassData,ref dummyAxis);
			if(!Status)
			{
				return false;
			}
			// converting back to wave numbers
			if(dummyAxis.AxisUnit != (int) AxisTypes.WaveLengthMicrons && dummyAxis.AxisUnit != (int) AxisTypes.WaveLengthNM)
			{
				return false;
			}
			// we have to convert from nanometers to microns first
			if(dummyAxis.AxisUnit == (int) AxisTypes.WaveLengthNM)
			{
				Sample.StartObjectChange();
				dummyAxis.First /= 1000;
				dummyAxis.Last /= 1000;
				dummyAxis.AxisUnit = (int) AxisTypes.WaveLengthMicrons;
				Sample.EndObjectChange();
			}

			ParamObject pParamObjectSpectralInfo =null;
			IParamObjectList pListLocal = Sample as IParamObjectList;
			if(pListLocal != null)
			{
				pParamObjectSpectralInfo = pListLocal.GetParamObjectByName("DataContainers.SpectralInfo") as ParamObject;
			}

			if(pParamObjectSpectralInfo == null)
			{
				return false;
			}

			float laserFrequency;
			object objectLaserFreq = pParamObjectSpectralInfo.GetByName("LaserFrequency");
			laserFrequency = (objectLaserFreq == null) ? 0 : (float) objectLaserFreq;
			if(laserFrequency == 0)
			{
				laserFrequency = 15798;
			}

			double waveNo = Spacing * laserFrequency/16384.0;

			Double Step = dummyAxis.Spacing;
			Double lambdaStart = dummyAxis.First;
			Double lambdaFinish = dummyAxis.Last;
			// 1e4 divided by a micrometre position gives its wavenumber, so the axis end
			// lambdaFinish yields the low wavenumber: 2.5 to 25 µm gives waveNoStart 4000 and
			// waveNoEnd 400.
			Double waveNoEnd = 1e4/lambdaFinish;
			Double waveNoStart = 1e4/lambdaStart;

			// Both ends are snapped to whole steps of waveNo inside the data: the low end is rounded
			// up and the high end down.
			waveNoEnd = waveNo*(Int32)((waveNoEnd/waveNo)+0.999);
			waveNoStart = waveNo*(Int32)((waveNoStart/waveNo));

			// The midpoint wavelength, squared, is the reference for rescaling WaveNumberSq data
			// below.
			Double waveNoSpline = (waveNoStart+waveNoEnd)/2.0;
			Double wavelengthSpline = 1e4/waveNoSpline;
			Double sWavelengthNew = wavelengthSpline*wavelengthSpline;
			// Point count over the snapped range: with waveNo 2, (4000-400)/2 + 0.1 truncates to
			// 1800, plus 1 gives 1801. The 0.1 absorbs rounding just below a whole step.
			Int32 dataLength =  (Int32) (((waveNoStart-waveNoEnd)/waveNo)+0.1) +1 ;

			if(dataLength <=1)
				return false;

			Double [] spline = null;
			Double [] data = null;
			IVectorAxis ppXAxis;

			Status  = VectorTools.GetPointers(Sample,out data, out ppXAxis,out dummyAxis);
			if(Status == false)
				return false;
			// Initiate the x Position
			spline = new Double[dataLength];
			if(spline != null)
			{
				// The grid is walked upward from the low wavenumber. Each point is mapped back to
				// a wavelength and interpolated from the two source samples one Step apart that
				// bracket it.
				Double x = waveNoEnd;
				Double wavelength;
				for(Int32 ind=0;ind<dataLength;ind++)
				{
					wavelength = 1e4/x;
					// Find the index of the data in the original array.
					Int32 position =0;
					ppXAxis.PositionToIndex(wavelength,ref position);
					// Indices are clamped to the array, so grid points beyond the data reuse the
					// edge samples instead of reading out of range.
					if(position <0)
					{
						position = 0;
					}
					if(position >= ppXAxis.NumElements)
					{
						position = ppXAxis.NumElements-1;
					}
					// Get the closest position and compare is for spline
					Double closestPos =0;
					Double otherPos = 0;
					ppXAxis.IndexToPosition(position,ref closestPos);
					// Either way otherPos ends one Step below closestPos. The formula below is
					// therefore a straight line through those two samples, evaluated at the
					// wavelength.
					if(wavelength > closestPos)
					{
						otherPos = closestPos;
						closestPos = closestPos+Step;
					}
					else
					{
						otherPos = closestPos - Step;
					}

					Int32 closestIndex = 0;
					Int32 otherIndex = 0;
					Double yClosest =0;
					Double yOther = 0;
					ppXAxis.PositionToIndex(closestPos,ref closestIndex);
					if(closestIndex < 0)
					{
						closestIndex = 0;
					}
					if(closestIndex>=data.Length)
					{
						closestIndex = data.Length-1;
					}
					yClosest  = (Double)data.GetValue(closestIndex);
					// For WaveNumberSq data each sample is scaled by its position squared over the
					// squared midpoint wavelength before interpolating.
					if(dummyAxis.AxisUnit == (Int32) AxisTypes.WaveNumberSq)
					{
						yClosest *= closestPos * closestPos /(sWavelengthNew);
					}
					ppXAxis.PositionToIndex(otherPos,ref otherIndex);
					if(otherIndex < 0)
					{
						otherIndex = 0;
					}
					if(otherIndex>=data.Length)
					{
						otherIndex = data.Length-1;
					}
					yOther = (Double)data.GetValue(otherIndex);
					if(dummyAxis.AxisUnit == (Int32) AxisTypes.WaveNumberSq)
					{
						yOther *= otherPos * otherPos/sWavelengthNew ;
					}

					spline[ind] =  yClosest - (wavelength-closestPos) *(yOther-yClosest)/Step;
					x += waveNo;
				}
				Sample.StartObjectChange();
				// The axis now runs from the low wavenumber (waveNoEnd) to the high one
				// (waveNoStart), matching the order in which spline was filled.
				ppXAxis.First = waveNoEnd;
				ppXAxis.Last = waveNoStart;
				ppXAxis.NumElements = dataLength;
				ppXAxis.AxisUnit = (Int32) AxisTypes.WaveNumber;
				ppXAxis.AxisUnitTextLong = "";
				VectorTools.SetNewDataAndRange (Sample,waveNoEnd, waveNoStart,spline);
				Sample.EndObjectChange();
				Status = true;
			}
			return Status;
		}
		
		/// <summary>
		/// Resamples a wavenumber axis onto an even grid of 1e7/position values with spacing Step,
		/// relabelling it WaveLengthNM. The source axis is read in place and each new point is
		/// linearly interpolated from two neighbours one source spacing apart, the same way
		/// ConvertToWaveNumbers does it. It returns false if the axes are unreadable, the X unit is
		/// not WaveNumber, or the grid would have one point or fewer.
		/// </summary>
		public static bool ConvertFromWaveNumberToWavelengthNM(IDataVector Sample, Double Step)
		{
			bool Status = false;
			Double [] data = null;
			IVectorAxis ppXAxis;
			IVectorAxis ppUnit;
			if(Sample == null)
			{
				return false;
			}
			Status = VectorTools.GetPointers(Sample,out data, out ppXAxis,out ppUnit);
			if(Status == false)
			{
				return false;
			}
			if(ppXAxis.AxisUnit != (Int32) AxisTypes.WaveNumber)
				return false;

		
			Double cm = 1e7;
		

			Double lambdaStart = 0;
			Double lambdaFinish = 0;
			Double waveNoStart = 0;
			Double waveNoEnd = 0;

			// Despite the names, First and Last are wavenumbers here; dividing 1e7 by them gives
			// the new axis ends. For example, 400 to 4000 gives waveNoStart 2500 and waveNoEnd
			// 25000.
			lambdaStart = ppXAxis.First;
			lambdaFinish = ppXAxis.Last;
			waveNoStart = cm/lambdaFinish;
			waveNoEnd = cm/lambdaStart;

			Double wavelengthSpline = (lambdaStart+lambdaFinish)/2;
			Double sWavelengthNew = wavelengthSpline * wavelengthSpline;
			
			// Continuing the example with Step 1: (25000-2500)/1 + 0.1 truncates to 22500, plus 1
			// gives 22501 points.
			Int32 dataLength =  (Int32) (((waveNoEnd-waveNoStart)/Step)+0.1) +1;
			if(dataLength <= 1)
				return false;
			// The values are computed at waveNoStart + Step * i, so the axis ends at the last of them.
			waveNoEnd = waveNoStart + Step * (dataLength - 1);
		
			Double [] spline = null;
			// Initiate the x Position
			spline = new Double[dataLength];
			if(spline != null)
			{
				Double x = waveNoStart;
				Double wavelength =0;

				Double spacing = ppXAxis.Spacing;
				for(Int32 ind=0;ind<dataLength;ind++)
				{
					// Each new grid value is mapped back through 1e7/x to a position on the source
					// axis, where the bracketing samples are looked up.
					wavelength = cm/x;
					// Find the index of the data in the original array.
					Int32 position = 0;
					ppXAxis.PositionToIndex(wavelength,ref position);
					if(position <0)
					{
						position = 0;
					}
					if(position >= ppXAxis.NumElements)
					{
						position = ppXAxis.NumElements-1;
					}
					// Get the closest position and compare is for spline
					Double closestPos = 0;
					Double otherPos = 0;
					ppXAxis.IndexToPosition(position,ref closestPos);
					if(wavelength > closestPos)
					{
						otherPos = closestPos;
						closestPos = closestPos+spacing;
					}
					else
					{
						otherPos = closestPos - spacing;
					}
					Int32 closestIndex = 0;
					Int32 otherIndex = 0;

					Double yClosest = 0;
					Double yOther =0;

					ppXAxis.PositionToIndex(closestPos,ref closestIndex);
					if(closestIndex < 0)
					{
						closestIndex = 0;
					}
					if(closestIndex>=data.Length)
					{
						closestIndex = data.Length-1;
					}
					yClosest  = (Double)data.GetValue(closestIndex);
					if(ppUnit.AxisUnit == (Int32) AxisTypes.WaveNumberSq)
					{
						yClosest *= closestPos * closestPos /(sWavelengthNew);
					}

					ppXAxis.PositionToIndex(otherPos,ref otherIndex);
					if(otherIndex < 0)
					{
						otherIndex = 0;
					}
					if(otherIndex>=data.Length)
					{
						otherIndex = data.Length-1;
					}
					yOther = (Double)data.GetValue(otherIndex);
					if(ppUnit.AxisUnit == (Int32) AxisTypes.WaveNumberSq)
					{
						yOther *= otherPos * otherPos /(sWavelengthNew);
					}

					spline[ind] =  yClosest - (wavelength-closestPos) *(yOther-yClosest)/spacing;
					x += Step;
				}
				Sample.StartObjectChange();
				ppXAxis.First = waveNoStart;
				ppXAxis.Last = waveNoEnd;
				ppXAxis.NumElements = dataLength;
				ppXAxis.AxisUnit = (Int32) AxisTypes.WaveLengthNM;
				ppXAxis.AxisUnitTextLong = "";
				ppXAxis.AxisUnitTextShort = "";
				VectorTools.SetNewDataAndRange (Sample,waveNoStart, waveNoEnd,spline);
				Sample.EndObjectChange();
				Status = true;
			}
			return Status;
		}

		/// <summary>
		/// Uses 0 as the laser frequency, which makes the other overload read it from the sample's
		/// parameters.
		/// </summary>
		public static bool ConvertFromWaveNumberToRamanShift(IDataVector Sample)
		{
			return ConvertFromWaveNumberToRamanShift(Sample,0);
		}

		/// <summary>
		/// Turns a wavenumber axis into a Raman shift axis about a laser frequency center,
		/// reversing the data so values stay in axis order. Only RamanIntensity or Arbitrary Y
		/// units are accepted. A zero RamanLaserFreqCM_1 means the frequency is read from
		/// "DataContainers.SpectralInfo", and a missing, NaN or below-0.01 value there returns
		/// false.
		/// </summary>
		public static bool ConvertFromWaveNumberToRamanShift(IDataVector Sample,double RamanLaserFreqCM_1)
		{
			bool Status = false;
			if(Sample == null || double.IsNaN(RamanLaserFreqCM_1))
			{
				return Status;
			}
			Double [] data = null;
			IVectorAxis ppXAxis;
			IVectorAxis ppUnit;
			Status = VectorTools.GetPointers(Sample,out data, out ppXAxis,out ppUnit);
			if(Status == false)
			{
				return Status;
			}
			if(ppXAxis.AxisUnit != (Int32) AxisTypes.WaveNumber || (ppUnit.AxisUnit != (Int32) AxisTypes.RamanIntensity && ppUnit.AxisUnit != (Int32) AxisTypes.Arbitrary))
				return false;

			Double center;
			if(RamanLaserFreqCM_1 == 0)
			{
				ParamObject pParamObjectSpectralInfo =null;
				IParamObjectList pListLocal = Sample as IParamObjectList;
				if(pListLocal != null)
				{
					pParamObjectSpectralInfo = pListLocal.GetParamObjectByName("DataContainers.SpectralInfo") as ParamObject;
				}

				if(pParamObjectSpectralInfo == null)
				{
					return false;
				}

				object ramanFreq = pParamObjectSpectralInfo.GetByName("RamanLaserFrequency");
				if(ramanFreq != null)
				{
					double tempDbl = System.Convert.ToDouble(ramanFreq);
					if(tempDbl.ToString() == double.NaN.ToString())
					{
						return false;
					}
					if(tempDbl < 0.01f)
					{
						return false;
					}
					center = tempDbl;
				}
				else
				{
					return false;
				}
			}
			else
			{
				center = RamanLaserFreqCM_1;
			}

			Double temp;
			// we can convert, let's do it!
			temp = ppXAxis.First;
			ppXAxis.First = center - ppXAxis.Last;
			ppXAxis.Last = center - temp;
			// flip array
			for(Int32 i=0;i<(data.Length/2);i++)
			{
				temp = data[i];
				data[i] = data[data.Length-1-i];
				data[data.Length-1-i] = temp;
			}
			ppXAxis.AxisUnit = (Int32) AxisTypes.RamanShiftCM_1;
			Status = true;
			return Status;
		}
	}
}
