/*
 * Keeps per-image job detail records and their preview images in cloud storage in step with the
 * local database. Change events from the system's updates collector for images, proof-control
 * evaluation results and measurement results are turned into id lists and queued as tasks on the
 * shared dispatcher. Those tasks call back into this class to read local details, convert them
 * into cloud entities, and upload or delete preview files and whole job folders through the Amazon
 * S3 accessor. Conversion gathers the workflow name, parsed measurement XML, proof-control
 * verification rules and normalized dimensions for each detail. StartUpdates must run before
 * change events are handled, and StopInternal detaches the handlers again and empties the static
 * detail cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Job;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using QUARORIO.Cache.Interface;
using QUARORIO.CP.Properties;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Preview;
using QUARORIO.Types.Enums;
using QUARORIO.Types;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Sync environment for job detail entities: the base class drives generic new, update and
    /// remove flows through the Create*EntityTask overrides, while the IAmazonEntitySyncEnv members
    /// let tasks read local entities and seed the static caches.
    /// </summary>
    public class CPAmazonJobDetailSync : AmazonAppSyncEntityBase, IAmazonEntitySyncEnv
    {
        #region Construction / destruction
        
        /// <summary>
        /// All database, pool, auth and storage access goes through the service passed here and
        /// kept by the base class.
        /// </summary>
        public CPAmazonJobDetailSync(CpAmazonAppService cpAppSyncService)
            : base(cpAppSyncService)
        {
        }
        #endregion

        protected override void StartInternal()
        {
            // Start-up is queued as a task on the dispatcher instead of running inline, so it is
            // ordered with the other sync tasks that share that dispatcher.
            _cpAppSyncService.Dispatcher.AddTask(new StartJobDetailSyncTask(this));
        }

        protected override void StopInternal()
        {
            // Detaches the same three handlers that StartUpdates attaches, so no further change
            // events queue tasks after stopping.
            _cpAppSyncService.System.UpdatesCollector.UpdatesImageEvent -= UpdatesCollector_UpdatesImageEvent;
            _cpAppSyncService.System.UpdatesCollector.UpdatesProofControlEvaluationEvent -=
                UpdatesCollector_UpdatesProofControlEvaluationEvent;
            _cpAppSyncService.System.UpdatesCollector.UpdatesMeasureResultEvent -=
                UpdatesCollector_UpdatesMeasureResultEvent;

            // Only the AmazonJobDetail cache is emptied here; the preview cache filled in
            // CacheExistingEntities is left as it is.
            AmazonCachedEntityTaskBase<AmazonJobDetail>.ClearCache();
        }

        public void StartUpdates()
        {
            // Each handler is removed before it is added, so calling StartUpdates again never
            // leaves a handler attached twice and an event never queues duplicate tasks.
            Trace(TraceLevels.Verbose, "StartUpdates");

            //Images
            _cpAppSyncService.System.UpdatesCollector.UpdatesImageEvent -= UpdatesCollector_UpdatesImageEvent;
            _cpAppSyncService.System.UpdatesCollector.UpdatesImageEvent += UpdatesCollector_UpdatesImageEvent;

            //ProofControl Evaluation Results
            _cpAppSyncService.System.UpdatesCollector.UpdatesProofControlEvaluationEvent -=
                UpdatesCollector_UpdatesProofControlEvaluationEvent;
            _cpAppSyncService.System.UpdatesCollector.UpdatesProofControlEvaluationEvent +=
                UpdatesCollector_UpdatesProofControlEvaluationEvent;

            //MeasurementResults
            _cpAppSyncService.System.UpdatesCollector.UpdatesMeasureResultEvent -=
                UpdatesCollector_UpdatesMeasureResultEvent;
            _cpAppSyncService.System.UpdatesCollector.UpdatesMeasureResultEvent +=
                UpdatesCollector_UpdatesMeasureResultEvent;
        }

        /// <summary>
        /// Turns changed measurement results into ids for an update task: items whose Action is 2
        /// are dropped, each remaining item is looked up in the processing database, and its first
        /// out id is kept only when the lookup returns true. Failed lookups become Guid.Empty and
        /// are filtered out. Unlike the proof-control handler, an empty list is still queued as a
        /// task.
        /// </summary>
        private void UpdatesCollector_UpdatesMeasureResultEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            List<Guid> ids = (new List<UpdateItem>(updateIDs))
                             .FindAll(ui => ui.Action != 2u)
                             .ConvertAll(i =>
                                         {
                                             // frameId and wideColorGamutMeasurementResult are
                                             // required by the lookup's signature but are not
                                             // used; only id is passed on.
                                             Guid id, frameId;
                                             byte[] wideColorGamutMeasurementResult;
                                             return
                                                 _cpAppSyncService.System.SystemDB.DBProcessing.GetMeasurementResult(
                                                                                                                     i.ID,
                                                                                                                     out id,
                                                                                                                     out frameId,
                                                                                                                     out wideColorGamutMeasurementResult)
                                                     ? id
                                                     : Guid.Empty;
                                         })
                             .FindAll(id => id != Guid.Empty);

            _cpAppSyncService.Dispatcher.AddTask(new UpdateJobIdDetailsTask(this, ids));
        }

        /// <summary>
        /// Maps changed proof-control evaluation results to the frame ids they belong to and queues
        /// one update task for them. The related job id is fetched but discarded.
        /// </summary>
        private void UpdatesCollector_UpdatesProofControlEvaluationEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            List<UpdateItem> updateItems = new List<UpdateItem>(updateIDs).FindAll(ui => ui.Action != 2u);
            // Returns early when every item was filtered out, so no empty update task is queued
            // from this event.
            if (updateItems.Count == 0)
                return;
            // The GUI database must implement IProofControlAccess; otherwise this is null and the
            // first lookup in the lambda throws.
            IProofControlAccess proofControlDbAccess = _cpAppSyncService.System.SystemDB.DBGUI as IProofControlAccess;
            List<Guid> ids = updateItems.ConvertAll(i =>
                                                    {
                                                        Guid jobId, frameId;
                                                        proofControlDbAccess.
                                                            GetRelatedJobAndFrameForProofControlEvalResult(i.ID, out jobId,
                                                                                                        out frameId);
                                                        // The frame id, not the job id, is what goes into
                                                        // the update task; results with no related frame
                                                        // give Guid.Empty and are dropped by the filter
                                                        // below.
                                                        return frameId;
                                                    })
                                         .FindAll(id => id != Guid.Empty);

            _cpAppSyncService.Dispatcher.AddTask(new UpdateJobIdDetailsTask(this, ids));
        }

        private void UpdatesCollector_UpdatesImageEvent(UpdateItem[] updateIDs,
                                                        bool fullRefresh)
        {
            // Image changes go through the base class's generic UpdateEntities path, unlike the
            // other two events, which build an UpdateJobIdDetailsTask directly.
            UpdateEntities(updateIDs);
        }

        protected override List<Task> CreateNewEntityTask(List<Guid> ids)
        {
            // New ids from the base flow are wrapped in a single NewJobIdDetailsTask.
            return new List<Task>() {new NewJobIdDetailsTask(this, ids)};
        }

        public override List<Task> CreateRemoveEntityTask(List<Guid> ids)
        {
            // Previews are looked up in the static preview cache now, before the removal tasks
            // run, so they can still be found; ids with no cached preview add nothing to the list.
            List<AmazonJobDetailPreviewBase> previewBases = ids.ConvertAll(id => AmazonCachedEntityTaskBase<AmazonJobDetailPreviewBase>.GetCacheItem(id))
                                                               .FindAll(p => p != null);

            // Two tasks are returned, the detail removal first and the preview removal second, and
            // the base class decides how they are dispatched.
            return new List<Task>()
                   {
                       new RemoveJobIdDetailsTask(this, ids),
                       new RemoveJobDetailPreviewTask(this, previewBases)
                   };
        }

        protected override List<Task> CreateUpdateEntityTask(List<Guid> ids)
        {
            // Changed ids are wrapped in a single UpdateJobIdDetailsTask.
            return new List<Task>() {new UpdateJobIdDetailsTask(this, ids)};
        }
        #region IAmazonEntitySyncEnv

        /// <summary>
        /// Seeds both static caches from entities already in the cloud. Every entity is expected to
        /// be an AmazonJobDetail; any other type becomes null here and makes d.Id throw below.
        /// </summary>
        public void CacheExistingEntities(List<IAmazonEntity> entities)
        {
            List<AmazonJobDetail> details = entities.ConvertAll(e => e as AmazonJobDetail);
            // For each detail, a preview is built from its id, the current user id and its jobId,
            // so CreateRemoveEntityTask can later find the preview to delete.
            AmazonCachedEntityTaskBase<AmazonJobDetailPreviewBase>.FillCache(
                                                                        details.ConvertAll(
                                                                                      d => (AmazonJobDetailPreviewBase) new AmazonJobDetailPreview(d.Id,
                                                                                          AmazonTaskEnvironment.Auth.
                                                                                              AwsUserId, d.jobId)));

            AmazonCachedEntityTaskBase<AmazonJobDetail>.FillCache(details);
        }

        public List<IAmazonEntity> GetLocalEntities()
        {
            // Converts every local detail and drops the ones that come back null, which happens
            // when the service is not authorized or a conversion throws. A null entry in the
            // database list makes ConvertJobDetail throw instead.
            return _cpAppSyncService.System.SystemDB.Entities.AmazonJob.GetDetails()
                                    .ConvertAll(d => (IAmazonEntity) ConvertJobDetail(d))
                                    .FindAll(d => d != null);
        }

        public IAmazonEntity GetLocalEntity(Guid id)
        {
            // A missing detail yields null here rather than an exception, because the null check
            // comes before ConvertJobDetail.
            AmazonJobDetailBase details = _cpAppSyncService.System.SystemDB.Entities.AmazonJob.GetDetail(id);
            if (details == null) return null;
            return ConvertJobDetail(details);
        }

        public List<Task> CreateUpdateEntityTask(List<IAmazonEntity> entities)
        {
            // Each entity is re-read from the local database by its id, so the task receives
            // current local data rather than the objects passed in. Every entity must be an
            // AmazonJobDetailBase, or the cast gives null and reading Id throws; a detail missing
            // locally gives a null entry in the list.
            List<AmazonJobDetail> details = entities.ConvertAll(e => GetLocalEntity((e as AmazonJobDetailBase).Id) as AmazonJobDetail);
            return new List<Task>() {new UpdateJobDetailsTask(this, details)};
        }

        public List<Task> CreateNewEntityTask(List<IAmazonEntity> entities)
        {
            // Entities of other types are silently skipped rather than cast to null.
            List<AmazonJobDetail> details = entities.FindAll(e => e is AmazonJobDetail)
                                              .ConvertAll(j => j as AmazonJobDetail);
            return new List<Task>() {new NewJobDetailTask(this, details)};
        }

        #endregion
        /// <summary>
        /// Builds the cloud-side detail from a database row. It returns null when not authorized or
        /// when any step throws, which callers filter out, but it throws for a null row.
        /// </summary>
        private AmazonJobDetail ConvertJobDetail(AmazonJobDetailBase jobBase)
        {
            if (jobBase == null)
            {
                throw new NullReferenceException("Database job detail is null");
            }
            if (!_cpAppSyncService.Auth.IsAuthorized)
            {
                Trace(TraceLevels.Error, "Not authorized");
                return null;
            }
            try
            {
                // The system's default length unit is used as the common unit for width and
                // height, whatever units the row stores.
                LengthUnit inchUnit = _cpAppSyncService.System.SystemPools.Units.DefaultLengthUnit;
                List<AmazonJobDetail.VerficationResult> verficationResults =
                    jobBase.Strips.ConvertAll(s => GetImageDetailVerficationResult(s, jobBase.FrameId));
                verficationResults = verficationResults.FindAll(vr => vr != null);
                // Example: a width of 8.2677 and a height of 11.6929 once converted format as
                // "8.27 x 11.69 " followed by the unit, since Dimension uses two decimals and the
                // invariant culture so the decimal point never becomes a comma.
                double normalizedWidth = UnitConverter.Convert(jobBase.width, jobBase.widthUnit, inchUnit);
                double normalizedHeight = UnitConverter.Convert(jobBase.height, jobBase.heightUnit, inchUnit);
                return new AmazonJobDetail(jobBase)
                       {
                           cpId = _cpAppSyncService.Auth.AwsUserId,
                           measurementResults = GetMeasurementResult(jobBase.Id),
                           Workflow = GetWorkflowName(jobBase.WorkflowId),
                           VerficationResults = verficationResults,
                           normalizedWidth = normalizedWidth,
                           normalizedHeight = normalizedHeight,
                           Dimension = string.Format(CultureInfo.InvariantCulture, "{0:0.00} x {1:0.00} {2}",
                                                     normalizedWidth, normalizedHeight, inchUnit)
                       };
            }
            catch (Exception e)
            {
                Logging.Log(e);
                return null;
            }
        }

        /// <summary>
        /// Reads the stored measurement XML for an id and parses it. It returns an empty list,
        /// never null, when the lookup returns false or anything throws, including malformed XML
        /// during parsing.
        /// </summary>
        private List<MeasurementResult> GetMeasurementResult(Guid frameID)
        {
            try
            {
                List<string> measurementResults;
                if (_cpAppSyncService.System.SystemDB.DBProcessing.GetMeasurementResult(frameID,
                                                                                        out measurementResults))
                {
                    return GetMeasurementResult(measurementResults);
                }
                else
                {
                    return new List<MeasurementResult>();
                }
            }
            catch (Exception e)
            {
                Logging.Log(e);
                return new List<MeasurementResult>();
            }
        }

        /// <summary>
        /// Parses each measurement XML string into a MeasurementResult. Null or empty strings are
        /// skipped, and a string whose document has no root element adds nothing. Malformed XML
        /// makes LoadXml throw, and that exception is not caught here but left to the caller.
        /// </summary>
        public List<MeasurementResult> GetMeasurementResult(List<string> measurementResults)
        {
            List<MeasurementResult> mrs = new List<MeasurementResult>();
            foreach (string mrxml in measurementResults)
            {
                if (!string.IsNullOrEmpty(mrxml))
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(mrxml);
                    if (xDoc.DocumentElement != null)
                    {

                        /// Template:
                        ///   <MeasurementData>
                        ///       <Timestamp>2014-07-03T13:05:30.2803648Z</Timestamp>
                        ///       <Application>ColorPortal Activator</Application>
                        ///       <MeasurementDevice>XRite</MeasurementDevice>
                        ///       <DeviceType>LD-i1</DeviceType>
                        ///       <Angle>0°/45°</Angle>
                        ///       <Filter>UV Cut</Filter>
                        ///       <Light>D50</Light>
                        ///       <SpectrumRange>73</SpectrumRange>
                        ///       <SpectrumStartNm>380</SpectrumStartNm>
                        ///       <SpectrumStepNm>10</SpectrumStepNm>
                        ///       <SheetReferenceID>{0}</SheetReferenceID>
                        ///       <Colors>
                        ///         <Color>
                        ///           <c>68.87</c>
                        ///           <m>0.00</m>
                        ///           <y>0.00</y>
                        ///           <k>0.00</k>
                        ///           <L>93.94</L>
                        ///           <a>-40.00</a>
                        ///           <b>44.96</b>
                        ///           <Spectrum>
                        ///             <v>7.910486</v>
                        ///             <v>8.061785</v>
                        ///             <v>8.213085</v>
                        ///             <v>8.457445</v>
                        ///             <v>8.846978</v>
                        ///             <v>9.301876</v>
                        ///             <v>9.827140</v>
                        ///             <v>10.361479</v>
                        ///           </Spectrum>
                        ///         </Color>
                        ///       </Colors>
                        ///     </MeasurementData>
                        MeasurementResult mr = new MeasurementResult();

                        //metadata
                        XmlNode tmpNode = xDoc.SelectSingleNode(@"MeasurementData/Timestamp");
                        // Each metadata field is set only when its element exists and has a child
                        // node; otherwise the field keeps the value MeasurementResult gives it on
                        // construction.
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            mr.Timestamp = tmpNode.FirstChild.Value;
                        }
                        tmpNode = xDoc.SelectSingleNode(@"MeasurementData/Application");
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            mr.Application = tmpNode.FirstChild.Value;
                        }
                        tmpNode = xDoc.SelectSingleNode(@"MeasurementData/MeasurementDevice");
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            mr.MeasurementDevice = tmpNode.FirstChild.Value;
                        }
                        tmpNode = xDoc.SelectSingleNode(@"MeasurementData/DeviceType");
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            mr.DeviceType = tmpNode.FirstChild.Value;
                        }
                        tmpNode = xDoc.SelectSingleNode(@"MeasurementData/Angle");
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            mr.Angle = tmpNode.FirstChild.Value;
                        }
                        tmpNode = xDoc.SelectSingleNode(@"MeasurementData/Filter");
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            mr.Filter = tmpNode.FirstChild.Value;
                        }
                        tmpNode = xDoc.SelectSingleNode(@"MeasurementData/Light");
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            mr.Light = tmpNode.FirstChild.Value;
                        }
                        // The start and step stay 0 when their element is missing; without a range the
                        // samples are kept as they are (range 1).
                        int spectrumRange = 1;
                        int increment = 0;
                        int startNm = 0;
                        tmpNode = xDoc.SelectSingleNode(@"MeasurementData/SpectrumRange");
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            // XmlConvert parses invariantly, so a value that is not a plain
                            // integer throws instead of falling back to the default.
                            spectrumRange = XmlConvert.ToInt32(tmpNode.FirstChild.Value);
                        }
                        tmpNode = xDoc.SelectSingleNode(@"MeasurementData/SpectrumStepNm");
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            increment = XmlConvert.ToInt32(tmpNode.FirstChild.Value);
                        }
                        tmpNode = xDoc.SelectSingleNode(@"MeasurementData/SpectrumStartNm");
                        if (tmpNode != null && tmpNode.FirstChild != null)
                        {
                            startNm = XmlConvert.ToInt32(tmpNode.FirstChild.Value);
                        }

                        //colors
                        foreach (XmlNode colorNode in xDoc.SelectNodes(@"MeasurementData/Colors/Color"))
                        {
                            List<float> spectrumValues = new List<float>();
                            // Each sample is divided by the spectrum range. For example, a sample
                            // of 50 with a range of 100 is stored as 0.5, while the same sample
                            // with no range element stays 50. A range of 0 gives infinity or NaN
                            // in floating point rather than an exception.
                            foreach (XmlNode node in colorNode.SelectNodes(@"Spectrum/v"))
                            {
                                spectrumValues.Add((float) (XmlConvert.ToDouble(node.InnerText)/spectrumRange));
                            }

                            // The c, m, y, k, L, a and b elements are required: if one is missing
                            // or empty, SelectSingleNode or FirstChild is null and reading Value
                            // throws. The values are kept as raw strings, and the start and step
                            // found above are shared by every color.
                            MeasurementColor color = new MeasurementColor()
                                                     {
                                                         c = colorNode.SelectSingleNode(@"c").FirstChild.Value,
                                                         m = colorNode.SelectSingleNode(@"m").FirstChild.Value,
                                                         y = colorNode.SelectSingleNode(@"y").FirstChild.Value,
                                                         k = colorNode.SelectSingleNode(@"k").FirstChild.Value,
                                                         L = colorNode.SelectSingleNode(@"L").FirstChild.Value,
                                                         a = colorNode.SelectSingleNode(@"a").FirstChild.Value,
                                                         b = colorNode.SelectSingleNode(@"b").FirstChild.Value,
                                                         Spectrum =
                                                             new SpectrumResult()
                                                             {
                                                                 Values = spectrumValues.ToArray(),
                                                                 StartNm = startNm,
                                                                 IncrementNm = increment
                                                             }
                                                     };
                            mr.Colors.Add(color);
                        }

                        mrs.Add(mr);
                    }
                }
            }
            return mrs;
        }

        /// <summary>
        /// Builds the cloud job summary from a database job. As with details, it throws for a null
        /// job and returns null when not authorized or on any exception, including a printer id the
        /// pool cannot resolve.
        /// </summary>
        private AmazonJob ConvertJob(AmazonDbJob jobBase)
        {
            if (jobBase == null)
            {
                throw new NullReferenceException("Database job is null");
            }
            if (!_cpAppSyncService.Auth.IsAuthorized)
            {
                Trace(TraceLevels.Error, "Not authorized");
                return null;
            }
            try
            {
                AmazonJob job = new AmazonJob(jobBase);
                // The pool result is cast to PrinterBase, so a printer of another type makes the
                // cast throw, and the error is logged by the catch below.
                CP.Printer.PrinterBase printer =
                    (CP.Printer.PrinterBase)
                    _cpAppSyncService.System.SystemPools.PrinterPool.GetPrinter(job.PrinterID);

                List<IWorkflow> workflows =
                    jobBase.Details
                           .ConvertAll(
                                       d =>
                                       _cpAppSyncService.System.SystemPools.WorkflowPool.GetWorkflow(d.WorkflowId));
                workflows = workflows.FindAll(w => w != null);

                job.cpId = _cpAppSyncService.Auth.AwsUserId;
                // Site is the machine's COMPUTERNAME environment variable and is null if that
                // variable is not set.
                job.Site = Environment.GetEnvironmentVariable("COMPUTERNAME");
                job.Printer = printer.PrinterName;
                job.PrinterType = printer.PrinterTypeName;
                // Workflow names are de-duplicated, so three images sharing one workflow give one
                // name; the list is null rather than empty when no workflow was found.
                job.WorkflowNames = workflows.Count > 0
                                        ? workflows.ConvertAll(w => w != null ? w.Name : String.Empty).Distinct().ToList()
                                        : null;
                // Image names follow the order of jobBase.Details and are not de-duplicated.
                job.ImageNames = jobBase.Details.ConvertAll(d => d.Name);
                return job;
            }
            catch (Exception e)
            {
                Logging.Log(e);
                return null;
            }
        }

        /// <summary>
        /// Callback given to the RGB preview maker in CreateImagePreview. When a preview part is
        /// ready it resolves the frame's job id and queues a task to upload the preview. It returns
        /// false and queues nothing when not authorized.
        /// </summary>
        private bool RGBImageIsReady(Object sender, PreviewPartCreatedEventArgs e)
        {
            if (!AmazonTaskEnvironment.Auth.IsAuthorized)
                return false;

            Guid jobId;
            // The lookup's result is not checked; jobId is whatever the out parameter is set to.
            _cpAppSyncService.System.SystemDB.DBGUI.GetJobIdFromFrame(e.Info.FrameID, out jobId);
            AmazonJobDetailPreview previewBase = new AmazonJobDetailPreview(e,
                AmazonTaskEnvironment.Auth.AwsUserId, jobId);
            _cpAppSyncService.Dispatcher.AddTask(new NewJobDetailPreviewTask(this, new List<AmazonJobDetailPreview>() { previewBase }));
            return true;
        }
        /// <summary>
        /// Returns null both for an empty workflow id and for an id the workflow pool does not
        /// know.
        /// </summary>
        private string GetWorkflowName(Guid wfId)
        {
            if (wfId != Guid.Empty)
            {
                IWorkflow wf = _cpAppSyncService.System.SystemPools.WorkflowPool.GetWorkflow(wfId);
                if (wf != null)
                {
                    return wf.Name;
                }
            }
            return null;
        }
        /// <summary>
        /// Fetches the evaluation results for one strip in one frame, with the two Guid.Empty
        /// arguments, and converts them. Any exception is logged and turned into null, so
        /// ConvertJobDetail drops that strip.
        /// </summary>
        private AmazonJobDetail.VerficationResult GetImageDetailVerficationResult(AmazonJobDetailBase.Strip strip, Guid frameID)
        {
            try
            {
                string[] evaluationResultsArray;
                _cpAppSyncService.System.SystemDB.DBProcessing.GetEvaluationResult(strip.Id, frameID, Guid.Empty,
                                                                                   Guid.Empty,
                                                                                   out evaluationResultsArray);
                return ConvertImageDetailVerficationResult(strip.Name, evaluationResultsArray);
            }
            catch (Exception e)
            {
                Logging.Log(e);
                return null;
            }
        }

        /// <summary>
        /// Only the first evaluation XML is read. The result is null when there is no evaluation,
        /// when the Device or Filter element is missing, or when no rule is produced.
        /// </summary>
        public AmazonJobDetail.VerficationResult ConvertImageDetailVerficationResult(string stripName, string[] evaluationResultsArray)
        {
            AmazonJobDetail.VerficationResult vr = new AmazonJobDetail.VerficationResult();
            vr.StripName = stripName;
            if (evaluationResultsArray != null && evaluationResultsArray.Length > 0)
            {
                XmlDocument xDoc = new XmlDocument();
                // Malformed XML throws here; this method has no catch of its own, so
                // GetImageDetailVerficationResult logs it and returns null.
                xDoc.LoadXml(evaluationResultsArray[0]);

                XmlNode refNode = xDoc.DocumentElement;

                XmlNode tmpNode = refNode.SelectSingleNode(@"Measurement/MeasurementParams/Device");
                if (tmpNode == null) return null;
                vr.DeviceType = tmpNode.InnerText;

                tmpNode = refNode.SelectSingleNode(@"Measurement/MeasurementParams/Filter");
                if (tmpNode == null) return null;
                vr.DeviceFilter = tmpNode.InnerText;

                vr.Rules = new List<AmazonJobDetail.VerficationResult.Rule>();

                ProofControlResult pcResult = ProofControlResult.Create(evaluationResultsArray[0]);
                // Spot reports produce four fixed rules from the derived statistics. Both in-gamut
                // rules take their pass state from the same flag as their all-color rule, and only
                // the value differs.
                if (pcResult.IsSpotReport)
                {
                    AmazonJobDetail.VerficationResult.Rule maxDeltaE =
                        new AmazonJobDetail.VerficationResult.Rule()
                        {
                            RuleName = "Max_dE(all color)",
                            AnalysisType = pcResult.MeasurementReport.DerivedStatistics.DifferenceMetric.ToString(),
                            AnalysisValue = XmlConvert.ToString(pcResult.MeasurementReport.DerivedStatistics.MaxDeltaEOverall),
                            AnalysisResult = pcResult.MeasurementReport.DerivedStatistics.MaxDeltaEPassed ? "Passed" : "Failed"
                        };
                    vr.Rules.Add(maxDeltaE);

                    AmazonJobDetail.VerficationResult.Rule maxDeltaEInGamut =
                        new AmazonJobDetail.VerficationResult.Rule()
                        {
                            RuleName = "Max_dE(in-gamut)",
                            AnalysisType = pcResult.MeasurementReport.DerivedStatistics.DifferenceMetric.ToString(),
                            AnalysisValue = XmlConvert.ToString(pcResult.MeasurementReport.DerivedStatistics.MaxDeltaEInGamut),
                            AnalysisResult = pcResult.MeasurementReport.DerivedStatistics.MaxDeltaEPassed ? "Passed" : "Failed"
                        };
                    vr.Rules.Add(maxDeltaEInGamut);

                    AmazonJobDetail.VerficationResult.Rule avgDeltaE =
                        new AmazonJobDetail.VerficationResult.Rule()
                        {
                            RuleName = "Avg_dE(all color)",
                            AnalysisType = pcResult.MeasurementReport.DerivedStatistics.DifferenceMetric.ToString(),
                            AnalysisValue = XmlConvert.ToString(pcResult.MeasurementReport.DerivedStatistics.AverageDeltaEOverall),
                            AnalysisResult = pcResult.MeasurementReport.DerivedStatistics.AvgDeltaEPassed ? "Passed" : "Failed"
                        };
                    vr.Rules.Add(avgDeltaE);

                    AmazonJobDetail.VerficationResult.Rule avgDeltaEInGamut =
                        new AmazonJobDetail.VerficationResult.Rule()
                        {
                            RuleName = "Avg_dE(in-gamut)",
                            AnalysisType = pcResult.MeasurementReport.DerivedStatistics.DifferenceMetric.ToString(),
                            AnalysisValue = XmlConvert.ToString(pcResult.MeasurementReport.DerivedStatistics.AverageDeltaEInGamut),
                            AnalysisResult = pcResult.MeasurementReport.DerivedStatistics.AvgDeltaEPassed ? "Passed" : "Failed"
                        };
                    vr.Rules.Add(avgDeltaEInGamut);
                }
                else
                {
                    AmazonJobDetail.VerficationResult.Rule avgDeltaE =
                        new AmazonJobDetail.VerficationResult.Rule()
                        {
                            RuleName = "Avg_dE",
                            AnalysisType = pcResult.StandardAnalysis,
                            AnalysisValue = XmlConvert.ToString(pcResult.AverageResult),
                            AnalysisResult = pcResult.AverageCriteria < pcResult.AverageResult ? "Failed" : "Passed"
                        };
                    vr.Rules.Add(avgDeltaE);

                    AmazonJobDetail.VerficationResult.Rule maxDeltaE =
                        new AmazonJobDetail.VerficationResult.Rule()
                        {
                            RuleName = "Max_dE",
                            AnalysisType = pcResult.StandardAnalysis,
                            AnalysisValue = XmlConvert.ToString(pcResult.MaximumResult),
                            AnalysisResult = pcResult.MaximumResult > pcResult.MaximumCriteria ? "Failed" : "Passed"
                        };
                    vr.Rules.Add(maxDeltaE);

                    foreach (ProofControlResult.ProofControlRule inkRule in pcResult.Rules)
                    {
                        string ruleNamePlusType = inkRule.RuleName;
                        // Rule types are compared case-insensitively with the RuleType enum names,
                        // so "avg" or "Avg" gets the " avg" suffix and "max" gets " max"; any
                        // other type keeps the bare rule name.
                        if (inkRule.RuleType.ToLower() == RuleType.AVG.ToString().ToLower())
                        {
                            ruleNamePlusType = inkRule.RuleName + " avg";
                        }
                        else if (inkRule.RuleType.ToLower() == RuleType.MAX.ToString().ToLower())
                        {
                            ruleNamePlusType = inkRule.RuleName + " max";
                        }

                        AmazonJobDetail.VerficationResult.Rule rule =
                            new AmazonJobDetail.VerficationResult.Rule()
                            {
                                RuleName = ruleNamePlusType,
                                AnalysisType = inkRule.RuleAnalysis,
                                AnalysisValue = inkRule.RuleResult,
                                AnalysisResult = inkRule.RuleResultState
                            };
                        vr.Rules.Add(rule);
                    }

                }
            }

            // When there was no evaluation result, Rules stays null and this check returns null;
            // empty device type or filter text also yields null.
            return string.IsNullOrEmpty(vr.DeviceFilter) || string.IsNullOrEmpty(vr.DeviceType) || vr.Rules == null || vr.Rules.Count <= 0 ? null : vr;
        }


        #region Upload / Delete / Create image preview
        public bool UploadImagePreview(AmazonJobDetailPreview p)
        {
            // Uploads the preview stream under the preview's own key and reports only whether the
            // upload succeeded.
            return _cpAppSyncService.System.AmazonService.AmazonS3CpGo.UploadFileContent(p.Key, p.GetStream()).Succeeded;
        }

        public void DeleteImagePreview(AmazonJobDetailPreviewBase p)
        {
            // The delete result is ignored, so a failed delete is not reported to the caller.
            _cpAppSyncService.System.AmazonService.AmazonS3CpGo.DeleteFile(p.Key);
        }

        /// <summary>
        /// Renders a preview for one frame in several steps, each of which must succeed: load the
        /// frame, find its first image child, get the image tree XML for the frame's workflow, then
        /// get the soft proof XML. Any failed step returns silently and any exception is only
        /// logged. The preview arrives later through the RGBImageIsReady callback, not as a return
        /// value.
        /// </summary>
        public void CreateImagePreview(Guid imageId)
        {
            try
            {
                IFrame frame;
                Guid groupId, stripId;
                if (! _cpAppSyncService.System.SystemDB.Entities.GetFrame(imageId, out frame, out groupId, out stripId).Succeeded)
                 return;

                // Only the first child that is an IImage is used; a frame without one gets no
                // preview.
                IImage image = new List<IJobElement>(frame.ReadOnlyChildsList).Find(c => c is IImage) as IImage;
                if (image == null) return;

                Guid wfId = frame.WorkflowID;

                string imageTreeXml;
                if (!_cpAppSyncService.System.JobAccessor.GetImageTreeXml(image, true, out imageTreeXml, false, wfId).Succeeded)
                    return;

                string prepressInfo = string.Empty;
                bool forPreview = true;
                if (!_cpAppSyncService.System.JobAccessor.GetSoftProofXml(forPreview, false,
                                                                          image,
                                                                          Settings.Default.SpotColorLiveRead,
                                                                          out prepressInfo).Succeeded)
                    return;

                //
                // Extract the corrected image preview rotation, so that it may be taken into consideration
                // by the RGBImagePreviewMaker when rendering the image preview.
                //
                RotateFlipType rotation = image.Layout.RotateFlip;

                bool directFileWrite = true;
                // The preview is requested at a fixed 221 by 160 pixels.
                Size previewSize = new Size(221, 160);

                // The result is written to disk in every case (WriteToHD.ALWAYS), and
                // RGBImageIsReady is passed as the callback that queues the upload.
                RGBImagePreviewMaker.CreateForImage(_cpAppSyncService.System.SystemDB.DBCommon, image.ID, WriteToHD.ALWAYS)
                                    .GetImageRGBPreview(prepressInfo, imageTreeXml, rotation,
                                                          previewSize,
                                                          RGBImageIsReady,
                                                          directFileWrite,
                                                          true);

            }
            catch (Exception e)
            {
                Logging.Log(e);
            }
        }
        #endregion

        #region DeleteJobDir
        /// <summary>
        /// Deletes every stored object under a job's folder and then the folder key itself. It
        /// returns false if listing throws, if any object fails to delete, or if the folder delete
        /// fails.
        /// </summary>
        public bool DeleteJobDir(Guid jobId)
        {
            try
            {
                // The prefix is built from the lowercased user id and job id, for example
                // job-detail/ab12/<job guid>/ for user id "AB12", so it must match the case used
                // when the previews were uploaded.
                string pathPrefix = $"job-detail/{AmazonTaskEnvironment.Auth.AwsUserId.ToLower()}/{jobId.ToString().ToLower()}/";
                List<string> keys = _cpAppSyncService.System.AmazonService.AmazonS3CpGo.GetKeys(pathPrefix)
                                                     .ConvertAll(s => s.Replace(pathPrefix, ""));
                bool res = true;
                QuarorioResultFactory.GetSuccess();
                foreach (string key in keys)
                {
                    if (! _cpAppSyncService.System.AmazonService.AmazonS3CpGo.DeleteFile(pathPrefix + key).Succeeded)
                        res = false;
                }
                // The folder key is deleted only when every object under it was deleted; after any
                // failure the method returns false without touching the folder key.
                return res ? _cpAppSyncService.System.AmazonService.AmazonS3CpGo.DeleteFile(pathPrefix).Succeeded : res;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
