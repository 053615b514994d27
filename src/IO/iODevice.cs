using System.Resources;
using System.Threading;

using MeasureBase;
using MeasureBase.Common;

namespace IO
{
	/// <summary>
	/// The i1iO table with an Eye-One, measured through iOForm. The table's driver is not
	/// available here, so the device reports that no instrument is found; a measurement that is
	/// asked for ends as canceled.
	/// </summary>
	public class iODevice : SpectroDeviceBase2
	{
		public iODevice()
		{
			_resMgr = new ResourceManager(typeof(Strings));
			MeasurementMode = MeasurementModeEnum.ScanMode;
			ChoosenSoftwareFilter = InstrumentFilter.M0;
		}

		/// <summary>
		/// Scan mode (a row at a time) or patch mode (patch by patch); set from the form's combo.
		/// </summary>
		public MeasurementModeEnum MeasurementMode { get; set; }

		/// <summary>
		/// The filter the measurement is done with.
		/// </summary>
		public InstrumentFilter ChoosenSoftwareFilter { get; set; }

		public override bool CreateFormObject()
		{
			if (_form == null)
			{
				_form = new iOForm(this);
			}
			return true;
		}

		/// <summary>
		/// GretagMacbeth instrument: GMDI.
		/// </summary>
		public override DeviceType MeasurementDeviceType
		{
			get { return DeviceType.GMDI; }
		}

		public override string DeviceId
		{
			get { return "iO"; }
		}

		/// <summary>
		/// Smallest patch edge in mm the table can measure in patch mode; scan mode warns below
		/// 10 mm (see iOForm).
		/// </summary>
		public override float MinPatchSize
		{
			get { return 6.0f; }
		}

		public override float MaxPatchSize
		{
			get { return 20.0f; }
		}

		public override bool UVCutFilterInUse
		{
			get { return ChoosenSoftwareFilter == InstrumentFilter.UVCut || ChoosenSoftwareFilter == InstrumentFilter.M2; }
		}

		public override InstrumentFilter InstrumentFilter
		{
			get { return ChoosenSoftwareFilter; }
		}

		public override void Init()
		{
			_isInit = true;
		}

		/// <summary>
		/// There is no driver whose version could be wrong; that no instrument is found is shown in
		/// the form.
		/// </summary>
		public override bool IsAPIVersionValid()
		{
			return true;
		}

		public override void ResetDevice()
		{
			_startScan = false;
		}

		/// <summary>
		/// Reports that no instrument is found and ends every requested measurement as canceled,
		/// until the form disconnects.
		/// </summary>
		protected override void DoCommunicationIntern()
		{
			SetStatus(Status.NoDevice);
			while (!_abortCommThread)
			{
				if (_startScan)
				{
					_startScan = false;
					if (ProcessEvent != null)
					{
						ProcessEvent(this, new ProcessEventArgs(ProcessEventArgs.ProcessStatusEnum.canceled));
					}
				}
				Thread.Sleep(500);
			}
		}
	}
}
