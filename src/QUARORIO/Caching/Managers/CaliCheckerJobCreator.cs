/*
 * Builds calibration-check print jobs and stores them. CreateJobs first checks the
 * calibration-check settings. For V2 requests it then uses the inherited job-creation pipeline.
 * For V1 requests CreateV1Jobs builds one job: it creates the job tree, sets up its single strip
 * from the strip pool's XML description, then places add-ons and resizes the job to fit the
 * printable area. In both cases the first job is written to the database with its frames and a
 * preview is returned. CustomizeJobs overrides the base hook to mark jobs as calibration checks,
 * restrict label elements and apply a preferred software filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.Caching.Managers
{
    [Log("CaliCheck")]
    public class CaliCheckerJobCreator : JobCreatorBase
    {
        /// <summary>
        /// The _jobManager and _cpSystem fields used throughout are not declared here, so they come
        /// from JobCreatorBase through this constructor.
        /// </summary>
        public CaliCheckerJobCreator(JobManagerObject jobManager, ICPSystem cpSystem)
            : base(jobManager, cpSystem)
        { }

        #region JobCreatorBase

        public override IQuarorioResult CreateJobs(IJobCreatorParams param, out List<IJob> jobs)
        {
            // Every early return leaves jobs null.
            jobs = null;

            var caliCheckJobCreatorParam = param as CaliCheckJobCreatorParam;
            // The settings must exist, name a strip type, carry a non-empty measurement device ID
            // and be in use; otherwise nothing is created.
            if (caliCheckJobCreatorParam.Settings == null
                || string.IsNullOrEmpty(caliCheckJobCreatorParam.Settings.StripTypeName)
                || System.Guid.Empty == caliCheckJobCreatorParam.Settings.MeasurementDeviceID
                || false == caliCheckJobCreatorParam.Settings.InUse)
            {
                return QuarorioResultFactory.GetCustomError("CaliCheckSettings not available");
            }

            IQuarorioResult result = null;
            // The V2 path goes through the base pipeline; the V1 path builds its single job by
            // hand in CreateV1Jobs.
            if (caliCheckJobCreatorParam.IsCaliCheckV2)
            {
                result = base.CreateJobs(param, out jobs);
            }
            else
            {
                result = CreateV1Jobs(caliCheckJobCreatorParam, out jobs);
            }

            if (result.Succeeded == false)
            {
                return result;
            }

            // Only jobs[0] is stored and previewed; the V1 path always returns a list of exactly
            // one job.
            if (!_cpSystem.SystemDB.DBGUI.WriteJobAndFrames(jobs[0]))
            {
                return QuarorioResultFactory.GetCustomError("Internal error: Failed to write job to DB!");
            }

            // On success the caller receives the preview result, not the creation result.
            return CreatePreview(jobs[0]);
        }

        protected override IQuarorioResult CustomizeJobs(IJobCreatorParams param, PrinterBase printer, List<IJob> jobs)
        {
            // These are the label content types that stay enabled; every other label element is
            // switched off below.
            List<LabelContentType> lct = new List<LabelContentType>() { LabelContentType.CaliCheckStripID, LabelContentType.Company, LabelContentType.CustomField, LabelContentType.Date, LabelContentType.OriginalFileName, LabelContentType.Owner };
            foreach (IJob j in jobs)
            {
                //Intent caliCheck
                j.Purpose = PrintJobPurpose.CalibrationCheck;

                //Backup and delete options ==============================================
                JobTreeFilter<IImage>.Process(j, delegate (IImage i)
                {
                    // Together with the next two passes this turns off deletion, backup and
                    // deletion from the backup folder, so image files are left in place.
                    i.ImageFileCleanupBackupParams.DeleteFile = false;
                });

                JobTreeFilter<IImage>.Process(j, delegate (IImage i)
                {
                    i.ImageFileCleanupBackupParams.DoBackup = false;
                });

                JobTreeFilter<IImage>.Process(j, delegate (IImage i)
                {
                    i.ImageFileCleanupBackupParams.DeleteFromBackupFolder = false;
                });

                //========================================================================


                //Enable available label
                JobTreeFilter<ILabel>.Process(j, delegate (ILabel l)
                {
                    // Each element's Enabled flag is overwritten, so an element whose type is in
                    // the list becomes enabled even if it was off before.
                    new List<ILabelElement>(l.LabelElement).ForEach(delegate (ILabelElement le)
                    {
                        le.Enabled = (lct.Contains(le.ContentType));
                    });
                });

                //Remove label
                _jobManager.RemoveJobLabel(j);

                //Update SoftWare filer settings, if set on UI
                IQuarorioResult updateResult = SetPreferedSWFiler(j, (param as CaliCheckJobCreatorParam).SoftWareFilter);
                // A failed filter update is only logged; the loop goes on and customization still
                // succeeds.
                if (!updateResult.Succeeded)
                {
                    global::BasicTools.Logging.Logging.Log(updateResult);
                }
            }

            // The base customization runs after the calibration-specific changes above.
            return base.CustomizeJobs(param, printer, jobs);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks only two levels: the job's direct children and, for frames, their direct children.
        /// Images nested deeper are untouched. If the job does not implement IChilds, nothing
        /// changes and success is returned.
        /// </summary>
        private IQuarorioResult SetPreferedSWFiler(IJob job, StandardProofControlFilter swf)
        {
            try
            {
                IChilds theJob = job as IChilds;
                if (theJob != null)
                {
                    foreach (IJobElement jelm in theJob.ReadOnlyChildsList)
                    {
                        if (jelm is IFrame)
                        {
                            foreach (IJobElement felm in (jelm as IFrame).ReadOnlyChildsList)
                            {
                                var image = felm as IImage;
                                //set the Prefered SoftWareFiler if one is set (Default: not set)
                                if (image != null && swf != StandardProofControlFilter.NotDefined)
                                {
                                    image.PreferedSoftwareFilter = swf;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during the walk is turned into an error result rather than thrown.
                return QuarorioResultFactory.GetErrorFromException(e);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Create v1 calichecker jobs
        /// </summary>
        private IQuarorioResult CreateV1Jobs(CaliCheckJobCreatorParam param, out List<IJob> jobs)
        {
            jobs = null;
            CaliCheckSettings caliCheckSettings = param.Settings;

            // use calibration printer
            PrinterBase caliScanningPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(caliCheckSettings.PrinterID);

            if (param.CalibrationSetBindingID == Guid.Empty)
            {
                // An empty binding ID stops creation before any job tree is built.
                return QuarorioResultFactory.GetCustomError(string.Format("Internal Error: Failed to get Calibration Set for given Calibration Detail ID:{0}", param.CaliContainerDetail.ToString()));
            }

            List<IJobRoot> jobRoots;
            // Builds the job roots from the file list and calibration data for the printer in the
            // settings. The job template is passed on, and the empty string and false go into the
            // remaining options.
            IQuarorioResult result = _cpSystem.JobManager.NewJobs(param.FileList, param.Genetic1BitPattern,
                param.CaliContainerDetail, caliCheckSettings.PrinterID, param.CalibrationSetBindingID, out jobRoots, param.JobTemplate,
                string.Empty, false, _cpSystem.SystemDefaults.RipProperties, caliScanningPrinter);

            if (!result.Succeeded)
            {
                Logging.LogResult(result);
                return result;
            }

            // Assume the first jobroot is the job with calibration file
            var jobStrips = JobTreeFilter<IJobStrip>.FilterJobTree(jobRoots[0]);
            // Exactly one strip must exist in the first root. Zero or several strips give an
            // error.
            if (jobStrips.Count != 1)
            {
                return QuarorioResultFactory.GetCustomError(string.Format("Internal Error: Failed to get job strip for calibration check."));
            }

            IJobStrip jobStrip = jobStrips[0];
            // Setup the calibration strip settings
            result = SetStripParams(jobStrip, caliCheckSettings.StripTypeName, caliCheckSettings.MeasurementDeviceID);
            if (!result.Succeeded)
            {
                return result;
            }

            // The first child of the first root is taken as the job; the strip setup above acted
            // on this same tree.
            IJob job = (jobRoots[0] as IChilds).ReadOnlyChildsList[0] as IJob; //we have always only one job root and one job in it

            // Get printable area
            PaperSizeSettings paperSettings = _cpSystem.SystemPools.PaperPool.GetPaperSizeSettings(job.PaperSizeID);
            RectangleF printableArea;
            // On failure the rectangle is left empty and the error is returned.
            result = GetPrintableArea(job, paperSettings, caliScanningPrinter, out printableArea);
            if (!result.Succeeded)
            {
                return result;
            }

            // update the addon positions
            result = VisitorFactory.GetCaliCheckJobAddOnLayoutPositionVisitor(_cpSystem.SystemPools, _cpSystem.SystemPools,
                    _cpSystem.SystemPools.PrinterPool, _cpSystem.SystemDefaults.DefaultUnit).Start(job);
            if (!result.Succeeded)
            {
                return result;
            }

            // try to resize the job in order to fit in page
            result = VisitorFactory.GetJobSizeVisitor(printableArea, paperSettings).Start(job);
            if (!result.Succeeded)
            {
                return result;
            }

            // The job is marked Ready only after every step has succeeded.
            job.State = PrintStatus.Ready;
            job.Priority = param.JobPriority; //set job priority

            jobs = new List<IJob> { job };

            // At this point result is the success returned by the size visitor.
            return result;
        }

        private IQuarorioResult GetPrintableArea(IJob job, PaperSizeSettings paperSizeSettings, PrinterBase printer,
                                            out RectangleF printableArea)
        {
            // The out value is set before the call, so it holds a value even if the accessor
            // returns early.
            printableArea = new RectangleF();
            // calculate the printable area => jobwith and jobheight of the job
            return JobTreeAccessorFactory.CreateJobTreeAccessor().GetPrintableArea(job, paperSizeSettings,
                printer.PrinterTypeSettings, ((QUARORIO.CPTypes.System.IUnits)_cpSystem.SystemPools).Units.GetPoolDic(),
                out printableArea);
        }

        /// <summary>
        /// Picks the first strip type whose name matches and whose XML description holds the
        /// selected device under Params|MeasurementDeviceID. A type with the same name but another
        /// device is skipped, and a match ends the search. Only the unit parse is caught: a
        /// malformed description, a missing device or StripType node, or an unknown StripType value
        /// throws out of this method.
        /// </summary>
        private IQuarorioResult SetStripParams(IJobStrip caliStrip, string selStripTypeName, Guid selMeasurementDevice)
        {
            var pools = (IMainPools)_cpSystem.SystemPools;
            var stripTypes = pools.StripPool.GetStrips();

            if (stripTypes == null || stripTypes.Length == 0)
            {
                return QuarorioResultFactory.GetCustomError("Internal Error: Failed to read strip parameters from DB.");
            }

            bool foundSettings = false;

            foreach (var stripType in stripTypes)
            {
                if (stripType.name == selStripTypeName)
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(stripType.description);
                    XmlNode valNode = XmlTool.GetXmlNode(document.DocumentElement, "Params|MeasurementDeviceID");
                    Guid selectedStripMd = new Guid(valNode.InnerXml);
                    if (selMeasurementDevice.Equals(selectedStripMd))
                    {
                        foundSettings = true;
                        caliStrip.MeasurementDevice = selMeasurementDevice;
                        caliStrip.Name = selStripTypeName;
                        caliStrip.UsePrinterInternalStripIfAvailable = false;
                        // The strip is always placed on the left and never replaced by a
                        // printer-internal strip.
                        caliStrip.Position = LabelStripPosition.cspLeft;

                        // Type of strip
                        valNode = XmlTool.GetXmlNode(document.DocumentElement, "Params|StripType");
                        caliStrip.TypeOfStrip = (StripType)Enum.Parse(typeof(StripType), valNode.InnerXml);

                        // Create the new image for the strip
                        valNode = XmlTool.GetXmlNode(document.DocumentElement, "FilePathName");
                        // FilePathName is optional; without it the strip keeps its current path.
                        if (valNode != null)
                        {
                            caliStrip.FilePathName = valNode.InnerText;
                        }

                        // Set new strip properties
                        double stripWidth = XmlTool.ReadXmlNodeDouble(document.DocumentElement, "Params|StripWidth", 0d);
                        double stripHeight = XmlTool.ReadXmlNodeDouble(document.DocumentElement, "Params|StripHeight", 0d);
                        caliStrip.StripTypeID = stripType.id;
                        // The strip gets an absolute size at the origin, with no offset.
                        caliStrip.Layout = new Layout(stripWidth, stripHeight, ScaleOption.Absolute);
                        caliStrip.Layout.Top = 0;
                        caliStrip.Layout.Left = 0;
                        caliStrip.Layout.OffsetX = 0;
                        caliStrip.Layout.OffsetY = 0;

                        // Unit name
                        string unit = XmlTool.ReadXmlNode(document.DocumentElement, "Params|StripUnit");
                        LengthUnit u;
                        try
                        {
                            u = (LengthUnit)Enum.Parse(typeof(LengthUnit), unit);
                        }
                        catch (Exception ex)
                        {
                            // If parsing fails, the fields already set on the strip above stay
                            // set.
                            return QuarorioResultFactory.GetErrorFromException(ex);
                        }
                        // The parsed unit, for example a LengthUnit member name in the XML, is
                        // mapped to the unit pool's ID.
                        caliStrip.Layout.UnitID = ((IUnits)_cpSystem.SystemPools).Units.GetLengthUnitID(u);
                        caliStrip.Order = 0;
                        // Whether the device measures internally comes from the measurement device
                        // pool, not from the XML.
                        caliStrip.MeasureInternal = pools.MeasurementDevicePool.IsInternalMeasurementDevice(selMeasurementDevice);
                        break;
                    }
                }
            }

            // This is reached when no strip type matched both the name and the device.
            if (!foundSettings)
            {
                return QuarorioResultFactory.GetCustomError("Internal Error: Failed to retrieve strip parameters for given type and measurement device.");
            }

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion
    }
}
