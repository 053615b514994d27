/*
 * Provides HP-specific print-job data for large-format printers. It holds an advanced paper
 * description with extra XML-serialized fields, calibration-set page settings that fill in an HP
 * print mode when the printer is met, and page hardware settings for measurement and cutting.
 * MeetPrinter picks a print mode, either from the printer's HPPrinting capabilities or the one
 * already set, then copies it and stamps this page's BiDirection on the copy.
 */
using System;
using System.Linq;

using QUARORIO.Tools.XML;
using QUARORIO.BasicTools.ExternalFiles;
using QUARORIO.CPTypes.Types;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

using QUARORIO.PrnShared.HP.LFP.Capabilities;
using QUARORIO.PrnShared.HP.LFP.Api;

namespace QUARORIO.PrnShared.HP.LFP.CpAction
{
	#region Paper

	[Serializable]
	[QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
	public class HPCpAdvancedPaper : CpAdvancedPaper, IHPCpAdvancedPaper
	{
		#region QUARORIOXml:Logic

		[QUARORIOXmlSerializeProperty(NodeName = "Name")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		private string _name = "";

		[QUARORIOXmlSerializeProperty(NodeName = "MediaTypeId")]
		public virtual int MediaTypeId
		{
			get { return _mediaTypeId; }
			set { _mediaTypeId = value; }
		}
		private int _mediaTypeId;

		[QUARORIOXmlSerializeProperty(NodeName = "Cloneable")]
		public bool Cloneable
		{
			get { return _cloneable; }
			set { _cloneable = value; }
		}
		private bool _cloneable;

		[QUARORIOXmlSerializeProperty(NodeName = "Borderless")]
		public bool Borderless
		{
			get { return _borderless; }
			set { _borderless = value; }
		}
		private bool _borderless;

		#endregion
	}

	public class HPCpPrintJobPageCalisetHwSettings : CpPrintJobPageCalisetHwSettings
	{
		#region Public

		/// <summary>
		/// Ensures a concrete HP print mode is set whenever the paper is an HpPaper and one is found, carrying this
		/// page's BiDirection into it; any other paper, or no paper, leaves the print mode
		/// untouched.
		/// </summary>
		public override void MeetPrinter(IConfiguredPrinter printer)
		{
			// Runs before the checks below, which then see _paper and _printmode as the base call
			// leaves them.
			base.MeetPrinter(printer);

			if (_paper == null)
				return;

			if (!(_paper is HpPaper))
				return;

			HpPrintMode defaultSettings;

			// With no print mode set yet, GetDefaultSettings gives a copy of the last HpPrintMode
			// that GetPrintmodes lists for this paper. The fallback takes the first listed mode,
			// and only if it is an HpPrintMode.
			if (_printmode == null)
			{
				HPPrinting printingCap = printer.GetPrintingCapabilities() as HPPrinting;
				defaultSettings = printingCap.GetDefaultSettings(_paper);

				if (defaultSettings == null)
				{
					defaultSettings = printingCap.GetPrintmodes(_paper).FirstOrDefault() as HpPrintMode;
				}
			}
			else
			{
				// An existing mode that is not an HpPrintMode yields null here, and the method
				// then leaves that mode unchanged.
				defaultSettings = _printmode as HpPrintMode;
			}

			if (defaultSettings == null)
				return;

			// BiDir is set on the object Clone returns, after the copy is made, so this page's
			// BiDirection replaces whatever direction the chosen mode carried.
			HpPrintMode hpPrintMode = (HpPrintMode)defaultSettings.Clone();
			hpPrintMode.BiDir = BiDirection;

			_printmode = hpPrintMode;
		}

		#endregion

		#region Settings

		/// <summary>
		/// Defaults to ON, so unless it is changed, the resulting print mode is bidirectional.
		/// </summary>
		public QUARORIO.PrnShared.Printer.BiDirection BiDirection = QUARORIO.PrnShared.Printer.BiDirection.ON;

		#endregion
	}

	public class HPCpPrintJobPageHwSettings : CpPrintJobPageHwSettings
	{
		#region Public

		public InternalMeasurementDevices MeasurementDevice
		{
			get
			{
				return _measurementDevice;
			}
			set
			{
				_measurementDevice = value;
			}
		}

		public InternalMeasurementDeviceBackings MeasurementDeviceBacking
		{
			get
			{
				return _deviceBacking;
			}
			set
			{
				_deviceBacking = value;
			}
		}

		public bool AutoCut
		{
			get
			{
				return _autoCut;
			}
			set
			{
				_autoCut = value;
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Defaults are the HP internal measurement device, the enum's default backing, and
		/// automatic cutting switched on.
		/// </summary>
		private InternalMeasurementDevices _measurementDevice = InternalMeasurementDevices.InternalMeasDevHP;
		private InternalMeasurementDeviceBackings _deviceBacking;
		private bool _autoCut = true;

		#endregion
	}

	#endregion


}
