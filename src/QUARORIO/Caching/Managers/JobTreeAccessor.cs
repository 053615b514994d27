using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Controllers.PrintOrder;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Utilities;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.MarkerTypes;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Util.Interfaces;
using PrintJobPurpose = QUARORIO.CPTypes.PrintJobPurpose;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;

namespace QUARORIO.Caching.Managers
{
    internal class JobTreeAccessor : IJobTreeAccessor
    {
        private IDictionary<Guid, Guid> _replacedIDs;
        /// <summary>
        /// Gets or sets the dictionary with replaced IDs
        /// </summary>
        public IDictionary<Guid, Guid> ReplacedIDs
        {
            get { return _replacedIDs; }
            set { _replacedIDs = value; }
        }


        #region constructor

        /// <summary>
        /// Constructor internal to create only through factory.
        /// </summary>
        internal JobTreeAccessor() { }

        #endregion

        /// <summary>
        /// Check if the image also contains a PrintOrder in the XMP part
        /// </summary>
        /// <param name="image">Image</param>
        /// <returns>True if the printorder is available</returns>
        public bool IsImageWithPrintOrderInXmp(IImage image) 
        {
            return XMPPrintOrderVisitorBase.IsImageWithPrintOrderInXmp(image);
        }

        public bool IsImageWithPrintOrderInPdf2(IImage image)
        {
            return OutputIntentPrintOrderVisitor.IsImageWithPrintOrderInPdf2(image);
        }

        /// <summary>
        /// Syncronise the Print Order
        /// </summary>
        /// <param name="iList">Frames</param>        
        public IQuarorioResult SyncPrintOrderForMxnChannels(IList<IFrame> iList)
        {
            var result = QuarorioResultFactory.GetSuccess();
            try
            {
                var postProcessingVisitor = new PostProcessOpenColorPrintOrderVisitor();

                foreach (IFrame myFrame in iList)
                {
                    result = postProcessingVisitor.Start(myFrame);
                    if (!result.Succeeded)
                    {
                        // The first frame that fails stops the loop, and frames after it are not
                        // processed.
                        break; // transaction cycle break
                    }
                }
            }
            catch (Exception ex)
            {
                result = QuarorioResultFactory.GetErrorFromException(ex);
            }
            return result;
        }

        public void StartPreferedSoftwareFilterVisitor(IFrame frame, PrinterBase printer, IStripPool stripPool, IStandardPool stdPool)
        {
            JobManager.StartPreferedSoftwareFilterVisitor(frame, printer, stripPool, stdPool);
        }

        /// <summary>
        /// Validate Proof condition if we get the same proof condition from matched Image/Strip
        /// </summary>
        /// <param name="job">job to validate</param>
        /// <param name="profileInfo">The proof profile</param>
        /// <param name="valResult">out: Results</param>
        public IQuarorioResult ValidateProofConditionsEquality(IJob job, IProfileCOMInfo profileInfo, IPrinterPool printerPool, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            try
            {
                var equalityVisitor = new ProofConditionEqualityValidationVisitor(printerPool);
                return equalityVisitor.Validate(job, ref valResults);
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }
        
        /// <summary>
        /// Validate Job Layout
        /// </summary>
        /// <param name="job">job to validate</param>
        /// <returns>string with errors</returns>
        public string ValidateJobLayout(IJob job, IPrinterPool printerPool, IUnitPool units, int maxImagesInJob)
        {
            string res = string.Empty;
            LayoutValidator vis = new LayoutValidator(job, units, printerPool, maxImagesInJob);
            IList<IValidatorResult<IJobElement>> valResults = new List<IValidatorResult<IJobElement>>();
            vis.Validate(job, ref valResults);

            foreach (IValidatorResult<IJobElement> curValidatorResult in valResults)
            {
                // Only the first error of the first failing validator result is returned. An empty
                // string means the layout is valid.
                if (curValidatorResult.errors.Count > 0)
                {
                    res = curValidatorResult.errors[0].Description;
                    break;
                }
            }
            return res;
        }

        public string ValidateJobLayout(IJob job, ICPSystem cpSystem)
        {
            return ValidateJobLayout(job, cpSystem.SystemPools.PrinterPool, cpSystem.SystemPools.Units, cpSystem.SystemDefaults.MaxImagesInJob);
        }

        #region ChangePaperSize
        /// <summary>
        /// Change the media size of the job.
        /// </summary>
        /// <param name="job">job whose paperSize to change</param>
        /// <param name="paperSizeId">ID of the paperSettings to change to</param>
        /// <param name="workflowSystem">A ICPSystem containing the Pools</param>        
        /// <param name="defaults">Default system values( e.g that contains the job add on details)</param>
        /// <returns>QUARORIO Result whose payload is the boundingbox</returns>
        public IQuarorioResult ChangePaperSize( IJob job, Guid paperSizeId, IWorkflowSystem workflowSystem, ICPSystemDefaults defaults )
        {
            IQuarorioResult result;

            // The new paper size is stored before the visitors run, and it is not reverted if one
            // of them fails.
            job.PaperSizeID = paperSizeId;

            try
            {
                // Paper Visitor - start
                result = PaperVisitor( job, workflowSystem.WorkflowPools.PrinterPool, workflowSystem.WorkflowPools.PaperPool, workflowSystem.WorkflowPools.PrinterTypePool, workflowSystem.WorkflowPools.Units );

                // The steps depend on one another. Paper settings come first, then job size, then
                // add-ons, and each step runs only if the previous one succeeded.
                if ( result.Succeeded )
                {
                    result = JobSizeVisitor( job, workflowSystem.WorkflowPools.PaperPool, workflowSystem.WorkflowPools.PrinterPool, workflowSystem.WorkflowPools.Units );
                }

                if ( result.Succeeded )
                {
                    result = JobAddOnGroup(job, workflowSystem.WorkflowPools, workflowSystem.WorkflowPools, workflowSystem.WorkflowPools.PrinterTypePool, workflowSystem.WorkflowPools.PrinterPool,
                                                           workflowSystem.WorkflowPools.Units, workflowSystem.WorkflowPools.PaperPool, defaults);
                }
            }
            catch ( Exception ex )
            {
                result = QuarorioResultFactory.GetErrorFromException( ex );
            }
            return result;
        }
        #endregion

        #region GetSideJobs
        /// <summary>
        /// Get a list of all side jobs.
        /// </summary>
        /// <param name="iJob">the job from where to get the side jobs</param>
        /// <param name="sideJobs">out parameter with all side jobs</param>
        /// <returns>QuarorioResult</returns>
        public IQuarorioResult GetSideJobs( IJob iJob, ref IList<ISideJob> sideJobs )
        {
            return CollectSpecificJobElements( iJob, ref sideJobs );
        }
        #endregion

        #region GetLayerJobs
        /// <summary>
        /// Get a list of all layer jobs.
        /// </summary>
        /// <param name="iJob">the job from where to get the layer jobs</param>
        /// <param name="layerJobs">out parameter with all layer jobs</param>
        /// <returns>QuarorioResult</returns>
        public IQuarorioResult GetLayerJobs( IJob iJob, ref IList<ILayerJob> layerJobs )
        {
            return CollectSpecificJobElements( iJob, ref layerJobs );
        }
        #endregion

        #region GetJobXml
        /// <summary>
        /// Get XML from Job
        /// </summary>
        /// <param name="job">Declare the jobelement to write into XML</param>
        /// <param name="jobXml">string with job xml</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult GetJobXml( IJob job, out string jobXml )
        {
            jobXml = string.Empty;
            IQuarorioResult result;

            try
            {
                string jobNode;
                result = VisitorFactory.GetGetXmlFromJobVisitor().Start( job, out jobNode );

                if ( result.Succeeded )
                {
                    jobXml = jobNode;
                } 
            }
            catch ( Exception ex )
            {
                result = QuarorioResultFactory.GetErrorFromException( ex );
            }
            return result;
        }
        #endregion

        #region CreateJob
        /// <summary>
        /// Create a job element from the XML association for the job element
        /// </summary>
        /// <param name="jobXml">XML containing the job element definition</param>
        /// <param name="job">out Parameter with the read job</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult CreateJob( string jobXml, out IJob job )
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            result = VisitorFactory.GetMakeJobFromXmlVisitor().Start( jobXml, out job );
            // A failed parse that returned no job still gives the caller an empty job, together
            // with the failed result.
            if ( !result.Succeeded && job == null )
            {
                var fct = new JobElementFactory();
                job = fct.GetJob();
            }
            // if the visitor had a problem that's not a problem.
            // the only failure is that no xml is set.
            // this should bypass alte caching of the job.


            return result;
        }

        #endregion

        #region CreateEmptyJob
        /// <summary>
        /// Creates an empty job
        /// </summary>
        /// <param name="job">out Parameter with the read job</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult CreateEmptyJob( out IJob job )
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            var fct = new JobElementFactory();
            job = fct.GetJob();

            return result;
        }

        #endregion

        #region GetFrameXml
        /// <summary>
        /// Gets frame file as xml string.
        /// </summary>
        /// <param name="frame">the frame to get as xml string</param>
        /// <param name="jobID">Id of job of the frame</param>
        /// <param name="frameXml">out parameter with the frame xml string </param>
        /// <returns>QuarorioResult</returns>
        public IQuarorioResult GetFrameXml( IFrame frame, Guid jobID, out string frameXml )
        {
            frameXml = string.Empty;
            IQuarorioResult result;

            try
            {
                string curFrameXml;
                result = VisitorFactory.GetGetXmlFromFrameVisitor( jobID ).Start( frame, out curFrameXml );
                if ( result.Succeeded ) frameXml = curFrameXml;
            }
            catch ( Exception ex )
            {
                result = QuarorioResultFactory.GetErrorFromException( ex );
            }
            return result;
        }
        #endregion

        #region CreateFrame
        /// <summary>
        /// Create a frame element from the XML association for the frame element
        /// </summary>
        /// <param name="frameXml">XML containing frame definition</param>
        /// <param name="frame">out Parameter i.e read job</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult CreateFrame( string frameXml, out IFrame frame )
        {
            return VisitorFactory.GetMakeFrameFromXmlVisitor().Start( frameXml, out frame );
        }
        #endregion

        #region GetFrameXmlsForJob
        /// <summary>
        /// gets  all framefiles in string combertible object of a job
        /// </summary>
        /// <param name="job">the job from where to get xml file of frame</param>
        /// <param name="frameXMLs">out parameter of the list of frame string</param>
        /// <returns>QuarorioResult</returns>
        public IQuarorioResult GetFrameXmlsForJob( IJob job, out List<string> frameXMLs )
        {
            frameXMLs = new List<string>();

            try
            {
                IVisitorLauncher<IFrame, string> visitor = VisitorFactory.GetGetXmlFromFrameVisitor( job.ID );

                foreach ( IJobElement element in
                    job.ReadOnlyChildsList )
                {
                    string curResult;
                    // Frames that fail to serialise are silently skipped. The result is always
                    // success, even after an exception.
                    if ( element is IFrame && visitor.Start( (IFrame)element, out curResult ).Succeeded )
                    {
                        frameXMLs.Add( curResult );
                    }
                }
            }
            catch ( Exception ex )
            {
                QuarorioResultFactory.GetErrorFromException( ex );
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region GetFrameIDsFromJob
        /// <summary>
        /// gets  list of framsetIDs of a job
        /// </summary>
        /// <param name="job">the job from where to get framesetIDs</param>
        /// <param name="frameIDs">out parameter list of framesetIDs</param>
        /// <returns>QuarorioResult</returns>
        public IQuarorioResult GetFrameIDsFromJob( IJob job, out List<Guid> frameIDs )
        {
            frameIDs = new List<Guid>();

            foreach ( IJobElement element in job.ReadOnlyChildsList )
            {
                if ( element is IFrame ) frameIDs.Add( element.ID );
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// gets list of framesetIDs of a job
        /// </summary>
        /// <param name="job">the job from where to get framesetIDs and frametypes</param>
        /// <param name="frameIDsAndTypes">out parameter list of framsetIDs and frametypes</param>
        /// <returns>QuarorioResult</returns>
        public IQuarorioResult GetFrameIDsAndTypesFromJob(IJob job, out List<KeyValuePair<Guid, FrameType>> frameIDsAndTypes)
        {
            frameIDsAndTypes = new List<KeyValuePair<Guid, FrameType>>();

            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                if (element is IFrame) frameIDsAndTypes.Add(new KeyValuePair<Guid, FrameType>(element.ID, FrameUtil.GetFrameType(element as IFrame)));
            }

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region SaveStripXmlForPreview
        public IQuarorioResult SaveStripXmlForPreview(IStripBase strip, string referenceImageTreeXmlForStrip, out string modifiedImageTreeXmlForStrip)
        {
            modifiedImageTreeXmlForStrip = referenceImageTreeXmlForStrip;
            // Strips other than Harlequin, screening or index, and empty input, return the
            // reference XML unchanged with success.
            if (strip == null || string.IsNullOrEmpty(referenceImageTreeXmlForStrip) ||
                (StripType.Harlequin != strip.TypeOfStrip && StripType.SCREENING != strip.TypeOfStrip && StripType.INDEX != strip.TypeOfStrip))
            {
                return QuarorioResultFactory.GetSuccess();
            }

            IQuarorioResult returnValue = ImageTreeXml.SaveImageTreeXmlForStripElement(strip, referenceImageTreeXmlForStrip, out modifiedImageTreeXmlForStrip);

            // Index strips lose everything from the first <IndexChannel to the end of the last
            // </IndexChannel>, including whatever lies between several such blocks.
            if (strip.TypeOfStrip == StripType.INDEX)
            {
                int startIndexChannel = modifiedImageTreeXmlForStrip.IndexOf("<IndexChannel");
                int endIndexChannel = modifiedImageTreeXmlForStrip.LastIndexOf("</IndexChannel>");
                if (startIndexChannel != -1 && endIndexChannel != -1)
                {
                    modifiedImageTreeXmlForStrip = modifiedImageTreeXmlForStrip.Remove(startIndexChannel, endIndexChannel + ("</IndexChannel>").Length - startIndexChannel);
                }
            }
            return returnValue;
        }
        #endregion

        #region GetImageTreeXml
        /// <summary>
        /// Creates xml string for the imageTree
        /// </summary>
        /// <param name="image">The Image to save as xml</param>
        /// <param name="flattenLayers">if true export all layers so that each layer will be exported as channel</param>
        /// <param name="sortChannels">if true sorts the channels by process sequence for frame channel editing</param>
        /// <param name="imageTreeXml">string xml of the imagetree</param>
        /// <returns>QUARORIO Result</returns>
        public IQuarorioResult GetImageTreeXml( IImage image, bool flattenLayers, bool sortChannels, out string imageTreeXml ) 
        {
            int numberOfChannels = 0;
            return GetImageTreeXml(image, flattenLayers, out imageTreeXml, sortChannels, Guid.Empty, out numberOfChannels);
        }

        /// <summary>
        /// Creates xml string for the imageTree
        /// </summary>
        /// <param name="image">The Image to save as xml</param>
        /// <param name="flattenLayers">if true export all layers so that each layer will be exported as channel</param>
        /// <returns>QUARORIO Result</returns>
        public IQuarorioResult GetImageTreeXml( IImage image, bool flattenLayers, bool sortChannels, out string imageTreeXml, out int numberOfChannels )
        {
            return GetImageTreeXml(image, flattenLayers, out imageTreeXml, sortChannels, Guid.Empty, out numberOfChannels);
        }

        /// <summary>
        /// Creates xml string for the imageTree
        /// </summary>
        /// <param name="image">The Image to save as xml</param>
        /// <param name="imageTreeXml">string xml of the imagetree</param>
        /// <returns>QUARORIO Result</returns>
         public IQuarorioResult GetImageTreeXml( IImage image, out string imageTreeXml )
         {
            int numberOfChannels = 0;
            return GetImageTreeXml(image, false , out imageTreeXml, false, Guid.Empty, out numberOfChannels);
         }

#region GetImageTreeXmlForMetaData
         /// <summary>
         /// Creates xml string for the imageTree
         /// </summary>
         /// <param name="image">The Image to save as xml</param>
         /// <param name="flattenLayers">if true export all layers so that each layer will be exported as channel</param>
         /// <returns>QUARORIO Result</returns>
         public IQuarorioResult GetImageTreeXml( IImage image, bool flattenLayers, out string imageTreeXml, bool sortChannels, Guid workflowId )
         {
             int numberOfChannels = 0;

             return GetImageTreeXml(image, flattenLayers, out imageTreeXml, sortChannels, workflowId, out numberOfChannels);
         }

         /// <summary>
         /// Creates xml string for the imageTree
         /// </summary>
         /// <param name="image">The Image to save as xml</param>
         /// <param name="imageTreeXml">string xml of the imagetree</param>
         /// <returns>QUARORIO Result</returns>
         public IQuarorioResult GetImageTreeXml( IImage image, out string imageTreeXml, Guid workflowId )
         {
            int numberOfChannels = 0;
            return GetImageTreeXml(image, false, out imageTreeXml, false, workflowId, out numberOfChannels);
         }
#endregion

        private static IQuarorioResult GetImageTreeXml( IImage image, bool flattenLayers, out string imageTreeXml, bool sortChannels, Guid workflowId, out int numberOfChannels )
        {
            using ( var writer = new XmlTextWriterString() )
            {
                // On failure the writer is disposed without Close, and the XML string is empty.
                IQuarorioResult result = ImageTreeXml.SaveImageTreeXml( writer, image, flattenLayers, sortChannels, workflowId, out numberOfChannels );

                if ( !result.Succeeded )
                {
                    imageTreeXml = string.Empty;
                    return result;
                }

                writer.Close();
                imageTreeXml = writer.GetXml();
            
                return result;
            }
        }
        #endregion

        #region Soft Proof

        /// <summary>
        /// Creates xml string for the softproof category
        /// </summary>
        public IQuarorioResult GetSoftProofXml(bool enabled, bool isStrip, IImage image, bool liveRead, out string softProofXml)
        {
            return SoftProofXmlMaker.GetSoftProofNode(enabled, isStrip, image, liveRead, out softProofXml);
        }

        /// <summary>
        /// Creates xml string for the softproof category
        /// </summary>
        public IQuarorioResult GetSoftProofXml(bool enabled, bool isStrip, IJobElement jobElement, bool liveSpotColorRead, out string softProofXml)
        {
            softProofXml = string.Empty;
            IColorProcessStandard colorProcess = null;
            bool calculateLPcmyk = false;
            if (jobElement is IImage)
            {
                // Screening proofs skip the L/P CMYK calculation. Strips pass their colour process
                // but never calculate it.
                calculateLPcmyk = (((IImage)jobElement).ColorProcess.ProofType == (int)OneBitProofType.DotProof ? false : true);
                colorProcess = ((IImage)jobElement).ColorProcess;
            }

            if (jobElement is IJobStrip)
            {
                colorProcess = ((IJobStrip)jobElement).ColorProcess;
            }

            return SoftProofXmlMaker.GetSoftProofNode(enabled, colorProcess, calculateLPcmyk, liveSpotColorRead, out softProofXml);
        }

        #endregion
        #region CloneJob
        /// <summary>
        /// create a copy of one job.
        /// </summary>
        /// <param name="origin">jobs to make copys from</param>
        /// <param name="clone">the copy of all given jobs</param>
        /// <returns></returns>
        public IQuarorioResult CloneJobs(IList<IJob> origin, out IList<IJob> clone)
        {
            Trace.WriteLine(this.ToString() + ".CloneJobs()");

            // The result only becomes success after every job is cloned. Any exception sets clone
            // back to null, so callers get all clones or none.
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Success);
            clone = null;

            try
            {
                clone = new List<IJob>();
                foreach (IJob currentJob in origin)
                {
                    // A new Cloner is used for each job. The clones keep the original IDs, and
                    // ChangeJobIDs assigns new ones.
                    QUARORIO.Caching.Utilities.Cloner cloner = new QUARORIO.Caching.Utilities.Cloner();
                    IJob job = (IJob)cloner.GetClone(currentJob);
                    clone.Add(job);
                }

                result = QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                IQuarorioResult nestedResult = QuarorioResultFactory.GetErrorFromException(ex);
                result = QuarorioResultFactory.GetError(QuarorioResultType.cloneFailed, nestedResult);
                clone = null;
            }
            return result;
        }
        #endregion

        #region AddFrameToJob

        /// <summary>
        /// adds a frame to the specified jobs
        /// </summary>
        /// <param name="job">contains the job where to add a frame</param>
        /// <param name="frame">contains the frame to add to the job</param>
        /// <returns>an IQuarorioResult value</returns>
        public IQuarorioResult AddFrameToJob(IJob job, IFrame frame)
        {
            if (job == null || frame == null)
            {
                QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IComposite composite = job as IComposite;

            if (composite == null)
            {
                QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No interface IComposite for IJob"));
            }

            foreach (IJobElement currentElement in job.ReadOnlyChildsList)
            {
                // A duplicate ID is only traced, and the frame is still added.
                if (currentElement.ID == frame.ID)
                {
                    Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "AddFrameToJob", "AddFrameToJob will add a element twice to the job."));
                }
            }
            
            composite.AddChild(frame);

            return QuarorioResultFactory.GetSuccess(); ;
        }

        /// <summary>
        /// Add a frame to a Job and calculate its JobSize
        /// </summary>
        /// <param name="job">contains the job where to add a frame</param>
        /// <param name="frame">contains the frame to add to the job</param>
        /// <param name="paperSizeSettings">paper properties</param>
        /// <param name="printableArea">printable area</param>
        /// <returns></returns>
        public IQuarorioResult AddFrameToJobAndCalculateJobSize(IJob job, IFrame frame, PaperSizeSettings paperSizeSettings, RectangleF printableArea)
        {
            IQuarorioResult res = AddFrameToJob(job, frame);
            if (res.IsError)
            {
                return res;
            }

            // recalculate jobsize
            res = VisitorFactory.GetJobSizeVisitor(printableArea, paperSizeSettings).Start(job);
            return res;
        }

        /// <summary>
        /// Add a frame to a Job and calculate its JobSize
        /// </summary>
        /// <param name="job">contains the job where to add a frame</param>
        /// <param name="frame">contains the frame to add to the job</param>
        /// <param name="paperSizeSettings">paper properties</param>
        /// <param name="printableArea">printable area</param>
        /// <returns></returns>
        public IQuarorioResult TryToAddFrameToJobAndCalculateJobSize(IJob job, IFrame frame, PaperSizeSettings paperSizeSettings, RectangleF printableArea)
        {
            IQuarorioResult res = AddFrameToJob(job, frame);
            if (res.IsError)
            {
                return res;
            }

            // recalculate jobsize
            res = VisitorFactory.GetJobSizeVisitor(printableArea, paperSizeSettings).Start(job);

            // An invalidFrame warning, at the top level or nested, means the frame does not fit.
            // The frame is taken out again, but the result carrying the warning is still returned
            // so the caller can report it.
            if (ResultHasFrameLayoutError(res))
            {
                IQuarorioResult removeRes = RemoveFrameFromJob(job, frame);
                if (removeRes.IsError)
                {
                    return removeRes;
                }
            }

            return res;
        }

        /// <summary>
        /// Remove a Frame from a Job and calculate its JobSize
        /// </summary>
        /// <param name="job">contains the job where to remove a frame</param>
        /// <param name="frame">contains the frame to remove from the job</param>
        /// <param name="paperSizeSettings">paper properties</param>
        /// <param name="printableArea">printable area</param>
        /// <returns>an IQuarorioResult value</returns>
        public IQuarorioResult RemoveFrameFromJobAndCalculateJobSize(IJob job, IFrame frame, PaperSizeSettings paperSizeSettings, RectangleF printableArea)
        {
            IQuarorioResult res = RemoveFrameFromJob(job, frame);
            if (res.IsError)
            {
                return res;
            }

            // recalculate jobsize
            res = VisitorFactory.GetJobSizeVisitor(printableArea, paperSizeSettings).Start(job);
            // Here the same warning is escalated to an invalidFrame error.
            if (ResultHasFrameLayoutError(res))
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.invalidFrame);
            }
            return res;
        }

        public IQuarorioResult RemoveCutElements(ref IJob job)
        {
            IQuarorioResult res = QuarorioResultFactory.GetSuccess();

            try
            {
                if (job is ISideJobsAccess)
                {
                    //cutImages will be removed within the sidejobs (cut sidejobs reference cutimages)
                    foreach (ISideJob sideJob in ((ISideJobsAccess)job).SideJobCollection)
                    {
                        if (sideJob.Purpose == PrintJobPurpose.Cut)
                        {
                            ((ISideJobsAccess)job).Remove(sideJob);
                        }
                    }
                }

                //check for additional channels within the jobtree that need to be converted to normal channels
                foreach (ImageDef imageDef in JobTreeFilter<ImageDef>.FilterJobTree(job))
                {
                    foreach (IChannel channel in imageDef.Channels)
                    {
                        if (channel.ColorDefinition != null && ChannelType.AdditionalChannel == channel.ColorDefinition.ChannelColor)
                        {
                            channel.ColorDefinition.ChannelColor = ChannelType.CustomColor;
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                Logging.LogException(ee);
                res = QuarorioResultFactory.GetErrorFromException(ee);
            }
            return res;
        }

        /// <summary>
        /// Checks the result for a nested result with warning:
        /// </summary> 
        /// <param name="res">result to check</param> 
        /// <returns>true if has warning; otherwise false</returns> 
        private bool ResultHasFrameLayoutError(IQuarorioResult res)
        {
            if (res.IsWarning && res.ResultType == QuarorioResultType.invalidFrame)
            {
                return true;
            }
            if (res.NestedResults != null)
            {
                foreach (IQuarorioResult nestedResult in res.NestedResults)
                {
                    if (nestedResult.IsWarning && nestedResult.ResultType == QuarorioResultType.invalidFrame)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region RemoveFramesToJob

        /// <summary>
        /// removes a frames to the specified jobs
        /// </summary>
        /// <param name="job">contains the job from where to remove a frame</param>
        /// <param name="frames">contains the frames to remove from the job</param>
        /// <returns>an IQuarorioResult value</returns>
        public IQuarorioResult RemoveFramesToJob(IJob job, IList<IFrame> frames)
        {
            if (job == null || frames == null)
            {
                QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IComposite composite = job as IComposite;

            if (composite == null)
            {
                QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No interface ICompososite for IJob"));
            }

            foreach (IJobElement element in frames)
            {
                composite.RemoveChild(element);
            }

            return QuarorioResultFactory.GetSuccess(); ;
        }

        /// <summary>
        /// adds a frames to the specified jobs
        /// </summary>
        /// <param name="job">contains the job where to add a frame</param>
        /// <param name="frames">contains the frames to add to the job</param>
        /// <returns>an IQuarorioResult value</returns>
        public IQuarorioResult AddFramesToJob(IJob job, IList<IFrame> frames)
        {
            if (job == null || frames == null)
            {
                QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IComposite composite = job as IComposite;

            if (composite == null)
            {
                QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No interface ICompososite for IJob"));
            }

            IList<IJobElement> jobElements = new List<IJobElement>();
            foreach (var jobElement in frames)
            {
                jobElements.Add(jobElement);
            }

            composite.AddChilds(jobElements);

            return QuarorioResultFactory.GetSuccess(); ;
        }

        #endregion

        #region RemoveFrameToJob

        /// <summary>
        /// removes a frame from the specified jobs
        /// </summary>
        /// <param name="job">contains the job from where to remove a frame</param>
        /// <param name="frame">contains the frame to remove from the job</param>
        /// <returns>an IQuarorioResult value</returns>
        private IQuarorioResult RemoveFrameFromJob(IJob job, IFrame frame)
        {
            if (job == null || frame == null)
            {
                QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IComposite composite = job as IComposite;

            if (composite == null)
            {
                QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No interface IComposite for IJob"));
            }

            // The loop walks a copy of ChildsList because RemoveChild changes the collection.
            // Every child carrying the frame's ID is removed, including duplicates.
            foreach (IJobElement element in new List<IJobElement>(composite.ChildsList))
            {
                if (frame.ID == element.ID)
                {
                    composite.RemoveChild(element);
                }
            }

            return QuarorioResultFactory.GetSuccess(); ;
        }
        #endregion

        #region LabelManagement

        /// <summary>
        /// gets list of labels sorted and filtered by given arguments
        /// </summary>
        /// <param name="catType">contains the Category Type of the Labels</param>
        /// <param name="groupsPriority">contains all available LabelGroups with their priority</param>     
        /// <returns>a list of ILabelElement objects</returns>
        public List<ILabelElement> GetLabelList(LabelCategoryType catType, ref Dictionary<String, int> groupsPriority)
        {
            return Label.GetLabelList(catType, ref groupsPriority);            
        }
        #endregion

        #region MeasureTools

        /// <summary>
        /// Creates a MeasurmentTerms object.
        /// </summary>
        /// <returns>New MeasureTerms object</returns>
        public IMeasurementTerms CreateMeasurementTerms()
        {
            return new MeasurementTerms();
        }
        #endregion

        #region CreationFunctions
        #region Label
        /// <summary>
        /// Creates a Label object.
        /// </summary>
        /// <returns>New Label object</returns>
        public ILabel CreateLabel()
        {
            Label label = new Label();
            // New labels take the current thread's culture name, for example "de-DE".
            label.Localization = Thread.CurrentThread.CurrentCulture.Name;
            return label;
        }
        #endregion

        #region Channel

        /// <summary>
        /// Create a new channel based on a source channel
        /// </summary>
        /// <param name="sourceChannel">Source Channel</param>
        /// <returns>New Channel object</returns>
        public IChannel CreateChannel( IChannel sourceChannel )
        {
            return new Channel( sourceChannel );
        }

        /// <summary>
        /// Creates a Channel object.
        /// </summary>
        /// <returns>New Channel object</returns>
        public IChannel CreateChannel()
        {
            return new Channel();
        }

        /// <summary>
        /// Moves the specified Channel in the collection to first position
        /// </summary>
        /// <param name="channelID">Id of the Channel to move</param>
        /// <param name="jobElement">Job element with Channel to move</param>
        public IQuarorioResult MoveChannelTop( Guid channelID, ref IJobElement jobElement )
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Moves the specified Channel in the collection to last position
        /// </summary>
        /// <param name="channelID">Id of the Channel to move</param>
        /// <param name="jobElement">Job element with Channel to move</param>
        public IQuarorioResult MoveChannelBottom( Guid channelID, ref IJobElement jobElement )
        {
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region BackgroundChannels

        /// <summary>
        /// Creates a new BackgroundChannels object.
        /// </summary>
        /// <returns>New BackgroundChannels object</returns>
        public CPTypes.Interfaces.IBackgroundChannels CreateBackgroundChannels()
        {
            return new BackgroundChannels();
        }

        public CPTypes.Interfaces.IBackgroundChannels CreateBackgroundChannels(CPTypes.Interfaces.IBackgroundChannels sourceBackgroundChannels)
        {
            return new BackgroundChannels(sourceBackgroundChannels);
        }

        public CPTypes.Interfaces.IBackgroundChannels CreateBackgroundChannels(string sourceBackgroundChannelsXml)
        {
            return ChannelHelper.CreateBackgroundChannels(sourceBackgroundChannelsXml);
        }
        #endregion

        public void CreateProofProfileChannelCollection(ProfileCOMInfo.OutputParams proofProfileInfo, out IList<IChannel> proofProfileChannels)
        {
            CreateProofProfileChannelCollectionIgnoreDevu(proofProfileInfo, out proofProfileChannels, false);
        }

        public void CreateProofProfileChannelCollectionIgnoreDevu(ProfileCOMInfo.OutputParams proofProfileInfo, out IList<IChannel> proofProfileChannels, bool ignoreDevu)
        {
            proofProfileChannels = new List<IChannel>();

            // Indices 0-3 are kept for the process colours, so spot and custom channels are
            // numbered from 4 upward in profile order.
            int nextSpotIndex = 4;

            if (proofProfileInfo.TypeOfProfile == ProfileType.OutputProfile)
            {
                // The checks are substring tests in a fixed order, and the first hit wins. For
                // example, a name containing both "cyan" and "blue" becomes Cyan. RGB channels
                // reuse print orders 0-2, the same values as C, M and Y.
                foreach (KeyValuePair<int, string> item in proofProfileInfo.ProfileColorsCollection)
                {
                    bool isDevu = false;
                    // Create Channel description from format string.
                    IChannel proofProfileChannel = CreateChannel();

                    // For mapping in VerboseProofTools.cpp file we need ICC to set DeviceLink profiles to fo_cfg
                    SyncReflector.DisableProxyForUI(proofProfileChannel);
                    SyncReflector.DisableProxyForUI(proofProfileChannel.ColorDefinition);

                    proofProfileChannel.ID = System.Guid.NewGuid();
                    proofProfileChannel.ChannelName = item.Value;
                    proofProfileChannel.ColorDefinition.ColorName = item.Value;

                    // Mapping int values to an enum is faster than comparing with strings
                    if (proofProfileChannel.ChannelName.ToLower().Contains("cyan"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 0;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Cyan;
                        isDevu = true;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("magenta"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 1;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Magenta;
                        isDevu = true;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("yellow"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 2;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Yellow;
                        isDevu = true;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("black"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 3;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Black;
                        isDevu = true;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("red"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 0;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Red;
                        isDevu = true;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("green"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 1;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Green;
                        isDevu = true;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("blue"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 2;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Blue;
                        isDevu = true;
                    }
                    else if (CP.Printer.InkColorDomainFactory.IsUnmanagedInk(item.Value))
                    {
                        // This is a Managed Inks
                        // k_Channel_FilePathName is used for display as "Channel Path", and in
                        // the case of Multix ICC profile, this is the ICC profile full path
                        var MultixICCProfileFullPath = proofProfileInfo.FullProfileName;
                        var managedInk = item.Value;
                        UpdateChannelAsMXProfileSpotChannel(nextSpotIndex, proofProfileChannel, MultixICCProfileFullPath, managedInk);
                        nextSpotIndex++;
                    }
                    else
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = nextSpotIndex;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.CustomColor;
                        nextSpotIndex++;
                    }

                    // With ignoreDevu set, only channels matched as C, M, Y, K, R, G or B are
                    // kept. Custom and managed-ink channels still use up a spot index, so the
                    // print orders of the kept channels are not shifted.
                    if (!ignoreDevu || isDevu)
                    {
                        proofProfileChannels.Add(proofProfileChannel);
                    }
                }
            }

            else if (proofProfileInfo.TypeOfProfile == ProfileType.InputProfile
                     && proofProfileInfo.IccInfo.CS != CPTypes.Types.ColorSpace.eCSType_MergedNotDeviceLink)
            {
                // Input profiles with colorspace != eCSType_MergedNotDeviceLink, we don't have any spot-
                // colors. If profile channels  are larger that 4 they are managed inks.

                foreach (KeyValuePair<int, string> item in proofProfileInfo.ProfileColorsCollection)
                {
                    // Create Channel description from format string.
                    IChannel proofProfileChannel = CreateChannel();
                    proofProfileChannel.ID = System.Guid.NewGuid();
                    proofProfileChannel.ChannelName = item.Value;
                    proofProfileChannel.ColorDefinition.ColorName = item.Value;

                    // Mapping int values to an enum is faster than comparing with strings
                    if (proofProfileChannel.ChannelName.ToLower().Contains("cyan"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 0;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Cyan;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("magenta"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 1;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Magenta;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("yellow"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 2;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Yellow;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("black"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 3;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Black;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("red"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 0;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Red;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("green"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 1;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Green;
                    }
                    else if (proofProfileChannel.ChannelName.ToLower().Contains("blue"))
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = 2;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.Blue;
                    }
                    else
                    {
                        proofProfileChannel.ColorDefinition.PrintOrder = nextSpotIndex;
                        proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.CustomColor;
                        nextSpotIndex++;
                    }

                    proofProfileChannels.Add(proofProfileChannel);
                }
            }

            else if ((proofProfileInfo.TypeOfProfile == ProfileType.InputProfile
                      && proofProfileInfo.IccInfo.CS == CPTypes.Types.ColorSpace.eCSType_MergedNotDeviceLink) ||
                      proofProfileInfo.TypeOfProfile == ProfileType.ProfileTypeOnlyICCProfile)
            {
                // Input profiles with colorspace eCSType_MergedNotDeviceLink or Only ICC profile(*.gmglink profile with [QUARORIO] tag ="Passthru")
                // or DeviceLink, we have an unknown number of spot-colors inside an ICC profile.                
                var MultixICCProfileFullPath = proofProfileInfo.FullProfileName;
                foreach (KeyValuePair<int, string> item in proofProfileInfo.ProfileColorsCollection)
                {
                    // Create Channel description from format string.
                    IChannel proofProfileChannel = CreateChannel();
                    proofProfileChannel.ID = System.Guid.NewGuid();
                    proofProfileChannel.ChannelName = item.Value;
                    // prefix channel name with "Multi ICC: "
                    if (!proofProfileChannel.ChannelName.Contains("Multi ICC: "))
                    {
                        proofProfileChannel.ChannelName = "Multi ICC: " + proofProfileChannel.ChannelName;
                    }
                    //k_Channel_FilePathName is used for display as "Channel Path", and in
                    // the case of Multix ICC profile, this is the ICC profile full path
                    SetChannelAsMxnProfileSpotChannel(nextSpotIndex, proofProfileChannel, MultixICCProfileFullPath, (String)proofProfileChannel.ChannelName);
                    nextSpotIndex++;
                    proofProfileChannels.Add(proofProfileChannel);
                }
            }
            else
            {

                // Don't know what to do here (either colorspace mismatch or something else gone wrong)... 
                // simply add all channels in defined order!
                foreach (KeyValuePair<int, string> item in proofProfileInfo.ProfileColorsCollection)
                {
                    IChannel proofProfileChannel = CreateChannel();
                    proofProfileChannel.ID = System.Guid.NewGuid();
                    proofProfileChannel.ChannelName = item.Value;
                    proofProfileChannel.ColorDefinition.ChannelColor = ChannelType.CustomColor;
                    proofProfileChannel.ColorDefinition.PrintOrder = nextSpotIndex;
                    nextSpotIndex++;
                    proofProfileChannels.Add(proofProfileChannel);
                }
            }
        }

        // channelIndex is the favorite spot index
        internal static void UpdateChannelAsMXProfileSpotChannel(IChannel channel, string profileName, string name)
        {
            // The channel's current PrintOrder is reused as its spot index, so the order stays the
            // same.
            UpdateChannelAsMXProfileSpotChannel(channel.ColorDefinition.PrintOrder, channel, profileName, name);
        }

        // channelIndex is the favorite spot index
        static void UpdateChannelAsMXProfileSpotChannel(int nextSpotChannelIndex, IChannel channel, string profileName, string name)
        {
            string setUIName = string.Empty;
            string spotColorName = string.Empty;
            bool isDeviceLink;
            // this deformats a managed ink string into:
            // - [out] setUIName
            // - [out] spotColorName
            // - [out] isDeviceLink
            CP.Printer.InkColorDomainFactory.DeComposeCannelString(name, out setUIName, out spotColorName, out isDeviceLink);

            channel.ColorDefinition.ColorName = spotColorName;
            channel.ColorDefinition.PrintOrder = nextSpotChannelIndex;
            channel.ColorDefinition.ChannelColor = ChannelType.CustomColor;
            channel.ColorDefinition.FoundInDB = true;
            channel.ColorDefinition.ColorType = CPTypes.ColorDefinition.ColorDefinition.colorType.Spot;

            channel.ColorDefinition.SpotColorDbType = SpotDbType.MULTIX_ICC_COLLECTED;

            channel.ColorDefinition.SpotColorDbSetUIName = setUIName;
            channel.ColorDefinition.SpotColorDbSetName = setUIName;
            channel.ColorDefinition.SpotColorDbPath = profileName;

            // Mark all colors as Custom CMYK Colors. In this way, CC & UV can override whatever they
            // want by using ChannelType.
            // If not, ChannelColor check in RenderLPColorsSoftProofCalculate, SoftProofMappingVisitor
            // would misintepret the cmyk mapping results as it is not custom CMYK color, ie, UV 
            // colors are mislabelled in p3Calculate CopyResult().
            channel.ColorDefinition.ColorVal = new List<ColorVal>();
            channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Cyan, 0d));
            channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Magenta, 0d));
            channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Yellow, 0d));
            channel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Black, 0d));
            channel.ColorDefinition.ColorVal.Add(new ColorValForLayer(
                ChannelType.CustomColor,
                100d)
            {
                SpotcolorName = spotColorName,
                LayerName = "Additional Layer",
                Ink = name,
                LayerOrder = 0,
                LayerID = new Guid()
            });

        }

        static void SetChannelAsMxnProfileSpotChannel(int nextSpotChannelIndex, IChannel channel, string profileName, string name)
        {
            channel.ColorDefinition.ColorName = name;
            channel.ColorDefinition.PrintOrder = nextSpotChannelIndex;
            channel.ColorDefinition.ChannelColor = ChannelType.CustomColor;
            channel.ColorDefinition.FoundInDB = true;
            channel.ColorDefinition.ColorType = CPTypes.ColorDefinition.ColorDefinition.colorType.Spot;
            // PASSTHROUGH tags channels from this path, and COLLECTED tags channels from
            // UpdateChannelAsMXProfileSpotChannel. Unlike that method, this one sets no ColorVal
            // list.
            channel.ColorDefinition.SpotColorDbType = SpotDbType.MULTIX_ICC_PASSTHROUGH;
            // k_Channel_FilePathName is used for display as "Channel Path", and in
            // the case of Multix ICC profile, this is the ICC profile full path
            channel.ColorDefinition.SpotColorDbPath = profileName;
        }

        /// <summary>
        /// Maps the Image Channels to Profile Channels
        /// </summary>
        public void MapImageChannelsToProfileChannels(IEnumerable<IChannel> imageChannels, IList<IChannel> proofProfileChannels, ref IDictionary<int, IList<int>> imageChannelsToProfileChannelsLUT)
        {
            if (imageChannelsToProfileChannelsLUT == null || proofProfileChannels == null)
            {
                return;
            }

            List<IChannel> orderedImageChannels = GetChannelList(imageChannels);

            // The lookup table is cleared before refilling. Its keys are positions in the image
            // channel list, and its values are positions in proofProfileChannels.
            imageChannelsToProfileChannelsLUT.Clear();

            // This loop iterates through all image channels 
            for (int imageChannelIndx = 0; imageChannelIndx < orderedImageChannels.Count; imageChannelIndx++)
            {
                // Get image channel name in lower-case
                IColorDefinitionAdmin channel = orderedImageChannels[imageChannelIndx].ColorDefinition;
                string imageChannelTypeStr = channel.ChannelTypeString;
                string imageChannelColorName = channel.ColorName ?? string.Empty;
                // The colour name wins over the type string. For example, a spot channel named
                // "Reflex Blue" is matched by that name, not by its type.
                string imageChannelName = string.IsNullOrEmpty(imageChannelColorName) ? imageChannelTypeStr : imageChannelColorName;

                // A channel with neither a colour name nor a type string ends the whole mapping.
                // Later channels then get no entry, and entries already added stay in place.
                if (string.IsNullOrEmpty(imageChannelName))
                {
                    return;
                }

                imageChannelName = imageChannelName.ToLower();

                // Determine the type of the current image channel.
                ChannelType imageChannelType = channel.ChannelColor;

                List<int> indices = new List<int>();   // Will contain the indices of all potentially mapable profile channels

                // This loop iterates through all proof profile channels 
                for (int proofprofileChannelIndx = 0; proofprofileChannelIndx < proofProfileChannels.Count; proofprofileChannelIndx++)
                {
                    // Get proof profile channel name in lower-case
                    String profileChannelName = proofProfileChannels[proofprofileChannelIndx].ChannelName;

                    // strip Multi ICC: prefix
                    const string multiICCPrefixLower = "multi icc: ";
                    if (imageChannelName.StartsWith(multiICCPrefixLower))
                    {
                        imageChannelName = imageChannelName.Replace(multiICCPrefixLower, string.Empty);
                    }
                    string profileChannelNameLower = profileChannelName.ToLower();

                    // if image is CustomColor, look for "Multi ICC: spotcolorname"
                    // else look for a match between spotcolorname and profile channel name
                    if (imageChannelType == ChannelType.CustomColor || profileChannelNameLower.Contains(imageChannelName))
                    {
                        // if the name contains Multi ICC:, remove it before matching.
                        if (profileChannelNameLower.StartsWith(multiICCPrefixLower))
                        {
                            profileChannelNameLower = profileChannelNameLower.Replace(multiICCPrefixLower, string.Empty);
                        }

                        // exact math names - otherwise a '5C spot types cannot be differentiated from black, etc.
                        // - spot colors in profile follow the pattern Multi ICC: spotcolorname
                        // - spot color names in images follow the pattern spotcolorname, plus potentially layername, etc.
                        if (profileChannelNameLower == imageChannelName)
                        {
                            indices.Add(proofprofileChannelIndx);
                        }
                    }
                }

                // none of the managed ink colors match, try over all channels
                if (indices.Count <= 0)
                {
                    for (int proofprofileChannelIndx = 0; proofprofileChannelIndx < proofProfileChannels.Count; proofprofileChannelIndx++)
                    {
                        // Get proof profile channel name in lower-case
                        String profileChannelName = proofProfileChannels[proofprofileChannelIndx].ChannelName;

                        // strip Multi ICC: prefix
                        const string multiICCPrefixLower = "multi icc: ";
                        if (imageChannelName.StartsWith(multiICCPrefixLower))
                        {
                            imageChannelName = imageChannelName.Replace(multiICCPrefixLower, string.Empty);
                        }
                        string profileChannelNameLower = profileChannelName.ToLower();

                        // profileChannelName can be the Multi ICC channel without the prefix -> exact match
                        // or the Multi ICC channel with the prefix -> strip and match
                        // or a non-ICC channel with exact name -> exact match
                        if (imageChannelType == ChannelType.CustomColor)
                        {
                            if (profileChannelNameLower.StartsWith(multiICCPrefixLower))
                            {
                                profileChannelNameLower = profileChannelNameLower.Replace(multiICCPrefixLower, string.Empty);
                            }
                            if (profileChannelNameLower == imageChannelName)
                            {
                                indices.Add(proofprofileChannelIndx);
                            }
                        }
                        else
                        {
                            // Histogram does not handle the prefix though for historical reasons
                            // the simulation has measurement names without it, so allow a match for CMYK channel
                            if (profileChannelNameLower.Contains(imageChannelName.ToLower()))
                            {
                                indices.Add(proofprofileChannelIndx);
                            }
                        }
                    }
                }
                // Every image channel reached gets an entry, possibly an empty list, so table keys
                // run 0..n-1 unless the early return above fires.
                imageChannelsToProfileChannelsLUT.Add(imageChannelIndx, indices);
            }
        }

        #endregion

        #region GetPrintableArea

        /// <summary>
        /// Get printable area of the job whether jobsize
        /// is equal to printer printable area or streched in case of prepress.
        /// </summary>
        /// <param name="job">Job for calculating PrintableArea</param>        
        /// <param name="paperSizeSettings">Media Size properties</param>
        /// <param name="printerTypeSettings">printer type properties</param>
        /// <param name="unitList">Unit list available</param>
        /// <param name="printableArea">Printable Area Realated to Job </param>
        /// <returns>QUARORIOResult object</returns>
        public IQuarorioResult GetPrintableArea( IJobElement job, PaperSizeSettings paperSizeSettings, PrinterTypeSettings printerTypeSettings, Dictionary<LengthUnit, Guid> unitList, out RectangleF printableArea )
        {
            printableArea = new System.Drawing.RectangleF();

            if ( job == null || !(job is IJob ) )
            {
                return QuarorioResultFactory.GetErrorFromException( new ArgumentException() );
            }

            if ( job.Layout == null || job.Layout.UnitID == Guid.Empty )
            {
                return QuarorioResultFactory.GetErrorFromException( new ArgumentException( "No unit defined to convert" ) );
            }

            IJob curJob = job as IJob;

            // First Position of the related PaperMedia -> rotated, rolled or singled
            IJobPaperSettings jobPaperSettings = curJob.PaperSettings;
            // The area's origin is at the left and top margins, and GetPaperSizes subtracts all
            // margins from its size. So a 210x297 sheet with 10 mm margins gives X=10, Y=10 and a
            // 190x277 area.
            printableArea.X = (float)jobPaperSettings.LeftMargin;
            printableArea.Y = (float)jobPaperSettings.TopMargin;

            float paperWidth = 0;
            float paperHeight = 0;

            // withMargins is true, so the returned size is already net of margins. The bool result
            // is not checked because GetPaperSizes only ever returns true.
            GetPaperSizes( PhysicalUnitsConverter.GetUnitFromID( curJob.Layout.UnitID, unitList ), unitList, curJob.PaperSettings,
                paperSizeSettings, printerTypeSettings, true, out paperWidth, out paperHeight );

            printableArea.Width = paperWidth;
            printableArea.Height = paperHeight;

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Get paper sizes
        /// </summary>
        public bool GetPaperSizes(
            LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList,
            IJobPaperSettings jobPaperSettings, PaperSizeSettings paperSizeSettings, PrinterTypeSettings printerTypeSettings,
            bool withMargins, out float width, out float height )
        {
            // Both pools store sizes in their own unit. Paper dimensions are converted into
            // defaultUnit. Margins and roll lengths are used without conversion, so they are taken
            // to be in defaultUnit already.
            LengthUnit paperSizeUnit = PhysicalUnitsConverter.GetUnitFromID( paperSizeSettings.Unit, unitList );
            LengthUnit printerTypeUnit = PhysicalUnitsConverter.GetUnitFromID( printerTypeSettings.Unit, unitList );

            width = 0;
            height = 0;
            double leftmargin = 0;
            double topmargin = 0;


            if ( withMargins )
            {
                // Margins on both sides are subtracted. For example, 210 mm paper with 5 mm left
                // and right margins gives a width of 200.
                leftmargin = jobPaperSettings.LeftMargin + jobPaperSettings.RightMargin;
                topmargin = jobPaperSettings.TopMargin + jobPaperSettings.BottomMargin;
            }

            // Roll paper has no fixed height. The height is either the fixed length or the maximum
            // fixed length, less the top and bottom margins.
            if ( paperSizeSettings.Roll )
            {
                // Width
                width = (float)(UnitConverter.Convert( paperSizeSettings.Width, paperSizeUnit, defaultUnit ) - leftmargin);
                if (jobPaperSettings.FixedLength)
                {
                    height = (float)(jobPaperSettings.FixedLengthSize - topmargin);
                }
                else
                {
                    height = (float)(jobPaperSettings.MaxFixedLength - topmargin);
                }              
            }
            else
            {
                switch ( jobPaperSettings.PaperOrientation )
                {
                    // Landscape swaps the paper's width and height.
                    case PaperOrientation.Landscape:
                        width = (float)(UnitConverter.Convert( paperSizeSettings.Height, paperSizeUnit, defaultUnit ) - leftmargin);
                        height = (float)(UnitConverter.Convert( paperSizeSettings.Width, paperSizeUnit, defaultUnit ) - topmargin);
                        break;

                    case PaperOrientation.Portrait:
                        width = (float)(UnitConverter.Convert( paperSizeSettings.Width, paperSizeUnit, defaultUnit ) - leftmargin);
                        height = (float)(UnitConverter.Convert( paperSizeSettings.Height, paperSizeUnit, defaultUnit ) - topmargin);
                        break;

                    default:
                        width = (float)(UnitConverter.Convert( paperSizeSettings.Width, paperSizeUnit, defaultUnit ) - leftmargin);
                        height = (float)(UnitConverter.Convert( paperSizeSettings.Height, paperSizeUnit, defaultUnit ) - topmargin);
                        break;
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Method to create frames based on the given file information and patternId
        /// </summary>
        /// <param name="fp">
        /// fileInfos - list of ImageFileInfo (containing unique code and url for image)
        /// patternId - current imposition pattern
        /// defJobElementsXml - Xml containing default settings for job elements
        /// step - one step   
        /// unitList - system unit lists
        /// stripPool - system strip pool
        /// iop - Interop
        /// createPlatformIndependentImages - createPlatformIndependentImages setting
        /// spotColorSets - spotcoloursets to use
        /// smoothingType - smoothing mode or off to use
        /// oversamplingType - over-sampling method
        /// standard - wf printing standard
        /// overprintKnockoutType - overprintKnockout
        /// reScaleType - rescaling option off, down or up
        /// channelsToRemove - remove channels in wf setup
        /// dbFileSettings - database engine type
        /// systemName - application name
        /// defaultsvaleType - unit for default job settings, preferably derived from printer
        /// noUIStampPrefix stamp prefix
        /// </param>
        /// <returns>Frames list of eligable frames, 
        /// QuarorioResultFactory Result error if all fails</returns>
        public IQuarorioResult NewFrames(QuarorioFrameParameters fp, IHfServiceSystem env, out List<IFrame> frames)
        {
            frames = new List<IFrame>();

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            try
            {
                // create elementsAdditional all IJobElements(which may define defaults) to be added to imported job data
                DefaultAdditionalJobElements elementsAdditional = new DefaultAdditionalJobElements();

                JobElementFactory catchedElmId = new JobElementFactory();

                // The defaults must be parsed before any frame is built, because each frame is
                // created from these default elements.
                result = GetColorProofConstraints(catchedElmId, elementsAdditional, fp.UnitID, fp.DefJobElementsXml,
                                                  env.HotfolderPools.UnitsDictionary, env.HotfolderPools.StripPool.GetStrips(),
                                                  fp.DefaultScaleType);

                if (!result.Succeeded)
                {
                    return result;
                }

                //prepare pattern ,size, enhancement and standard ids
                ProccessingParamsIDs procParams = new ProccessingParamsIDs();
                procParams.CaliContainerID = System.Guid.Empty;
                procParams.PrinterID = Guid.Empty;
                procParams.StandardDetailID = fp.Standard.StandardDetailID;
                procParams.Standard = fp.Standard;

                var dbFileSettings = ((IDbCommon)env.HotfolderDb.DBCommon).GetDbFileSettings();

                List<ImageFileGroup> fileGroups;
                result = JobManager.GroupImagesForJobs(fp.FileInfos, fp.PatternID, dbFileSettings, env.Interop.HFTools, out fileGroups, fp.Workflow.RipSettings.DontRipPhotoshopEps, fp.Workflow.RipSettings.AdvancedRipProperties);

                if (!result.Succeeded)
                {
                    return result;
                }

                // Prepare Visitors First
                JMSystemDefaults systemDefaults = new JMSystemDefaults(env.DbInfoCache);

                result = systemDefaults.SetLengthUnit(fp.UnitID , env.HotfolderPools.UnitsDictionary);
                if (!result.Succeeded)
                {
                    return result;
                }

                // Create JobTreeBuilder
                IJobTreeBuilder jtb = JobTreeBuilderFactory.GetJobTreeBuilder( catchedElmId, env.Interop, env.HotfolderPools.UnitsDictionary, systemDefaults, fp.DefaultScaleType, fp.DefaultEngine, env.HotfolderDb.DBCommon, env.PathTranslator );

                //prepare Post Processing visitors
                IList<IVisitorLauncher<IJobElement>> visitors = BuiltFramePostProcessingChain(fp, env);

                // Each file group becomes one frame. A failure to create a frame aborts the whole
                // call, and frames built so far stay in the list.
                foreach (ImageFileGroup g in fileGroups)
                {
                    //Create a frame for each group
                    IFrame frameVal = null;

                    jtb.JobProccessingParameters = procParams;
                    jtb.FileSystemFolder = env.HotfolderDb.GetInstalationPath();
                    result = jtb.CreateFrame(g, elementsAdditional, null, procParams, fp.Workflow.RipSettings, null, fp.Workflow, fp.PatternID, out frameVal);
                    if (!result.Succeeded)
                    {
                        return result;
                    }

                    if (fp.Workflow != null)
                    {
                        foreach (IJobElement jobElement in frameVal.ReadOnlyChildsList)
                        {
                            IImage image = jobElement as IImage;
                            if (image != null)
                            {
                                // Only images that will be ripped get the workflow's media box,
                                // and their bounding box is recomputed from it.
                                if (ImageTool.IsRipCandidate(image))
                                {
                                    image.Layout.MediaBox = fp.Workflow.ImageProcessSettings.MediaBox;
                                    CPTypes.Layout.BoundingBox.SetBoundingBoxForElement(image, env.HotfolderPools.UnitsDictionary, env.Interop.HFTools);
                                }                               
                            }
                        }

                        var workflowImportVisitor = VisitorFactory.GetWorkflowToJobPropertiesMappingVisitor(fp.Workflow, env.HotfolderPools.StripPool);
                        result = workflowImportVisitor.Start(frameVal);
                        if (!result.Succeeded)
                        {
                            // A frame whose workflow mapping fails is skipped without stopping the
                            // other groups. The failed result is kept unless a later group
                            // overwrites it.
                            continue;
                        }
                    }

                    bool bVisitorFailed = false;
                    foreach (IVisitorLauncher<IJobElement> visitor in visitors)
                    {
                        if (visitor == null)
                        {
                            Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "NewFrames", "Post processing visitor is null. Invalid Frames will be created!!"));
                            continue;
                        }
                        
                        // Start PreProcessingChainVisitor
                        result = visitor.Start(frameVal);
                        // If any post-processing visitor fails, the frame is left out. The failed
                        // result is still returned if this was the last group.
                        if (!result.Succeeded)
                        {
                            bVisitorFailed = true;
                            break;// workflow loop break                   
                        }                        
                    }

                    if (!bVisitorFailed)
                    {
                        // This runs only for frames that passed every visitor. It marks images
                        // with more than 128 channels, and their frame, so callers can reject
                        // them.
                        CheckChannelCount(frameVal);

                        frames.Add(frameVal);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception throws away every frame built so far, so callers get all of them
                // or none.
                Logging.LogException(ex);
                frames.Clear();
                result = QuarorioResultFactory.GetErrorFromException(ex);
            }
                
            return result;
        }

        public static void DebugChannelList(string name4Print, IJob job)
        {
        }

        #region WorkflowJobCompletion

        public IQuarorioResult CompleteWorkflowJob(IDbInfoCache dbInfoCache, ISpotColorCache spotColorCache, IWorkflowCache workflowCache, IInterop interop,
          string installationPath, ScreenSizeUnit freqUnit, IPrinterCalibrationPool printerCalibrationPool, ref IJob job, bool areSpotColorSetsDefinedByConnect, IWorkflowSystem system, ICPSystemDefaults defaults)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            IProductInfo productInfo = system.ProductInfo;
            IDbCommon dbCommon = system.SystemDB.DBCommon;

            ISpotSetTool spotSetTool = system.SpotSetTool;
            IDb3Connector spotDb3Connector = system.WorkflowPools.SpotDb3Connector;

            bool AlternateColorSpace = UpdateSpotColorInfoBase.GetUseAlternateColorspace(dbInfoCache);

            try
            {
                IList<IVisitorLauncher<IJobElement>> vLs = new List<IVisitorLauncher<IJobElement>>();
                vLs.Add(new ChannelVisitor(system));
                vLs.Add(VisitorFactory.GetCompletedWorkflowJobColorProcessVisitor(workflowCache, system.WorkflowPools.StdPool, interop, system.WorkflowPools.StripPool, system.WorkflowPools.Units, system.WorkflowPools.PaperPool, system.WorkflowPools.PrinterPool, system.WorkflowPools.MeasurementDevicePool, system.ProductInfo, system.PathTranslator, dbCommon));

                // linear eye should be applied after spotcolor and channel context have been set
                vLs.Add(VisitorFactory.GetRIPChannelsVisitor());

                vLs.Add(VisitorFactory.GetDotProofEnablerVisitor(productInfo, system.WorkflowPools.PrinterTypePool, system.WorkflowPools.PrinterPool, workflowCache));

                // The job's ID is passed where a frame ID is expected.
                Guid frameID = job.ID;

                if (dbCommon.UseScreeningParametersFromFrame(frameID))
                {
                    vLs.Add(VisitorFactory.GetWorkflowToJobDescreeningMappingVisitor(workflowCache, freqUnit));
                }

                if (!areSpotColorSetsDefinedByConnect)
                {
                    Guid workflowId = Guid.Empty;
                    ProcessDefinition processDefinition = null;

                    // Only the first image frame supplies the workflow and process definition. If
                    // it has no image, the process definition stays null.
                    foreach (IJobElement currentChild in job.ReadOnlyChildsList)
                    {
                        IFrame currentFrame = currentChild as IFrame;

                        if (currentFrame == null || !FrameUtil.IsImageFrame(currentFrame))
                        {
                            continue;
                        }

                        workflowId = currentFrame.WorkflowID;

                        IImage imageFromSubstrate = FrameUtil.GetImageFromFrame(currentFrame);

                        if (imageFromSubstrate == null)
                            break;

                        processDefinition = imageFromSubstrate.SourceImageDescription.ProcessDefinition;

                        break;
                    }

                    // if there is no workflow assigned job, we assume that is a force tool and not a process tool
                    IWorkflow workflow = null;
                    // With no workflow ID, the job is treated as a force tool, and channel mapping
                    // runs without a workflow.
                    if (!workflowId.Equals(Guid.Empty))
                    {
                        workflow = workflowCache.Get(workflowId);
                    }

                    IChannelMappingProvider channelMappingProvider = ChannelMappingProvider.Create(system.SystemDB.DBCommon, workflow, processDefinition);

                    IVisitorLauncher<IJobElement> updateSpotColorInfoVisitor = VisitorFactory.GetUpdateSpotColorInfoVisitor(installationPath, spotDb3Connector, spotSetTool, spotColorCache, printerCalibrationPool, system.WorkflowPools.CaliContainers, system.WorkflowPools.PrinterTypePool, system.WorkflowPools.PrinterPool, system.WorkflowPools.InkPool, productInfo, interop, system.WorkflowPools.StripPool, system.SystemDB.DBCommon, channelMappingProvider, AlternateColorSpace);
                    vLs.Add(updateSpotColorInfoVisitor);

                    PrinterBase printer = system.WorkflowPools.PrinterPool.GetPrinter(job.Printer);

                    // Proofing Spot colors just needs to be performed once per Job due to its exchanging functionality. 
                    if (printer.PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId)
                    {
                        IVisitorLauncher<IJobElement> workflowJobSpotColorExchangeForImpositionProoferVisitor = VisitorFactory.GetWorkflowJobSpotColorExchangeForImpositionProoferVisitor();
                        if (workflowJobSpotColorExchangeForImpositionProoferVisitor != null)
                            vLs.Add(workflowJobSpotColorExchangeForImpositionProoferVisitor);
                    }
                }

                IVisitorLauncher<IJobElement> whiteImageChannelContextVisitor = VisitorFactory.GetWhiteImageChannelContextVisitor();
                if (whiteImageChannelContextVisitor != null)
                    vLs.Add(whiteImageChannelContextVisitor);

                IVisitorLauncher<IJobElement> imageProcessingJobBackgroundVisitor =
                    VisitorFactory.GetCompletedWorkflowJobWorkflowToImageBackgroundMappingVisitor(workflowCache);

                if (imageProcessingJobBackgroundVisitor != null)
                    vLs.Add(imageProcessingJobBackgroundVisitor);

                IVisitorLauncher<IJobElement> imageProcessingJobCutCreationVisitor =
                    VisitorFactory.GetCutJobCreationVisitor(system.WorkflowPools.PrinterTypePool, system.WorkflowPools.PrinterPool, productInfo);

                if (imageProcessingJobCutCreationVisitor != null)
                    vLs.Add(imageProcessingJobCutCreationVisitor);

                vLs.Add(new PostProcessWfPrintOrderVisitor(interop, system.SystemDB.Entities));

                vLs.Add(VisitorFactory.GetCompletedWorkflowJobPrinterPaperVisitor(system, defaults, spotSetTool, printerCalibrationPool, productInfo, interop, spotColorCache, dbInfoCache));

                vLs.Add(VisitorFactory.GetCompletedWorkflowJobProcessIdentifierVisitor(system.WorkflowPools.PaperPool, system.WorkflowPools.PrinterPool, defaults.DefaultUnit, system.WorkflowPools.Units, interop, system.PathTranslator));

                IVisitorLauncher<IJobElement> completedWorkflowJobLayerJobRemovalVisitor = VisitorFactory.GetLayerJobRemovalVisitor(productInfo);
               
                // The layer job related visitor is added only together with the removal visitor.
                if (completedWorkflowJobLayerJobRemovalVisitor != null)
                {
                    vLs.Add(completedWorkflowJobLayerJobRemovalVisitor);
                    vLs.Add(VisitorFactory.GetLayerJobRelatedVisitor(system.WorkflowPools.PrinterTypePool, system.WorkflowPools.PrinterPool, system.WorkflowPools.CaliContainers, productInfo));
                }

                DebugChannelList("StartWFPost", job);
                // The visitors run in the order they were added, and the first failure stops the
                // chain. The job may then be partly completed.
                foreach (IVisitorLauncher<IJobElement> vl in vLs)
                {
                    if (vl != null)
                    {
                        result = vl.Start(job);
                        if (!result.Succeeded)
                        {
                            return result;
                        }
                        DebugChannelList(vl.ToString(), job);
                    }
                }
                DebugChannelList("EndWFPost", job);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                result = QuarorioResultFactory.GetErrorFromException(ex);
            }
            return result;
        }

        public IQuarorioResult CompletePreRIPWorkflowJob(IWorkflowCache workflowCache, ref IJob job)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            try
            {
                IList<IVisitorLauncher<IJobElement>> vLs = new List<IVisitorLauncher<IJobElement>>();

                // The visitor receives the job by ref.
                vLs.Add(VisitorFactory.GetCompletedWorkflowJobRipCompletitionVisitor(workflowCache, ref job));

                foreach (IVisitorLauncher<IJobElement> vl in vLs)
                {
                    result = vl.Start(job);
                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                result = QuarorioResultFactory.GetErrorFromException(ex);
            }
            return result;
        }
        #endregion

        #region SyncStripChannels

        public IQuarorioResult SyncStripChannels(IList<IFrame> frameCollection, IStripPool stripPool)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            try
            {
                // Ensure the Spot Strips Channel Info are consistent with the CH SpotColor
                foreach (Frame currentFrame in frameCollection)
                {
                    ImageAddOnHelper addOnHelper = new ImageAddOnHelper(currentFrame, stripPool);

                    foreach (IJobElement jobElement in currentFrame.ReadOnlyChildsList)
                    {
                        if (jobElement is IStrip)
                        {
                            addOnHelper.CompleteSpotStrip(jobElement as IStrip);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = QuarorioResultFactory.GetErrorFromException(ex);
            }
            return result;
        }

        #region SyncJobStripChannels
        public IQuarorioResult SyncJobStripChannels(IJob job, IStripPool stripPool)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            try
            {
                IList<IImage> imageCollection = new List<IImage>();

                foreach (IFrame frame in job.ReadOnlyChildsList.OfType<IFrame>())
                {
                    foreach (IImage image in frame.ChildsList.OfType<IImage>())
                    {
                        imageCollection.Add(image);
                    }
                }

                // Ensure the Spot Strips Channel Info are consistent with the CH SpotColor
                foreach (IFrame frame in job.ReadOnlyChildsList.OfType<IFrame>())
                {
                    // Same rule: every frame child of the job must be a concrete Frame.
                    foreach (IJobStrip strip in (frame as Frame).ChildsList.OfType<IJobStrip>())
                    {
                        // Each strip is matched to an image with the same standard detail. If none
                        // exists, the first image of the job is used. That index throws when the
                        // job has no images, and the catch turns this into an error result.
                        IImage matchingImageForStrip = imageCollection.FirstOrDefault(i => i.ColorProcess.StandardDetailID == strip.ColorProcess.StandardDetailID);

                        if (matchingImageForStrip == null)
                            matchingImageForStrip = imageCollection[0];

                        ImageAddOnHelper addOnHelper = new ImageAddOnHelper(matchingImageForStrip, stripPool);
                        addOnHelper.CompleteSpotStrip(strip);
                    }
                }
            }
            catch (Exception ex)
            {
                result = QuarorioResultFactory.GetErrorFromException(ex);
            }
            return result;
        }
        #endregion
        #endregion

        #region Job Cloning

        #region ChangeJobIDs
        /// <summary>
        /// change all IDs in job with the same replaced ID because of same old ID.
        /// </summary>
        /// <param name="job">contains the job whose IDs should be changed</param>
        /// <returns>return the job with changed IDs</returns>
        public IQuarorioResult ChangeJobIDs(IJob job)
        {
            // _replacedIDs is rebuilt on every call, so the old-to-new mapping only covers the job
            // passed in here. ReplacedIDs exposes that mapping to callers afterwards.
            job.Created = DateTime.Now;
            _replacedIDs = new Dictionary<Guid, Guid>();
            // This must run before the side-job and layer-job passes below, because they look up
            // new IDs in _replacedIDs.
            ChangeJobElementID(job);

            IList<ISideJob> sideJobs = new List<ISideJob>();
            CollectSpecificJobElements(job, ref sideJobs);

            foreach (ISideJob sideJob in sideJobs)
            {
                sideJob.MainJobID = job.ID;
            }

            IList<ILayerJob> layerJobs = new List<ILayerJob>();
            CollectSpecificJobElements(job, ref layerJobs);
            foreach (ILayerJob layerJob in layerJobs)
            {
                //we keep the same ID for the 0 layer (the base job layer)
                if (layerJob.LayerOrder == 0)
                {
                    layerJob.ID = job.ID;
                }
                //changes the related layers to the new layer
                if (layerJob.RelatedLayers != null && layerJob.RelatedLayers.Count > 0)
                {
                    List<Guid> tempRelatedLayers = new List<Guid>();
                    foreach (Guid layer in layerJob.RelatedLayers)
                    {
                        if (layer != Guid.Empty)
                            tempRelatedLayers.Add(this._replacedIDs[layer]);
                    }
                    layerJob.RelatedLayers = tempRelatedLayers;
                }
                //changes the related proof layer
                if (layerJob.RelatedTo != Guid.Empty)
                {
                    // As above, RelatedTo must name an element inside this job, or the lookup
                    // throws.
                    layerJob.RelatedTo = this._replacedIDs[layerJob.RelatedTo];
                }
            }

            IList<IJobElement> childs = job.ReadOnlyChildsList;
            if (childs == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            foreach (IJobElement child in childs)
            {
                if (child is IFrame)
                {
                    IList<IJobElement> frameChildren = (child as IFrame).ReadOnlyChildsList;
                    if (frameChildren != null)
                    {
                        foreach (IJobElement frameChild in frameChildren)
                        {
                            if (frameChild is IImage)
                            {
                                // Each entry maps an old ID to its new ID. An entry whose new ID
                                // equals this image's ID is the one that gave the image its ID
                                // during ChangeJobElementID, so its key is the image's old ID.
                                foreach (KeyValuePair<Guid, Guid> id in _replacedIDs) //replace the RelatedFrameID in the Cutimages
                                {
                                    if (id.Value == frameChild.ID) //replace the RelatedFrameID with the new ID
                                    {
                                        foreach (ISideJob sideJob in sideJobs)
                                        {
                                            foreach (IJobElement jobElement in sideJob.ReadOnlyChildsList)
                                            {
                                                if (jobElement is ICutImage)
                                                {
                                                    ICutImage cutImage = jobElement as ICutImage;
                                                    // Cut images in side jobs still hold the image's old
                                                    // ID as RelatedFrameID, so they are pointed at the
                                                    // owning frame's new ID instead.
                                                    if (id.Key == cutImage.RelatedFrameID)
                                                    {
                                                        cutImage.RelatedFrameID = child.ID;
                                                    }
                                                }
                                            }
                                        }

                                        // we setting the new frame ID directly in the dictionary in case the Frame is appearing after the Image
                                        _replacedIDs[id.Key] = child.ID;
                                        break;
                                    }
                                }

                                // The first image in a frame takes the frame's ID. Only that first
                                // image is handled, because of the break that follows.
                                frameChild.ID = child.ID;
                                break;
                            }
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess(); ;
        }
        #endregion
        #endregion

        #region ChangeUnit
        /// <summary>
        /// Change Length Unit
        /// </summary>
        public IQuarorioResult ChangeUnit( ScreenSizeUnit screenUnit, LengthUnit unit, Dictionary<LengthUnit, Guid> unitList, IJobElement jobElement )
        {
            var result = QuarorioResultFactory.GetSuccess();
            result = VisitorFactory.GetUnitVisitor( screenUnit, unit, unitList ).Start( jobElement );

            return result ;
        }
        #endregion

        #region PrivateMethods

        #region PaperVisitor
        /// <summary>
        /// Responsible for creating and starting the paper visitor.
        /// </summary>
        /// <param name="curJob">the job to work with</param>
        /// <param name="printerPool">the printer pool</param>
        /// <param name="unitPool">unit pool</param>
        /// <returns></returns>
        private IQuarorioResult PaperVisitor( IJob job, IPrinterPool printerPool, IPaperPool paperPool, IPrinterTypePool printerTypePool, IUnitPool unitPool )
        {
            IQuarorioResult result;
            result = VisitorFactory.GetPaperSizeVisitor( printerPool, paperPool, printerTypePool, unitPool ).Start(job);

            if ( !result.Succeeded ) Logging.LogMessage( "Failed to start PaperVisitor for imported job" );

            return result;
        }
        #endregion

        #region JobSizeVisitor
        /// <summary>
        /// Responsible for creating and starting the job size visitor.
        /// </summary>
        /// <param name="curJob">the job to work with</param>
        /// <param name="printerPool">the printer pool</param>
        /// <param name="unitPool">unit pool</param>
        /// <returns></returns>
        private IQuarorioResult JobSizeVisitor( IJob job, IPaperPool paperPool, IPrinterPool printerPool, IUnitPool unitPool )
        {
            IQuarorioResult result;
            RectangleF printableArea;
            // GetPrintableArea's result is ignored. On failure, the JobSizeVisitor runs with an
            // empty rectangle.
            PaperSizeSettings paperSizeSettings = paperPool.GetPaperSizeSettings( job.PaperSizeID );
            PrinterBase printer = printerPool.GetPrinter( job.Printer );

            GetPrintableArea( job, paperSizeSettings, printer.PrinterTypeSettings, unitPool.GetPoolDic(),
                out printableArea );

            result = VisitorFactory.GetJobSizeVisitor( printableArea, paperSizeSettings ).Start( job );

            if ( !result.Succeeded ) Logging.LogMessage( "Failed to start JobSizeVisitor for imported job" );

            return result;
        }
        #endregion

        #region JobAddOnGroup
        /// <summary>
        /// Add a call for job add on group in sequence
        /// </summary>
        /// <param name="curJob">the job to work with</param>
        /// <param name="printerPool">the printer pool</param>
        /// <param name="unitPool">unit pool</param>
        /// <param name="paperPool">paper pool</param>
        /// <returns>Any error/success specified</returns>
        private IQuarorioResult JobAddOnGroup(IJob job, IMainPools mainPools, IPrinterPaperPools printerPaperPools, IPrinterTypePool printerTypePool, IPrinterPool printerPool, IUnitPool unitPool, IPaperPool paperPool, ICPSystemDefaults defaults)
        {
            IQuarorioResult result;
            try
            {
                result = JobAddOnVisitor( job, mainPools, printerPaperPools, printerPool, defaults );
                // Job Size must be recalculated after Add On Position has been set!
                if ( result.Succeeded )
                {
                    result = JobSizeVisitor( job, paperPool, printerPool, unitPool );
                }

                if ( result.Succeeded )
                {
                    result = SideJobGroup( job, printerTypePool, printerPool );
                }
            }
            catch ( Exception ex )
            {
                result = QuarorioResultFactory.GetErrorFromException( ex );
            }

            return result;
        }
        #endregion

        #region JobAddOnVisitor
        private IQuarorioResult JobAddOnVisitor( IJob job, IMainPools mainPools, IPrinterPaperPools printerPaperPools, IPrinterPool printerPool, ICPSystemDefaults defaults )
        {
            IQuarorioResult result = VisitorFactory.GetJobAddOnLayoutPositionVisitor( mainPools.Units, printerPaperPools.PaperPool, printerPool, defaults.DefaultUnit ).Start( job );
            if ( !result.Succeeded ) Logging.LogMessage( "Failed to start JobAddOnVisitor for imported job" );
            return result;
        }
        #endregion

        #region SideJobGroup
        private IQuarorioResult SideJobGroup( IJob job, IPrinterTypePool printerTypePool, IPrinterPool printerPool )
        {
            IQuarorioResult result = VisitorFactory.GetCutJobModificationVisitor( printerTypePool, printerPool ).Start( job );
            if ( !result.Succeeded ) Logging.LogMessage( "Failed to start SideJobGroup for imported job" );
            return result;
        }
        #endregion

        #region CollectSpecificJobElements
        /// <summary>
        /// Iterate into all elements in the tree to extract all 
        /// jobelements of type T
        /// </summary>
        /// <param name="curJobElement">current Job Element in the Iteration</param>        
        /// <returns>Quarorio Object</returns>
        private IQuarorioResult CollectSpecificJobElements<T>( IJobElement curJobElement, ref IList<T> specificJobElementCollection ) where T : class
        {
            // A matching element is collected but not searched further, so nested elements of the
            // same type under it are not found.
            if ( curJobElement is T )
            {
                specificJobElementCollection.Add( curJobElement as T );
            }
            else if ( curJobElement is IChilds )
            {
                foreach ( IJobElement element in ( curJobElement as IChilds ).ReadOnlyChildsList )
                {
                    CollectSpecificJobElements<T>( element, ref specificJobElementCollection );
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region Get Channel List
        private List<IChannel> GetChannelList(IEnumerable<IChannel> imageChannels)
        {
            List<IChannel> result = new List<IChannel>();
            foreach (IChannel currentChannel in imageChannels)
            {
                result.Add(currentChannel);
            }

            return result;
        }
        #endregion

        #region Replace Job Element IDs
        /// <summary>
        /// change job element ID. If the ID has changed before, use for the new ID the same value
        /// as in before. For example: frame and image has the same old ID. This causes trouble, because
        /// both cause the same new ID.
        /// </summary>
        /// <param name="jobElement">contains job element where to change the ID</param>
        private void ChangeJobElementID(IJobElement jobElement)
        {
            if (jobElement == null)
            {
                return;
            }

            // A fresh ID is drawn first. If the old ID was already seen, for example a frame and
            // its image sharing one ID, the earlier replacement is reused, so both keep sharing
            // one new ID.
            Guid originElementID = jobElement.ID;
            jobElement.ID = Guid.NewGuid();

            if (_replacedIDs.ContainsKey(originElementID))
            {
                jobElement.ID = _replacedIDs[originElementID];
            }
            else
            {
                _replacedIDs.Add(originElementID, jobElement.ID);
            }

            // The tree is walked depth-first, so a parent's old ID is recorded before any child
            // with the same old ID is reached.
            IChilds jobElementWithChilds = jobElement as IChilds;
            if (jobElementWithChilds == null)
            {
                return;
            }

            foreach (IJobElement childElement in jobElementWithChilds.ReadOnlyChildsList)
            {
                ChangeJobElementID(childElement);
            }
        }
        #endregion

        #region GetColorProofConstraints

        internal IQuarorioResult GetColorProofConstraints(JobElementFactory jobElementFactory,
            DefaultAdditionalJobElements defaultAdditionalJobElements, Guid unitID, string sDefJobElementsXml,
            Dictionary<LengthUnit, Guid> unitList, GUIControlingElement[] guiCtrlElements,
            ScaleOption defaultsvaleType)
        {
            if (string.IsNullOrEmpty(sDefJobElementsXml))
            {
                return QuarorioResultFactory.GetCustomError(Resources.ErrReadingCachedJobTemplateDefs);
            }

            // parse out element types
            XmlDocument docJobETypes = new XmlDocument();
            docJobETypes.LoadXml(sDefJobElementsXml);
            XmlNode xmlStartNode = XmlTool.GetXmlNode(docJobETypes.DocumentElement, "Job|JobStrip");
            XmlNode xmlLabelJobNode = XmlTool.GetXmlNode(docJobETypes.DocumentElement, "Job|Label");
            XmlNode xmlStripNode = XmlTool.GetXmlNode(docJobETypes.DocumentElement, "Strip");
            XmlNode xmlLabelNode = XmlTool.GetXmlNode(docJobETypes.DocumentElement, "Label");
            XmlNode xmlMarkDescNode = XmlTool.GetXmlNode(docJobETypes.DocumentElement, "Marker|MarkDescription");
            XmlNode xmlMarksNode = XmlTool.GetXmlNode(docJobETypes.DocumentElement, "Marker|Marks");
            XmlNode xmlSharpeningNode = XmlTool.GetXmlNode(docJobETypes.DocumentElement, "Sharpening");

            // Strip, label and both marker nodes are required. Job strips, job label and
            // sharpening are optional.
            if (xmlStripNode == null || xmlLabelNode == null || xmlMarkDescNode == null || xmlMarksNode == null)
            {
                return QuarorioResultFactory.GetCustomError(Resources.ErrReadingJobTemplateConfig);
            }

            if (xmlLabelJobNode != null)
            {
                Label jobLabel = GenericXmlClassSerializer<Label>.LoadXmlFromString(xmlLabelJobNode.OuterXml);

                defaultAdditionalJobElements.DefaultJobLabel = jobLabel;

                if (jobLabel.Layout == null)
                {
                    jobLabel.Layout = new Layout(defaultsvaleType);
                    jobLabel.Layout.UnitID = unitID;
                }
            }
            if (xmlStartNode != null)
            {
                int nndx = 0;
                // Job strips are read as consecutive JobStrip siblings, and the first other
                // element stops the loop. nndx is their order in that run.
                while (xmlStartNode != null && xmlStartNode.Name == "JobStrip")
                {
                    JobStrip js = GenericXmlClassSerializer<JobStrip>.LoadXmlFromString(xmlStartNode.OuterXml);
                    foreach (GUIControlingElement t in guiCtrlElements)
                    {
                        // A GUI element is applied only if both its name and its measurement
                        // device match. The first such match wins. A job strip with no match is
                        // still added without type or size.
                        if (t.name == js.Name)
                        {
                            XmlDocument xe = new XmlDocument();
                            xe.LoadXml(t.description);
                            XmlNode xmlNode = XmlTool.GetXmlNode(xe.DocumentElement, "Params|MeasurementDeviceID");
                            Guid measDevID = new Guid(xmlNode.InnerXml);

                            if (js.MeasurementDevice == measDevID)
                            {
                                //evaluate the strip type
                                xmlNode = XmlTool.GetXmlNode(xe.DocumentElement, "Params|StripType");
                                js.TypeOfStrip = (StripType)Enum.Parse(typeof(StripType), xmlNode.InnerXml);

                                //evaluate FilePathName
                                xmlNode = XmlTool.GetXmlNode(xe.DocumentElement, "FilePathName");
                                if (xmlNode != null)
                                {
                                    js.FilePathName = xmlNode.InnerText;
                                }

                                //evaluate width and height
                                double stripWidth = XmlTool.ReadXmlNodeDouble(xe.DocumentElement, "Params|StripWidth", 0);
                                double stripHeight = XmlTool.ReadXmlNodeDouble(xe.DocumentElement, "Params|StripHeight", 0);
                                js.StripTypeID = t.id;
                                js.Layout = new Layout(stripWidth, stripHeight, defaultsvaleType);
                                // Strip unit names that cannot be parsed fall back to millimetres.
                                js.Layout.UnitID = GetUnitIDFromString(XmlTool.ReadXmlNode(xe.DocumentElement, "Params|StripUnit"), unitList);
                                //evaluate the strip type and terminate the foor
                                if (js == null)
                                    break;

                                js.Order = nndx;
                                break;
                            }
                        }
                    }
                    defaultAdditionalJobElements.DefaultJobStripList.Add((IJobStrip)js);

                    xmlStartNode = xmlStartNode.NextSibling;
                    ++nndx;
                }
            }

            IFrame frameVal = jobElementFactory.GetFrame();

            // get paper tint...
            XmlNode markNode = XmlTool.GetXmlNode(xmlMarksNode, "PaperTint");
            if (markNode != null)
            {
                PaperTint paperTint = GenericXmlClassSerializer<PaperTint>.LoadXmlFromString(markNode.OuterXml);
                frameVal.PaperTintColor = paperTint.PaperTintColor;
                frameVal.PaperTintArea = paperTint.PaperTintArea;
            }

            // get brutto mark...
            markNode = XmlTool.GetXmlNode(xmlMarksNode, "BruttoMark");
            if (markNode != null)
            {
                frameVal.BruttoMark = GenericXmlClassSerializer<BruttoMarker>.LoadXmlFromString(markNode.OuterXml);
            }

            // get netto mark...
            markNode = XmlTool.GetXmlNode(xmlMarksNode, "NettoMark");
            if (markNode != null)
            {
                frameVal.NettoMark = GenericXmlClassSerializer<NettoMarker>.LoadXmlFromString(markNode.OuterXml);
            }

            // get middle mark...
            markNode = XmlTool.GetXmlNode(xmlMarksNode, "MiddleMark");
            if (markNode != null)
            {
                frameVal.MiddleMark = GenericXmlClassSerializer<MiddleMarker>.LoadXmlFromString(markNode.OuterXml);
            }


            // get mark description
            frameVal.MarkDescription = GenericXmlClassSerializer<MarkDescripiton>.LoadXmlFromString(xmlMarkDescNode.OuterXml);

            defaultAdditionalJobElements.DefaultImageFrame = frameVal;

            if (xmlSharpeningNode != null)
            {
                defaultAdditionalJobElements.DefaultSharpening = GenericXmlClassSerializer<QUARORIO.Types.Sharpening>.LoadXmlFromString(xmlSharpeningNode.OuterXml);
            }

            // get strips
            bool bPrimer = true;
            // At most two Strip siblings are read. The first becomes the primer strip and the
            // second the derivate strip. A strip with no matching GUI element is disabled.
            for (; xmlStripNode != null && xmlStripNode.Name == "Strip"; xmlStripNode = xmlStripNode.NextSibling)
            {
                Strip strip = GenericXmlClassSerializer<Strip>.LoadXmlFromString(xmlStripNode.OuterXml);

                bool bfound = false;
                for (int i = 0; i < guiCtrlElements.Length; ++i)
                {
                    if (guiCtrlElements[i].name == strip.Name)
                    {
                        XmlDocument xe = new XmlDocument();
                        xe.LoadXml(guiCtrlElements[i].description);
                        XmlNode xmlNode = XmlTool.GetXmlNode(xe.DocumentElement, "Params|MeasurementDeviceID");
                        Guid measDevID = new Guid(xmlNode.InnerXml);

                        if (strip.MeasurementDevice == measDevID)
                        {
                            //evaluate FilePathName
                            xmlNode = XmlTool.GetXmlNode(xe.DocumentElement, "FilePathName");
                            if (xmlNode != null)
                            {
                                strip.FilePathName = xmlNode.InnerText;
                            }

                            //evaluate StripTypeID
                            strip.StripTypeID = guiCtrlElements[i].id;
                            bfound = true;
                            break;
                        }
                    }
                }
                strip.Enable &= bfound;

                if (bPrimer)
                {
                    defaultAdditionalJobElements.DefaultPrimerImageStrip = strip;
                    bPrimer = false; // there might be more than one strip (then use only the second one as the primer)
                }
                else
                {
                    defaultAdditionalJobElements.DefaultDerivateImageStrip = strip;
                    break; // we used one already so e.g. screening and color is imported only
                }
            }

            Label label = GenericXmlClassSerializer<Label>.LoadXmlFromString(xmlLabelNode.OuterXml);
            if (label.Layout == null)
            {
                label.Layout = new Layout(defaultsvaleType);
                label.Layout.UnitID = unitID;
            }
            defaultAdditionalJobElements.DefaultImageLabel = label;

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        private Guid GetUnitIDFromString(string strUnit, Dictionary<LengthUnit, Guid> unitList)
        {
            LengthUnit unit = LengthUnit.mm;
            try
            {
                unit = (LengthUnit)Enum.Parse(typeof(LengthUnit), strUnit);
            }
            catch (Exception)
            {
            }

            // The indexer throws KeyNotFoundException when the unit list has no entry for the
            // unit.
            return unitList[unit];
        }

        #region GetLabelFromXml
        /// <summary>
        /// Get Label from XmlString
        /// </summary>
        /// <param name="xml">xml description of the label </param>
        /// <returns>ILabel Object or null</returns>
        public ILabel GetLabelFromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml)) return null;
            return GenericXmlClassSerializer<Label>.LoadXmlFromString(xml);
        }
        #endregion

        #region GetXmlFromLabel
        /// <summary>
        /// Get Xml Represantation of the Label
        /// </summary> 
        /// <param name="label">Ref of Label whose content should be taken</param>
        /// <returns>String Representation of Xml</returns>           
        public string GetXmlFromLabel(ILabel label)
        {
            if (label == null) return string.Empty;

            Label labelClass = label as Label;
            if (labelClass == null) return string.Empty;

            return GenericXmlClassSerializer<Label>.SaveXmlToStringWithoutDeclaration(labelClass);
        }
        #endregion

        #region GetFrameFromXml
        /// <summary>
        /// Get Frame from XmlString
        /// </summary>
        /// <param name="xml">xml description of the frame </param>
        /// <returns>IFrame Object or null</returns>
        public IFrame GetFrameFromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml)) return null;
            return GenericXmlClassSerializer<Frame>.LoadXmlFromString(xml);
        }

        /// <summary>
        /// Get RipProperties from XmlString
        /// </summary>
        /// <param name="xml">xml description of the RipProperties </param>
        /// <returns>IRipProperties Object or null</returns>
        public IRipProperties GetRipPropertiesFromXml(string xml)
        {
            RipProperties ripProperties = null;
            if (!string.IsNullOrEmpty(xml))
            {
                XmlDataDocument ripPropertiesDoc = new System.Xml.XmlDataDocument();
                ripPropertiesDoc.LoadXml(xml);

                XmlNode advancedRipPropertiesNode = ripPropertiesDoc.SelectSingleNode("RipProperties/AdvancedRipProperties");
                AdvancedRipProperties advancedRipProperties = null;
                if (advancedRipPropertiesNode != null)
                {
                    advancedRipProperties = GenericXmlClassSerializer<AdvancedRipProperties>.LoadXmlFromString(advancedRipPropertiesNode.OuterXml);
                }

                ripProperties = GenericXmlClassSerializer<RipProperties>.LoadXmlFromString(xml);
                if (ripProperties != null)
                {
                    ripProperties.AdvancedRipProperties = advancedRipProperties;
                }
            }

            return ripProperties;
        }
        
        #endregion

        #region GetXmlFromFrame
        /// <summary>
        /// Get Xml Represantation of the Frame
        /// </summary> 
        /// <param name="frame">Frame whose content should be taken</param>
        /// <returns>String Representation of Xml</returns>
        public string GetXmlFromFrame( IFrame frame )
        {
            if ( frame == null ) return string.Empty;

            Frame frameClass = frame as Frame;
            if ( frameClass == null ) return string.Empty;

            return GenericXmlClassSerializer<Frame>.SaveXmlToStringWithoutDeclaration( frameClass );
        }
        #endregion
        #region ImageTreeXml

        private static IList<IVisitorLauncher<IJobElement>> BuiltFramePostProcessingChain(QuarorioFrameParameters fp, IHfServiceSystem env)
        {

            Guid unitID = fp.UnitID;
            string installationPath = env.HotfolderDb.GetInstalationPath();
            Dictionary<LengthUnit, Guid> unitList = env.HotfolderPools.UnitsDictionary;
            
            var curWorkflow = fp.Workflow;

            IDb3Connector spotDb3Connector = env.HotfolderPools.SpotDb3Connector;
            ISpotSetTool spotSetTool = env.SpotSetTool;
            IInterop iop = env.Interop;
            IPrinterCalibrationPool calibrationPool = env.HotfolderPools.PrinterCalibrationPool;
            ICaliContainerPool caliContainerPool = env.HotfolderPools.CaliContainers;
            IStripPool stripPool = env.HotfolderPools.StripPool;
            IDbCommon dbCommon = env.HotfolderDb.DBCommon;
            IPathTranslate pathTranslator = env.PathTranslator;

            // Please keep the following Order:

            List<IVisitorLauncher<IJobElement>> vLs = new List<IVisitorLauncher<IJobElement>>();

            // The unitlist should be ordered such that if the Go format doesn't have the unit information but the user has set the default Application unit to inches, the size computations are correct.
            IVisitorLauncher<IJobElement> lengthUnitVisitor = VisitorFactory.GetLayoutSizeVisitor(PhysicalUnitsConverter.GetUnitFromID(unitID, unitList), unitList, iop, pathTranslator);
            if (lengthUnitVisitor != null)
                vLs.Add(lengthUnitVisitor);

            bool spotColorsDefinedByHotFolder = UpdateSpotColorInfoBase.GetUseAlternateColorspace(env.DbInfoCache);
 
            IChannelMappingProvider channelMappingProvider = ChannelMappingProvider.Create(dbCommon, curWorkflow);

            // IImage.SpotcolorUpdate is called by the following. 
            IVisitorLauncher<IJobElement> updateSpotColorInfoVisitor = new UpdateSpotColorInfo(installationPath, spotDb3Connector, spotSetTool, calibrationPool, caliContainerPool, 
                                                                                               null, null, null, null, iop, stripPool, 
                                                                                               dbCommon, channelMappingProvider, spotColorsDefinedByHotFolder);

            if (updateSpotColorInfoVisitor != null)
                vLs.Add(updateSpotColorInfoVisitor);

            bool bCompleteAll = true;
            List<IEnumerable<ISpotSetItem>> matchSetWF = new List<IEnumerable<ISpotSetItem>>();
            // Each distinct spot set of the workflow's printers is collected once, using reference
            // equality. The second spot colour pass then completes all of them.
            foreach (KeyValuePair<Guid, IWFPrinterProperties> map in curWorkflow.WFPrinterSettings)
            {
                if ((null != map.Value.SpotSetItems) && !(matchSetWF.Contains(map.Value.SpotSetItems)))
                {
                    matchSetWF.Add(map.Value.SpotSetItems);
                }
            }
            IVisitorLauncher<IJobElement> vl2 = VisitorFactory.GetUpdateSpotColorInfoVisitor(installationPath, spotDb3Connector, spotSetTool, bCompleteAll, matchSetWF, calibrationPool, caliContainerPool, null, iop, stripPool, dbCommon, channelMappingProvider, spotColorsDefinedByHotFolder);
            if (vl2 != null)
                vLs.Add(vl2);

            return vLs;
        }

        private void CheckChannelCount(IFrame frame)
        {
            if (frame == null || frame.ReadOnlyChildsList == null)
                return;

            foreach (IJobElement j in frame.ReadOnlyChildsList)
            {
                if (j is IImage)
                {
                    IImage i = j as IImage;
                    if (ImageTool.GetChannelCount(i) > 128)
                    {
                        i.State = ImageState.ChannelCountExceeded;
                        frame.State = FrameState.ChannelCountExceeded;
                    }
                }
            }
        }


        #endregion
        #endregion
    }
}
