/*
 * Gathers the facts about one candidate printer that a load-balancing choice needs: printer and
 * paper-size IDs, paper widths, media-match flags and up to six ranked calibration sets. Callers
 * fill the settable properties. The computed properties then either query the shared printer pool
 * on each read (readiness, queue length, roll media) or check which calibration slots are filled.
 * FinalCalibrationData takes the first filled slot in a fixed priority order and caches it, so the
 * slots should be set before it is first read. GetDeviceFromXml separately reads the expected
 * measurement device from a settings XML string.
 */
using System;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.ExportImport.RemoteProofingLoadingBalancing
{
    class QuarorioLoadBalancingData
    {
        /// <summary>
        /// The printer pool answers every live query. It is stored as given: the readiness and
        /// job-count queries catch and log any error from it, but the roll-paper query lets errors
        /// propagate.
        /// </summary>
        private readonly IPrinterPool _printerPool;
        private Guid _printerID;
        private Guid _printerTypeID;
        private bool _theSameMediaLoaded;
        private bool _theSameMediaSizeLoaded;
		/// <summary>
		/// The six calibration slots are declared in the order GetFinalCalibrationData ranks them,
		/// from first choice to last fallback.
		/// </summary>
		private CalibrationData _calibratedCalibrationData;
		private CalibrationData _uncalibratedCalibrationData;
		private CalibrationData _calibratedDefaultCalibrationData;
		private CalibrationData _firstCalibratedCalibrationData;
		private CalibrationData _defaultCalibrationData;
        private CalibrationData _anyCalibrationData;
        private bool _doAutoPlacement;
        private bool _isBiggerSheetInUse;
        private double _printerPaperWidth;
        private double _jobPaperWidth;
        private Guid _printerPaperSizeId;

        // === Caching goes in this member
        private CalibrationData _finalCalibrationData;
        #region Constructor
        /// <summary>
        /// Only the pool is set here. Every other field keeps its default (Guid.Empty, false, 0 or
        /// null) until the caller assigns it.
        /// </summary>
        public QuarorioLoadBalancingData(IPrinterPool printerPool)
        {
            _printerPool = printerPool;
        }
        #endregion

        #region Properties
        internal Guid PrinterPaperSizeId
        {
            get
            {
                return _printerPaperSizeId;
            }
            set
            {
                _printerPaperSizeId = value;
            }
        }

        internal double PrinterPaperWidth
        {
            get
            {
                return _printerPaperWidth;
            }
            set
            {
                _printerPaperWidth = value;
            }
        }

        internal double JobPaperWidth
        {
            get
            {
                return _jobPaperWidth;
            }
            set
            {
                _jobPaperWidth = value;
            }
        }

        internal bool DoAutoPlacement
        {
            get
            {
                return _doAutoPlacement;
            }
            set
            {
                _doAutoPlacement = value;
            }
        }

        internal Guid PrinterID
        {
            get
            {
                return _printerID;
            }
            set
            {
                _printerID = value;
            }
        }

        internal Guid PrinterTypeID
        {
            get
            {
                return _printerTypeID;
            }
            set
            {
                _printerTypeID = value;
            }
        }

        internal CalibrationData CalibratedCalibrationData
        {
            get
            {
                return _calibratedCalibrationData;
            }
            set
            {
                _calibratedCalibrationData = value;
            }
        }

        internal CalibrationData UncalibratedCalibrationData
        {
            get
            {
                return _uncalibratedCalibrationData;
            }
            set
            {
                _uncalibratedCalibrationData = value;
            }
        }

        internal CalibrationData CalibratedDefaultCalibrationData
        {
            get
            {
                return _calibratedDefaultCalibrationData;
            }
            set
            {
                _calibratedDefaultCalibrationData = value;
            }
        }

        internal CalibrationData FirstCalibratedCalibrationData
        {
            get
            {
                return _firstCalibratedCalibrationData;
            }
            set
            {
                _firstCalibratedCalibrationData = value;
            }
        }

        internal CalibrationData DefaultCalibrationData
        {
            get
            {
                return _defaultCalibrationData;
            }
            set
            {
                _defaultCalibrationData = value;
            }
        }

        internal CalibrationData AnyCalibrationData
        {
            get
            {
                return _anyCalibrationData;
            }
            set
            {
                _anyCalibrationData = value;
            }
        }

        /// <summary>
        /// Computed on first read. Once a non-null choice is cached, later changes to the
        /// calibration slots no longer change this value.
        /// </summary>
        internal CalibrationData FinalCalibrationData
        {
            get
            {
                return GetFinalCalibrationData();
            }
        }

        internal bool TheSameMediaLoaded
        {
            get
            {
                return _theSameMediaLoaded;
            }
            set
            {
                _theSameMediaLoaded = value;
            }
        }

        internal bool TheSameMediaSizeLoaded
        {
            get
            {
                return _theSameMediaSizeLoaded;
            }
            set
            {
                _theSameMediaSizeLoaded = value;
            }
        }

        /// <summary>
        /// The pool is queried on every read, so two reads can differ if the printer status changes
        /// in between.
        /// </summary>
        internal bool IsPrinterReadyForPrint
        {
            get
            {
                return CheckPrinterState();
            }
        }

        /// <summary>
        /// Queries the pool on every read rather than storing a count.
        /// </summary>
        internal int NumberOfPrinterJobs
        {
            get
            {
                return GetNumberOfPrinterJobs();
            }
        }

        /// <summary>
        /// True if any of the three calibrated slots is filled. The uncalibrated, default and any
        /// slots do not count here.
        /// </summary>
        internal bool IsPrinterAnyCalibrated
        {
            get
            {
                return CheckPrinterAnyCalibratedState();
            }
        }

        internal bool IsPrinterSameCalibrated
        {
            get
            {
                return CheckPrinterSameCalibratedState();
            }
        }

        internal bool IsPrinterSameUncalibrated
        {
            get
            {
                return CheckPrinterSameUncalibratedState();
            }
        }

        /// <summary>
        /// Unlike the readiness and job-count queries, this one has no empty-ID check, no null
        /// check and no catch, so any exception from the lookup reaches the caller.
        /// </summary>
        internal bool IsRollPaperInUse
        {
            get
            {
                return CheckIsRollPaperInUse();
            }
        }

        internal bool IsBiggerSheetInUse
        {
            get
            {
                return _isBiggerSheetInUse;
            }
            set
            {
                _isBiggerSheetInUse = value;
            }
        }

        /// <summary>
        /// A plain auto-property; nothing in this class reads or sets it.
        /// </summary>
        internal InternalMeasurementDevices OriginalJobInternalDevice { get; set; }

        
        #endregion

        #region Private methods

        /// <summary>
        /// Ready and Proofing both count as ready. Any other status, an empty printer ID, a printer
        /// the pool does not return, or an exception gives false; an exception is also logged.
        /// </summary>
        private bool CheckPrinterState()
        {
            bool retVal = false;

            try
            {
                if (_printerID != Guid.Empty)
                {
                    PrinterBase printer = _printerPool.GetPrinter(_printerID);
                    if (printer != null)
                    {
                        retVal = printer.PrinterStatus == QueueStatus.Ready || printer.PrinterStatus == QueueStatus.Proofing;
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }

            return retVal;
        }

        private int GetNumberOfPrinterJobs()
        {
            // Starting at int.MaxValue means an empty printer ID or a logged exception both leave
            // the largest possible count. Such a printer then looks as busy as possible rather
            // than idle.
            int retVal = int.MaxValue;

            try
            {
                if (_printerID != Guid.Empty)
                {            
                    retVal = _printerPool.GetPrinterJobCount(_printerID);                    
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }

            return retVal;
        }

        /// <summary>
        /// Checks only the exact-match calibrated slot; the calibrated default and first calibrated
        /// slots are ignored.
        /// </summary>
        private bool CheckPrinterSameCalibratedState()
        {
            bool retVal = true;

            if (_calibratedCalibrationData == null)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Checks only the uncalibrated slot. A printer can be true here and for
        /// IsPrinterSameCalibrated at the same time.
        /// </summary>
        private bool CheckPrinterSameUncalibratedState()
        {
            bool retVal = true;

            if (_uncalibratedCalibrationData == null)
            {
                retVal = false;
            }

            return retVal;
        }

        private bool CheckPrinterAnyCalibratedState()
        {
            bool retVal = true;

            // Example: with only _firstCalibratedCalibrationData set, this gives true, while
            // IsPrinterSameCalibrated stays false.
            if (_calibratedCalibrationData == null &&
                _calibratedDefaultCalibrationData == null &&
                _firstCalibratedCalibrationData == null)
            {
                retVal = false;
            }

            return retVal;
        }

        private CalibrationData GetFinalCalibrationData()
        {
            // A null cache makes the search run again. If every slot is null, each read repeats
            // the search and returns null.
            if (_finalCalibrationData == null)
            {
                // Priority example: if the calibrated slot is empty but the uncalibrated and
                // default slots are both set, the uncalibrated set wins. The default set is used
                // only when the first four slots are all empty.
                if (_calibratedCalibrationData != null)
                {
                    _finalCalibrationData = _calibratedCalibrationData;
                }
                else if (_uncalibratedCalibrationData != null)
                {
                    _finalCalibrationData = _uncalibratedCalibrationData;
                }
                else if (_calibratedDefaultCalibrationData != null)
                {
                    _finalCalibrationData = _calibratedDefaultCalibrationData;
                }
                else if (_firstCalibratedCalibrationData != null)
                {
                    _finalCalibrationData = _firstCalibratedCalibrationData;
                }
                else if (_defaultCalibrationData != null)
                {
                    _finalCalibrationData = _defaultCalibrationData;
                }
                else
                {
                    // This is the last fallback. If it is null too, nothing gets cached.
                    _finalCalibrationData = _anyCalibrationData;
                }
            }
         
            return _finalCalibrationData;
        }

        private bool CheckIsRollPaperInUse()
        {
            // Reads the paper-size kind from the printer's currently loaded media.
            return _printerPool.GetPrinter(_printerID).Media.IsPaperSizeRoll();
        }
        #endregion

       /// <summary>
        /// Retrives Expected Measurement device from XML format
       /// </summary>
        internal InternalMeasurementDevices GetDeviceFromXml(string settingsXml)
        {
            // NoDevice is the result only when the path below finds no node.
            InternalMeasurementDevices retVal = InternalMeasurementDevices.NoDevice;

            XmlDocument doc = new XmlDocument();
            // LoadXml throws on malformed XML, and nothing here catches it, so the exception
            // reaches the caller.
            doc.LoadXml(settingsXml);

            // The path is relative to the document node, so the root element must be Extra. If
            // several nodes match, only the first is used.
            XmlNode node = doc.SelectSingleNode("Extra/JobSettings/ExpectedMeasurementDevice/MeasurementDevice");
            if (node != null)
            {
                // Case is ignored, so the text "nodevice" matches NoDevice. If parsing fails,
                // TryParse overwrites retVal with the enum's zero value instead of keeping
                // NoDevice. Numeric text such as "7" is accepted even when no member has that
                // value.
                Enum.TryParse(node.InnerText, true, out retVal);
            }

            return retVal;
        }
    }
}
