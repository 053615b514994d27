/*
 * Builds a flat usage record for a job that has finished or failed, so it can be reported
 * elsewhere. GetJobInfo reads the complete job through the system database and job accessor, then
 * walks its frames. Frames hold images, job strips and strips. Printer, media and calibration
 * names come from the system pools, and each image contributes an ImageInfo. Measurement device
 * names and evaluation result strings are collected from the strips. ReadEvaluationResults fetches
 * the stored evaluation strings for one strip, and IsPCISuccessful folds them into a single pass
 * or fail value. Any exception is logged and turns the whole result into null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Web;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Interfaces;
using QUARORIO.Types;

namespace QUARORIO.CP.Revulytics
{ 
    /// <summary>
    /// Holds only the system reference; each GetJobInfo call builds a fresh record, so no job data
    /// is kept between calls.
    /// </summary>
    internal  class RevulyticsJobInfo
    {
        /// <summary>
        /// Source of the database, the job accessor and every pool used to turn IDs into names; set
        /// once in the constructor.
        /// </summary>
        private ICPSystem _system;
        public RevulyticsJobInfo(ICPSystem system)
        {
            _system = system;
        }
        /// <summary>
        /// Record returned by GetJobInfo. Sizes and counts are stored as invariant-formatted
        /// strings, so the text does not depend on the machine's culture.
        /// </summary>
        private class Job_Stop
    {
        public string PrinterType;
        public string Media;
        public string CalibrationSet;
        public string JobWidth;
        public string JobHeight;
        public string JobUnit;
        public string JobType;
        public string ModifiedAutomatedJob;
        public string NestingTemplate;
        public string JobStatus;
        public string ErrorMsg;
        /// <summary>
        /// Number of images in the job, set before the ImageInfo list is trimmed, so it can be
        /// larger than ImageInfo.Count.
        /// </summary>
        public int  ImgCount;
        public List<string> DeviceNames;
        /// <summary>
        /// Null when no evaluation results were found for any strip in the job; otherwise the
        /// result of IsPCISuccessful.
        /// </summary>
        public bool? PCIResult;
        public bool CustomMxcUsed;
        public string JobLeadTime;
        public string WorkflowName;
        public bool IsQUARORIOCali;
        /// <summary>
        /// Sum of profile and image file sizes in KB; becomes NaN for the rest of the job once an
        /// image without a file path is found.
        /// </summary>
        public double JobSizeKB;
        public List<ImageInfo> ImageInfo = new List<ImageInfo>();
    }

    /// <summary>
    /// Per-image details: colour standard, profile, file format, proof type and channel counts.
    /// </summary>
    private class ImageInfo
        {
            public string StandardName;
            public bool StdIsCustom;
            public string ProfileName;
            public string FileFormat;
            public string ProofType;
            public int SpotColorChannels;
            public int MxnChannels;
            public List<string> MxnChannelNames;
            public bool IsSubSpaceMxn;
            public string ProfileType;
            public ImageInfo() { }
            /// <summary>
            /// Copy constructor used when the image list is trimmed; MxnChannelNames is assigned by
            /// reference, so the copy shares the same list object.
            /// </summary>
            public ImageInfo(ImageInfo inf)
            {
                StandardName = inf.StandardName;
                StdIsCustom = inf.StdIsCustom;
                ProfileName = inf.ProfileName;
                FileFormat = inf.FileFormat;
                ProofType = inf.ProofType;
                SpotColorChannels = inf.SpotColorChannels;
                MxnChannels = inf.MxnChannels;
                MxnChannelNames = inf.MxnChannelNames;
                IsSubSpaceMxn = inf.IsSubSpaceMxn;
                ProfileType = inf.ProfileType;
            }
        }

        /// <summary>
        /// Marks a job whose stored type is StandardAPIProvider although its workflow points to a
        /// dropfolder or workflow provider.
        /// </summary>
        private enum ModifiedAutomatedJob
        {
            Unknown,
            ModifiedWFJob,
            ModifiedStdAPIJob
        }
        /// <summary>
        /// Returns a Job_Stop for a non-empty ID whose status is Finished or Error. It returns null
        /// when the item is null, when the status is anything else, when the job cannot be read, or
        /// when any step throws.
        /// </summary>
        public  object GetJobInfo(UpdateJobStatusItem item)
        {
            try
            {
                if (item != null && item.ID != Guid.Empty &&
                    (item.JobStatus == PrintStatus.Finished || item.JobStatus == PrintStatus.Error))
                {
                    Caching.Interfaces.IJob job;
                    if ( CacheStructure.Utilities.JobUtil.ReadCompleteJob(item.ID, _system.SystemDB, _system.JobAccessor,
                            out job).Succeeded)
                    {
                        // Forces "." as the decimal separator, so a width of 210.5 is written as
                        // "210.5" even on a culture that uses a comma.
                        NumberFormatInfo dotNumFormat = new NumberFormatInfo()
                        {
                            NumberDecimalSeparator = ".",
                            NumberGroupSeparator = ","
                        };

                        Job_Stop storeJobObj = new Job_Stop();
                        storeJobObj.CustomMxcUsed = false;
                        // A calibration counts as a QUARORIO one exactly when the color process is
                        // not custom.
                        storeJobObj.IsQUARORIOCali = !job.ColorProcess.IsCustom;
                        if (job.ColorProcess.IsCustom)
                        {
                            try
                            {
                                // Only a custom colour process is checked; a calibration path
                                // ending in ".MXC" also matches because the extension is
                                // lowercased first. If the path is null or invalid, the call
                                // throws, and the catch leaves the flag false.
                                if (Path.GetExtension(job.ColorProcess.Calibration).ToLower() == ".mxc")
                                {
                                    storeJobObj.CustomMxcUsed = true;
                                }
                            }
                            catch (Exception e)
                            {
                                storeJobObj.CustomMxcUsed = false;
                            }
                        }

                        if (job == null || job.ColorProcess == null)
                        {
                            storeJobObj.PrinterType = "Not defined";
                            storeJobObj.Media = "Not defined";
                            storeJobObj.CalibrationSet = "Not defined";
                        }
                        else
                        {
                            storeJobObj.PrinterType =
                                _system.SystemPools.PrinterTypePool.GetPrinterTypeName(job.ColorProcess.PrinterTypeID);
                            storeJobObj.Media =
                                _system.SystemPools.PaperPool.GetPaperTypeName(job.ColorProcess.PaperTypeID);
                            // An empty container ID is reported as "No CaliSet" instead of being
                            // looked up in the pool.
                            if (job.ColorProcess.CaliContainerID == Guid.Empty)
                            {
                                storeJobObj.CalibrationSet = "No CaliSet";
                            }

                            else
                            {
                                storeJobObj.CalibrationSet =
                                    _system.SystemPools.CaliContainers.Get(job.ColorProcess.CaliContainerID).Name;
                            }
                        }

                        storeJobObj.JobWidth = job.Layout.Width.ToString(dotNumFormat);
                        storeJobObj.JobHeight = job.Layout.Height.ToString(dotNumFormat);
                        storeJobObj.JobUnit = job.Layout.GetLayoutUnit(_system.SystemPools.Units.GetPoolDic()).ToString();

                        storeJobObj.JobStatus = item.JobStatus.ToString();
                        if (item.JobStatus == PrintStatus.Error)
                        {
                            // The job message is escaped for use inside a JavaScript or JSON
                            // string literal, so quotes and backslashes in it do not break the
                            // output.
                            storeJobObj.ErrorMsg = HttpUtility.JavaScriptStringEncode(job.Message);
                        }

                        List<Caching.Interfaces.IImage> imgCollection = new List<Caching.Interfaces.IImage>();
                        List<string> devicesCollection = new List<string>();
                        List<string> overallEvalResults = new List<string>();
                        // Takes the first non-empty workflow ID found among the frames; IDs on
                        // later frames are ignored.
                        Guid wfGuid = Guid.Empty;
                        foreach (var element in job.ReadOnlyChildsList)
                        {
                            // Only frames are examined; other top-level children of the job add
                            // nothing to the record.
                            if (!(element is Caching.Interfaces.IFrame frame)) continue;
                            if (frame.WorkflowID != Guid.Empty && wfGuid == Guid.Empty)
                            {
                                wfGuid = frame.WorkflowID;
                            }

                            // Reset for each frame, then updated by every image in child order. A
                            // strip is paired with the standard of the last image seen before it
                            // in the same frame, or with Guid.Empty if none came earlier.
                            Guid imgStdGuid = Guid.Empty;
                            foreach (var childelement in frame.ReadOnlyChildsList)
                            {
                                Caching.Interfaces.IImage currImg = childelement as Caching.Interfaces.IImage;
                                if (currImg != null)
                                {
                                    imgStdGuid = currImg.ColorProcess.StandardDetailID;
                                    imgCollection.Add(currImg);
                                }

                                Caching.Interfaces.IJobStrip js = childelement as Caching.Interfaces.IJobStrip;

                                if (js != null)
                                {
                                    // "-" stands for a strip with no measurement device. Names are
                                    // added only once, so two strips on the same device give a
                                    // single entry.
                                    string measDeviceName = "-";
                                    if (js.MeasurementDevice != Guid.Empty)
                                    {
                                        measDeviceName =
                                            _system.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(
                                                js.MeasurementDevice);
                                    }

                                    if (!devicesCollection.Contains(measDeviceName))
                                    {
                                        devicesCollection.Add(measDeviceName);
                                    }

                                    List<string> resultsXmlList = new List<string>();
                                    // Job strips use their own colour process standard, unlike
                                    // plain strips below, which borrow the standard of the
                                    // preceding image.
                                    if (ReadEvaluationResults(js.ID, frame.ID, js.ColorProcess.StandardDetailID,
                                        resultsXmlList))
                                    {
                                        resultsXmlList.ForEach(x => overallEvalResults.Add(x));
                                    }
                                }

                                Caching.Interfaces.IStrip strip = childelement as Caching.Interfaces.IStrip;
                                // Disabled strips add neither a device name nor evaluation
                                // results.
                                if (strip != null && strip.Enable)
                                {
                                    string measDeviceName = "-";
                                    if (strip.MeasurementDevice != Guid.Empty)
                                    {
                                        measDeviceName =
                                            _system.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(
                                                strip.MeasurementDevice);
                                    }

                                    if (!devicesCollection.Contains(measDeviceName))
                                    {
                                        devicesCollection.Add(measDeviceName);
                                    }

                                    List<string> resultsXmlList = new List<string>();
                                    if (ReadEvaluationResults(strip.ID, frame.ID, imgStdGuid, resultsXmlList))
                                    {
                                        resultsXmlList.ForEach(x => overallEvalResults.Add(x));
                                    }
                                }
                            }
                        }

                        foreach (Caching.Interfaces.IImage element in imgCollection)
                        {
                            ImageInfo curImage = new ImageInfo();
                            curImage.FileFormat = element.SourceImageDescription.FileTypeEnum.ToString();

                            // Proof type 1 is written as "Contone"; any other value is written as
                            // its OneBitProofType name.
                            if (element.ColorProcess.ProofType == 1)
                            {
                                curImage.ProofType = "Contone";
                            }
                            else
                            {
                                curImage.ProofType = ((OneBitProofType) element.ColorProcess.ProofType).ToString();
                            }

                            curImage.ProfileType =
                                element.ColorProcess.TypeOfStandardDefinition == StandardType.Dynamic
                                    ? "Dynamic"
                                    : "Static";
                            curImage.StandardName = element.ColorProcess.StandardName;
                            if (element.ColorProcess.StandardDetailID == Guid.Empty)
                            {
                                curImage.StdIsCustom = true;
                            }
                            else
                            {
                                try
                                {
                                    curImage.StdIsCustom =
                                        !_system.SystemPools.StdPool.IsQuarorioDetail(element.ColorProcess.StandardDetailID);
                                }
                                catch (Exception e)
                                {
                                    curImage.StdIsCustom = true;
                                }
                            }

                            string profileFilePathName = string.Empty;
                            // For MX and next-gen MX profiles, proof type 0 selects the dot-proof
                            // profile and any other value selects the contone profile. For ICC,
                            // the input profile is used. First throws if the colour process lacks
                            // a profile of the matching type, which ends in a null result.
                            if (element.ColorProcess.TypeOfProfile == ProfileType.MxProfile)
                            {
                                IMX curMxProfile = element.ColorProcess.Profiles
                                        .First(x => x.ProfileType == ProfileType.MxProfile) as
                                    IMX;
                                if (element.ColorProcess.ProofType == 0)
                                {
                                    profileFilePathName = curMxProfile.DotProofProfile;
                                }
                                else
                                {
                                    profileFilePathName = curMxProfile.ContoneProfile;
                                }
                            }
                            else if (element.ColorProcess.TypeOfProfile == ProfileType.ICCProfile)
                            {
                                profileFilePathName = (element.ColorProcess.Profiles
                                        .First(x => x.ProfileType == ProfileType.ICCProfile) as
                                    IICC).InputProfile;
                            }
                            else if (element.ColorProcess.TypeOfProfile == ProfileType.NextGenMX)
                            {
                                IMXN curMXNProfile = element.ColorProcess.Profiles
                                        .First(x => x.ProfileType == ProfileType.NextGenMX) as
                                    IMXN;
                                if (element.ColorProcess.ProofType == 0)
                                {
                                    profileFilePathName = curMXNProfile.DotProofProfile;
                                }
                                else
                                {
                                    profileFilePathName = curMXNProfile.ContoneProfile;
                                }

                                curImage.IsSubSpaceMxn = curMXNProfile.IsUseNextGenProfiles;
                            }

                            if (!string.IsNullOrEmpty(profileFilePathName))
                            {
                                // FileInfo.Length throws when the file does not exist, so a
                                // missing profile or image file makes the whole call return null
                                // through the outer catch.
                                FileInfo fInfo = new FileInfo(profileFilePathName);
                                curImage.ProfileName = fInfo.Name;
                                if (!double.IsNaN(storeJobObj.JobSizeKB))
                                {
                                    // Lengths are converted to KB. For example, a 2048-byte
                                    // profile plus a 10240-byte image adds 2 + 10 = 12 to
                                    // JobSizeKB.
                                    storeJobObj.JobSizeKB += fInfo.Length / 1024d;
                                }
                            }

                            if (!string.IsNullOrEmpty(element.FilePathName))
                            {
                                FileInfo fInfo = new FileInfo(element.FilePathName);
                                if (!double.IsNaN(storeJobObj.JobSizeKB))
                                {
                                    storeJobObj.JobSizeKB += fInfo.Length / 1024d;
                                }
                            }
                            else
                            {
                                // An image with no file path makes the total unknown. The NaN
                                // checks above stop later images from adding to it.
                                storeJobObj.JobSizeKB = double.NaN;
                            }

                            int spotColorChannels = 0,
                                multichannels = 0;
                            List<string> mulChNames = new List<string>();
                            foreach (Caching.Interfaces.IChannel chnn in element.Channels)
                            {
                                // A multi-ICC channel is counted as an MXN channel and its name is
                                // recorded. Only channels that are not multi-ICC can be counted as
                                // spot, and all other channels are ignored.
                                if (chnn.IsMultiICC)
                                {
                                    multichannels++;
                                    mulChNames.Add(chnn.ChannelName.ToString());
                                }
                                else if (chnn.ColorDefinition.ChannelColor == ChannelType.Spot)
                                {
                                    spotColorChannels++;
                                }
                            }

                            curImage.MxnChannels = multichannels;
                            curImage.MxnChannelNames = mulChNames;
                            curImage.SpotColorChannels = spotColorChannels;
                            storeJobObj.ImageInfo.Add(curImage);
                        }

                        storeJobObj.ImgCount = storeJobObj.ImageInfo.Count;
                        // Above 20 images, only a copy of the first image's details is kept, to
                        // limit the record size. For example, with 25 images, ImgCount stays 25
                        // and ImageInfo holds one entry.
                        if (storeJobObj.ImgCount > 20)
                        {
                            var firstImage = new ImageInfo(storeJobObj.ImageInfo[0]);
                            storeJobObj.ImageInfo.Clear();
                            storeJobObj.ImageInfo.Add(firstImage);
                        }

                        storeJobObj.DeviceNames = devicesCollection;
                        if (overallEvalResults.Count > 0)
                        {
                            storeJobObj.PCIResult = IsPCISuccessful(overallEvalResults);
                        }
                        else
                        {
                            storeJobObj.PCIResult = null;
                        }

                        // Derives the job type from the workflow. With no workflow ID, the type is
                        // StandardAPIProvider. A workflow whose hotfolder is DF or DF_Win gives
                        // DropfolderProvider, and any other workflow gives WorkflowAPIProvider. An
                        // ID that resolves to no workflow leaves Unknown.
                        JobType revJobType = JobType.Unknown;
                        storeJobObj.NestingTemplate = "No";
                        storeJobObj.WorkflowName = "No";
                        try
                        {
                            if (wfGuid != Guid.Empty)
                            {
                                //check whether WF has Hotfolder (hotfolder provider)
                                IWorkflow curWF = _system.SystemPools.WorkflowPool.GetWorkflow(wfGuid);

                                if (curWF != null)
                                {
                                    storeJobObj.WorkflowName = curWF.Name;
                                    if (curWF.NestingTemplate != Guid.Empty)
                                    {
                                        var nestingTemp = _system.SystemPools.NestingTemplatePool.GetNestingTemplate(curWF.NestingTemplate);
                                        if (nestingTemp != null)
                                        {
                                            storeJobObj.NestingTemplate = nestingTemp.Name;
                                        }
                                    }

                                    if (curWF.Hotfolder != Guid.Empty)
                                    {
                                        // GetHotfolder's result is used without a null check; an
                                        // exception here is caught below, which logs it and falls
                                        // back to WorkflowAPIProvider.
                                        switch (_system.SystemPools.HotfolderPool.GetHotfolder(curWF.Hotfolder).HotfolderType)
                                        {
                                            case HotfolderType.DF:
                                            case HotfolderType.DF_Win:
                                                revJobType = JobType.DropfolderProvider;
                                                break;
                                            default:
                                                revJobType = JobType.WorkflowAPIProvider;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        revJobType = JobType.WorkflowAPIProvider;
                                    }
                                }
                            }
                            else
                            {
                                //default
                                revJobType = JobType.StandardAPIProvider;
                            }
                        }
                        catch (Exception e)
                        {
                            revJobType = JobType.WorkflowAPIProvider;
                            global::BasicTools.Logging.Logging.LogException(e);
                        }


                        var modifyAutomatedJob = ModifiedAutomatedJob.Unknown;
                        // The job's stored type wins whenever it is known; the derived type is
                        // used only when the stored type is Unknown and a type could be derived.
                        if (revJobType == JobType.Unknown)
                        {
                            storeJobObj.JobType = job.JobType.ToString();
                        }
                        else
                        {
                            if (job.JobType == JobType.Unknown)
                            {
                                storeJobObj.JobType = revJobType.ToString();
                            }
                            else
                            {
                                storeJobObj.JobType = job.JobType.ToString();
                            }

                            // A job stored as StandardAPIProvider whose workflow points to a
                            // provider is marked as modified. The marker records whether that
                            // provider is a dropfolder or a workflow.
                            if (job.JobType == JobType.StandardAPIProvider && revJobType == JobType.DropfolderProvider)
                            {
                                modifyAutomatedJob = ModifiedAutomatedJob.ModifiedStdAPIJob;
                            }

                            else if (job.JobType == JobType.StandardAPIProvider &&
                                     revJobType == JobType.WorkflowAPIProvider)
                            {
                                modifyAutomatedJob = ModifiedAutomatedJob.ModifiedWFJob;
                            }
                        }

                        storeJobObj.ModifiedAutomatedJob = modifyAutomatedJob.ToString();

                        // Lead time is the whole-second difference from creation to now, with up
                        // to two decimals. For example, 90.5 seconds gives "90.5"; because of the
                        // "#" format, exactly zero gives an empty string.
                        storeJobObj.JobLeadTime =
                            (DateTime.Now - job.Created).TotalSeconds.ToString("#.##", CultureInfo.InvariantCulture);
                        return storeJobObj;
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                global::BasicTools.Logging.Logging.LogException(e);
                return null;
            }
        }
        /// <summary>
        /// Folds the evaluation result strings into one pass or fail value. Each string is parsed
        /// by ProofControlResult.Create before the loop body's try, so a string that cannot be
        /// parsed escapes this method.
        /// </summary>
        private bool IsPCISuccessful(List<string> results)
        {
            bool? overallBehaviourResult = null;
            bool mxEvalChecksResult = true;
            foreach (ProofControlResult currWhResult in results.ConvertAll(
                x => ProofControlResult.Create(x)))
            {
                try
                {
                    // Only results that are not calibration checks can clear mxEvalChecksResult or
                    // change the overall value.
                    if (!currWhResult.IsCalibrationCheck)
                    {
                        mxEvalChecksResult = mxEvalChecksResult && currWhResult.IsCalibrationCheck;
                    }

                    if (!currWhResult.IsCalibrationCheck)
                    {
                        // The first non-calibration result seeds the value with its Passed flag.
                        if (overallBehaviourResult == null)
                            overallBehaviourResult = currWhResult.Passed;
                        else
                        {
                            // The ternary acts as a logical AND. If the value so far is true, it
                            // takes the current Passed; if it is false, it stays false. For
                            // example, true then false gives false, and false then true stays
                            // false. A null Passed throws here, the catch swallows it, and that
                            // result is skipped.
                            overallBehaviourResult = overallBehaviourResult.Value
                                                     || (!currWhResult.Passed.Value
                                                         && !overallBehaviourResult.Value)
                                ? currWhResult.Passed
                                : overallBehaviourResult;
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }

            // No non-calibration result set the overall value. If only calibration checks were
            // present, mxEvalChecksResult is still true, and the method returns true.
            if (overallBehaviourResult == null)
            {
                if (mxEvalChecksResult)
                {
                    return true;
                }

                return false;
            }

            return overallBehaviourResult.Value;
        }
        /// <summary>
        /// Appends the non-empty evaluation strings stored for one strip, frame and standard to
        /// resultsXmlList. Empty or null entries are skipped, and a missing or empty result array
        /// adds nothing.
        /// </summary>
        private bool ReadEvaluationResults(Guid stripId, Guid frameId, Guid stdId, List<string> resultsXmlList)
        {
            // Never changed, so the method returns true whenever it returns; callers merge the
            // list either way.
            bool ret = true;
            try
            {
                if (_system.SystemDB.DBProcessing.GetEvaluationResult(stripId, frameId,
                        stdId, Guid.Empty,
                        out var evaluationResults)
                    && evaluationResults != null && evaluationResults.Length > 0)
                {
                    for (int k = 0; k < evaluationResults.GetLength(0); k++)
                    {
                        if (!string.IsNullOrEmpty(evaluationResults[k]))
                        {
                            resultsXmlList.Add(evaluationResults[k]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                global::BasicTools.Logging.Logging.LogException(e);
                // The exception is logged and rethrown, so a database failure reaches GetJobInfo's
                // catch, which logs it again and returns null.
                throw;
            }

            return ret;
        }
    }
}
