using QUARORIO.Measurement;
using MeasureBase;
using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Xml;

namespace IO3
{
    /// <summary>
    /// Drives the table through the IO3Base native calls and keeps the chart corners, the
    /// measurement settings and the per-patch results. InitDevice sizes the result arrays that
    /// GetMeasuredValues fills, and LocateFinish needs three corners from GetPosition, so those
    /// calls must come in that order.
    /// </summary>
    public class IO3Measure : IO3Base
    {
        /// <summary>
		/// Relative Position of chart
		/// </summary>
		public enum ChartPosition
        {
            /// <summary>
            /// These values only select which corner field GetPosition writes. TopRight is
            /// overwritten by LocateFinish, which derives it from the other three corners.
            /// </summary>
            TopLeft = 0,
            BottomLeft = 1,
            BottomRight = 2,
            TopRight = 3,
        };

        /// <summary>
        /// This callback function pointer is passed to i1Pro3_ScanChart to get
        /// called when a new scan row is going to be scanned.
        /// </summary>
        /// <param name="deviceHandle">Interface handle of the device that is used for scanning.</param>
        /// <param name="row">Index of the row that is going to be scanned. The first row index is 0.</param>
        /// <param name="context">User context passed over from i1Pro3_ScanChart.</param>
        /// <returns>Return I1PRO3_ResultType.e3NoError to continue scanning chart.
        /// Return I1PRO3_ResultType.e3ScanAbort to abort chart scan.
        /// Return any other error code to terminate chart scan and stop scan binary control.</returns>
        public delegate I1PRO3_ResultType ScanBeginCallback(IntPtr deviceHandle, uint row, IntPtr context);


        /// <summary>
		/// This callback function pointer is passed to i1Pro3_ScanChart to get
		/// called when the current scan row is scanned.
		/// </summary>
        /// <param name="deviceHandle">Interface handle of the device that is used for scanning.</param>
        /// <param name="row">Index of the row that is scanned. The first row index is 0.</param>
        /// <param name="context">User context passed over from i1Pro3_ScanChart.</param>
        /// <returns>Return I1PRO3_ResultType.e3NoError to continue scanning chart.
        /// Return I1PRO3_ResultType.e3ScanAbort to abort chart scan.
        /// Return any other error code to terminate chart scan and stop scan binary control.</returns>
        public delegate I1PRO3_ResultType ScanEndCallback(IntPtr deviceHandle, uint row, IntPtr context);

        private ResourceManager _resMgr = null;
        private IntPtr _deviceHandle = IntPtr.Zero;
        private InstrumentLight _light;
        private InstrumentAngle _angle;
        private InstrumentFilter _softwareFilter;
        private string _serialNumber = string.Empty;
        /// <summary>
        /// A value of -1 means no speed has been set yet, so ScanIntern starts from the suggested
        /// maximum. Otherwise it starts from this value, which is the last adjusted speed or the 80
        /// set by SetPatchSize.
        /// </summary>
        private int _lastScanSpeed = -1;

        /// <summary>
        /// Keeps the event delegate reachable while native code holds its function pointer. It is
        /// freed in InitDevice before a new one is allocated, and in Cleanup.
        /// </summary>
        private GCHandle _gcEventHandler;
        /// <summary>
        /// These three flags are set by DeviceEventHandler and consumed once by the matching Is...
        /// method. Writes happen under lock(this).
        /// </summary>
        private bool _isKeyPressed;
        private bool _isHeadChanged;
        private bool _readyToMove;
        /// <summary>
        /// Each patch gets one entry, sized by InitDevice. GetMeasuredValues replaces the entries
        /// with the arrays the wrapper returns.
        /// </summary>
        private float[][] _spectrum;
        private float[][] _tristimulus;
        private int _patches;
        private I1PRO3_Point _chartTopLeft;
        private I1PRO3_Point _chartTopRight;
        private I1PRO3_Point _chartBottomLeft;
        private I1PRO3_Point _chartBottomRight;

        
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="applicationName">Application name for device control</param>
        public IO3Measure(string applicationName)
            : base(applicationName)
        {
            _resMgr = new ResourceManager(typeof(Strings));
        }

        public event ScanBeginCallback OnScanBeginCallback;
        public event ScanEndCallback OnScanEndCallback;

		/// <summary>
		/// Position of the chart top left corner
		/// </summary>
		public I1PRO3_Point ChartTopLeft
		{
			get { return _chartTopLeft; }
		}

		/// <summary>
		/// Position of the chart top right corner
		/// </summary>
		public I1PRO3_Point ChartTopRight
		{
			get { return _chartTopRight; }
		}

		/// <summary>
		/// Position of the chart bottom left corner
		/// </summary>
		public I1PRO3_Point ChartBottomLeft
		{
			get { return _chartBottomLeft; }
		}

		/// <summary>
		/// position of the chart bottom right corner
		/// </summary>
		public I1PRO3_Point ChartBottomRight
		{
			get { return _chartBottomRight; }
		}

		/// <summary>
		/// Software filter to be used in measure process
		/// </summary>
		public InstrumentFilter SoftwareFilter
        {
            get { return _softwareFilter; }
            set { _softwareFilter = value; }
        }

		/// <summary>
		/// Software filter as string
		/// </summary>
		public string SoftwareFilterStr
        {
            get { return _softwareFilter.ToString(); }
        }

		/// <summary>
		/// Selected Light type
		/// </summary>
		public InstrumentLight Light
        {
            get { return _light; }
            set { _light = value; }
        }

		/// <summary>
		/// Angle to observe
		/// </summary>
		public InstrumentAngle Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

		/// <summary>
		/// ID for the current measure device
		/// </summary>
		public IntPtr DeviceHandle
        {
            get { return _deviceHandle; }
        }

		/// <summary>
		/// Serial number of device
		/// </summary>
		public string SerialNumber
        {
            get
            {
                // The serial number is cached after the first non-empty read, using whatever
                // handle is current then. An empty answer is queried again on the next get.
                if (string.IsNullOrEmpty(_serialNumber))
                {
                    _serialNumber = GetOption(_deviceHandle, I1PRO3_SERIAL_NUMBER);
                }
                return _serialNumber;
            }
        }

		/// <summary>
		/// The amount of patches to measure
		/// </summary>
		public int MeasureablePatchCount
        {
            get { return _patches; }
        }

		/// <summary>
		/// Used ressource manager
		/// </summary>
		public ResourceManager ResourceManager
        {
            get { return _resMgr; }
        }

		/// <summary>
		/// Set measurment parameters
		/// </summary>
		/// <param name="observer">observer angle</param>
		/// <param name="deviceFilter">Software filter</param>
		/// <param name="light">light type</param>
		/// <returns>A result object</returns>
		public I1PRO3_ResultType SetMeasureParameters(int observer, string deviceFilter, string light)
        {
            // set observer
            switch (observer)
            {
                case 0:
                    Angle = InstrumentAngle.twoDegrees;
                    break;

                case 1:
                    Angle = InstrumentAngle.tenDegrees;
                    break;

                default:
                    return I1PRO3_ResultType.e3InvalidArgument;
            }

            // set filter
            switch (deviceFilter.ToLower())
            {
                case "m0":
                case "nonuv":
                    SoftwareFilter = InstrumentFilter.M0;
                    break;

                case "m1":
                    SoftwareFilter = InstrumentFilter.M1;
                    break;

                case "m2":
                    SoftwareFilter = InstrumentFilter.M2;
                    break;

                default:
                    return I1PRO3_ResultType.e3InvalidArgument;
            }

            // Set light
            switch (light.ToLower())
            {
                case "d65":
                    Light = InstrumentLight.D65;
                    break;

                case "d50":
                    Light = InstrumentLight.D50;
                    break;

                case "a":
                    Light = InstrumentLight.A;
                    break;

                case "c":
                    Light = InstrumentLight.C;
                    break;

                default:
                    return I1PRO3_ResultType.e3InvalidArgument;
            }

            return I1PRO3_ResultType.e3NoError;
        }

		/// <summary>
		/// Establish connection to i1pro device 
		/// </summary>
		/// <returns>The current connection status</returns>
		public I1PRO3_ConnectionStatusType TryGetDeviceHandle()
        {
            // Clears the handle and resets all global options before registering the table
            // extensions, so a failure below always leaves the handle at zero.
            _deviceHandle = IntPtr.Zero;
            I1PRO3_SetGlobalOption(I1PRO3_RESET, I1PRO3_ALL);

            I1PRO3_ResultType result = I1PRO3_RegisterTableExtensions();
            if (result == I1PRO3_ResultType.e3NoError)
            {
                uint deviceNumber = 0;
                IntPtr deviceHandles = IntPtr.Zero;
                result = I1PRO3_GetDevices(ref deviceHandles, out deviceNumber);
                HandleResult(result);

                // This throws whenever no device is reported, even when GetDevices itself returned
                // an error.
                if (deviceNumber == 0)
                {
                    throw new COMException("No I1 device connected!", -1);
                }

                if (result == I1PRO3_ResultType.e3NoError)
                {
                    // Copies the native handle array, and only the first device is used.
                    var tmp = new IntPtr[deviceNumber];
                    Marshal.Copy(deviceHandles, tmp, 0, (int)deviceNumber);
                    _deviceHandle = tmp[0];
                    return I1PRO3_GetConnectionStatus(_deviceHandle);
                }
            }
            // Reached when registering the table extensions fails, or when GetDevices fails but
            // still reports devices.
            return I1PRO3_ConnectionStatusType.e3InvalidConnectionHandle;
        }

		/// <summary>
		/// Cancel current device measurent
		/// </summary>
		public void CancelMeasurement()
        {
            // Closing resets the handle to zero, so the device must be found again with
            // TryGetDeviceHandle and reopened before further use.
            CloseConnection();
        }

		/// <summary>
		/// Close current device connection
		/// </summary>
		public void CloseConnection()
        {
            // This lock is shared with DeviceEventHandler and the Is... methods. It is held during
            // the one-second sleep, so device events wait until the close has finished.
            lock (this)
            {
                if (_deviceHandle != IntPtr.Zero)
                {
                    I1PRO3_CloseDevice(_deviceHandle);
                }

                I1PRO3_SetGlobalOption(I1PRO3_RESET, I1PRO3_ALL);
                _deviceHandle = IntPtr.Zero;
                System.Threading.Thread.Sleep(1000);
            }
        }

		/// <summary>
		/// Try to open device connection
		/// </summary>
		/// <param name="retry">retry counter</param>
		/// <returns>Connection result</returns>
		public I1PRO3_ResultType OpenDevice(int retry)
        {
            // Uses the handle from TryGetDeviceHandle. Without that call the handle is zero.
            I1PRO3_ResultType result = I1PRO3_OpenDevice(_deviceHandle);
            HandleResult(result);
            return result;
        }

		/// <summary>
		/// Get current device connection status
		/// </summary>
		/// <returns>Device connection status</returns>
		public I1PRO3_ConnectionStatusType GetConnectionStatus()
        {
            return I1PRO3_GetConnectionStatus(_deviceHandle);
        }

		/// <summary>
		/// Calibrate the device
		/// </summary>
		/// <returns>Calibration result</returns>
		public I1PRO3_ResultType Calibrate()
        {
            return I1PRO3_Calibrate(_deviceHandle);
        }

		/// <summary>
		/// Initialize the current device with a bunch of needed values
		/// </summary>
		/// <param name="isScanMode">Select if scan mode or spot mode</param>
		/// <param name="patches">The amount of patches to measure</param>
		public void InitDevice(bool isScanMode, int patches)
        {
            // Light and angle must be set before this call because they are read here. Calling
            // again replaces the result arrays and discards earlier results. A negative count
            // throws OverflowException when the arrays are created. A count of zero makes every
            // GetSpectrum and GetTriStimulus call throw.
            _patches = patches;                

            // Set Data format
            I1PRO3_ResultType result = I1PRO3_SetOption(_deviceHandle, COLOR_SPACE_KEY, COLOR_SPACE_CIELab);

            if (isScanMode)
            {
                result = I1PRO3_SetOption(_deviceHandle, I1PRO3_MEASUREMENT_MODE, I1PRO3_REFLECTANCE_SCAN);
            }
            else
            {
                result = I1PRO3_SetOption(_deviceHandle, I1PRO3_MEASUREMENT_MODE, I1PRO3_REFLECTANCE_SPOT);
            }

            // Register event handler
            I1PRO3_DeviceEventHandler eventHandler = DeviceEventHandler;
            // On the first call the handle is not yet allocated, so Free throws
            // InvalidOperationException, which is swallowed here.
            try
            {
                _gcEventHandler.Free();
            }
            catch (Exception)
            {
            }

            // The handle keeps the delegate alive for as long as the native side may call it. The
            // handle is also passed as the callback context.
            _gcEventHandler = GCHandle.Alloc(eventHandler);
            EyeOneProRegisterEventHandler(Marshal.GetFunctionPointerForDelegate(eventHandler), (IntPtr)_gcEventHandler);

            // Set patch recognition
            result = I1PRO3_SetOption(_deviceHandle, I1PRO3_PATCH_RECOGNITION_KEY, I1PRO3_PATCH_RECOGNITION_BASIC);

            // Set light
            switch (_light)
            {
                case InstrumentLight.D50:
                    result = I1PRO3_SetOption(_deviceHandle, ILLUMINATION_KEY, ILLUMINATION_D50);
                    break;
                case InstrumentLight.D65:
                    result = I1PRO3_SetOption(_deviceHandle, ILLUMINATION_KEY, ILLUMINATION_D65);
                    break;
                case InstrumentLight.A:
                    // A and C are passed as literal names, while D50 and D65 use the option
                    // constants.
                    result = I1PRO3_SetOption(_deviceHandle, ILLUMINATION_KEY, "A");
                    break;
                case InstrumentLight.C:
                    result = I1PRO3_SetOption(_deviceHandle, ILLUMINATION_KEY, "C");
                    break;
            }

            // Set observer
            switch (_angle)
            {
                case InstrumentAngle.twoDegrees:
                    result = I1PRO3_SetOption(_deviceHandle, OBSERVER_KEY, OBSERVER_TWO_DEGREE);
                    break;
                case InstrumentAngle.tenDegrees:
                    result = I1PRO3_SetOption(_deviceHandle, OBSERVER_KEY, OBSERVER_TEN_DEGREE);
                    break;
            }

            // Each patch gets 36 spectral values and 3 colour values.
            _spectrum = new float[_patches][];
            _tristimulus = new float[_patches][];
            for (var i = 0; i < _patches; i++)
            {
                _spectrum[i] = new float[36];
                _tristimulus[i] = new float[3];
            }
        }


		/// <summary>
		/// Move device to home position
		/// </summary>
		/// <returns>Assoziated move command result</returns>
		public I1PRO3_ResultType MoveHome()
        {
            return I1PRO3_MoveToHomePosition(_deviceHandle);
        }

		/// <summary>
		/// Loop in search of the current device position
		/// </summary>
		/// <param name="abort">cancel variable for endless loop</param>
		/// <param name="pos">position enumeration value</param>
		/// <returns>Assoziated position end result</returns>
		public I1PRO3_ResultType GetPosition(ref bool abort, ChartPosition pos)
        {
            // Blocks until the device button is pressed, polling every 100 ms. Because abort is
            // passed by ref, another thread can end the wait within about one poll.
            I1PRO3_ResultType result = I1PRO3_ResultType.e3NoError;
            var point = new I1PRO3_Point();
            var key = false;
            // Wait for button event
            while (!key)
            {
                key = IsButtonPressed();
                if (!key)
                {
                    // Waiting loop in GetPosition necessary
                    // for GUI refresh and aborting on GUI
                    System.Threading.Thread.Sleep(100);
                }

                // Abort is checked after the button check, so a press consumed in the same pass is
                // lost.
                if (abort)
                {
                    // Abort: this will only cause the loop to end.
                    // The position is not set which may lead to unexpected behaviour.
                    return I1PRO3_ResultType.e3NoError;
                }
            }

            // The head position is read only after a press. If the read fails, the corner keeps
            // its previous value and the LED is not set.
            result = I1PRO3_GetPosition(_deviceHandle, ref point);

            if (result != I1PRO3_ResultType.e3NoError)
            {
                return result;
            }

            I1PRO3_SetOption(_deviceHandle, I1PRO3_INDICATOR_LED_KEY, I1PRO3_INDICATOR_LED_I1IO_POSITION_ACCEPT);

            switch (pos)
            {
                case ChartPosition.TopLeft:
                    _chartTopLeft = point;
                    break;

                case ChartPosition.BottomLeft:
                    _chartBottomLeft = point;
                    break;

                case ChartPosition.BottomRight:
                    _chartBottomRight = point;
                    break;

                case ChartPosition.TopRight:
                    _chartTopRight = point;
                    break;
            }

            return result;
        }

		/// <summary>
		/// Initialize i1pro device with predefined location structure
		/// </summary>
		public void LocateInit()
        {
            // Turns the foil on and moves to a fixed point while visor coordinates are off. Visor
            // coordinates are turned on last, so the corners read later in GetPosition are visor
            // coordinates.
            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_ENABLE_ELECTROSTATIC_FOIL_KEY, "1");
            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_USE_VISOR_COORDINATE_KEY, "0");
            I1PRO3_SetPosition(_deviceHandle, new I1PRO3_Point { x = 110.2f, y = 120.0f });
            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_HOLD_POSITION_KEY, "0");
            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_USE_VISOR_COORDINATE_KEY, "1");
        }

		/// <summary>
		/// Calculate topright position after measure has been finished
		/// </summary>
		/// <returns>The result of switching off visor coordinates</returns>
		public I1PRO3_ResultType LocateFinish()
        {
            // Completes a parallelogram by adding the bottom edge to TopLeft. For example,
            // TL(10,20), BL(10,200) and BR(250,205) give TR(250,25). This replaces any TopRight
            // captured by GetPosition.
            _chartTopRight = new I1PRO3_Point();
            _chartTopRight.x = _chartTopLeft.x + (_chartBottomRight.x - _chartBottomLeft.x);
            _chartTopRight.y = _chartTopLeft.y + (_chartBottomRight.y - _chartBottomLeft.y);

            // Visor coordinates are switched off again once the corners are known.
            return I1PRO3_SetOption(_deviceHandle, I1PRO3IO_USE_VISOR_COORDINATE_KEY, "0");
        }

		/// <summary>
		/// Main scan process
		/// </summary>
		/// <param name="noRows">The amount of rows to scan</param>
		/// <param name="noCols">THe amount of cols to scan</param>
		/// <param name="gch">Interface handler</param>
		public I1PRO3_ResultType DoScan(ref bool abort, uint noRows, uint noCols, GCHandle gch)
        {
            // The callback delegates are pinned with GCHandle for the whole scan, because native
            // code calls them through raw function pointers.
            I1PRO3_ResultType result = I1PRO3_ResultType.e3NoError;
            try
            {
                I1PRO3_ScanRowBeginCallback scanRowBeginCallback = ScanRowBeginCallback;
                GCHandle gcScanRowBeginCallback = GCHandle.Alloc(scanRowBeginCallback);
                IntPtr scanRowBeginCallBackPtr = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(scanRowBeginCallback);

                I1PRO3_ScanRowEndCallback scanRowEndCallback = ScanRowEndCallback;
                GCHandle gcScanRowEndCallback = GCHandle.Alloc(scanRowEndCallback);
                IntPtr scanRowEndCallBackPtr = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(scanRowEndCallback);

                // Charts with more than 60 columns are scanned row by row in ScanIntern, which
                // adjusts the speed. Smaller charts use the device's own chart scan.
                if (noCols > 60)
                {
                    result = ScanIntern(ref abort, _deviceHandle, _chartTopLeft, _chartBottomLeft,
                            _chartBottomRight, noRows, noCols, scanRowBeginCallBackPtr, scanRowEndCallBackPtr, (IntPtr)gch);
                }
                else
                {
                    result = I1PRO3_ScanChart(_deviceHandle, _chartTopLeft, _chartBottomLeft,
                            _chartBottomRight, noRows, noCols, scanRowBeginCallBackPtr, scanRowEndCallBackPtr, (IntPtr)gch);
                }

                // On a normal return this method frees gch, so the caller must pass an allocated
                // handle and must not free it again.
                gch.Free();
                gcScanRowEndCallback.Free();
                gcScanRowBeginCallback.Free();
            }
            catch (Exception)
            {
                result = I1PRO3_ResultType.e3ScanAbort;
            }

            return result;
        }

		/// <summary>
		/// The scan process, complete with checks of result
		/// </summary>
		/// <param name="abort">cancel variable; once set, no further row is scanned</param>
		/// <param name="deviceHandle">Interface handle</param>
		/// <param name="chartTopLeft">Position of top left corner</param>
		/// <param name="chartBottomLeft">Position of bottom left corner</param>
		/// <param name="chartBottomRight">Position of bottom right corner</param>
		/// <param name="noRows">THe amount of rows to scan</param>
		/// <param name="noCols">The amount of cols to scan</param>
		/// <param name="beginScanHandlerPtr">Begin handler pointer</param>
		/// <param name="endScanHandlerPtr">End handler pointer</param>
		/// <param name="gch">Interface handle</param>
		/// <returns>Result of scan process</returns>
		private I1PRO3_ResultType ScanIntern(ref bool abort, IntPtr deviceHandle, I1PRO3_Point chartTopLeft, I1PRO3_Point chartBottomLeft,
                I1PRO3_Point chartBottomRight, uint noRows, uint noCols, IntPtr beginScanHandlerPtr, IntPtr endScanHandlerPtr, IntPtr gch)
        {
            I1PRO3_ResultType result = I1PRO3_ResultType.e3NoError;
            
            // calc patch size
            I1PRO3_Point startPoint = new I1PRO3_Point();
            I1PRO3_Point endPoint = new I1PRO3_Point();

            // The first scan starts at the device's suggested maximum speed. Later scans resume
            // from _lastScanSpeed.
            string speed = GetOption(_deviceHandle, I1PRO3IO_SUGGESTED_MAX_SCAN_SPEED_KEY);

            if (_lastScanSpeed < 0)
            {
                I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, speed);
            }
            else
            {
                I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, _lastScanSpeed.ToString());
            }

            float rows = (float)noRows;
            // Row end points come from the corner fields, including _chartTopRight. LocateFinish
            // or GetPosition must therefore have set all four corners.
            for (uint row = 0; row < noRows; row++)
            {
                // Called directly before each row, with the same context pointer that DoScan
                // received.
                if (abort || ScanRowBeginCallback(deviceHandle, row, gch) == I1PRO3_ResultType.e3ScanAbort)
                {
                    result = I1PRO3_ResultType.e3ScanAbort;
                    break;
                }

                float temp = ((_chartBottomLeft.x - _chartTopLeft.x) / rows * row) + _chartTopLeft.x;
                startPoint.x = temp;

                temp = ((_chartBottomRight.x - _chartTopRight.x) / rows * row) + _chartTopRight.x;
                endPoint.x = temp;

                temp = ((_chartBottomLeft.y - _chartTopLeft.y) / rows * row) + _chartTopLeft.y;
                startPoint.y = temp;

                temp = ((_chartBottomRight.y - _chartTopRight.y) / rows * row) + _chartTopRight.y;
                endPoint.y = temp;

                uint samples = 0;
                // Each row gets up to 10 attempts and stops as soon as the sample count equals
                // noCols. After each miss, the move speed is set to 180 and the scan speed is
                // adjusted.
                for (int i = 0; i < 10; i++)
                {
                    result = I1PRO3_Scan(deviceHandle, startPoint, endPoint);

                    samples = I1PRO3_GetNumberOfAvailableSamples(deviceHandle);
                    if (samples == noCols)
                    {
                        break;
                    }
                    I1PRO3_SetOption(_deviceHandle, I1PRO3IO_MOVE_SPEED_KEY, "180");

                    // The subtraction is done in uint and then cast to int, so surplus samples
                    // give a negative count. For example, 62 columns and 65 samples give -3.
                    int lostSamples = (int)(noCols - samples);
                    string currentSpeed = GetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY);
                    if (!string.IsNullOrEmpty(currentSpeed))
                    {
                        // A reply that is not an integer makes XmlConvert throw FormatException,
                        // which DoScan catches.
                        int intSpeed = XmlConvert.ToInt32(currentSpeed);

                        // For missing samples the speed is reduced by tier: more than 20 missing
                        // gives -30, 11-20 gives -20, 6-10 gives -15, 4-5 gives -7, 3 gives -4, 2
                        // gives -3 and 1 gives -2. The result is never below 0. For example, speed
                        // 100 with 12 missing becomes 88.
                        if (lostSamples > 20)
                        {
                            intSpeed -= 30;
                            if (intSpeed < 0)
                            {
                                intSpeed = 0;
                            }
                            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                        }
                        else if (lostSamples > 10)
                        {
                            intSpeed -= 20;
                            if (intSpeed < 0)
                            {
                                intSpeed = 0;
                            }
                            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                        }
                        else if (lostSamples > 5) 
                        {
                            intSpeed -= 15;
                            if (intSpeed < 0)
                            {
                                intSpeed = 0;
                            }
                            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                        }
                        else if (lostSamples > 3) 
                        {
                            intSpeed -= 7;
                            if (intSpeed < 0)
                            {
                                intSpeed = 0;
                            }
                            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                        }
                        else if (lostSamples > 2) 
                        {
                            intSpeed -= 4;
                            if (intSpeed < 0)
                            {
                                intSpeed = 0;
                            }
                            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                        }
                        else if (lostSamples > 1)
                        {
                            intSpeed -= 3;
                            if (intSpeed < 0)
                            {
                                intSpeed = 0;
                            }
                            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                        }
                        else if (lostSamples > 0)
                        {
                            intSpeed -= 2;
                            if (intSpeed < 0)
                            {
                                intSpeed = 0;
                            }
                            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                        }
                        else
                        {
                            if (lostSamples == 0) 
                            {
                                break;
                            }
                            // For surplus samples the speed is raised: 1 extra gives +3, 2 gives
                            // +4, 3 gives +6, 4 gives +10, 5-9 gives +20 and 10 or more gives +30.
                            if (lostSamples > -2)
                            {
                                intSpeed += 3;
                                I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                            }
                            else if (lostSamples > -3)
                            {
                                intSpeed += 4;
                                I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                            }
                            else if (lostSamples > -4)
                            {
                                intSpeed += 6;
                                I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                            }
                            else if (lostSamples > -5)
                            {
                                intSpeed += 10;
                                I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                            }
                            else if (lostSamples > -10)
                            {
                                intSpeed += 20;
                                I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                            }
                            else
                            {
                                intSpeed += 30;
                                I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCAN_SPEED_KEY, intSpeed.ToString());
                            }
                        }
                        // Stored only when the device reports a current speed. The value carries
                        // over to the next rows and to later scans.
                        _lastScanSpeed = intSpeed;
                    }
                }

                ScanRowEndCallback(deviceHandle, row, gch);

                // If a row is still short after 10 attempts, the scan ends with e3ScanAbort and
                // the remaining rows are skipped. The end callback for that row has already run.
                if (samples != noCols)
                {
                    result = I1PRO3_ResultType.e3ScanAbort;
                    break;
                }
            }

            return result;
        }

		/// <summary>
		/// Scanning row begin handler
		/// </summary>
		/// <param name="deviceHandle">Interface handle</param>
		/// <param name="row">Current row</param>
		/// <param name="context">User context</param>
		/// <returns>Result of OnBeginCallback</returns>
		private I1PRO3_ResultType ScanRowBeginCallback(IntPtr deviceHandle, uint row, IntPtr context)
        {
            // With no subscriber this returns e3InvalidHandle rather than e3NoError.
            if (OnScanBeginCallback != null)
            {
                return OnScanBeginCallback(deviceHandle, row, context);
            }
            return I1PRO3_ResultType.e3InvalidHandle;
        }

		/// <summary>
		/// Scanning row end handler
		/// </summary>
		/// <param name="deviceHandle">Interface handle</param>
		/// <param name="row">Current row</param>
		/// <param name="context">User context</param>
		/// <returns>Result of OnEndCallback</returns>
		private I1PRO3_ResultType ScanRowEndCallback(IntPtr deviceHandle, uint row, IntPtr context)
        {
            // With no subscriber this returns e3InvalidHandle rather than e3NoError.
            if (OnScanEndCallback != null)
            {
                return OnScanEndCallback(deviceHandle, row, context);
            }
            return I1PRO3_ResultType.e3InvalidHandle;
        }

		/// <summary>
		/// Determinate measured values
		/// </summary>
		/// <param name="patches">The amount of patches to measure</param>
		/// <returns>Result result</returns>
		public I1PRO3_ResultType GetMeasuredValues(int patches)
        {
            I1PRO3_ResultType result = I1PRO3_ResultType.e3NoError;

            // check illumination condition
            string availableResultIndexes = GetOption(_deviceHandle, I1PRO3_AVAILABLE_RESULT_INDEXES_KEY);
            var illum = _softwareFilter.ToString();

            // The filter name is matched as a substring of the reported result indexes. If it is
            // absent, e3NoError is returned and the stored results stay unchanged.
            if (availableResultIndexes.Contains(illum) && result == I1PRO3_ResultType.e3NoError)
            {
                // get samples
                uint samples = I1PRO3_GetNumberOfAvailableSamples(_deviceHandle);
                // patches must equal the reported sample count, or the method returns
                // e3StripRecognitionFailed. It must also not exceed the count given to InitDevice,
                // because the result arrays are indexed by sample.
                if (samples == patches)
                {
	                // The filter index is the enum value minus one, converted to ushort.
	                var filter = Convert.ToUInt16((int)_softwareFilter - 1);
                    // Write measurements to spectrum data
                    for (int i = 0; i < samples; i++)
                    {
                        MeasurementDataWrapper measValue = new MeasurementDataWrapper(Light.ToString(), Angle.ToString(), filter, 0, true);
                        measValue.SetDeviceId("IO3");
                        measValue.InitData(1, 36);

                        float[] measVal = new float[36];
                        float[] measValNUV = new float[36];
                        float[] measValUV = new float[36];

                        // All three conditions, M0, M1 and M2, are read for every sample so the
                        // wrapper always receives a complete set. The chosen filter index then
                        // selects which one it reports.
                        result = I1PRO3_SetOption(_deviceHandle, I1PRO3_RESULT_INDEX_KEY, I1PRO3_ILLUMINATION_CONDITION_M0);
                        result = I1PRO3_GetSpectrum(_deviceHandle, measVal, i);

                        result = I1PRO3_SetOption(_deviceHandle, I1PRO3_RESULT_INDEX_KEY, I1PRO3_ILLUMINATION_CONDITION_M1);
                        result = I1PRO3_GetSpectrum(_deviceHandle, measValNUV, i);

                        result = I1PRO3_SetOption(_deviceHandle, I1PRO3_RESULT_INDEX_KEY, I1PRO3_ILLUMINATION_CONDITION_M2);
                        result = I1PRO3_GetSpectrum(_deviceHandle, measValUV, i);

                        double[] m0 = Array.ConvertAll(measVal, f => (double)f);
                        double[] m1 = Array.ConvertAll(measValNUV, f => (double)f);
                        double[] m2 = Array.ConvertAll(measValUV, f => (double)f);
                        measValue.SetSpectrumResults(0, m0, m1, m2);
                        // The wrapper's arrays replace the preallocated ones, so their length
                        // comes from the wrapper.
                        _spectrum[i] = Array.ConvertAll(measValue.GetSpectrum(0), d => (float)d);

                        _tristimulus[i] = Array.ConvertAll(measValue.GetLab(0, 0), d => (float)d);
                    }
                }
                else
                {
                    result = I1PRO3_ResultType.e3StripRecognitionFailed;
                }
            }

            return result;
        }


		/// <summary>
		/// Sets the scanning gap between two chart
		/// </summary>
		/// <param name="gapSize">Gap between chart</param>
		/// <returns>Achieved result</returns>
		public I1PRO3_ResultType SetTiming(double gapSize)
        {
            // XmlConvert writes invariant text with '.' as the decimal separator, whatever the
            // thread culture.
            string gapSizeString = XmlConvert.ToString(gapSize);
            return I1PRO3_SetOption(_deviceHandle, I1PRO3IO_SCANCHART_GAP_SIZE_KEY, gapSizeString);
        }


		/// <summary>
		/// Micro fix
		/// </summary>
		/// <param name="patchSize">size of patch. Sizes below 6mm are not set</param>
		/// <returns>Result of operation</returns>
		public I1PRO3_ResultType SetPatchSize(double patchSize)
        {
            // Sizes below 5.95 mm return success without being sent to the device. For example,
            // 5.9 is skipped and 5.97 is sent.
            if (patchSize + 0.05 < 6) // <6mm
            {
                return I1PRO3_ResultType.e3NoError;
            }

            // Any size from 6.0 up to just under 7 is truncated to 6. This pins the next
            // ScanIntern start speed to 80, replacing the speed learned earlier.
            if ((int)patchSize == 6)
            {
                _lastScanSpeed = 80;
            }

            // The value is written as invariant text, the same as in SetTiming.
            string patchSizeString = XmlConvert.ToString(patchSize);
            return I1PRO3_SetOption(_deviceHandle, I1PRO3IO_PATCH_LENGTH_KEY, patchSizeString);
        }

		/// <summary>
		/// Get measured spectrum at the assoziated column
		/// </summary>
		/// <param name="column">Assoziated column</param>
		/// <returns>Measured data as float array</returns>
		public float[] GetSpectrum(int column)
        {
            // Bounds come from the count given to InitDevice. The stored array itself is returned,
            // so changes made by the caller alter the stored results.
            if (column < 0 || column >= _patches)
            {
                throw new ArgumentOutOfRangeException();
            }
            return _spectrum[column];
        }

		/// <summary>
		/// Get measured tri-stimulus at the assoziated column
		/// </summary>
		/// <param name="column">Assoziated column</param>
		/// <returns>Measured data as float array</returns>
		public float[] GetTriStimulus(int column)
        {
            // Same bounds as GetSpectrum. The stored array itself is returned.
            if (column < 0 || column >= _patches)
            {
                throw new ArgumentOutOfRangeException();
            }
            return _tristimulus[column];
        }

		/// <summary>
		/// Cleanup device settings and disable events
		/// </summary>
		public void Cleanup()
        {
            // Moves the head home, turns the foil off and releases hold. The device connection
            // stays open.
            MoveHome();
            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_ENABLE_ELECTROSTATIC_FOIL_KEY, "0");
            I1PRO3_SetOption(_deviceHandle, I1PRO3IO_HOLD_POSITION_KEY, "0");

            // Unregister event handler
            try
            {
                // Throws InvalidOperationException, which is swallowed, when no handle was
                // allocated or it was already freed.
                _gcEventHandler.Free();
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Is device key pressed
		/// </summary>
		/// <returns>is key is pressed</returns>
		private bool IsButtonPressed()
        {
            // Consume-once: each press reports true once. Several presses between checks count as
            // one.
            if (_isKeyPressed)
            {
                lock (this)
                {
                    _isKeyPressed = false;
                }
                return true;
            }

            return _isKeyPressed;
        }

		/// <summary>
		/// Is device moveable
		/// </summary>
		/// <returns>Is scan ready to move</returns>
		private bool IsReadyToMove()
        {
            if (_readyToMove)
            {
                lock (this)
                {
                    _readyToMove = false;
                }
                return true;
            }

            return _readyToMove;
        }

		/// <summary>
		/// Is device head changed
		/// </summary>
		/// <returns>Is head changed</returns>
		private bool IsHeadChanged()
        {
            if (_isHeadChanged)
            {
                lock (this)
                {
                    _isHeadChanged = false;
                }
                return true;
            }

            return _isHeadChanged;
        }

		/// <summary>
		/// Handle a result code 
		/// </summary>
		/// <param name="result">Assoziated result code</param>
		/// <returns>passed result code</returns>
		private I1PRO3_ResultType HandleResult(I1PRO3_ResultType result)
        {
            // The result is always returned unchanged.
            if (result == I1PRO3_ResultType.e3NoError)
            {
                return result;
            }

            // use i1pro 3 API, version >=3.33:
            string errorText = GetGlobalOption(I1PRO3_LAST_ERROR_TEXT);
            string errorNumber = GetGlobalOption(I1PRO3_LAST_ERROR_NUMBER);
            return result;
        }

		/// <summary>
		/// Main device event handler
		/// </summary>
		/// <param name="devHndl">Interface handler</param>
		/// <param name="DeviceEvent">Assoziated device event</param>
		/// <param name="refCon">User context pointer</param>
		private void DeviceEventHandler(IntPtr devHndl, I1PRO3_DeviceEvent DeviceEvent, IntPtr refCon)
        {
            // Runs when native code calls back. Exceptions are caught so none propagate back into
            // the native caller. Arrival and departure events are ignored.
            try
            {
                switch (DeviceEvent)
                {
                    case I1PRO3_DeviceEvent.eI1Pro3Arrival:
                        break;
                    case I1PRO3_DeviceEvent.eI1Pro3Departure:
                        break;
                    case I1PRO3_DeviceEvent.eI1Pro3ButtonPressed:
                        // Waits while CloseConnection holds the lock, including during its
                        // one-second sleep.
                        lock (this)
                        {
                            _isKeyPressed = true;
                        }
                        break;
                    case I1PRO3_DeviceEvent.eI1Pro3HeadChanged:
                        lock (this)
                        {
                            _isHeadChanged = true;
                        }
                        break;
                    case I1PRO3_DeviceEvent.eI1Pro3ScanReadyToMove:
                        lock (this)
                        {
                            _readyToMove = true;
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
