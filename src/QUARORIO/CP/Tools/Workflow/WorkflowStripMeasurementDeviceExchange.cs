using System;
using System.Collections.Generic;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Types;

namespace QUARORIO.CP.Tools.Workflow
{
    /// <summary>
    /// The workflow strips measurement device exchange is an engine which looks at all Workflows that have
    /// to be updated due to the fact that the measurement device of the provided strip has been changed.
    /// </summary>
    public class WorkflowStripMeasurementDeviceExchange
    {
        #region Private Members

        private IPrinterPool _prnPool;
        private IWorkflowPool _wfPool;
        private IMeasurementDevicePool _measDevPool;
        private IStripPool _stripPool;
        private List<PrinterBase> _compatiblePrinters = new List<PrinterBase>();
        /// <summary>
        /// Both types start as unsupported, so Run only warns until SetDevices is called.
        /// </summary>
        private MeasurementDeviceType _deviceTypeToChangeTo = MeasurementDeviceType.MeasurementDeviceNotSupported;
        private MeasurementDeviceType _deviceTypeToChangeFrom = MeasurementDeviceType.MeasurementDeviceNotSupported;

        #endregion

        #region Constructor && Initialize

        public WorkflowStripMeasurementDeviceExchange(IPrinterPool prnPool, IWorkflowPool wfPool, IMeasurementDevicePool measDevPool, IStripPool stripPool)
        {
            if (prnPool == null) 
                throw new ArgumentNullException("prnPool");

            if (wfPool == null) 
                throw new ArgumentNullException("wfPool");

            if (measDevPool == null) 
                throw new ArgumentNullException("measDevPool");

            if (stripPool == null) 
                throw new ArgumentNullException("stripPool");

            this._prnPool = prnPool;
            this._wfPool = wfPool;
            this._measDevPool = measDevPool;
            this._stripPool = stripPool;
        }

        #endregion

        /// <summary>
        /// Determines if any workflows use printers of the target measurement device type.
        /// </summary>
        public bool HasCompatiblePrinters
        {
            get { return _compatiblePrinters.Count > 0; }
        }

        /// <summary>
        /// Determines if any workflows which use printers of the target measurement device type use strips which exist both in the list of the
        /// target measurement device as well as in the list of the source measurement device. In that case these strips are replaced with the corresponding
        /// strips of the target measurement device.
        /// </summary>
        /// /// <returns>A warning-type <see cref="IQuarorioResult"/> object if either the source and target measurement device types are the same or if
        /// either the source or the target measurement device types are 'MeasurementDeviceNotSupported'. Otherwise, a success-type <see cref="IQuarorioResult"/>
        /// is returned.</returns>
        /// <param name="numberOfWfWithUnsupportedStrips">Number of workflows with strips that have not been mapped due to being invalid when measurement device is changed.</param>
        public IQuarorioResult Run(out int numberOfWfWithUnsupportedStrips)
        {
            numberOfWfWithUnsupportedStrips = 0;

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // Both devices must be known and must differ; otherwise nothing is changed.
            if (_deviceTypeToChangeFrom == _deviceTypeToChangeTo ||
                _deviceTypeToChangeFrom == MeasurementDeviceType.MeasurementDeviceNotSupported ||
                _deviceTypeToChangeTo == MeasurementDeviceType.MeasurementDeviceNotSupported)
            {
                result = QuarorioResultFactory.GetWarning(QuarorioResultType.MeasurementDeviceIsNotSupported);
                return result;
            }

            try
            {
                IWorkflow[] wfs = _wfPool.GetAllWorkflows();
                Guid newMeasDev = _measDevPool.GetID(_deviceTypeToChangeTo);
                Guid oldMeasDev = _measDevPool.GetID(_deviceTypeToChangeFrom);
                // Replacement candidates come only from the strips of the target device.
                StripCacheItem[] strips = _stripPool.GetStripsForMeasurementDevice(newMeasDev);
                IList<IStrip> wfDefaultStrips = null;

                foreach (IWorkflow workflow in wfs)
                {
                    // The strip objects are edited in place, so changes go straight into the
                    // workflow's default list.
                    wfDefaultStrips = workflow.PrerequisiteJobElements.DefaultStripList;
                    bool wfHasInvalidStrips = false;

                    if (wfDefaultStrips != null)
                    {
                        // Iterate over each printer
                        foreach (PrinterBase printer in _compatiblePrinters)
                        {
                            bool printerIsUsedInWf = false;

                            // Only printers actually in use by the workflow trigger the remap;
                            // settings that exist but are unused are skipped.
                            if (workflow.WFPrinterSettings.ContainsKey(printer.PrinterID) &&
                                workflow.WFPrinterSettings[printer.PrinterID].InUse)
                            {
                                printerIsUsedInWf = true;

                                for (int i = 0; i < wfDefaultStrips.Count; i++)
                                {
                                    // Inactive strips and strips of other devices are left
                                    // unchanged.
                                    if (wfDefaultStrips[i].MeasurementDevice == oldMeasDev &&
                                        wfDefaultStrips[i].Active)
                                    {
                                        //First check if we have a avaliable strip with the same name
                                        bool hasRightStrip = false;
                                        foreach (StripCacheItem strip in strips)
                                        {
                                            // Strips are matched by exact name; the first match
                                            // wins.
                                            if (strip.Name == wfDefaultStrips[i].Name)
                                            {
                                                wfDefaultStrips[i].StripTypeID = strip.ID;
                                                wfDefaultStrips[i].MeasurementDevice = strip.MeasDevID;
                                                hasRightStrip = true;
                                                break;
                                            }
                                        }
                                        if (!hasRightStrip)
                                        {
                                            // An unmatched strip keeps its old device and only
                                            // makes this workflow count once in the result.
                                            wfHasInvalidStrips = true;
                                        }
                                    }
                                }
                            }

                            // No need to check for other printers that might use this workflow
                            if (printerIsUsedInWf)
                                break;
                        }

                        if (wfHasInvalidStrips)
                            ++numberOfWfWithUnsupportedStrips;
                    }
                }
            }
            catch
            {
                result = QuarorioResultFactory.GetError(QuarorioResultType.ExceptionInProgram);
            }

            return result;
        }

        /// <summary>
        /// Defines the old and new measurement device types.
        /// </summary>
        /// <param name="deviceToChangeTo">The new measurement device type.</param>
        /// <param name="deviceToChangeFrom">The old measurement device type.</param>
        public void SetDevices(MeasurementDeviceType deviceToChangeTo, MeasurementDeviceType deviceToChangeFrom)
        {
            _deviceTypeToChangeFrom = deviceToChangeFrom;
            _deviceTypeToChangeTo = deviceToChangeTo;
            // The compatible printers depend on the target device, so they are recomputed every
            // time the devices change.
            DetermineCompatiblePrinters();
        }

        #region Private Helpers

        /// <summary>
        /// Iterates over all printers, creating a list of printers whose measurement device matches the target measurement device.
        /// </summary>
        private void DetermineCompatiblePrinters()
        {
            _compatiblePrinters.Clear();
            
            // GetAllPrinters is called twice, once for the null check and once for the loop.
            if(_prnPool.GetAllPrinters() != null)
            {
                foreach (PrinterBase printer in _prnPool.GetAllPrinters())
                {
                    if (printer.PrinterInstanceMeasDev == _deviceTypeToChangeTo)
                        _compatiblePrinters.Add(printer);
                }
            }
        }

        #endregion
    }
}
