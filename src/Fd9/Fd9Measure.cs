/*
 * Wraps a measuring device driven through the Fd9Base methods: a caller registers and connects a
 * device, sets observer and illuminant options, then repeatedly reads the device status with
 * GetStatus and hands it to Run. Run starts the next stage (capture, patch recognition,
 * measurement) or raises flags telling the caller to stop polling. After measurement,
 * GetTriStimulus and GetSpectrum read per-patch values by area index, and CancelMeasurement stops,
 * exits and disconnects. Two fields carry state between calls: _info, refreshed by
 * IsAPIVersionValid and Connect and read by SerialNumber, and _currentCoordinate, written during
 * patch recognition and read by MeasureablePatchCount. The Translate overloads turn statuses and
 * result codes into messages from the Strings resources.
 */
using System;
using System.IO;
using System.Threading;
using System.Resources;

namespace Fd9
{
  /// <summary>
  /// Measure class of FD-9 API Wrapper.
  /// </summary>
  public class Fd9Measure : Fd9Base
  {
    /// <summary>
    /// Looks up resources named after the Fd9.Strings type; here it feeds the Translate overloads
    /// and is handed out through the ResourceManager property.
    /// </summary>
    private ResourceManager _resMgr;
    /// <summary>
    /// Last system info read from the device, replaced by IsAPIVersionValid and Connect; before
    /// either runs it is a freshly constructed value.
    /// </summary>
    private FD9_SystemInfo _info = new FD9_SystemInfo();
    /// <summary>
    /// Chart layout from the last patch recognition, written by Run at
    /// SDK_WAIT_PATCHRECOG_COMPLETION; until then it is a freshly constructed value.
    /// </summary>
    private FD9_ChartCoordinate _currentCoordinate = new FD9_ChartCoordinate();

    public string SerialNumber
    {
      get
      {
        // Null and zero-length arrays both give string.Empty.
        if (_info.serialNumber == null || _info.serialNumber.Length == 0) { return string.Empty; }
        // Converts the whole char array, so any padding characters it holds stay in the result.
        return new string(_info.serialNumber);
      }
    }

    public int MeasureablePatchCount
    {
      // Reads the count from the last recognized chart, so it is only current after Run has
      // handled patch recognition.
      get { return (int)_currentCoordinate.allPatchCount; }
    }

    public ResourceManager ResourceManager
    {
      get { return _resMgr; }
    }

    /// <summary>
    /// Initialize new instance of Fd9Measure.
    /// </summary>
    /// <param name="applicationName">The application name to display for Connection Timeout.</param>
    public Fd9Measure(String applicationName) : base(applicationName)
    {
      // Built once per instance; every message lookup in this class goes through it.
      _resMgr = new ResourceManager(typeof(Fd9.Strings));
    }

    #region Connection Methods

    /// <summary>
    /// Gets system information to find out if using version of API works with this Measure.
    /// </summary>
    /// <returns>Whether API version passes requirement or not.</returns>
    public Boolean IsAPIVersionValid()
    {
      // Refreshes the shared _info, so SerialNumber afterwards reflects this query.
      _info = new FD9_SystemInfo();
      KmResult res = GetSystemInfo(ref _info);
      if (res != KmResult.Success)
      {
        // A failed query throws with the result name as its message instead of returning false, so
        // callers can tell a failed query from a version that is too old.
        throw new System.Exception(res.ToString());
      }
      // Accepted when major is above 1, or major is 1 and minor is at least 10: 1.9 gives false,
      // 1.10 and 2.0 give true.
      if (_info.sdkVersion.major == 1 && _info.sdkVersion.minor > 9)
      {
        return true;
      }
      else if (_info.sdkVersion.major > 1)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Register and get device data of Fd9.
    /// </summary>
    /// <param name="device">Status of device.</param>
    /// <returns>KMResult</returns>
    public KmResult Register(out FD9_DeviceData device)
    {
      // Assigned before any call so the out parameter is set on every return path, including the
      // early failures.
      device = new FD9_DeviceData();

      KmResult res = GetDevice(ref device);
      if (res != KmResult.Success)
      {
        return res;
      }
      // The relative path resolves against the current working directory; without the file no user
      // illuminant is registered and the GetDevice result is returned.
      if (File.Exists("FD9UserIlluminant.txt"))
      {
        string userIlluminant = File.ReadAllText("FD9UserIlluminant.txt");

        // Only spaces separate values, and exactly 97 are required; a file with 96 values returns
        // ParameterError before anything is parsed.
        String[] numbers = userIlluminant.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (numbers.Length != 97)
        {
          return KmResult.ParameterError;
        }

        //User illuminant was loaded in .txt
        Single[] nums = null;
        try
        {
          // float.Parse follows the current culture; one token that does not parse turns the whole
          // file into ParameterError and nothing is registered.
          nums = Array.ConvertAll(numbers, s => float.Parse(s));
        }
        catch (Exception)
        {
          return KmResult.ParameterError;
        }

        // Reached only with all 97 values parsed.
        res = RegisterUserIlluminant(nums);
        if (res != KmResult.Success)
        {
          return res;
        }
      }
      return res;
    }

    /// <summary>
    /// Connect to device with FD9_ConnectDeviceData.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>KmResult which tells whether this function succeeded or how.</returns>
    public KmResult Connect(FD9_DeviceData device)
    {
      // Wraps the detected device data into the form the base Connect overload takes.
      FD9_ConnectDeviceData connectDevice = new FD9_ConnectDeviceData(device);
      KmResult res = Connect(connectDevice);
      if (res != KmResult.Success)
      {
        return res;
      }
      // Network settings are requested only so a failing call stops the connect sequence; the
      // values are not kept.
      FD9_NetworkData net = new FD9_NetworkData();
      res = GetNetworkSettings(ref net);
      if (res != KmResult.Success)
      {
        return res;
      }
      // Refreshes _info after connecting so SerialNumber reflects the connected device.
      _info = new FD9_SystemInfo();
      res = GetSystemInfo(ref _info);
      if (res != KmResult.Success)
      {
        return res;
      }
      return res;
    }

    /// <summary>
    /// Save the current status information of device.
    /// </summary>
    /// <param name="status">The current status of device.</param>
    /// <returns>KmResult telling whether this function succeeded.</returns>
    public KmResult GetStatus(out FD9_Status status)
    {
      // Forwards to the base implementation; the status it returns is what a caller passes to Run
      // on each polling step.
      return base.GetStatus(out status);
    }

    /// <summary>
    /// Actions that should be executed on respective Measurement Status.
    /// </summary>
    /// <param name="status">Current status to act on.</param>
    /// <param name="stopMeasurementForBreak">Out param whether Measurement should return measurement value this time or later.</param>
    /// <param name="cancel">Out param whether Measurement should finish after this method.</param>
    /// <returns>KmResult the execution result of respective actions.</returns>
    public KmResult Run(FD9_Status status, ref Boolean stopMeasurementForBreak, ref Boolean cancel)
    {
      // Only this flag is reset on entry; cancel keeps the caller's value unless a case sets it,
      // so the caller has to clear it itself.
      stopMeasurementForBreak = false;

      KmResult res = KmResult.Success;
      switch (status.sdkStatus)
      {
        // Feeding has finished, so image capture is started.
        case FD9_eSDKStatus.SDK_WAIT_FEED_COMPLETION:
          stopMeasurementForBreak = true;
          res = StartCapture();
          break;

        case FD9_eSDKStatus.SDK_WAIT_CAPTURE_COMPLETION:
          //start to recognize patches
          stopMeasurementForBreak = true;
          UInt32 dRaw;
          // The capture result must be read successfully before recognition starts; a failure is
          // returned at once.
          res = GetCaptureResultForImageSize(out dRaw);
          if (res != KmResult.Success)
          {
            return res;
          }
          // The branch depends on allPatchCount of this freshly constructed coordinate: above zero
          // passes it with empty patch colors, otherwise recognition runs with the mode alone.
          FD9_ChartCoordinate coordinate = new FD9_ChartCoordinate();
          if (coordinate.allPatchCount > 0)
          {
            FD9_PatchColors colors = new FD9_PatchColors();
            res = StartPatchRecognition(FD9_eRecogMode.RECOG_AUTO, coordinate, colors);
          }
          else
          {
            res = StartPatchRecognition(FD9_eRecogMode.RECOG_AUTO);
          }
          break;

        case FD9_eSDKStatus.SDK_WAIT_PATCHRECOG_COMPLETION:
          //decide what to do after patch recognition
          stopMeasurementForBreak = true;
          UInt32 unknownPatchCount = 0;
          if (res == KmResult.Success)
          {
            // The recognized layout overwrites _currentCoordinate, which MeasureablePatchCount
            // reads and whose allPatchCount sets the number of measure points just below.
            res = GetPatchRecognitionResult2(out unknownPatchCount, out _currentCoordinate);
          }
          if (res == KmResult.Success)
          {
            res = GetMeasurePoint(_currentCoordinate.allPatchCount);
          }
          // Any failure leaves the switch without starting measurement and returns that result.
          if (res != KmResult.Success)
          {
            break;
          }

          FD9_eResolution resolution = FD9_eResolution.RESOLUTION_1X1;
          UInt32 savePatchMode = 1u;
          // Measurement starts at 1x1 resolution with save-patch mode 1.
          res = StartMeasurement2(resolution, savePatchMode);
          break;

        case FD9_eSDKStatus.SDK_WAIT_MEASURE_COMPLETION:
          // Finished measurement sets cancel but leaves stopMeasurementForBreak false, so
          // CancelMeasurement called with it skips StopMeasurement.
          cancel = true;
          break;

        case FD9_eSDKStatus.SDK_WAIT_CANCEL_COMPLETION:
          //only to disconnect
          stopMeasurementForBreak = true;
          cancel = true;
          break;

        case FD9_eSDKStatus.SDK_RUN_MEASURE:
          // Measurement in progress: polling continues, but a stop is needed if the caller cancels
          // now.
          stopMeasurementForBreak = true;
          break;

        case FD9_eSDKStatus.SDK_WAIT_ERROR_PREMEASURE:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_MEASURE:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_SENSOR:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_PAPERJAM:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_COVEROPEN:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_COMMUNICATION:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_CALCULATION:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_CHARTTOOLONG:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_MEMORY:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_FATAL:
          //not continuable
          //Exit Measurement is called
          cancel = true;
          ExitMeasurement();
          break;

        // Any other status, such as SDK_RUN_FEED, changes nothing beyond the reset above and
        // returns Success.
        default:
          break;
      }

      return res;
    }

    /// <summary>
    /// Cancel the current measurement.
    /// </summary>
    /// <param name="stopMeasurementForBreak">If measurement stop had been called.</param>
    public void CancelMeasurement(Boolean stopMeasurementForBreak)
    {
      // StopMeasurement is sent only when Run reported that a device stage was running.
      if (stopMeasurementForBreak)
      {
        FD9_Status cancelStatus;

        StopMeasurement();
        
        // Wait up to 3 seconds for stopping measurement.
        // When Stop is executed while starting the measurement, it waits for starting measurement and may be cancelled after several seconds.
        for (int i = 3; i > 0; --i)
        {
          GetStatus(out cancelStatus);
          if (cancelStatus.sdkStatus == FD9_eSDKStatus.SDK_WAIT_CANCEL_COMPLETION)
          {
            break;
          }
          System.Threading.Thread.Sleep(1000);
        }
      }

      // ExitMeasurement and Disconnect run whether or not a stop was sent, and their results are
      // not checked.
      ExitMeasurement();

      FD9_Status status;
      GetStatus(out status);
      Disconnect();
    }
    #endregion

    #region Measurement Methods

    /// <summary>
    /// Method to set observer, illuminant and observer illuminant.
    /// </summary>
    /// <param name="observerInt">Array index for observer.</param>
    /// <param name="illuminantStr">Filter type of the illuminant.</param>
    /// <param name="observerIlluminantStr">Observer illuminant.</param>
    /// <returns>Result of succeeded or not.</returns>
    public KmResult SetMeasureParameters(int observerInt, string illuminantStr, string observerIlluminantStr)
    {
      // The integer is cast to the observer enum without a range check, so any value reaches
      // SetOption.
      FD9_eObserver observer = (FD9_eObserver)observerInt;
      // Both strings are translated before any option is set, so an unknown name throws
      // ArgumentException and leaves the device options unchanged.
      FD9_eIlluminant illuminant = TranslateIllumination(illuminantStr);
      FD9_eIlluminant observerIlluminant = TranslateObserverIlluminant(observerIlluminantStr);

      // Results of SetOption are not checked; the readback below decides the outcome.
      SetOption(FD9_eOptionType.OPTION_TYPE_OBSERVER, (UInt32)observer);
      SetOption(FD9_eOptionType.OPTION_TYPE_ILLUMINANT, (UInt32)illuminant);
      SetOption(FD9_eOptionType.OPTION_TYPE_OBSILLUMINANT, (UInt32)observerIlluminant);

      UInt32 opt1, opt2, opt3;
      GetOption(FD9_eOptionType.OPTION_TYPE_OBSERVER, out opt1);
      GetOption(FD9_eOptionType.OPTION_TYPE_ILLUMINANT, out opt2);
      GetOption(FD9_eOptionType.OPTION_TYPE_OBSILLUMINANT, out opt3);
      // Each option is read back and compared with what was sent; one mismatch returns UnkownError
      // even though the others may already be set.
      if (opt1 != (UInt32)observer || opt2 != (UInt32)illuminant || opt3 != (UInt32)observerIlluminant)
      {
        return KmResult.UnkownError;
      }
      return KmResult.Success;
    }

    #region Get Measured Data

    private FD9_eLength GetDataLength(FD9_eColorSpace colorSpace)
    {
      // Colorimetric types map to DATALEN_COLOR, density status types to DATALEN_DENSITY, and the
      // rest to their own lengths; an unlisted type throws ArgumentException.
      switch (colorSpace)
      {
        case FD9_eColorSpace.OPTION_DATATYPE_LAB:
          return FD9_eLength.DATALEN_COLOR;

        case FD9_eColorSpace.OPTION_DATATYPE_LCH:
          return FD9_eLength.DATALEN_COLOR;

        case FD9_eColorSpace.OPTION_DATATYPE_XYZ:
          return FD9_eLength.DATALEN_COLOR;

        case FD9_eColorSpace.OPTION_DATATYPE_STATUS_T:
          return FD9_eLength.DATALEN_DENSITY;

        case FD9_eColorSpace.OPTION_DATATYPE_STATUS_E:
          return FD9_eLength.DATALEN_DENSITY;

        case FD9_eColorSpace.OPTION_DATATYPE_STATUS_A:
          return FD9_eLength.DATALEN_DENSITY;

        case FD9_eColorSpace.OPTION_DATATYPE_STATUS_I:
          return FD9_eLength.DATALEN_DENSITY;

        case FD9_eColorSpace.OPTION_DATATYPE_STATUS_DIN:
          return FD9_eLength.DATALEN_DENSITY;

        case FD9_eColorSpace.OPTION_DATATYPE_WITINT:
          return FD9_eLength.DATALEN_INDEX_WIT;

        case FD9_eColorSpace.OPTION_DATATYPE_BRIGHTNESS:
          return FD9_eLength.DATALEN_INDEX_BRIGHTNESS;

        case FD9_eColorSpace.OPTION_DATATYPE_FLUOR:
          return FD9_eLength.DATALEN_COLOR;

        case FD9_eColorSpace.OPTION_DATATYPE_SPC:
          return FD9_eLength.DATALEN_SPC;

        case FD9_eColorSpace.OPTION_DATATYPE_PRERAD:
          return FD9_eLength.DATALEN_PRERAD;

        case FD9_eColorSpace.OPTION_DATATYPE_XYY:
          return FD9_eLength.DATALEN_COLOR;

        case FD9_eColorSpace.OPTION_DATATYPE_HLAB:
          return FD9_eLength.DATALEN_COLOR;

        default:
          throw new ArgumentException();
      }
    }

    private KmResult GetMeasurementResult(int i, FD9_eColorSpace colorSpace, out Single[] color, out FD9_PatchPosition outPatchPosition)
    {
      // The patch is addressed by area index with row and column set to -1; the actual position
      // comes back through outPatchPosition.
      FD9_PatchPosition pos = new FD9_PatchPosition();
      pos.area = i;
      pos.column = -1;
      pos.row = -1;

      // The data type is a device option, so it is set before GetData; the length passed must
      // match it, and GetDataLength only runs after the option is already set.
      SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, colorSpace);
      return GetData(out outPatchPosition, out color, GetDataLength(colorSpace), pos);
    }

    public KmResult GetTriStimulus(int p, out Single[] triStimulus, out int row, out int col)
    {
      FD9_PatchPosition patchPosition;

      // Asks for LAB data; row and column are copied from the returned position even when the
      // result is not Success.
      var retVal = GetMeasurementResult(p, FD9_eColorSpace.OPTION_DATATYPE_LAB, out triStimulus, out patchPosition);

      row = patchPosition.row;
      col = patchPosition.column;

      return retVal;
    }

    public KmResult GetSpectrum(int p, out Single[] spectrum, out int row, out int col)
    {
      FD9_PatchPosition patchPosition;

      // Asks for spectral data with the SPC length; row and column are copied whatever the result.
      var retVal = GetMeasurementResult(p, FD9_eColorSpace.OPTION_DATATYPE_SPC, out spectrum, out patchPosition);

      row = patchPosition.row;
      col = patchPosition.column;

      return retVal;
    }

    #endregion
    #endregion

    #region Translate Methods

    /// <summary>
    /// Translate the device status into a message.
    /// </summary>
    /// <param name="status">Status to translate.</param>
    /// <returns>Message of status.</returns>
    public String Translate(FD9_eSDKStatus status)
    {
      // The prefix is only used for error statuses; progress statuses return the bare resource
      // string.
      String translatedStatus = "Status Error: ";
      switch (status)
      {
        case FD9_eSDKStatus.SDK_RUN_FEED:
        case FD9_eSDKStatus.SDK_WAIT_FEED_COMPLETION:
        case FD9_eSDKStatus.SDK_RUN_CAPTURE:
        case FD9_eSDKStatus.SDK_WAIT_CAPTURE_COMPLETION:
        case FD9_eSDKStatus.SDK_RUN_PATCHRECOG:
        case FD9_eSDKStatus.SDK_WAIT_PATCHRECOG_COMPLETION:
          // Feed, capture and recognition stages all report the same pre-scan message.
          return _resMgr.GetString("fd9Status.isisPreScan");
          
        case FD9_eSDKStatus.SDK_RUN_MEASURE:
        case FD9_eSDKStatus.SDK_WAIT_MEASURE_COMPLETION:
        case FD9_eSDKStatus.SDK_WAIT_CANCEL_COMPLETION:
        case FD9_eSDKStatus.SDK_NOTYFY_PATCHCOUNT:
          // Measuring, cancelling and the patch count notice share the measuring message.
          return _resMgr.GetString("fd9Status.Measure");
          
        case FD9_eSDKStatus.SDK_WAIT_AUTHORITY:
        case FD9_eSDKStatus.SDK_WAIT_NO_AUTHORITY:
          return _resMgr.GetString("fd9Status.Wait4Paper");

        case FD9_eSDKStatus.SDK_WAIT_ERROR_COVEROPEN:
          translatedStatus += _resMgr.GetString("Error.DeviceNotReady");
          break;
        case FD9_eSDKStatus.SDK_WAIT_ERROR_PAPERJAM:
          translatedStatus += _resMgr.GetString("Error.PaperJam");
          break;
        case FD9_eSDKStatus.SDK_WAIT_ERROR_COMMUNICATION:
          translatedStatus += _resMgr.GetString("Error.CommunicationError");
          break;
        case FD9_eSDKStatus.SDK_WAIT_ERROR_PREMEASURE:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_MEASURE:
          translatedStatus += _resMgr.GetString("Error.InvalidArgument");
          break;
        case FD9_eSDKStatus.SDK_WAIT_ERROR_SENSOR:
          translatedStatus += _resMgr.GetString("Error.HardwareError");
          break;
        case FD9_eSDKStatus.SDK_WAIT_ERROR_CALCULATION:
          translatedStatus += _resMgr.GetString("Error.InvalidData");
          break;
        case FD9_eSDKStatus.SDK_WAIT_ERROR_CHARTTOOLONG:
          translatedStatus += _resMgr.GetString("Error.DataOutOfLimit");
          break;
        case FD9_eSDKStatus.SDK_WAIT_ERROR_MEMORY:
        case FD9_eSDKStatus.SDK_WAIT_ERROR_FATAL:
        // Memory, fatal and any unlisted status share the unknown-error message.
        default:
          translatedStatus += _resMgr.GetString("Error.UnknownError");
          break;
      }
      return translatedStatus;
    }

    /// <summary>
    /// Method to translate error into understandable english.
    /// </summary>
    /// <param name="errorCode">KmResult status value.</param>
    /// <returns>Translated message.</returns>
    public String Translate(KmResult errorCode)
    {
      // The prefix is only used for error codes; success and warnings return without it.
      String translatedError = "SDK Error: ";
      switch (errorCode)
      {
        case KmResult.Success:
        case KmResult.DetectionErrorFixedWarning: case KmResult.PluralAdaptableInsertionDirectionsWarning:
        case KmResult.AreaOverlappedWarning: case KmResult.MoreThanOneOverlappedAreaWarning:
        case KmResult.AreaNotOverlappedWarning: case KmResult.AreaNumberDisagreementWarning:
        case KmResult.UnknownWarning: case KmResult.CalibrationWarning:
          // Success and warnings return the enum name with no resource lookup, so Success gives
          // "Success".
          return errorCode.ToString();

        case KmResult.ParameterError:
        case KmResult.MeasurementDataError:
          translatedError += _resMgr.GetString("Error.InvalidArgument");
          break;

        case KmResult.DeviceDetectionError:
        case KmResult.ConnectionFailed:
        case KmResult.DisconnectionFailed:
          translatedError += _resMgr.GetString("Error.DeviceNotConnected");
          break;

        case KmResult.OutputBufferTooSmall: case KmResult.MemoryError:
          translatedError += _resMgr.GetString("Error.DataOutOfLimit");
          break;

        case KmResult.CommunicationError:
          translatedError += _resMgr.GetString("Error.CommunicationError");
          break;

        case KmResult.PatchRecognisionError: case KmResult.MatchingUnperformed: case KmResult.MeasurementResultEror:
          translatedError += _resMgr.GetString("Error.InvalidData");
          break;

        case KmResult.DeviceBusy: case KmResult.DisconnectionStateError: case KmResult.ConnectionStateError:
        case KmResult.SDKStatusError: case KmResult.InvalidConnectionError: case KmResult.NotAvailableWithEthernetConnection:
          translatedError += _resMgr.GetString("Error.DeviceNotReady");
          break;

        case KmResult.QRCodeCreationError: case KmResult.InvalidQRCodeData: case KmResult.NumberOfJobExceeded:
        case KmResult.JobNotFound: case KmResult.NotUsableWithRegisteredJobs:
        // QR code, job and unknown errors, plus any unlisted code, share the unknown-error
        // message.
        case KmResult.UnkownError:
        default:
          translatedError += _resMgr.GetString("Error.UnknownError");
          break;
      }
      return translatedError;
    }

    /// <summary>
    /// Translate filte type.
    /// </summary>
    /// <param name="filter">Filter, temporarily just M0, M1, M2.</param>
    /// <returns>Illuminant enumeration.</returns>
    private FD9_eIlluminant TranslateIllumination(String filter)
    {
      // Matching is exact and case-sensitive: "M1" gives D50, while "m1" or null falls to the
      // default and throws.
      switch (filter)
      {
        case "M0":
          return FD9_eIlluminant.OPTION_ILLUMINANT_A;
        case "M1":
          return FD9_eIlluminant.OPTION_ILLUMINANT_D50;
        case "M2":
          return FD9_eIlluminant.OPTION_ILLUMINANT_UVCUT;
        default:
          throw new ArgumentException("Wrong Filter: " + filter);
      }
    }

    /// <summary>
    /// Translate observer illuminant type.
    /// </summary>
    /// <param name="observerIlluminant">Observer illuminant.</param>
    /// <returns>Observer illuminant enumeration.</returns>
    private FD9_eIlluminant TranslateObserverIlluminant(String observerIlluminant)
    {
      // Names must match exactly, so "D65" gives D65 while "d65" throws ArgumentException.
      switch (observerIlluminant)
      {
        case "A":
          return FD9_eIlluminant.OPTION_ILLUMINANT_A;
        case "C":
          return FD9_eIlluminant.OPTION_ILLUMINANT_C;
        case "D50":
          return FD9_eIlluminant.OPTION_ILLUMINANT_D50;
        case "D65":
          return FD9_eIlluminant.OPTION_ILLUMINANT_D65;
        case "F2":
          return FD9_eIlluminant.OPTION_ILLUMINANT_F2;
        case "F6":
          return FD9_eIlluminant.OPTION_ILLUMINANT_F6;
        case "F7":
          return FD9_eIlluminant.OPTION_ILLUMINANT_F7;
        case "F8":
          return FD9_eIlluminant.OPTION_ILLUMINANT_F8;
        case "F9":
          return FD9_eIlluminant.OPTION_ILLUMINANT_F9;
        case "F10":
          return FD9_eIlluminant.OPTION_ILLUMINANT_F10;
        case "F11":
          return FD9_eIlluminant.OPTION_ILLUMINANT_F11;
        case "F12":
          return FD9_eIlluminant.OPTION_ILLUMINANT_F12;
        default:
          throw new ArgumentException("Wrong illuminant: " + observerIlluminant);
      }
    }

    #endregion
  }
}
