/*
 * Runs one end-to-end test of a device through the SDK wrappers inherited from Fd9Base. It
 * registers a display image, reads the device data, connects, reads the network settings and
 * system info, then polls the SDK status once per second and reacts to each state until the run
 * ends. Every stage reports into a nested Fd9Result, and its Succeeded and IsCanceled properties
 * decide when the polling loop stops. Cancel sets a flag that the loop reads after each state has
 * been handled. The finally block gathers status on failure and disconnects on every exit from the
 * connected stage.
 */
using System;
using System.Collections.Generic;

namespace Fd9 {
    public class Fd9Test : Fd9Base {
        /// <summary>
        /// Set by Cancel and read only at the end of each polling iteration, where it is copied
        /// into the result's Cancel flag, so a request takes effect after the current state's
        /// handling.
        /// </summary>
        bool _isCanceled = false;

        public Fd9Test(string applicationName) : base(applicationName) {
        }

        /// <summary>
        /// Does not interrupt an SDK call already running; the loop sees the flag at its next
        /// end-of-iteration check.
        /// </summary>
        public void Cancel() {
            _isCanceled = true;
        }

        /// <summary>
        /// Returns an empty string when the run succeeded, including a run that ended through
        /// Cancel with a Success code and no exception; otherwise returns the composed TestMessage.
        /// </summary>
        public string TestDevice()
        {
            var result = TestDeviceIntern();
            if (result.Succeeded == false)
            {
                return result.TestMessage;
            }
            return string.Empty;
        }

        /// <summary>
        /// Exceptions from image registration or device lookup are stored in the result instead of
        /// propagating, so TestDevice always receives a result object.
        /// </summary>
        private Fd9Result TestDeviceIntern() {
            Fd9Result result = new Fd9Result(KmResult.Success);
            Fd9Base.FD9_DeviceData deviceData = new FD9_DeviceData();
            
            try {
                // Registration of display image data
                result.Result = RegisterDisplayImage();
                if (result.Result != KmResult.Success) {
                    return result;
                }

                // Get device information
                result.Result = GetDevice(ref deviceData);

                if (result.Result != KmResult.Success) {
                    return result;
                }
            } catch(Exception ex) {
                result.Exception = ex;
                return result;
            }
            // Reached only when both setup calls returned Success.
            return TestDeviceIntern(deviceData);
        }

        /// <summary>
        /// Builds device data by hand instead of calling GetDevice: connectionState is set to 1,
        /// and target and serialNumber are space-filled buffers of 32 and 8 chars. The target text
        /// is copied to the front of its buffer, and a target longer than 32 chars makes CopyTo
        /// throw ArgumentException.
        /// </summary>
        private Fd9Result TestDeviceIntern(UInt32 connectionState, string target) {
            Fd9Base.FD9_DeviceData deviceData = new FD9_DeviceData();
            deviceData.connectionState = 1;
            deviceData.target = new string(' ', 32).ToCharArray();
            deviceData.serialNumber = new string(' ', 8).ToCharArray();
            target.ToCharArray().CopyTo(deviceData.target, 0);
            return TestDeviceIntern(deviceData);
        }

        /// <summary>
        /// Connects, reads network and system info, then runs the status-driven state machine until
        /// the result is canceled or fails, and disconnects in finally.
        /// </summary>
        private Fd9Result TestDeviceIntern(Fd9Base.FD9_DeviceData device) {
            Fd9Result result = new Fd9Result(KmResult.Success);

            try {
                FD9_ConnectDeviceData connectData = new FD9_ConnectDeviceData(device);
                // Connection
                result.Result = Connect(connectData);
                if (result.Result != KmResult.Success) {
                    return result;
                }

                // Get network settings
                FD9_NetworkData networkData = new FD9_NetworkData();
                result.Result = GetNetworkSettings(ref networkData);
                if (result.Result != KmResult.Success) {
                    return result;
                }

                // Get system information
                FD9_SystemInfo sys_info = new FD9_SystemInfo();
                result.Result = GetSystemInfo(ref sys_info);
                if (result.Result != KmResult.Success) {
                    return result;
                }
                // Both are declared outside the loop. expectedMeasuredCounts is set in the
                // patch-recognition state and compared in a later iteration's measure-completion
                // state. isMeasuring is reset on every pass.
                bool isMeasuring = false;
                uint expectedMeasuredCounts = 0;
                // IsCanceled is true once Cancel is set or the result no longer succeeds, so any
                // stored exception or non-Success code ends the loop after the current iteration.
                while (result.IsCanceled == false) {
                    isMeasuring = false;
                    FD9_Status status;
                    // A failed status query returns at once; the finally block still runs and
                    // disconnects.
                    result.Result = GetStatus(out status);
                    if (result.Result != KmResult.Success) {
                        return result;
                    }

                    // States with no case here, such as a plain wait, do nothing, and the loop
                    // sleeps and polls again.
                    switch (status.sdkStatus) {
                        // Both authority-wait states fetch the job list; a failed fetch ends the
                        // run, otherwise polling continues.
                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_NO_AUTHORITY:
                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_AUTHORITY:
                        FD9_JobList jobList = new Fd9Base.FD9_JobList();
                            result.Result = GetJobList(out jobList);
                            if (result.Result != KmResult.Success) {
                                return result;
                            }

                            break;

                        // Marks the pass as measuring so that a cancel during it calls
                        // StopMeasurement. An exception from StartCapture is stored and ends the
                        // loop through IsCanceled.
                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_FEED_COMPLETION: {
                            try
                            {
                                isMeasuring = true;
                                result.Result = StartCapture();
                            }
                            catch(Exception ex)
                            {
                                result.Exception = ex;
                            }
                        }
                        break;

                        // ExitMeasurement's return value is not stored here, so Result keeps its
                        // earlier value and only Cancel ends the loop.
                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_FATAL: {
                            ExitMeasurement();
                            result.Cancel = true;
                        }
                        break;

                        // Asks for the image size first, then passes that size to the call that
                        // returns the barcode result, barcode data and image. barcodeResult stays
                        // BARCODE_NOTFOUND unless the second call sets it.
                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_CAPTURE_COMPLETION: {
                                isMeasuring = true;
                                FD9_eBarcodeResult barcodeResult = Fd9Base.FD9_eBarcodeResult.BARCODE_NOTFOUND;
                                try
                                {
                                    UInt32 imageDataSize;
                                    result.Result = GetCaptureResultForImageSize(out imageDataSize);
                                    if (result.Succeeded)
                                    {
                                        FD9_BarcodeData barcodeData;
                                        FD9_Image imageData;

                                        result.Result = GetCaptureResultWithImage(out barcodeResult, out barcodeData, imageDataSize, out imageData);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    result.Exception = ex;
                                }
                                // Any failure in the two capture calls returns before patch
                                // recognition starts.
                                if(result.Succeeded == false)
                                {
                                    return result;
                                }

                                UInt32 customChartID = 0;

                                FD9_JobList customJobList = new FD9_JobList();
                                if (customChartID != 0) {

                                    bool customOK = false;
                                    for (int i = 0; i < customJobList.itemCount; i++) {
                                        if (customJobList.dataList[i].jobID == customChartID) {
                                            break;
                                        }
                                    }
                                    if (customOK == false) {
                                        result.Exception= new Exception("Error: Chart coordinate data not found.(Job measurement)\n");
                                        return result;
                                    }
                                } else if (barcodeResult == Fd9Base.FD9_eBarcodeResult.BARCODE_FOUND) {
                                    bool barcodeOK = true;

                                    if (barcodeOK == false) {
                                        result.Exception = new Exception("Error: Chart coordinate data not found.(QRcode measurement)");
                                        return result;
                                    }
                                }
         
                                try
                                {
                                    // The choice rests on the newly built coordinate object: a
                                    // positive allPatchCount passes the coordinates and a patch
                                    // color set to auto recognition; otherwise auto recognition
                                    // runs without them.
                                    FD9_ChartCoordinate chartCoordinate = new FD9_ChartCoordinate();
                                    // Get chart coordinate data using internal processing
                                    if (chartCoordinate.allPatchCount > 0) {
                                        result.Result = StartPatchRecognition(Fd9Base.FD9_eRecogMode.RECOG_AUTO, chartCoordinate, new FD9_PatchColors());
                                    } else {
                                        result.Result = StartPatchRecognition(Fd9Base.FD9_eRecogMode.RECOG_AUTO);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    result.Exception = ex;
                                }
                            }
                            break;

                        // Each step runs only if the ones before it succeeded: read the
                        // recognition result and corrected flag, record the patch count, set the
                        // measure points, re-run recognition in definition mode when the flag is
                        // nonzero, then start measuring at 1x1 resolution.
                        case FD9_eSDKStatus.SDK_WAIT_PATCHRECOG_COMPLETION: {
                                isMeasuring = true;

                                try
                                {
                                    FD9_ChartCoordinate chartCoordinate = new FD9_ChartCoordinate();
                                    UInt32 isCorrected = 0;
                                    if (result.Succeeded)
                                    {
                                        result.Result = GetPatchRecognitionResult2(out isCorrected, out chartCoordinate);
                                    }
                                    if (result.Succeeded)
                                    {
                                        // Example: with allPatchCount 24, expectedMeasuredCounts
                                        // becomes 24, and a later SDK_WAIT_MEASURE_COMPLETION
                                        // reads data only if status.measuredCounts is also 24.
                                        expectedMeasuredCounts = chartCoordinate.allPatchCount;
                                        result.Result = GetMeasurePoint(chartCoordinate.allPatchCount);
                                    }
                                    if (result.Succeeded && isCorrected != 0)
                                    {
                                        result.Result = StartPatchRecognition(Fd9Base.FD9_eRecogMode.RECOG_DEFINITION, chartCoordinate, new FD9_PatchColors());
                                    }
                                    if (result.Succeeded)
                                    {
                                        result.Result = StartMeasurement2(Fd9Base.FD9_eResolution.RESOLUTION_1X1, 1);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    result.Exception = ex;
                                }
                            }
                            break;

                        // Data is read only when the measured count equals the count recorded at
                        // patch recognition. Exit and cancel happen either way, so this state ends
                        // the run with the result from ExitMeasurement.
                        case FD9_eSDKStatus.SDK_WAIT_MEASURE_COMPLETION:
                            if(status.measuredCounts == expectedMeasuredCounts)
                            {
                                GetMeasurementDataNo(expectedMeasuredCounts);
                            }
                            result.Result = ExitMeasurement();
                            result.Cancel = true;
                            break;

                        // Reads data for the patches measured before the cancel; for example, 10
                        // of 24 patches gives a read over 10 areas. Nothing is read when none were
                        // measured.
                        case FD9_eSDKStatus.SDK_WAIT_CANCEL_COMPLETION:
                            if (status.measuredCounts > 0)
                            {
                                GetMeasurementDataNo(status.measuredCounts);
                            }
                            result.Result = ExitMeasurement();
                            result.Cancel = true;
                            break;

                        // Each hardware error state exits with a custom title and text and ends
                        // the loop; Result keeps its earlier value.
                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_COVEROPEN: {
                                ExitMeasurement("[Custom message]","Error cover open");
                                result.Cancel = true;
                            }
                            break;

                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_PAPERJAM: {
                                ExitMeasurement("[Custom message]", "Error Jam");
                                result.Cancel = true;
                            }
                            break;

                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_PREMEASURE: {
                                ExitMeasurement("[Custom message]", "Error premeasure");
                                result.Cancel = true;
                            }
                            break;

                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_MEASURE: {
                                ExitMeasurement("[Custom message]", "Error measure");
                                result.Cancel = true;
                            }
                            break;

                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_SENSOR: {
                                ExitMeasurement("[Custom message]", "Error sensor");
                                result.Cancel = true;
                            }
                            break;

                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_CALCULATION: {
                                ExitMeasurement("[Custom message]", "Error calc.");
                                result.Cancel = true;
                            }
                            break;

                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_COMMUNICATION: {
                                ExitMeasurement("[Custom message]", "Error communication");
                                result.Cancel = true;
                            }
                            break;
                        // These two states exit with no custom message.
                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_CHARTTOOLONG:
                        case Fd9Base.FD9_eSDKStatus.SDK_WAIT_ERROR_MEMORY:
                            ExitMeasurement();
                            result.Cancel = true;
                            break;
                    }

                    // Applies an external Cancel; StopMeasurement is called only when this pass
                    // handled a measuring state.
                    if ( (this._isCanceled || result.IsCanceled))
                    {
                        result.Cancel = true;
                        if(isMeasuring)
                        {
                            StopMeasurement();
                        }
                    }
                    // One-second poll interval. The sleep also runs on the final pass, before the
                    // loop condition is checked again.
                    System.Threading.Thread.Sleep(1 * 1000);
                }

                
            } catch(Exception ex) {
                // Stores exceptions from anywhere in the sequence, including the status polling,
                // on the result.
                result.Exception = ex;
            } finally {
                // On failure the status is queried again so TestMessage can show the SDK state. A
                // disconnection error from that query replaces the stored Result code.
                if (result.Succeeded == false)
                {
                    FD9_Status status;
                    KmResult res = GetStatus(out status);
                    if(res == KmResult.DisconnectionStateError)
                    {
                        result.Result = res;
                    }
                    result.Status = status;
                }
                // Runs on every exit from the try, including the early returns after a failed
                // Connect or status call.
                Disconnect();
            }

            return result;
        }

        /// <summary>
        /// For each of three illuminants it sets the observer and illuminant options, then reads
        /// every data type for each patch area. Each value set goes into a flat array with a fixed
        /// stride per patch, and every illuminant pass writes the same slots.
        /// </summary>
        private void GetMeasurementDataNo(uint patchCount)
        {
            KmResult ret = KmResult.Success;
            // Each array holds patchCount times the values per patch. For example, patchCount 24
            // gives spcData 864 floats, labData 72, and each density array 96.
            FD9_PatchPosition[] patchPosition = new FD9_PatchPosition[patchCount];

            float[] spcData = new float[patchCount * 36];
            float[] labData = new float[patchCount * 3];
            float[] lchData = new float[patchCount * 3];
            float[] mstatTData = new float[patchCount * 4];
            float[] mstatEData = new float[patchCount * 4];
            float[] mstatAData = new float[patchCount * 4];
            float[] mstatIData = new float[patchCount * 4];
            float[] mstatDinData = new float[patchCount * 4];
            float[] witIntData = new float[patchCount * 2];
            float[] brightnessData = new float[patchCount * 1];
            float[] fluorData = new float[patchCount * 3];
            float[] xyzData = new float[patchCount * 3];
            float[] xyyData = new float[patchCount * 3];
            float[] hlabData = new float[patchCount * 3];

            SetOption(FD9_eOptionType.OPTION_TYPE_OBSERVER, (uint)FD9_eObserver.OPTION_OBS_2);

            FD9_eIlluminant[] illuminantList = {
                FD9_eIlluminant.OPTION_ILLUMINANT_A,
                FD9_eIlluminant.OPTION_ILLUMINANT_D50,
                FD9_eIlluminant.OPTION_ILLUMINANT_UVCUT
            };
            // The illuminant changes on each pass, while the observer-illuminant option stays D50.
            for (int l = 0; l < 3; l++) {
                SetOption(FD9_eOptionType.OPTION_TYPE_ILLUMINANT, (uint)illuminantList[l]);
                SetOption(FD9_eOptionType.OPTION_TYPE_OBSILLUMINANT, (uint)FD9_eIlluminant.OPTION_ILLUMINANT_D50);

                // Reads the three options back after setting them; the values go into these
                // locals.
                UInt32 observe = 0, illuminant = 0, obsIlluminant = 0;
                GetOption(FD9_eOptionType.OPTION_TYPE_OBSERVER, out observe);
                GetOption(FD9_eOptionType.OPTION_TYPE_ILLUMINANT, out illuminant);
                GetOption(FD9_eOptionType.OPTION_TYPE_OBSILLUMINANT, out obsIlluminant);

                for (int i = 0; i < patchCount; i++) {
                    FD9_PatchPosition position = new FD9_PatchPosition();
                    // Patches are addressed by area index i, with column and row set to -1.
                    position.area = i;
                    position.column = position.row = -1;

                    FD9_PatchPosition measuredPosition;
                    float[] data;

                    // The PRERAD read comes first; its data is replaced by the SPC read that
                    // follows.
                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_PRERAD);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_PRERAD, position);
                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_SPC);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_SPC, position);
                    data.CopyTo(spcData, i * 36);
                    // A failed spectral read stops the patch loop for this illuminant only; the
                    // outer loop goes on to the next illuminant.
                    if (ret != KmResult.Success) {
                        break;
                    }

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_LAB);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_COLOR, position);
                    data.CopyTo(labData, i * 3);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_LCH);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_COLOR, position);
                    data.CopyTo(lchData, i * 3);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_XYZ);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_COLOR, position);
                    data.CopyTo(xyzData, i * 3);


                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_STATUS_T);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_DENSITY, position);
                    data.CopyTo(mstatTData, i * 4);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_STATUS_E);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_DENSITY, position);
                    data.CopyTo(mstatEData, i * 4);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_STATUS_A);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_DENSITY, position);
                    data.CopyTo(mstatAData, i * 4);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_STATUS_I);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_DENSITY, position);
                    data.CopyTo(mstatIData, i * 4);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_STATUS_DIN);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_DENSITY, position);
                    data.CopyTo(mstatDinData, i * 4);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_WITINT);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_INDEX_WIT, position);
                    data.CopyTo(witIntData, i * 2);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_BRIGHTNESS);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_INDEX_BRIGHTNESS, position);
                    // Brightness has one value per patch, so its offset is i itself.
                    data.CopyTo(brightnessData, i);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_FLUOR);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_COLOR, position);
                    data.CopyTo(fluorData, i * 3);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_XYY);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_COLOR, position);
                    data.CopyTo(xyyData, i * 3);

                    SetOption(FD9_eOptionType.OPTION_TYPE_DATATYPE, FD9_eColorSpace.OPTION_DATATYPE_HLAB);
                    ret = GetData(out measuredPosition, out data, FD9_eLength.DATALEN_COLOR, position);
                    data.CopyTo(hlabData, i * 3);
                    // Keeps the position returned by the last read for this patch, the HLAB one.
                    patchPosition[i] = measuredPosition;
                }
            }
        }

        /// <summary>
        /// Carries the result code, any exception, a cancel flag and the last status through the
        /// test sequence.
        /// </summary>
        class Fd9Result {
            public Fd9Result(KmResult result) {
                this.Result = result;
            }
            public Fd9Result(KmResult result, Fd9Base.FD9_Status status) {
                this.Result = result;
                this.Status = status;
            }

            public bool Cancel;
            public KmResult Result;
            /// <summary>
            /// True only when no exception is stored and the code is Success.
            /// </summary>
            public bool Succeeded {
                get {
                    return this.Exception == null && this.Result == KmResult.Success;
                }
            }
            /// <summary>
            /// Stops the polling loop on an explicit cancel or on any failure.
            /// </summary>
            public bool IsCanceled {
                get {
                    return this.Cancel || this.Succeeded == false;
                }
            }
            public Exception Exception;
            /// <summary>
            /// Starts from a default status so TestMessage can read sdkStatus even when no status
            /// was stored.
            /// </summary>
            public FD9_Status Status = new FD9_Status();
            /// <summary>
            /// Joins the result code name, the SDK status name unless it is SDK_WAIT, and the
            /// exception message, each separated by a space. For example, Success with status
            /// SDK_WAIT and an exception "X" gives "Success X".
            /// </summary>
            public string TestMessage
            {
                get
                {
                    string err = this.Result.ToString();
                    if(this.Status.sdkStatus != FD9_eSDKStatus.SDK_WAIT)
                    {
                        err = err + " " + this.Status.sdkStatus.ToString();
                    }
                    if (this.Exception != null)
                    {
                        err = err + " " + this.Exception.Message;
                    }
                    return err;
                }
            }
        }
    }
}
