/*
 * Serves one remote calibration wizard session for a single printer and calibration set. The
 * constructor finds the matching printer calibration, builds a measure-step factory for it and
 * fetches the start parameters. CPRemoteStub then calls LockResources, which opens a resource
 * session whose ID is later used for unlocking. Profile-name and measure-step requests run under
 * the shared lock and go to the factory, after the client's flat device description is rebuilt
 * into a local tag object. CreateMeasureStep records the device name, which
 * ProcessCalibrationStatistics later writes to the calibration log and, when enabled, to the
 * statistics mail. OnCanceled sets a flag that turns the next statistics report into a zero-valued
 * failed entry.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Shared.Measurement;
using RemoteTools.RemoteProperties;
using QUARORIO.Tools.XML;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.CPTypes.System;
using CPRemoteTypes;
using QUARORIO.MeasureStep;
using BasicTools.Logging;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CP.CaliContainers;

namespace CPRemote
{
    /// <summary>
    /// Derives from MarshalByRefObject, so remote clients work through a proxy while the calls run
    /// in this process. All fields are per session, so each wizard instance handed out by
    /// CPRemoteStub has its own state.
    /// </summary>
    public class CaliWizardRemoteFactoryStub : MarshalByRefObject, ICaliWizardRemoteFactory
    {
        private ICPSystem _cp;
        /// <summary>
        /// Set to null in the constructor when fetching the start parameters fails.
        /// </summary>
        private RemoteCaliWizardSupport _support;
        private IMeasureStepFactory _factory;
        private Guid _printer = Guid.Empty;
        private Guid _caliSet = Guid.Empty;
        /// <summary>
        /// Filled by GetStartParameter in the constructor and stays null when no support object was
        /// passed; in that case LockResources refuses to open a session.
        /// </summary>
        private RemoteCaliWizardStartParams _wizardParams;
        /// <summary>
        /// Printer object from the start parameters; it is passed to every measure step stub this
        /// object creates.
        /// </summary>
        private QUARORIO.CP.Printer.PrinterBase _prnObject;
        /// <summary>
        /// Guid.Empty until LockResources runs; each call to it generates a fresh ID.
        /// </summary>
        private Guid _sessionID;
        private object _sync = new object();
        /// <summary>
        /// Set by OnCanceled and cleared at the end of ProcessCalibrationStatistics, so a cancel
        /// marks only the next statistics report.
        /// </summary>
        private bool _canceled;

        /// <summary>
        /// Device name of the most recently created measure step; it stays empty if statistics are
        /// processed before any step was created.
        /// </summary>
        private string _msrDeviceName = string.Empty;
        /// <summary>
        /// Order matters: _printer and _caliSet must be assigned before GetCalibrationID reads
        /// them. The resolved printer calibration ID, which is Guid.Empty when nothing matches,
        /// goes both into the factory and into the start-parameter lookup.
        /// </summary>
        internal CaliWizardRemoteFactoryStub(ICPSystem cpSystem, RemoteCaliWizardSupport support,
                                         Guid printerID, Guid caliSetID)
        {
            _cp = cpSystem;
            _support = support;
            _printer = printerID;
            _caliSet = caliSetID;
            _prnObject = null;
            Guid calibrationSetId = GetCalibrationID();
            _factory = new MeasureStepFactoryRemote(calibrationSetId, _printer, _cp, _caliSet, false);

            if (_support != null)
            {
                var result = _support.GetStartParameter(_printer, _caliSet,
                                                        calibrationSetId,
                                                        out _wizardParams, out _prnObject);
                // On failure only the support reference is dropped; _wizardParams keeps whatever
                // the call assigned to it.
                if (!result.Succeeded)
                {
                    _support = null;
                }
            }
        }
		
        /// <summary>
        /// The identity properties are read under _sync, so they do not interleave with the factory
        /// calls that hold the same lock.
        /// </summary>
        public Guid PrinterID
        {
            get
            {
                lock (_sync)
                {
                    return _printer;
                }
            }
        }
		
        public Guid CaliSetID
        {
            get
            {
                lock (_sync)
                {
                    return _caliSet;
                }
            }
        }
		
        public RemoteCaliWizardStartParams WizardParams
        {
            get
            {
                lock (_sync)
                {
                    return _wizardParams;
                }
            }
        }
		
        /// <summary>
        /// Read without the lock; the value is set only in LockResources, which CPRemoteStub calls
        /// before handing this object out.
        /// </summary>
        public Guid SessionID
        {
            get { return _sessionID; }
        }
		
        /// <summary>
        /// Both out values are set to empty first, so the caller gets defined strings even when
        /// there is no factory. The calibration type comes from the printer's current print-mode
        /// configuration when the printer is found and has one; otherwise the enum default is used.
        /// </summary>
        public void GetProfileNames(out string inputProfile,
                                    out string outputProfile,
                                    RemoteMeasDeviceTagInfo deviceTagInfo)
        {
            lock (_sync)
            {
                inputProfile = string.Empty;
                outputProfile = string.Empty;
                if (_factory == null)
                {
                    return;
                }
                // Rebuilds local measurement properties from the flat remote DTO. Only the device
                // name and the UV setting are carried over, and the software-filter flag is looked
                // up in the device pool by device name.
                var properties = new QUARORIO.XmlClasses.MeasurementProperties.MeasurementProperties();
                properties.Device = deviceTagInfo.propDevice;

                properties.Settings = new QUARORIO.XmlClasses.MeasurementProperties.MeasurementPropertiesSettings();
                properties.Settings.UV = deviceTagInfo.propUV;
                var tagInfo = new MeasDeviceTagInfo(deviceTagInfo.CaliSetDetailID, properties, deviceTagInfo.devType, deviceTagInfo.DisplayName, this._cp.SystemPools.MeasurementDevicePool.HasSoftwareFilter(properties.Device));

                QUARORIO.CP.Printer.CaliType calType = default(QUARORIO.CP.Printer.CaliType);
                var prn = _cp.SystemPools.PrinterPool.GetPrinter(_wizardParams.PrinterId);
                if(prn != null && prn.CurrentPrintmodeConfigurationForCaliset != null)
                   calType = prn.CurrentPrintmodeConfigurationForCaliset.GetRequiredCalibrationType();

                _factory.GetProfileNames(out inputProfile, out outputProfile,
                                         calType, tagInfo);
            }
        }

        /// <summary>
        /// Returns null when there is no factory or when the factory produces no step. Otherwise
        /// the local step is wrapped in a MeasureStepRemoteStub together with the factory's
        /// profile, the pre-linearization type and the printer object.
        /// </summary>
        public IMeasureStepRemote CreateMeasureStep(RemoteMeasDeviceTagInfo measDeviceTagInfo,
                                               string fileName, IMeasureCondition thresholds, QUARORIO.BasicTypes.States.PreLinType preLinNeeded,
											   IMeasureCondition prelinThresholds)
        {
            lock (_sync)
            {
                if (_factory == null)
                {
                    return null;
                }

                var properties = new QUARORIO.XmlClasses.MeasurementProperties.MeasurementProperties();
                properties.Device = measDeviceTagInfo.propDevice;
                // Remembered for the calibration log entry and the statistics mail written by
                // ProcessCalibrationStatistics.
                _msrDeviceName = properties.Device;
                properties.Settings = new QUARORIO.XmlClasses.MeasurementProperties.MeasurementPropertiesSettings();
                properties.Settings.UV = measDeviceTagInfo.propUV;
                var tagInfo = new MeasDeviceTagInfo(measDeviceTagInfo.CaliSetDetailID, properties, measDeviceTagInfo.devType, measDeviceTagInfo.DisplayName, this._cp.SystemPools.MeasurementDevicePool.HasSoftwareFilter(properties.Device));

                var ret = _factory.CreateMeasureStep(tagInfo, fileName, thresholds, preLinNeeded, prelinThresholds);
                if (ret == null)
                {
                    return null;
                }
				var profile = default(ProfileType);
                // MeasureStepFactoryRemote implements IMeasureStepFactoryAdd, so the profile
                // normally comes from it; any other factory leaves the default profile.
                if (_factory is IMeasureStepFactoryAdd)
                {
                    profile = (_factory as IMeasureStepFactoryAdd).Profile;
                }
                return new MeasureStepRemoteStub(ret, profile, preLinNeeded, _prnObject);
            }
        }

        /// <summary>
        /// Releases the locks taken under the session ID from LockResources; CPRemoteStub.CleanUp
        /// does the same for every session it recorded.
        /// </summary>
        public void UnlockResources()
        {
            this._cp.SystemResourceManager.UnLockResources(this._sessionID);
        }

        /// <summary>
        /// Writes one calibration log entry and, when calibration-statistics alerts are switched
        /// on, sends the same figures by mail. The printer type is looked up by the printer name in
        /// the start parameters, and the entry is stamped with the current local time.
        /// </summary>
        public void ProcessCalibrationStatistics(double dEavgTreshold, double dEmaxTreshold, double dLavgTreshold, double dLmaxTreshold,
                                                 double dEavg, double dEmax, double dLavg, double dLmax, bool success)
        {
            try
            {
                string printerType = _cp.SystemPools.PrinterPool.GetPrinter(this._wizardParams.PrinterName).PrinterTypeName;

                string printer = _wizardParams.PrinterName;
                string inputProfileType = _wizardParams.PaperName;
                string caliSet = _wizardParams.CalibrationSetName;
                string guiType = "RemoteCaliWizard";
                DateTime sampleDate = DateTime.Now;

                // Normal path: the measured average and maximum values and the success flag are
                // passed through unchanged.
                if(!_canceled)
                {    
                    this._cp.CaliStatLogger.WriteCaliLog(sampleDate, printer, printerType, inputProfileType,
                                                        caliSet, guiType, this._msrDeviceName, dEavg, dEmax, dLavg, dLmax, success);
                    if(this._cp.SystemAlertEmail.CalibrationStatistics)
                    {                                                    
                            this._cp.CaliStatMailer.SendCalibrationStatisticsEmail(sampleDate, printer,
                                                                              printerType,
                                                                              inputProfileType,
                                                                              caliSet,
                                                                              guiType, 
                                                                              this._msrDeviceName, 
                                                                              dEavg, 
                                                                              dEmax, 
                                                                              dLavg, 
                                                                              dLmax, 
                                                                              success,
                                                                              false,
                                                                              ""); 
                    }
                }
                else
                {
                    // Canceled path: all four values are written as 0.0 with success false, and
                    // the mail call gets true for the flag that is false on the normal path.
                    this._cp.CaliStatLogger.WriteCaliLog(sampleDate, printer, printerType, inputProfileType,
                                                    caliSet, guiType, this._msrDeviceName, 0.0, 0.0, 
                                                    0.0, 0.0, false);
                    if(this._cp.SystemAlertEmail.CalibrationStatistics)
                    {                                                    
                            this._cp.CaliStatMailer.SendCalibrationStatisticsEmail(sampleDate, printer,
                                                                              printerType,
                                                                              inputProfileType,
                                                                              caliSet,
                                                                              guiType, 
                                                                              this._msrDeviceName,
                                                                              0.0, 
                                                                              0.0, 
                                                                              0.0, 
                                                                              0.0, 
                                                                              false,
                                                                              true,
                                                                              ""); 
                    
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception raised while gathering or writing the statistics is logged and not
                // rethrown, so it never reaches the remote caller.
                Logging.LogException(e);
            }
            // Runs after the try block on every path, so a cancel affects exactly one report.
            _canceled = false; // reset state...
        }

        public void OnCanceled()
        {
            _canceled = true;
        }

        /// <summary>
        /// A null lease makes the remoting object live as long as its AppDomain, instead of
        /// expiring after the default lease time.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Finds the printer calibration that belongs to the chosen calibration set. It loads the
        /// set's container and the printer's calibrations, then returns the ID of the first
        /// calibration whose container detail is a key in the set's DetailList. It returns
        /// Guid.Empty when an input is missing, the container is unknown, the pool call fails or
        /// nothing matches.
        /// </summary>
        private Guid GetCalibrationID()
        {
            if (_cp == null || _printer == Guid.Empty || _caliSet == Guid.Empty)
            {
                return Guid.Empty;
            }
            var caliSetContainer = this._cp.SystemPools.CaliContainers.Get(_caliSet);
            if (caliSetContainer == null)
            {
                return Guid.Empty;
            }
            var caliCollection = new QUARORIO.CP.Printer.PrinterCaliColection();
            var result = _cp.SystemPools.PrinterCalibrationPool.GetPrinterCaliForPrinter(_printer, out caliCollection);
			if (!result.Succeeded)
            {
                return Guid.Empty;
            }
            if (caliCollection.Count > 0)
            {
                foreach (QUARORIO.CP.Printer.PrinterCali printerCali in caliCollection)
                {
                    if (caliSetContainer.DetailList.ContainsKey(printerCali.CaliContainerDetail))
                    {
                        return printerCali.ID;
                    }
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Printer calibration and printer go into the exclusive list, while calibration container
        /// and paper type only get reference locks.
        /// </summary>
        private void GetLockResourcesFromStartParams(out IList<Guid> exclusiveLocks, out IList<Guid> referenceLocks)
        {
            exclusiveLocks = new List<Guid>();
            exclusiveLocks.Add(this._wizardParams.PrinterCaliID);
            exclusiveLocks.Add(this._wizardParams.PrinterId);
            referenceLocks = new List<Guid>();
            referenceLocks.Add(this._wizardParams.CaliContainerID);
            referenceLocks.Add(this._wizardParams.PaperTypeID);
        }

        /// <summary>
        /// Returns false without opening a session when the start parameters are missing. Each call
        /// generates a new session ID and requests the exclusive locks before the reference locks.
        /// It succeeds only if both the manager's result and its out flag report success for both
        /// stages.
        /// </summary>
        internal bool LockResources()
        {
            if (this._wizardParams == null)
            {
                return false;
            }
            bool resSuc = false;
            this._sessionID = Guid.NewGuid();
            IList<Guid> exclusiveLocks;
            IList<Guid> referenceLocks;
            GetLockResourcesFromStartParams(out exclusiveLocks, out referenceLocks);
            string consumerInfo = string.Format("remote Cali Wizard session for {0} on printer {1}",
                                                this._wizardParams.CalibrationSetName,
                                                this._wizardParams.PrinterName);
            var result = _cp.SystemResourceManager.ExclusivelyLockResource(this._sessionID, exclusiveLocks,
                                                                           QUARORIO.CPTypes.Interfaces.ResourceConsumerID.RemoteCWService,
                                                                           consumerInfo, out resSuc);
            if (!result.Succeeded || !resSuc)
            {
                return false;
            }
            result = _cp.SystemResourceManager.LockResources(this._sessionID, referenceLocks,
                                                             QUARORIO.CPTypes.Interfaces.ResourceConsumerID.RemoteCWService,
                                                             consumerInfo, out resSuc);
            if (!result.Succeeded || !resSuc)
            {
                // Rolls back the exclusive locks already taken under this session, so a
                // half-acquired session holds nothing.
                _cp.SystemResourceManager.UnLockResources(this._sessionID);
                return false;
            }

            // Both lock stages succeeded at this point.
            return resSuc;
        }
    }
}
