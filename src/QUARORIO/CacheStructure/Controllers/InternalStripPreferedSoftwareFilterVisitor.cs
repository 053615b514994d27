/*
 * Works out which software measurement filter each internally measured strip should use and writes
 * it onto the strip. Start checks the frame, stores it in _frame and hands it to
 * VisitChildPattern. VisitFrame walks down through ordinary frames, and VisitStrip and
 * VisitJobStrip choose between an MXN profile lookup and a standard lookup. Both lookups first
 * fetch the strip from the strip pool and read the measurement device and backing from the
 * printer's job settings XML into _usedDevice and _usedBacking. The filter and backing checks read
 * those two fields later. Any lookup that cannot complete leaves the strip at NotDefined.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Schema;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.CacheStructure.Controllers;

using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;

using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

using System.Xml;
using QUARORIO.CacheStructure.Utilities;
using BasicTools.Logging;
using ProofControl.EvaluationBase.Enums;
using ProofControl.EvaluationBase.StandardClasses;
using ProofControl.EvaluationBase.WedgeClasses;
using QUARORIO.BasicTypes.Types;
using ProofControl.BaseTypes;

namespace QUARORIO.CacheStructure.Controllers
{
    public class InternalStripPreferedSoftwareFilterVisitor : IVisitorLauncher<IFrame>, IVisitor
    {
        /// <summary>
        /// Frame given to Start. VisitStrip reads the image and its color process through this
        /// field, so Start must run before any strip is visited.
        /// </summary>
        private IFrame _frame;

        private IStripPool _stripPool;
        private IStandardPool _standardPool;
        private PrinterBase _printer;

        /// <summary>
        /// Filled from the printer's job settings by VerifySoftwareFilterEnv.
        /// IsDeviceWithSoftwareFilter, IsFilterSupportedByDevice and ConvertUsedBacking read these
        /// fields, so their values only mean something after that check has run in the current
        /// lookup.
        /// </summary>
        private QUARORIO.CPTypes.Types.InternalMeasurementDevices _usedDevice;
        private QUARORIO.CPTypes.Types.InternalMeasurementDeviceBackings _usedBacking;

        public InternalStripPreferedSoftwareFilterVisitor(IStripPool stripPool, IStandardPool standardPool, PrinterBase printer)
        {
            _stripPool = stripPool;
            _standardPool = standardPool;
            _printer = printer;
        }

        /// <summary>
        /// The three guards return an error result instead of throwing: for null, for an object
        /// that is not IVisited, and for an object that is not the concrete Frame type. Only when
        /// all three pass is the frame stored and dispatched.
        /// </summary>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Start(QUARORIO.Caching.Interfaces.IFrame frame)
        {
            if (CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info)
            {
                Trace.WriteLineIf(true, ToString() + ".Start()");
            }

            if (frame == null)
            {
                return QuarorioResultFactory.GetErrorFromException(
                        new ArgumentNullException("Job element"));
            }
            if (!(frame is IVisited))
            {
                return QuarorioResultFactory.GetErrorFromException(
                        new ArgumentNullException("Frame interface"));
            }
            if (!(frame is QUARORIO.Caching.JobElements.Frame))
            {
                return QuarorioResultFactory.GetErrorFromException(
                        new ArgumentNullException("Frame interface"));
            }

            _frame = frame;
            return VisitChildPattern.VisitChild(this, frame);
        }

        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Crop mark and strip frames stop the descent with success. Every other frame type visits
        /// its children in order. The result returned is that of the last child visited, or success
        /// when the frame has no children.
        /// </summary>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
        {
            if (frame == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame element"));
            }
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            FrameType frameType = QUARORIO.CacheStructure.Utilities.FrameUtil.GetFrameType(frame);
            switch (frameType)
            {
                case FrameType.Cropmark:
                    return QuarorioResultFactory.GetSuccess();
                case FrameType.Strip:
                    return QuarorioResultFactory.GetSuccess();
                case FrameType.NotIdentified:
                case FrameType.Unknown:
                default:
                    {
                        if (!result.Succeeded) return result;
                        foreach (var child in frame.ChildsList)
                        {
                            result = VisitChildPattern.VisitChild(this, child);
                        }
                        return result;
                    }
            }
        }

        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitStrip(QUARORIO.Caching.JobElements.Strip strip)
        {
            // A filter is computed only for internally measured strips whose image color process
            // names a standard detail. Every other strip gets NotDefined.
            if (strip.MeasureInternal && FrameUtil.GetImageFromFrame(_frame).ColorProcess.StandardDetailID != Guid.Empty)
            {
                IColorProcessStandard colorProcess = FrameUtil.GetImageFromFrame(_frame).ColorProcess;
                string mxnName = string.Empty;
                // For an MXN profile, a non-empty contone profile name wins over the dot proof
                // name. Any non-empty name sends the lookup down the ICC profile route instead of
                // the standard route.
                if (colorProcess.TypeOfProfile == ProfileType.MxnProfile)
                {
                    // First throws when the profile list holds no MXN entry, so the color
                    // process's profile type and its profile list must agree.
                    IMXN mxn = colorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;
                    if (!string.IsNullOrEmpty(mxn.ContoneProfile))
                        mxnName = mxn.ContoneProfile;
                    else if (!string.IsNullOrEmpty(mxn.DotProofProfile))
                        mxnName = mxn.DotProofProfile;
                }
                if (string.IsNullOrEmpty(mxnName))
                    strip.PreferedSoftwareFilter = GetPreferedSoftwareFilter(colorProcess.StandardDetailID, colorProcess.StandardName, strip.StripTypeID);
                else strip.PreferedSoftwareFilter = GetPreferedSoftwareFilterFromMxn(mxnName, strip.StripTypeID);
                
            }
            else //Use default mode if device does not support software filters
                strip.PreferedSoftwareFilter = StandardProofControlFilter.NotDefined;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Makes the same choice as VisitStrip, but reads the color process from the job strip
        /// itself, so it does not depend on _frame.
        /// </summary>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitJobStrip(QUARORIO.Caching.JobElements.JobStrip jobStrip)
        {
            if (jobStrip.MeasureInternal && jobStrip.ColorProcess.StandardDetailID != Guid.Empty)
            {
                string mxnName = string.Empty;
                if (jobStrip.ColorProcess.TypeOfProfile == ProfileType.MxnProfile)
                {
                    IMXN mxn = jobStrip.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;
                    if (!string.IsNullOrEmpty(mxn.ContoneProfile))
                        mxnName = mxn.ContoneProfile;
                    else if (!string.IsNullOrEmpty(mxn.DotProofProfile))
                        mxnName = mxn.DotProofProfile;
                }
                if (string.IsNullOrEmpty(mxnName))
                    jobStrip.PreferedSoftwareFilter = GetPreferedSoftwareFilter(jobStrip.ColorProcess.StandardDetailID, jobStrip.ColorProcess.StandardName, jobStrip.StripTypeID);
                else
                    jobStrip.PreferedSoftwareFilter = GetPreferedSoftwareFilterFromMxn(mxnName, jobStrip.StripTypeID);
            }
            else
                jobStrip.PreferedSoftwareFilter = StandardProofControlFilter.NotDefined; //Use default mode if device does not support software filters
            return QuarorioResultFactory.GetSuccess();
        }

        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitLabel(QUARORIO.Caching.JobElements.Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The order of steps matters. The device is read before IsDeviceWithSoftwareFilter tests
        /// it, and the backing is read last so that ConvertUsedBacking sees the current value. Any
        /// failed step gives false, which both callers turn into NotDefined.
        /// </summary>
        private bool VerifySoftwareFilterEnv(StripCacheItem stripCacheItem)
        {
            if (stripCacheItem == null) return false;
            if (!GetInternalMeasurementDeviceFromPrinter()) return false;
            if (!IsDeviceWithSoftwareFilter()) return false;
            if (!GetBackingFromPrinter()) return false;
            return true;
        }
        /// <summary>
        /// Requires the environment check to pass and the strip's proof control definition to load,
        /// although the loaded wedge is not used further here. It then returns the measuring mode
        /// stored in the named ICC profile. An invalid profile result gives NotDefined.
        /// </summary>
        private StandardProofControlFilter GetPreferedSoftwareFilterFromMxn(string mxnName, Guid stripId)
        {
            StripCacheItem fromStrip = _stripPool.GetStripInfo(stripId); //strip we need to measure
            if (!VerifySoftwareFilterEnv(fromStrip)) return StandardProofControlFilter.NotDefined;
            if (StaticXmlLoaders.GetStripProofControlInfo(fromStrip.ProofControlDefinitionFilePathName) == null)
                return StandardProofControlFilter.NotDefined;
            ProfileCOMInfo profileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            profileCOMInfo.GetProfileInfo(mxnName);
            if (!profileCOMInfo.OutParams.IsValid)
                return StandardProofControlFilter.NotDefined;
            return profileCOMInfo.OutParams.IccInfo.MeasuringMode;
        }

        private StandardProofControlFilter GetPreferedSoftwareFilter(Guid standardDetailID, string standardName, Guid stripId)
        {
            StripCacheItem fromStrip = _stripPool.GetStripInfo(stripId); //strip we need to measure

            if (!VerifySoftwareFilterEnv(fromStrip)) return StandardProofControlFilter.NotDefined;

            WedgeBase fromWedge = StaticXmlLoaders.GetStripProofControlInfo(fromStrip.ProofControlDefinitionFilePathName);
            if (fromWedge == null) return StandardProofControlFilter.NotDefined;
            
            Standard standard = null;
            Guid standardID = Guid.Empty;
            // The standard is resolved in fallback steps. First the detail ID is turned into a
            // standard ID, trying the regular pool and then the context pool. Next that ID is
            // turned into a standard, in the same pool order. Finally the standard is looked up by
            // name, again regular pool first.
            if (standardDetailID != Guid.Empty)
            {
                _standardPool.GetStandardIDForStdDetail(standardDetailID, out standardID);
                if (standardID == Guid.Empty)
                {
                    _standardPool.GetContextStandardIDForStdDetail(standardDetailID, out standardID);
                }          
            }             

            if (standardID != Guid.Empty)
            {
                standard = _standardPool.GetStandard(standardID);
                if (standard == null)
                {
                    standard = _standardPool.GetContextStandard(standardID);
                }            
            }              

            if (standard == null)
            {
                standard = _standardPool.GetStandardByName(standardName);
                if (standard == null)
                {
                    standard = _standardPool.GetContextStandardByName(standardName);
                }                  
            }

            // When no standard is found the result is IlluminA, which is the value
            // ConvertFilterToSoftwareFilter produces for M0, as the log text says.
            if (standard == null)
            {
                Logging.LogMessage("GetPreferedSoftwareFilter: Mo filter found. Return M0");
                return StandardProofControlFilter.IlluminA;
            }
            List<StandardProofControl> proofControlStandards = standard.GetClonedAllProofControlStandards();
            // Candidates are tried in ascending Priority order, so the candidate with the lowest
            // Priority value that passes every check is the one returned.
            proofControlStandards.Sort((a, b) => a.Priority.CompareTo(b.Priority));
            foreach (var item in proofControlStandards)
            {
                // A candidate is skipped if its definition fails to load, if its backing differs
                // from the printer's, or if the device does not support its filter. For example,
                // on an X4 a standard measured with M0 maps to IlluminA, which the X4 does not
                // accept, so the next candidate is tried.
                StandardBase fromStandard = StaticXmlLoaders.GetStandardProofControlInfo(item.FilePathName);
                if (fromStandard == null) continue;
                if (ConvertUsedBacking() != fromStandard.MeasurementDescription.Backing) continue;
                StandardProofControlFilter softwareFilter = ConvertFilterToSoftwareFilter(fromStandard.MeasurementDescription.Filter);
                if (!IsFilterSupportedByDevice(softwareFilter, _usedDevice)) continue;
                // Grayscale GAMT, BGO and BGOStandard strips accept the first candidate that
                // survives the checks, without any patch comparison. All other strips also need
                // the same patch count as the wedge and compatible patches.
                if (fromStrip.Type == StripType.GrayscaleGAMT
                    || fromStrip.Type == StripType.BGO
                    || fromStrip.Type == StripType.BGOStandard
                    || (fromStandard.Patches.Count == fromWedge.Patches.Count &&
                    fromStandard.ArePatchesCompatibleWithWedge(fromWedge.Patches)))
                    return softwareFilter;
            }

            // Reached when the list is empty or no candidate passes.
            return StandardProofControlFilter.NotDefined; //proof best contone for external measuring.
        }

        /// <summary>
        /// Parses the job settings XML afresh on every call. The backing is set to white before the
        /// lookup. A missing node returns false, and when the node exists its text is matched
        /// case-insensitively.
        /// </summary>
        private bool GetBackingFromPrinter()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(_printer.GetJobSettingsXml());

            _usedBacking = InternalMeasurementDeviceBackings.WhiteBacking;
            XmlNode docNode = doc.SelectSingleNode("Extra/JobSettings/ExpectedMeasurementDevice/Backing");
            if (docNode != null)
            {
                Enum.TryParse(docNode.InnerText, true, out _usedBacking);
            }
            else return false;
            return true;
        }

        /// <summary>
        /// Reads the same XML source as GetBackingFromPrinter. A missing node returns false and
        /// leaves _usedDevice unchanged.
        /// </summary>
        private bool GetInternalMeasurementDeviceFromPrinter()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(_printer.GetJobSettingsXml());

            XmlNode docNode = doc.SelectSingleNode("Extra/JobSettings/ExpectedMeasurementDevice/MeasurementDevice");
            if (docNode != null)
            {
                Enum.TryParse(docNode.InnerText, true, out _usedDevice);
            }
            else return false;
            return true;
        }

        /// <summary>
        /// X4 and X4w accept d50 and M2. X4Active, X4a and X5 accept IlluminA as well. Every other
        /// device supports no filter.
        /// </summary>
        private bool IsFilterSupportedByDevice(StandardProofControlFilter filter, QUARORIO.CPTypes.Types.InternalMeasurementDevices device)
        {
            bool ret = false;
            switch (device)
            {
                case InternalMeasurementDevices.X4:
                case InternalMeasurementDevices.X4w:
                    if (filter == StandardProofControlFilter.d50 || filter == StandardProofControlFilter.M2) ret = true;
                    break;
                case InternalMeasurementDevices.X4Active:
                case InternalMeasurementDevices.X4a:
                case InternalMeasurementDevices.X5:
                    if (filter == StandardProofControlFilter.IlluminA || filter == StandardProofControlFilter.d50 || filter == StandardProofControlFilter.M2) ret = true;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// M0 and M3 both map to IlluminA, M1 maps to d50, and M2 and M4 both map to M2. NotSet and
        /// any unlisted value give NotDefined.
        /// </summary>
        private StandardProofControlFilter ConvertFilterToSoftwareFilter(Filter filter)
        {
            StandardProofControlFilter ret = StandardProofControlFilter.NotDefined;
            switch (filter)
            {
                case ProofControl.BaseTypes.Filter.M0:
                    ret = StandardProofControlFilter.IlluminA;
                    break;
                case ProofControl.BaseTypes.Filter.M1:
                    ret = StandardProofControlFilter.d50;
                    break;
                case ProofControl.BaseTypes.Filter.M2:
                    ret = StandardProofControlFilter.M2;
                    break;
                case ProofControl.BaseTypes.Filter.M3:
                    ret = StandardProofControlFilter.IlluminA;
                    break;
                case ProofControl.BaseTypes.Filter.M4:
                    ret = StandardProofControlFilter.M2;
                    break;
                case Filter.NotSet:
                    ret = StandardProofControlFilter.NotDefined;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Only the four X4 variants and X5 count as devices with software filters. NoDevice,
        /// Unknown, X3 and any unlisted value return false.
        /// </summary>
        private bool IsDeviceWithSoftwareFilter()
        {
            switch (_usedDevice)
            {
                case InternalMeasurementDevices.NoDevice:
                case InternalMeasurementDevices.Unknown:
                case InternalMeasurementDevices.X3:
                    return false;
                case InternalMeasurementDevices.X4:
                case InternalMeasurementDevices.X4a:
                case InternalMeasurementDevices.X4Active:
                case InternalMeasurementDevices.X4w:
                case InternalMeasurementDevices.X5:
                    return true;
            }
            return false;

        }

        /// <summary>
        /// White and black backings map directly. Any other value becomes MeasurementType, and a
        /// standard is then kept only if its backing is also MeasurementType.
        /// </summary>
        private ProofControl.EvaluationBase.Enums.Backing ConvertUsedBacking()
        {
            ProofControl.EvaluationBase.Enums.Backing ret = Backing.MeasurementType;
            switch (_usedBacking)
            {
                case InternalMeasurementDeviceBackings.WhiteBacking:
                    ret = Backing.White;
                    break;
                case InternalMeasurementDeviceBackings.BlackBacking:
                    ret = Backing.Black;
                    break;
            }
            return ret;
        }
    }
}
