using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPInterop;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;
using QUARORIO.CPTypes.Interfaces.Strip;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using Logging = BasicTools.Logging.Logging;

namespace QUARORIO.CPTypes.Strip
{
	/// <summary>
	/// ParamsStrip is the class, holding information about 
	/// the control strip. This class also includes the 
	/// functionality to import a strip and keep track
	/// of operations taking place while strip is being
	/// made
	/// </summary>
	[Guid("FE6C9931-58F5-4d3b-BEAC-2D49B8835188")] // Static GUID only for COM - DO NOT CHANGE
	[Serializable()]
	public class ParamsStrip : ParamsBase
	{
		#region Nested Types

		/// <summary>
		/// Strip Screening Information
		/// </summary>
		[Guid("16769520-F90D-4DDF-807F-0436939BB7EF")] // Static GUID only for COM - DO NOT CHANGE
		[Serializable()]
		public class StripScreenInfo : IStripScreenInfo
		{
			#region Fields

			private double _screenFreq;
			private double _screenAngle;
			private ScreenSizeUnit _freqUnit = ScreenSizeUnit.lpi;
			private ScreenState _screenType = ScreenState.sptScreen;
			private SearchMode _searchMode = SearchMode.searchingUnknown;
			private ChannelType _channelType;
			private string _channelName;

			#endregion

			#region Properties

			public double ScreenFreq
			{
				get { return _screenFreq; }
				// Stored rounded to two decimals, so 133.337 reads back as 133.34, and the XML
				// gets the rounded value. Math.Round here rounds exact midpoints to the even
				// digit.
				set { _screenFreq = Math.Round(value, 2); }
			}
			public double ScreenAngle
			{
				get { return _screenAngle; }
				set { _screenAngle = value; }
			}
			public ScreenSizeUnit FreqUnit
			{
				get { return _freqUnit; }
				set { _freqUnit = value; }
			}
			public ScreenState ScreenType
			{
				get { return _screenType; }
				set { _screenType = value; }
			}
			public SearchMode ModeOfLastSearch
			{
				get { return _searchMode; }
				set { _searchMode = value; }
			}
			public ChannelType ChannelType
			{
				get { return _channelType; }
				set { _channelType = value; }
			}
			public string ChannelName
			{
				get { return _channelName; }
				set { _channelName = value; }
			}

			#endregion
		}

		/// <summary>
		/// A class importer for strip to make input/output vars for 
		/// legacy application.
		/// </summary>
		[Guid("9CB289BD-72EE-4135-8F7F-A91DB13C545D")] // Static GUID only for COM - DO NOT CHANGE
		[Serializable()]
		public class ImportStrip
		{
			#region Nested Types

			/// <summary>
			/// The Enum is used to notify the client of import process.
			/// </summary>
			[Guid("FA7AA327-A6E2-4ef9-B719-47A6143AE972")]  // Static GUID only for COM - DO NOT CHANGE
			[Serializable()]
			public enum ImportResult
			{
				srOK,
				srNoName,
				srSameName,
				srNoStrip,	// Import failed. Unable to import "file"
				srUnexpected,
				NoInput,
				Passed,
			}

			/// <summary>
			/// Event Argument.
			/// </summary>
			[Guid("AADF8968-0806-4bc1-B23C-2804F6C6467D")]  // Static GUID only for COM - DO NOT CHANGE
			[Serializable()]
			public class ImportStripResultArgs : EventArgs
			{
				/// <summary>
				/// Constructor to fill the member-fields.       
				/// </summary>
				/// <param name="sucess"></param>                  
				public ImportStripResultArgs(ImportResult sucess)
				{
					this.sucess = sucess;
				}

				// --DATA ELEMENT--
				public readonly ImportResult sucess;
			}

			/// <summary>
			/// EventHandler to notify the client that onImport was fired in import_strip.
			/// </summary>       
			[Guid("79890265-32F4-4b60-980E-4D69765070C2")] // Static GUID only for COM - DO NOT CHANGE
			[Serializable()]
			public delegate void ImportStripEvent(global::System.Object sender, EventArgs e);

			/// <summary>
			/// EventHandler to notify the client that onImport was fired in import_strip.
			/// </summary>      
			[Guid("701D911B-4645-4f7b-BF3F-D575F838CCE8")]  // Static GUID only for COM - DO NOT CHANGE
			[Serializable()]
			public delegate void ImportStripResultEvent(global::System.Object sender, ImportStripResultArgs e);

			#endregion

			protected bool _imported;
			protected string _outputFilePathName;
			protected string _stripname;
			protected string[] _filePathName;
			protected string _proofControlDef = string.Empty;

			/// <summary>
			/// public access to class members
			/// </summary>
			public string FilePathName
			{
				get
				{
					// _filePathName stays null until a setter or SetStrip assigns it.
					// ParamsStrip's constructor assigns it through Reset. An empty array yields
					// string.Empty.
					if (_filePathName.Length > 0)
					{
						return _filePathName[0];
					}
					return string.Empty;

				}
				// Replaces the whole list with one entry, so any further channel files are dropped
				// and AllFilePathNames then has length 1. Unlike SetStrip, this raises no event.
				set { _filePathName = new []{value}; }
			}

			public string[] AllFilePathNames
			{
				get { return _filePathName; }
				set { _filePathName = value; }
			}

			public string StripName
			{
				get { return _stripname; }
				set { _stripname = value; }
			}
			public string ProofControlDefinition
			{
				get { return _proofControlDef; }
				set { _proofControlDef = value; }
			}
			public string OutputFilePathName
			{
				get { return _outputFilePathName; }
				set { _outputFilePathName = value; }
			}
			public bool Imported
			{
				get { return _imported; }
				set { _imported = value; }
			}

			/// <summary>
			/// Constructor
			/// </summary>
			public ImportStrip()
			{
				_imported = false;
			}

			/// <summary>
			/// Sets a strip and notifies the client about this
			/// </summary>
			/// <param name="filepathname"></param>
			public void SetStrip (string filepathname)
			{
				var filepaths = new[] { filepathname };
				SetStrip(filepaths);
			}

			public void SetStrip(string[] filepathname)
			{
				// The caller's array is kept by reference, not copied, so later changes to it show
				// through AllFilePathNames.
				this._filePathName = filepathname;
				// fire event if registered and notify the caller
				if (OnImportStrip != null)
				{
					OnImportStrip(this, new EventArgs());
				}
			}

			public void StripResult(ImportResult retVal)
			{
				// Only forwards the outcome to subscribers. With no subscriber the result is
				// dropped.
				if (OnImportStripResult != null)
				{
					OnImportStripResult(this, new ImportStripResultArgs(retVal));
				}
			}

			#region events

			public event ImportStripEvent OnImportStrip;
			public event ImportStripResultEvent OnImportStripResult;

			#endregion
		}

		/// <summary>
		/// The Delegate for delete result.
		/// </summary>
		[Guid("061F86AC-3D6F-44e6-84B4-F4E6A0A30B7C")] // Static GUID only for COM - DO NOT CHANGE
		[Serializable()]
		public delegate void DeleteStrip(global::System.Object sender, DeleteStripArgs e);

		/// <summary>
		/// Event Argument.
		/// </summary>
		[Guid("BCAF58BA-B504-4b96-8B9E-5427B68EA3C6")]  // Static GUID only for COM - DO NOT CHANGE
		[Serializable()]
		public class DeleteStripArgs : EventArgs
		{
			/// <summary>
			/// Constructor to fill the member-fields.       
			/// </summary>
			/// <param name="stripID"></param>                  
			public DeleteStripArgs(Guid stripID, string filePathName)
			{
				this.stripID = stripID;
				this.filePathName = filePathName;
			}

			// --DATA ELEMENT--
			public readonly Guid stripID;
			public readonly string filePathName;
		}

		#endregion

		#region Fields

		protected ImportStrip _importParams;//< attributes for import strip
		protected Types.StripType _theStripType = StripType.proofStandard;
		protected Guid _stripID;
		protected Guid _measurementDeviceID = Guid.Empty;
		protected double _stripWidth;
		protected double _stripHeight;
		protected LengthUnit _lengthUnit;

		/// <summary>
		/// This flag indicates whether the proof is user defined one or simulated.
		/// </summary>
		private bool _userDefined;

		private bool _isEditMode;

		/// <summary>
		/// A list holding all the information about Screening profiles for one strip.. This list will be used to create one xml string for the QUARORIO.Launcher and stored in the Proof control.
		/// </summary>
		private IList<IStripScreenInfo> _screenings;

		#endregion

		#region Properties

		public ImportStrip ImportParams => this._importParams;

		public Guid StripID
		{
			get { return _stripID; }
			set { _stripID = value; }
		}
		public double StripWidth {
			get { return _stripWidth; }
			set { _stripWidth = value; }
		}
		public double StripHeight {
			get { return _stripHeight; }
			set { _stripHeight = value; }
		}
		public LengthUnit StripLengthUnit {
			get { return _lengthUnit; }
			set { _lengthUnit = value; }
		}
		public StripType TheStripType {
			get { return _theStripType; }
			set { _theStripType = value; }
		}
		public Guid MeasurementDeviceID
		{
			get { return _measurementDeviceID; }
			set { _measurementDeviceID = value; }
		}
		public bool UserDefined
		{
			get { return _userDefined; }
			set { _userDefined = value; }
		}
		public bool IsEditMode
		{
			get { return _isEditMode; }
			set { _isEditMode = value; }
		}
		public IList<IStripScreenInfo> Screenings
		{
			get { return _screenings; }
			set { _screenings = value; }
		}

		#endregion

		#region constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public ParamsStrip()
		{
			// Must exist before Reset, which reads Imported and writes the file names. No handler
			// is attached during construction, so Reset raises no delete event here.
			_importParams = new ImportStrip();
			Reset();
		}

		#endregion

		#region events

		/// <summary>
		/// Notifications
		/// </summary>
		public event DeleteStrip OnDeleteStrip;

		#endregion

		#region public overrides

		/// <summary>
		/// Reset all params
		/// </summary>
		public void Reset()
		{
			// A strip not marked Imported is reported for deletion with its current ID and output
			// path. This must come before the ID is replaced below, or the handler would receive
			// the new ID.
			if ((!_importParams.Imported) && (OnDeleteStrip != null))
			{
				OnDeleteStrip(this, new DeleteStripArgs(_stripID, _importParams.OutputFilePathName));
			}
			// Goes through the FilePathName setter, which leaves a one-element array holding an
			// empty string rather than a null array.
			_importParams.FilePathName = string.Empty;
			_importParams.StripName = string.Empty;
			_userDefined = false;
			// Every reset gives the strip a new identity. The old ID is seen only by the delete
			// handler above.
			_stripID = Guid.NewGuid();
			// Null means no screening parameters, and the XML builders then omit the
			// ScreeningParameters element.
			_screenings = null;
		}

		public override bool LoadFromXML(string strXML)
		{
			return false;
		}
		#endregion

		public override bool SaveToXML(ref string strXML)
		{
			return false;
		}

		public override bool Validate()
		{
			return false;
		}
	}
}
