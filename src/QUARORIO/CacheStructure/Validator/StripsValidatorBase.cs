/*
 * Checks whether a strip's printer-internal measurement device, and the strip itself, suit the
 * job's expected measurement device, backing and color standard. The job's expected device and
 * backing come from the XML in its color process's PrinterAdvanced text. The standard is found by
 * the name the strip reports, and each of its proof control entries is matched against the job by
 * filter, backing and patch layout. Derived classes supply the strip description, choose the
 * device through CheckStripAndSetDeviceInfo, and record each kind of problem through the abstract
 * Set methods. The pools and root element are read but never assigned here, so they must be set
 * before ValidateIlsMeasurementDevices runs.
 */
using System;

using BasicTools.Logging;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CP.Standard;

using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;

using QUARORIO.UIErrorUpdater;

using QUARORIO.Localized.Resources;

using System.Xml;
using System.Linq;

using QUARORIO.CP.Proxy;

using QUARORIO.CacheStructure.Controllers.Helper;

using ProofControl.EvaluationBase.StandardClasses;
using ProofControl.EvaluationBase.WedgeClasses;

namespace QUARORIO.CacheStructure.Validator
{
    using Properties = QUARORIO.Localized.Resources.Properties;
    public abstract class StripsValidatorBase
    {
        /// <summary>
        /// The element being validated; when it is not itself a job, its parent is tried instead.
        /// </summary>
        protected IJobElement _rootElement;

        protected IStandardPool _standardPool;
        protected IMeasurementDevicePool _devicePool;
        protected IStripPool _stripPool;

        /// <summary>
        /// Set by a derived class in CheckStripAndSetDeviceInfo; ValidateIlsMeasurementDevices
        /// dereferences it once that call returns true.
        /// </summary>
        protected MeasurementDeviceInfo _selectedStripDevice = null;

        /// <summary>
        /// Checks only printer-internal devices of type BuildInAuto or BuildInManual4; any other
        /// device, or no job found, adds nothing. The device-type check and the measurement
        /// condition check are independent, so one strip can receive both errors.
        /// </summary>
        protected void ValidateIlsMeasurementDevices(StripDescBase strip, ref IValidatorResult<IJobElement> valRes)
        {
            if (CheckStripAndSetDeviceInfo(strip.Strip))
            {
                if (_selectedStripDevice.IsPrinterInternal)
                {
                    if (_selectedStripDevice.DevType == MeasurementDeviceType.BuildInAuto || _selectedStripDevice.DevType == MeasurementDeviceType.BuildInManual4)
                    {
                        var job = _rootElement as IJob;
                        if (job == null)
                            job = ProxyUtil.ExtractParent(_rootElement) as IJob;
                        if (job == null)
                            return;
                        var measuremetDeviceType = GetMeasurementDeviceType(job);
                        var backing = GetBacking(job);

                        // An automatic built-in device conflicts with any of the three ILS30
                        // variants expected by the job.
                        if (_selectedStripDevice.DevType == MeasurementDeviceType.BuildInAuto)
                            if (measuremetDeviceType == InternalMeasurementDevices.ILS30TILE_4 ||
                                measuremetDeviceType == InternalMeasurementDevices.ILS30TILE_6 ||
                                measuremetDeviceType == InternalMeasurementDevices.ILS30_MOUNTABLE)
                            {
                                SetIncompatibleMeasuringDeviceErrorMessage(strip, ref valRes);
                            }

                        // A manual four built-in device conflicts with an expected ILS20 or
                        // EFI_ES_2000.
                        if (_selectedStripDevice.DevType == MeasurementDeviceType.BuildInManual4)
                            if (measuremetDeviceType == InternalMeasurementDevices.ILS20 || 
							measuremetDeviceType == InternalMeasurementDevices.EFI_ES_2000)
                            {
                                SetIncompatibleMeasuringDeviceErrorMessage(strip, ref valRes);
                            }

                        // Runs even after a device mismatch has been reported above.
                        CheckMeasurementConditions(strip, measuremetDeviceType, ref valRes, backing);
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to Paper when the node is absent; the path is relative to the root element,
        /// whatever its name, and parsing ignores case. If the node exists but its text does not
        /// parse, TryParse leaves result at the enum's zero value rather than Paper. LoadXml throws
        /// on empty or malformed PrinterAdvanced text, and nothing here catches it.
        /// </summary>
        private InternalMeasurementDeviceBackings GetBacking(IJob job)
        {
            InternalMeasurementDeviceBackings result = InternalMeasurementDeviceBackings.Paper;
            var doc = new XmlDocument();
            doc.LoadXml(job.ColorProcess.PrinterAdvanced);
            var xmlNode = doc.DocumentElement.SelectSingleNode("JobSettings/ExpectedMeasurementDevice/Backing");
            if (xmlNode != null)
                Enum.TryParse(xmlNode.InnerText, true, out result);
            return result;
        }


        /// <summary>
        /// Reads the MeasurementDevice node the same way GetBacking reads Backing; gives
        /// NOT_DEFINED when the node is absent.
        /// </summary>
        private InternalMeasurementDevices GetMeasurementDeviceType(IJob job)
        {
            InternalMeasurementDevices result = InternalMeasurementDevices.NOT_DEFINED;
            var doc = new XmlDocument();
            doc.LoadXml(job.ColorProcess.PrinterAdvanced);
            var xmlNode = doc.DocumentElement.SelectSingleNode("JobSettings/ExpectedMeasurementDevice/MeasurementDevice");
            if (xmlNode != null)
                Enum.TryParse(xmlNode.InnerText, true, out result);
            return result;
        }

        /// <summary>
        /// Looks up the strip's related standard by name, first in the regular pool and then in the
        /// context pool. Nothing is checked when no standard or first detail is found, or when the
        /// first detail has a non-empty MXN.
        /// </summary>
        private void CheckMeasurementConditions(StripDescBase strip, InternalMeasurementDevices jobMeasurementDevice, ref IValidatorResult<IJobElement> valRes, InternalMeasurementDeviceBackings backing)
        {
            string standardDescription = strip.GetRelatedStandard();
            Standard standard = _standardPool.GetStandardByName(standardDescription);
            if (standard == null)
                standard = _standardPool.GetContextStandardByName(standardDescription);
            if (standard != null && standard.GetFirstDetail() != null)
            {
                if (string.IsNullOrEmpty(standard.GetFirstDetail().MXN))
                {
                    string measurementConditionErrorMessagePart = string.Empty;
                    bool erroCauseNotEnoughFilters = false;
                    bool errorCauseNotStrip = false;

                    // Walks the proof control entries in order. An entry that matches filter and
                    // backing and also fits the strip clears both flags and stops, so such an
                    // entry means no error. One that matches but does not fit the strip sets the
                    // strip flag. Entries whose filter fits but backing does not change nothing.
                    // Example: a filter mismatch followed by a strip mismatch sets both flags, and
                    // the strip error wins.
                    foreach (StandardProofControl proofControl in standard.StdProofControl.Values)
                    {
                        if (IsFilterCompatible(proofControl.Filter, jobMeasurementDevice))
                        {
                            if (IsBackingCompatible(backing, proofControl.Backing))
                            {
                                if (!IsStripCompatibleWithStandard(strip, proofControl.FilePathName))
                                {
                                    errorCauseNotStrip = true;
                                    continue;
                                }
                                else
                                {
                                    erroCauseNotEnoughFilters = false;
                                    errorCauseNotStrip = false;
                                    break;
                                }
                            }

                        }
                        else
                        {
                            // With NOT_DEFINED, IsFilterCompatible is false for every filter, yet
                            // no flag is set here, so an undeclared device never yields an error
                            // from this loop. Each mismatching entry overwrites the message, so it
                            // names the filter of the last one.
                            if (jobMeasurementDevice != InternalMeasurementDevices.NOT_DEFINED)
                            {
                                erroCauseNotEnoughFilters = true;
                                string device = GetDeviceName(jobMeasurementDevice);
                                string filter = proofControl.Filter.ToString();
                                measurementConditionErrorMessagePart = string.Format(Properties.Resources.JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_M1ProofStadnardVerifiedByILS20, device, filter);
                            }
                        }
                    }

                    // The strip error takes precedence over the filter error; at most one of the
                    // two is recorded.
                    if (errorCauseNotStrip)
                    {
                        SetIncompatibleStripErrorMessage(strip, ref valRes);
                    }
                    else if (erroCauseNotEnoughFilters)
                    {
                        SetIncompatibleFilterErrorMessage(measurementConditionErrorMessagePart, strip, ref valRes);
                    }
                }
            }
        }

        /// <summary>
        /// Hooks through which derived classes record each kind of problem in valRes; this class
        /// only decides when to call them.
        /// </summary>
        protected abstract void SetIncompatibleMeasuringDeviceErrorMessage(StripDescBase strip, ref IValidatorResult<IJobElement> valRes);

        protected abstract void SetIncompatibleFilterErrorMessage(string measurementConditionErrorMessagePart, StripDescBase strip, ref IValidatorResult<IJobElement> valRes);

        protected abstract void SetIncompatibleStripErrorMessage(StripDescBase strip, ref IValidatorResult<IJobElement> valRes);

        protected abstract void SetNoCompatiblePCIXmlsErrorMessage(StripDescBase strip, ref IValidatorResult<IJobElement> valRes);

        /// <summary>
        /// The ILS30 variants accept any filter. ILS20 accepts NoUVCut, NoUVCutOrUVIncluded and
        /// NoUVCutOrUVCut. EFI_ES_2000 accepts NoUVCut, NoUVOrUVIncluded and UVCut. Every other
        /// pairing, including NOT_DEFINED, gives false.
        /// </summary>
        private bool IsFilterCompatible(StandardProofControlFilter standardProofControlFilter, InternalMeasurementDevices jobMeasurementDevice)
        {
            if (jobMeasurementDevice == InternalMeasurementDevices.ILS30TILE_4 ||
                jobMeasurementDevice == InternalMeasurementDevices.ILS30TILE_6 ||
                jobMeasurementDevice == InternalMeasurementDevices.ILS30_MOUNTABLE)
                return true;
            else if (standardProofControlFilter == StandardProofControlFilter.NoUVCut || standardProofControlFilter == StandardProofControlFilter.NoUVCutOrUVIncluded ||
                     standardProofControlFilter == StandardProofControlFilter.NoUVCutOrUVCut)
            {
                if (jobMeasurementDevice == InternalMeasurementDevices.ILS20)
                    return true;
            }
            if (standardProofControlFilter == StandardProofControlFilter.NoUVCut || standardProofControlFilter == StandardProofControlFilter.NoUVOrUVIncluded ||
                standardProofControlFilter == StandardProofControlFilter.UVCut)
            {
                if (jobMeasurementDevice == InternalMeasurementDevices.EFI_ES_2000)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A NotDefined backing in the standard entry fits any job backing. White needs
        /// WhiteBacking and Media needs Paper; all other combinations give false.
        /// </summary>
        private bool IsBackingCompatible(InternalMeasurementDeviceBackings backing, StandardProofControlBacking standardProofControlBacking)
        {
            if (standardProofControlBacking == StandardProofControlBacking.NotDefined)
                return true;
            if (standardProofControlBacking == StandardProofControlBacking.White && backing == InternalMeasurementDeviceBackings.WhiteBacking)
                return true;
            if (standardProofControlBacking == StandardProofControlBacking.Media && backing == InternalMeasurementDeviceBackings.Paper)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Describes the strip being checked: its element, strip type ID and type, and the name of
        /// its related standard, which CheckMeasurementConditions looks up.
        /// </summary>
        protected abstract class StripDescBase
        {
            public abstract IJobElement Strip { get; }
            public abstract Guid StripTypeID { get; }
            public abstract StripType TypeOfStrip { get; }
            public abstract string GetRelatedStandard();
        }

        /// <summary>
        /// Strip info comes from the strip pool, then from the context pool; if neither has it, a
        /// message is logged and the strip counts as compatible. A standard proof control file that
        /// fails to load makes the strip incompatible. For strip types other than MercedesBenz and
        /// JHSCIELAB, the standard and the strip must have the same number of patches and the
        /// standard must accept the strip's patches; those two types skip the patch comparison.
        /// </summary>
        private bool IsStripCompatibleWithStandard(StripDescBase strip, string standardXmlFilePath)
        {
            StripCacheItem stripCacheItem = _stripPool.GetStripInfo(strip.StripTypeID);
            if (stripCacheItem == null)
                stripCacheItem = _stripPool.GetContextStripInfo(strip.StripTypeID);
            if (stripCacheItem == null)
                Logging.LogMessage("Internal Message: Stripcacheitem is null for id: " + strip.StripTypeID.ToString());

            if (stripCacheItem != null)
            {
                WedgeBase stripProofControl = StaticXmlLoaders.GetStripProofControlInfo(stripCacheItem.ProofControlDefinitionFilePathName);
                StandardBase standardProofControl = StaticXmlLoaders.GetStandardProofControlInfo(standardXmlFilePath);

                if (standardProofControl == null)
                    return false;

                if (stripCacheItem.Type != StripType.MercedesBenz && stripCacheItem.Type != StripType.JHSCIELAB)
                {
                    if (standardProofControl.Patches.Count != stripProofControl.Patches.Count)
                        return false;
                    if (!standardProofControl.ArePatchesCompatibleWithWedge(stripProofControl.Patches))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns whether the strip's device should be checked; a true result must leave
        /// _selectedStripDevice set.
        /// </summary>
        protected abstract bool CheckStripAndSetDeviceInfo(IJobElement strip);

        /// <summary>
        /// ILS20 and EFI_ES_2000 share one display name and the three ILS30 variants share another;
        /// any other device gives an empty string in the filter error text.
        /// </summary>
        private string GetDeviceName(InternalMeasurementDevices jobMeasurementDevice)
        {
            switch (jobMeasurementDevice)
            {
                case InternalMeasurementDevices.ILS20:
				case InternalMeasurementDevices.EFI_ES_2000:
                    {
                        return "Epson ILS20";
                    }
                case InternalMeasurementDevices.ILS30TILE_4:
                case InternalMeasurementDevices.ILS30TILE_6:
                case InternalMeasurementDevices.ILS30_MOUNTABLE:
                    {
                        return "Epson ILS30";
                    }
            }

            return string.Empty;
        } 

    }
}
