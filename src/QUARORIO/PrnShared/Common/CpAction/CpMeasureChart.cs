/*
 * Holds the layout, reference identifiers, profile and gamut settings, and measured results of one
 * measurement chart, so that it can round-trip through XmlSerializer and .NET serialization. Every
 * property except the derived NeedsVerification, Spots and IsSpotMeasurement is a plain get/set
 * over its own field, so nothing validates or links values. Members marked XmlIgnore hold runtime
 * state only and are lost when the chart is written to XML and read back.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes.System;
using QUARORIO.Measurement;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.PrnShared.Common.CpAction
{
    [Serializable]
    [XmlRoot(ElementName = "Chart")]
	public class CpMeasureChart : IcpMeasureChart
	{
		/// <summary>
		/// Written as a flat run of MeasureSpot elements directly inside Chart, with no wrapping
		/// array element.
		/// </summary>
		[XmlElement(ElementName = "MeasureSpot")]
		public CpMeasureSpot[] MeasureSpots;

		private Guid _wedgeId;
		private Guid _controlId;
		private Guid _frameId;
		private Guid _standardId;
		private string _standardName;
		private Guid _caliDetailId;
		private string _imageName;
		private string _profile;
		private string _profileType;
		private string _gamutFile;
		private int _differenceMetric;
		private int _differenceCalculationSpace;
		private double _outOfGamutLowerBoundary;
		private double _outOfGamutUpperBoundary;

		private double _offsetX;
		private double _offsetY;
		private int _chartDataId;
		/// <summary>
		/// A fresh chart, or one read from XML without these elements, keeps these defaults. With
		/// MeasureAndDisplay, NeedsVerification is false.
		/// </summary>
		private ChartType _chartType = ChartType.MeasureAndDisplay;
		private string _targetType = "Default";
		
		private double _startX;
		private double _startY;
		private int _patchCount;
		private Int16 _patchCountX;
		private Int16 _patchCountY;
		private double _patchSizeX;
		private double _patchSizeY;
		private bool _ishexagonal;
		private t_labResult2[] _patches;

		private MeasurementDataWrapper2 _dataWrapper;
		private string _labelPath;
		/// <summary>
		/// Starts true and is never written to XML, so every deserialized chart comes back valid
		/// whatever its state was before saving.
		/// </summary>
		private bool _valid = true;
		private StandardProofControlFilter _preferedSoftwareFilter;

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create instances when
		/// reading.
		/// </summary>
		public CpMeasureChart()
		{
		}

		[XmlElement(ElementName = "WedgeID")]
		public Guid WedgeID
		{
			get
			{
				return _wedgeId;
			}

			set
			{
				_wedgeId = value;
			}
		}

		[XmlElement(ElementName = "ControlID")]
		public Guid ControlId
		{
			get
			{
				return _controlId;
			}

			set
			{
				_controlId = value;
			}
		}

		[XmlElement(ElementName = "FrameID")]
		public Guid FrameId
		{
			get
			{
				return _frameId;
			}

			set
			{
				_frameId = value;
			}
		}

		[XmlElement(ElementName = "StandardID")]
		public Guid StandardId
		{
			get
			{
				return _standardId;
			}

			set
			{
				_standardId = value;
			}
		}

		/// <summary>
		/// Without an XmlElement attribute, this is written under its own property name.
		/// </summary>
		public string StandardName
		{
			get
			{
				return _standardName;
			}

			set
			{
				_standardName = value;
			}
		}

		[XmlElement(ElementName = "CaliDetailID")]
		public Guid CaliDetailId
		{
			get
			{
				return _caliDetailId;
			}

			set
			{
				_caliDetailId = value;
			}
		}

		public string ImageName
		{
			get
			{
				return _imageName;
			}

			set
			{
				_imageName = value;
			}
		}

		public string Profile
		{
			get
			{
				return _profile;
			}

			set
			{
				_profile = value;
			}
		}

		public string ProfileType
		{
			get
			{
				return _profileType;
			}

			set
			{
				_profileType = value;
			}
		}

		public string GamutFile
		{
			get
			{
				return _gamutFile;
			}

			set
			{
				_gamutFile = value;
			}
		}

		[XmlElement(ElementName = "ColorDifferenceMetric")]
		public int DifferenceMetric
		{
			get
			{
				return _differenceMetric;
			}
			set
			{
				_differenceMetric = value;
			}
		}

		public int DifferenceCalculationSpace
		{
			get
			{
				return _differenceCalculationSpace;
			}

			set
			{
				_differenceCalculationSpace = value;
			}
		}

		public double OutOfGamutLowerBoundary
		{
			get
			{
				return _outOfGamutLowerBoundary;
			}

			set
			{
				_outOfGamutLowerBoundary = value;
			}
		}

		public double OutOfGamutUpperBoundary
		{
			get
			{
				return _outOfGamutUpperBoundary;
			}

			set
			{
				_outOfGamutUpperBoundary = value;
			}
		}

		/// <summary>
		/// The stored element names differ from the property names (OffsetX is Left, OffsetY is
		/// Top). Renaming the property keeps existing XML readable, but changing ElementName does
		/// not.
		/// </summary>
		[XmlElement(ElementName = "Left")]
		public double OffsetX
		{
			get
			{
				return _offsetX;
			}
			set
			{
				_offsetX = value;
			}
		}

		[XmlElement(ElementName = "Top")]
		public double OffsetY
		{
			get
			{
				return _offsetY;
			}
			set
			{
				_offsetY = value;
			}
		}

		[XmlElement(ElementName = "ChartDataID")]
		public int ChartId
		{
			get
			{
				return _chartDataId;
			}

			set
			{
				_chartDataId = value;
			}
		}

		public ChartType ChartType
		{
			get
			{
				return _chartType;
			}

			set
			{
				_chartType = value;
			}
		}

		public string TargetType
		{
			get
			{
				return _targetType;
			}
			set
			{
				_targetType = value;
			}
		}

		public double StartX
		{
			get
			{
				return _startX;
			}
			set
			{
				_startX = value;
			}
		}

		public double StartY
		{
			get
			{
				return _startY;
			}
			set
			{
				_startY = value;
			}
		}

		/// <summary>
		/// Stored separately from PatchCountX and PatchCountY. For example, a 10 by 5 grid can
		/// carry a PatchCount other than 50, and nothing here keeps the values consistent.
		/// </summary>
		public int PatchCount
		{
			get
			{
				return _patchCount;
			}
			set
			{
				_patchCount = value;
			}
		}

		/// <summary>
		/// Int16 limits a row or column to 32767 patches.
		/// </summary>
		[XmlElement(ElementName = "PatchPerRow")]
		public Int16 PatchCountX
		{
			get
			{
				return _patchCountX;
			}

			set
			{
				_patchCountX = value;
			}
		}

		[XmlElement(ElementName = "PatchPerCol")]
		public Int16 PatchCountY
		{
			get
			{
				return _patchCountY;
			}

			set
			{
				_patchCountY = value;
			}
		}

		[XmlElement(ElementName = "PatchWidth")]
		public double PatchSizeX
		{
			get
			{
				return _patchSizeX;
			}

			set
			{
				_patchSizeX = value;
			}
		}

		[XmlElement(ElementName = "PatchHeight")]
		public double PatchSizeY
		{
			get
			{
				return _patchSizeY;
			}

			set
			{
				_patchSizeY = value;
			}
		}

		public bool IsHexagonal
		{
			get
			{
				return _ishexagonal;
			}

			set
			{
				_ishexagonal = value;
			}
		}

		public t_labResult2[] Patches
		{
			get
			{
				return _patches;
			}

			set
			{
				_patches = value;
			}
		}

		/// <summary>
		/// Runtime only; after deserialization it is null.
		/// </summary>
		[XmlIgnore]
		public MeasurementDataWrapper2 DataWrapper
		{
			get
			{
				return _dataWrapper;
			}

			set
			{
				_dataWrapper = value;
			}
		}

		[XmlIgnore]
		public string LabelPath
		{
			get
			{
				return _labelPath;
			}

			set
			{
				_labelPath = value;
			}
		}

		[XmlIgnore]
		public bool Valid
		{
			get
			{
				return _valid;
			}

			set
			{
				_valid = value;
			}
		}

		/// <summary>
		/// Computed from ChartType, so it is never stored. It is true only for MeasureOnly,
		/// CalibrationMeasureOnly and CalibrationContinueJob.
		/// </summary>
		[XmlIgnore]
		public bool NeedsVerification
		{
			get
			{
				return ChartType == ChartType.MeasureOnly ||
				       ChartType == ChartType.CalibrationMeasureOnly ||
				       ChartType == ChartType.CalibrationContinueJob;
			}
		}

		public StandardProofControlFilter PreferedSoftwareFilter
		{
			get
			{
				return _preferedSoftwareFilter;
			}
			set
			{
				_preferedSoftwareFilter = value;
			}
		}

		/// <summary>
		/// Returns the MeasureSpots array itself through array covariance, so element changes are
		/// shared with MeasureSpots. Storing an IcpMeasureSpot that is not a CpMeasureSpot into it
		/// throws ArrayTypeMismatchException.
		/// </summary>
		[XmlIgnore]
		public IcpMeasureSpot[] Spots
		{
			get
			{
				return MeasureSpots;
			}
		}

		/// <summary>
		/// False when MeasureSpots is null or empty, so a chart with no MeasureSpot entries is not
		/// a spot measurement.
		/// </summary>
		[XmlIgnore]
		public bool IsSpotMeasurement
		{
			get { return MeasureSpots != null && MeasureSpots.Length > 0; }
		}
	}
}
