/*
 * Prepares calibration wizard start parameters for a remote client. It asks the base class for the
 * local parameters with PreLinType.None, then copies their fields into a
 * RemoteCaliWizardStartParams and converts each measurement device description into its remote
 * form. The printer settings object is wrapped as a RemoteObjectStub exposing only properties in
 * the HardwareEx and Settings groups, and the wrapped PrinterBase is also returned through an out
 * parameter. White-ink information is added from the licence pool and from the selected printer's
 * ink colour domain.
 */
using System;
using QUARORIO.Shared.Measurement;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliWizardTools;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.BasicTypes.States;

using CPRemoteTypes;

using RemoteTools.RemoteEvents;
using RemoteTools.RemoteProperties;
using RemoteTools;

namespace CPRemote
{
	/// <summary>
	/// Uses the _cpSystem held by the base class to reach the printer type pool and printer pool.
	/// </summary>
	class RemoteCaliWizardSupport : CaliWizardSupportBase
	{
		IRemotePropertiesProvider _printerBaseProvider;

		internal RemoteCaliWizardSupport(ICPSystem cpSystem)
			: base(cpSystem)
		{
			// Only printer properties tagged with one of these two groups and carrying a display
			// attribute become visible remotely.
			_printerBaseProvider =
				new PrinterBaseRemotePropertiesProvider("HardwareEx", "Settings");
		}

		/// <summary>
		/// Both out parameters start as null and stay null if the base call fails; the base result
		/// is returned in every case.
		/// </summary>
		public IQuarorioResult GetStartParameter(Guid selPrinter,
											Guid selCaliContainer,
											Guid selPrinterCali,
											out RemoteCaliWizardStartParams wizardStartParams,
											out PrinterBase prnObject)
		{
			wizardStartParams = null;
			prnObject = null;


			CaliWizardStartParams tempStartParams;

			IQuarorioResult result = base.GetStartParameter(selPrinter, selCaliContainer, selPrinterCali, PreLinType.None, out tempStartParams);
			// The result is cast to the Interfaces result type to read Succeeded; on failure the
			// caller gets the base result with no parameters.
			if (((QUARORIO.Interfaces.QuarorioResult.IQuarorioResult)result).Succeeded == false)
			{
				return result;
			}

			wizardStartParams = new RemoteCaliWizardStartParams();

			// The last calibration device is optional; when absent, the remote
			// LastCalibrationDevice is left as the new object's default.
			if (tempStartParams.LastCalibrationDevice != null)
			{
				RemoteMeasDeviceTagInfo lastDevInfo;
				lastDevInfo = new RemoteMeasDeviceTagInfo();
				ConvertMeasTagInfo(ref lastDevInfo, tempStartParams.LastCalibrationDevice);
				wizardStartParams.LastCalibrationDevice = lastDevInfo;
			}
			foreach (MeasDeviceTagInfo measDeviceTagInfo in tempStartParams.MeasureDevices)
			{
				RemoteMeasDeviceTagInfo remoteMeasDeviceTagInfo;
				remoteMeasDeviceTagInfo = new RemoteMeasDeviceTagInfo();
				ConvertMeasTagInfo(ref remoteMeasDeviceTagInfo, measDeviceTagInfo);
				wizardStartParams.MeasureDevices.Add(remoteMeasDeviceTagInfo);
			}

			wizardStartParams.CalibrationSetName = tempStartParams.CalibrationSetName;
			wizardStartParams.CaliContainerID = tempStartParams.CaliContainerID;
			wizardStartParams.CaliProfileType = tempStartParams.CaliProfileType;
			wizardStartParams.Condition = tempStartParams.Condition;
			wizardStartParams.IsCustomCalibration = tempStartParams.IsCustomCalibration;
			wizardStartParams.LastCalibrationResults = tempStartParams.LastCalibrationResults;
			// The MeasureStep reference is cleared on the results handed to the remote side.
			if (wizardStartParams.LastCalibrationResults != null)
			{
				wizardStartParams.LastCalibrationResults.MeasureStep = null;
			}
			wizardStartParams.LastMeasureCondition = tempStartParams.LastMeasureCondition;
			wizardStartParams.Media = tempStartParams.Media;
			wizardStartParams.PaperName = tempStartParams.PaperName;
			wizardStartParams.PrelinCondition = tempStartParams.PrelinCondition;
			wizardStartParams.PreLinNeeded = tempStartParams.PreLinNeeded;
			wizardStartParams.PaperTypeID = tempStartParams.PaperTypeID;
			wizardStartParams.PrinterCaliID = tempStartParams.PrinterCaliID;
			wizardStartParams.PrinterId = tempStartParams.PrinterId;
			wizardStartParams.PrinterName = tempStartParams.PrinterName;
			wizardStartParams.ShouldUpdatePrinterSettings = tempStartParams.ShouldUpdatePrinterSettings;
			// If the printer object cannot be wrapped, PrinterObject and prnObject are both null
			// and SupportWhiteContext keeps its default; it is set only after a successful wrap.
			if (SetPrinterObject(tempStartParams, ref wizardStartParams, out prnObject) == false)
			{
				wizardStartParams.PrinterObject = null;
				prnObject = null;
			}
			else
			{
				wizardStartParams.SupportWhiteContext = _cpSystem.SystemPools.PrinterTypePool.SomeWhiteInkPrinterLicenseWithWhiteChainLicenseAvailable();
			}

			// Fetch the printer. If it supports white printing add this information to wizardStartParams
			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(selPrinter);
			if (printer != null)
			{
				wizardStartParams.isCaliWhite = printer.Model.InkColorDomain.IsWhiteInInkColorDomain();
			}

			return result;
		}

		/// <summary>
		/// Copies identity, device type, display name, device and UV settings and the
		/// software-filter flag from the local description to the remote one.
		/// </summary>
		void ConvertMeasTagInfo(ref RemoteMeasDeviceTagInfo lastDevInfo, MeasDeviceTagInfo measDeviceTagInfo)
		{
			lastDevInfo.CaliSetDetailID = measDeviceTagInfo.CaliContainerDetailID;
			lastDevInfo.devType = measDeviceTagInfo.DeviceType;
			lastDevInfo.DisplayName = measDeviceTagInfo.DisplayName;
			lastDevInfo.propDevice = measDeviceTagInfo.MeasurementProperties.Device;
			lastDevInfo.propUV = measDeviceTagInfo.MeasurementProperties.Settings.UV;
			lastDevInfo.HasSoftwareFilter = measDeviceTagInfo.HasSWFilter;
		}


		/// <summary>
		/// Succeeds only when the settings object holds exactly one base object and that object is
		/// a PrinterBase. PrinterObject is reset to null first, so any early false leaves it null.
		/// </summary>
		bool SetPrinterObject(CaliWizardStartParams tempStartParams, ref RemoteCaliWizardStartParams wizardStartParams, out PrinterBase prnObject)
		{
			prnObject = null;
			if (tempStartParams == null ||
				wizardStartParams == null)
			{
				return false;
			}

			wizardStartParams.PrinterObject = null;
			if (_printerBaseProvider == null)
			{
				return false;
			}
			if (tempStartParams.PrinterSettingsPropertyObject == null)
			{
				return false;
			}
			if (tempStartParams.PrinterSettingsPropertyObject.Base == null)
			{
				return false;
			}
			if (tempStartParams.PrinterSettingsPropertyObject.Base.Length != 1)
			{
				return false;
			}
			if (tempStartParams.PrinterSettingsPropertyObject.Base[0] == null)
			{
				return false;
			}
			object baseObj = tempStartParams.PrinterSettingsPropertyObject.Base[0];
			PrinterBase prn = baseObj as PrinterBase;
			if (prn == null)
			{
				return false;
			}
			// The stub is read-only unless the start parameters say the printer settings should be
			// updated, so remote edits are allowed only in that case.
			bool readOnly = false;
			if (tempStartParams.ShouldUpdatePrinterSettings == false)
			{
				readOnly = true;
			}

			RemoteObjectStub prnStub = new RemoteObjectStub(prn,
															readOnly,
															_printerBaseProvider);
			if (prnStub == null)
			{
				return false;
			}
			wizardStartParams.PrinterObject = prnStub;
			if (wizardStartParams.PrinterObject == null)
			{
				return false;
			}
			prnObject = prn;
			return true;
		}
	}
}
