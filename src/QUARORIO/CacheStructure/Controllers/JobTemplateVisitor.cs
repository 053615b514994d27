/*
 * Applies a job template, given as XML, to a job element tree. The constructor deserializes the
 * template once. Start checks its inputs and hands the element to VisitChildPattern.VisitChild
 * with this visitor, and VisitJob does the work for a job. VisitJob sets the job purpose and
 * replaces the job's color process with one built from the calibration settings. It then resets
 * every image's color process and background channels, optionally rotates the single frame,
 * positions frames by a named template or a numeric offset, and sets the images' auto-delete flag.
 * After each rotation or offset it reruns LayoutSizeVisitor on the frame and JobSizeVisitor on the
 * job so sizes match the paper. The _whitePrelinJobContext field is set inside VisitJob and then
 * read while images are processed in the same call.
 */
using System;
using System.Drawing;
using System.Linq;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.System;
using BasicTools.Logging;
using PrintJobPurpose = QUARORIO.CPTypes.PrintJobPurpose;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;

namespace QUARORIO.CacheStructure.Controllers
{
    using Job = QUARORIO.Caching.JobElements.Job;
    /// <summary>
    /// Visitor that writes the template settings into a job, its frames and their images; most
    /// failures come back as an IQuarorioResult instead of an exception.
    /// </summary>
    [Log("Job")]
    internal class JobTemplateVisitor : VisitorBase<JobTemplateVisitor>,
                                    IVisitorLauncher<IJobElement>
    {
        #region private types

        /// <summary>
        /// Message of the ArgumentException returned by Start when the element does not implement
        /// IVisited.
        /// </summary>
        private const string VISITORINTERFACE = "Visitor interface";
        /// <summary>
        /// Message of the NullReferenceException returned by Start when it is passed a null
        /// element.
        /// </summary>
        private const string JOBELEMENT = "Job Element";
        /// <summary>
        /// Message returned by Start when the constructor left no template parameters to apply.
        /// </summary>
        private const string JOBTEMP_HASNOPARMS = "Job Template Visitor has no params to be processed!";
        /// <summary>
        /// Message of the custom error VisitJob returns when the printer cali ID is empty or
        /// resolves to no printer cali.
        /// </summary>
        private const string INVALIDPRINTERCALIID = "Invalid Printer Cali ID passed for calibration job!";
        
        #endregion
        #region private fields

        /// <summary>
        /// Template parameters deserialized in the constructor; every method reads them but none
        /// writes them, so one instance always applies the same template.
        /// </summary>
        private PelreVan.JobTemplateParams.JobTemplateParams _jobTemplateParams;
        /// <summary>
        /// Gives access to the system pools (printers, cali containers, units) and the system
        /// defaults used throughout the visit.
        /// </summary>
        private ICPSystem _iSystem;
        private IInterop _interop;
        /// <summary>
        /// Becomes true in VisitJob only when the purpose is PreLin and the prelin job type parses
        /// to White; no shown code sets it back to false.
        /// </summary>
        private bool _whitePrelinJobContext;

        #endregion

        /// <summary>
        /// Creates the visitor from the job template parameters.
        /// </summary>
        /// <param name="jobTemplateXml">Job template parameters as XML.</param>
        /// <param name="iSystem">System providing pools and defaults.</param>
        public JobTemplateVisitor(String jobTemplateXml, ICPSystem iSystem)
        {
            // An empty XML string is only traced, not rejected, so construction goes on and
            // deserialization runs; Start later returns an error if the parameters ended up null.
            TraceIf(String.IsNullOrEmpty(jobTemplateXml), TraceLevels.Error, "Job Template Visitor should not be started without params!");            _jobTemplateParams = GenericXmlClassSerializer<PelreVan.JobTemplateParams.JobTemplateParams>.LoadXmlFromString(jobTemplateXml);
            _iSystem = iSystem;
            // Kept to hand to each LayoutSizeVisitor created after a frame is rotated.
            _interop = iSystem.Interop;
        }            

        /// <summary>
        /// Start visitor.
        /// </summary>        
        /// <param name="inParameters">Job element thats visitor operates with.</param>
        /// <returns></returns>
        IQuarorioResult IVisitorLauncher<IJobElement>.Start(Caching.Interfaces.IJobElement inParameters)
        {
            // The checks below run in this order, so a visitor without parameters fails before the
            // element is looked at.
            Trace(TraceLevels.Verbose, ".Start()");
  
            if (_jobTemplateParams == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException(JOBTEMP_HASNOPARMS));    
            }
            if (inParameters == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(JOBELEMENT));
            }

            // Only elements implementing IVisited can be dispatched; any other element gets an
            // error result instead of an exception.
            if (!(inParameters is IVisited))
            {
                return QuarorioResultFactory.GetErrorFromException(
                    new ArgumentException(VISITORINTERFACE));
            }

            // The visitor passes itself so that the dispatch can call back into VisitJob for a job
            // element.
            return VisitChildPattern.VisitChild(this, inParameters);
        }

        /// <summary>
        /// Builds the background channels copied onto each image. It returns an empty
        /// BackgroundChannels unless all three settings strings are non-empty. A container rule
        /// takes precedence over everything else. Without a rule, an empty container ID on the job
        /// keeps the default channels and applies only the custom intensity. Otherwise the channels
        /// come from the cali container in the pool. VisitJob calls this before it replaces
        /// job.ColorProcess, so the container ID read here is the one the job arrived with.
        /// </summary>
        private BackgroundChannels CreateBackgroundPreferences(IJob job)
        {
            BackgroundChannels backgroundChannels = new BackgroundChannels();
            // If any one of the three strings is null or empty, no background information is
            // applied at all, even when the others are set.
            if (String.IsNullOrEmpty(_jobTemplateParams.CalibrationSettings.UseBackgroundGenerationInfoFromCali) ||
                String.IsNullOrEmpty(_jobTemplateParams.CalibrationSettings.CustomBackground) ||
                String.IsNullOrEmpty(_jobTemplateParams.CalibrationSettings.CustomBackgroundIntensity))
            {                
                return backgroundChannels;
            }
            else
            {
                // 100 is the fallback intensity whenever the setting cannot be parsed; for example
                // "abc" gives 100, while "50" gives 50.
                double customBackgroundIntensity = 100;
                // Comparison with bool.TrueString is exact and case-sensitive, so only "True"
                // counts as true and "true" counts as false.
                bool customBackground = bool.TrueString == _jobTemplateParams.CalibrationSettings.CustomBackground ? true : false;
                try
                {
                    // TryParse uses the current culture, so the decimal separator expected in the
                    // setting depends on the machine's culture settings.
                    if (!double.TryParse(_jobTemplateParams.CalibrationSettings.CustomBackgroundIntensity, out customBackgroundIntensity))
                    {
                        customBackgroundIntensity = 100;
                    }
                }
                catch (ArgumentException)
                {
                    customBackgroundIntensity = 100;
                }
                // When a rule is given, the parsed intensity is not applied; the channels come
                // only from the rule and its customized variant.
                if (!String.IsNullOrEmpty(_jobTemplateParams.CalibrationSettings.CaliContainerRule))
                {
                    // If the helper returns null, backgroundChannels stays the empty instance
                    // created above.
                    var channels = ChannelHelper.GetBackgroundChannels(DeviceCalibration.CalibrationRulesFactory.CreateEx(_jobTemplateParams.CalibrationSettings.CaliContainerRule, _jobTemplateParams.CalibrationSettings.CaliContainerCustomizedRule));
                    if (channels != null)
                    {
                        backgroundChannels = new BackgroundChannels(channels);
                    }
                }
                else if (job.ColorProcess.CaliContainerID == System.Guid.Empty)
                {
                    // The job has no cali container to read from, so only the intensity of the
                    // default channels is changed.
                    backgroundChannels.Intensity = customBackgroundIntensity;
                }
                else
                {
                    // Same exact "True" comparison as above; any other value means the custom
                    // intensity replaces the one from the cali container.
                    bool useBackground = bool.TrueString == _jobTemplateParams.CalibrationSettings.UseBackgroundGenerationInfoFromCali ? true : false;
                    var quarorioCali = _iSystem.SystemPools.CaliContainers.Get(job.ColorProcess.CaliContainerID);
                    // If the cali container yields no channels, the default empty instance is
                    // returned and the custom intensity is not applied.
                    var channels = ChannelHelper.GetBackgroundChannelsFromCali(quarorioCali);
                    if (channels != null)
                    {
                        backgroundChannels = new BackgroundChannels(channels);
                        if (!useBackground)
                        {
                            backgroundChannels.Intensity = customBackgroundIntensity;
                        }
                    }
                }
            }   
            return backgroundChannels;
        }

        /// <summary>
        /// Visitor for job.
        /// </summary>
        /// <param name="job"></param>
        public override IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            // Starts as success, so the binding branch below, which sets no result, passes the
            // check that follows it.
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            //Create Background Preferences for Simulation Job Context
            BackgroundChannels backgroundChannels = null;
            // Background channels are only built when calibration settings exist; otherwise they
            // stay null and every image gets empty channels.
            if (_jobTemplateParams.CalibrationSettings != null)
            {
                backgroundChannels = CreateBackgroundPreferences(job);
            }

            //Flag if Zero Page offset is set
            bool startPageOffsetSet;

            //Get Paper Dimensions
            PaperSizeSettings paperDims;

            //Check for white prelin context
            if (_jobTemplateParams.JobSettings != null)
            {
                //Define the job type
                if (!String.IsNullOrEmpty(_jobTemplateParams.JobSettings.Purpose))
                {
                    // Enum.Parse here is case-sensitive and not wrapped in a try block, so an
                    // unknown purpose name raises an exception from VisitJob instead of returning
                    // an error result.
                    job.Purpose = (PrintJobPurpose)Enum.Parse(typeof(PrintJobPurpose), _jobTemplateParams.JobSettings.Purpose);
                }

                //Check if White Prelin Context is active
                if (job.Purpose == PrintJobPurpose.PreLin)
                {
                    //Check if White Prelin and not normal
                    PreLinType prelinjobtype = PreLinType.NotSpecified;
                    // If CalibrationSettings is null, reading PrelinJobType throws inside this try
                    // block, and the catch below turns that into NotSpecified.
                    try
                    {                        
                        prelinjobtype = (PreLinType)Enum.Parse(typeof(PreLinType), _jobTemplateParams.CalibrationSettings.PrelinJobType);
                    }
                    catch (Exception e)
                    {
                        // A missing or unknown prelin type is logged and treated as NotSpecified,
                        // which keeps the white prelin context off.
                        Logging.LogException(e);
                        prelinjobtype = PreLinType.NotSpecified;
                    }
                    if (prelinjobtype == PreLinType.White)
                    {
                        // Every image loop below reads this flag: it forces empty background
                        // channels, changes the white channels and disables scaling.
                        _whitePrelinJobContext = true;
                    }
                }
            }      

            //Check for ColorProcess
            if(_jobTemplateParams.CalibrationSettings != null)
            {
                //Check for cali definition
                var caliContainerId = new Guid(_jobTemplateParams.CalibrationSettings.CaliContainerID);
                // A new color process is built for the job and replaces any existing one at the
                // end of this block.
                var colorProcess = new QUARORIO.CP.Proxy.ColorProcessCalibration();
                //StandardDeviceLink profile in JobContext
                if (!string.IsNullOrEmpty(_jobTemplateParams.CalibrationSettings.CaliContainerBinding))
                {
                    // An XML binding in the template takes precedence over both IDs; in that
                    // branch neither container ID nor printer cali ID is checked.
                    var caliContinerBinding = new CP.CaliContainers.CaliContainer.Binding();
                    caliContinerBinding.SetXml(_jobTemplateParams.CalibrationSettings.CaliContainerBinding);
                    // No result is taken from this call, so the success created at the start of
                    // VisitJob is what the check below sees.
                    colorProcess.SetCalibrationBinding(caliContinerBinding,null);
                }                
                //Some simulation use cases
                else if (caliContainerId == System.Guid.Empty)
                {
                    //Check for no printer on passed custom cali
                    Trace(TraceLevels.Error, "suspicious Cali Container ID passed for calibration job!");
                     
                    //Check for prinertCali ID passed
                    var printerCaliID = new Guid(_jobTemplateParams.CalibrationSettings.PrinterCaliID);
                    // Without a container, a non-empty printer cali ID is required to build a
                    // custom calibration; an empty one ends the visit with a custom error.
                    if (printerCaliID == Guid.Empty)
                    {
                        Trace(TraceLevels.Error, "Suspicious Printer Cali ID passed for calibration job!");
                        return QuarorioResultFactory.GetCustomError(INVALIDPRINTERCALIID);
                    }

                    //Get printer on job element to correspond with printercali
                    PrinterCali printerCaliIntern;
                    // Both a failed lookup and a successful lookup that yields no cali end the
                    // visit; the lookup's own result is traced and returned unchanged.
                    var result = _iSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(printerCaliID, out printerCaliIntern);
                    if (!result.Succeeded)
                    {
                        Trace(result);
                        return result;
                    }
                    // A successful lookup can still return a null cali, so this is checked
                    // separately from result.Succeeded.
                    if (printerCaliIntern == null)
                    {
                        Trace(TraceLevels.Error, "Suspicious Printer Cali passed for calibration job!");
                        return QuarorioResultFactory.GetCustomError(INVALIDPRINTERCALIID);
                    }

                    //Set Custom Calibration
                    quarorioResult = colorProcess.SetCustomCalibrationSystem(_iSystem.SystemPools.PrinterPool, printerCaliIntern);
                }
                //CalibrationBinding in JobContext
                else
                {
                    TraceIf(caliContainerId.Equals(Guid.Empty), TraceLevels.Error, "suspicious Cali Container ID passed for calibration job!");
                    // A missing file name path is only traced; the binding is still set up, and
                    // the empty path ends up in colorProcess.Calibration below.
                    TraceIf(String.IsNullOrEmpty(_jobTemplateParams.CalibrationSettings.CaliFileNamePath), TraceLevels.Error, "no calibration file name path passed for calibration job!");
                    // The binding is resolved for the job's printer, so job.Printer must already
                    // be set when the template is applied.
                    quarorioResult = colorProcess.SetCalibrationBindingSystem(_iSystem.SystemPools.PrinterPool, _iSystem.SystemPools.CaliContainers,
                                                                         caliContainerId, job.Printer);
                }

                // Covers both the custom calibration and the binding result; on failure
                // job.ColorProcess is left as it was.
                if (!quarorioResult.Succeeded)
                {
                    Trace(quarorioResult);
                    return quarorioResult;
                }
                // Once the binding is set up, both IDs are cleared and the calibration is
                // identified by the file path alone before the process is put on the job.
                colorProcess.CaliContainerID = System.Guid.Empty;
                colorProcess.CaliContainerBindingID = System.Guid.Empty;
                colorProcess.Calibration = _jobTemplateParams.CalibrationSettings.CaliFileNamePath;   
                job.ColorProcess = colorProcess;   
                

                //Process each frame
                foreach (IJobElement childItem in job.ChildsList)
                {                                        
                    // Only frames are searched for images, and only their direct children are
                    // visited; other element types are skipped.
                    if (childItem is IFrame)
                    {                     
                        //Process each image
                        foreach (IJobElement grandChild in ((IChilds)childItem).ReadOnlyChildsList)
                        {
                            if (grandChild is IImage)
                            {
                                var imageItem = (IImage)grandChild;
                                // Each image gets its own fresh standard color process, which
                                // replaces whatever process the image had before.
                                ColorProcessStandard colorProcessStandard = new ColorProcessStandard();
                                imageItem.ColorProcess = colorProcessStandard;
                                imageItem.ColorProcess.StandardName = Resources.CaliStandardName;

                                //Get MX profile
                                var mxProfile = imageItem.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
                                //Get ICC profile
                                var iccProfile = imageItem.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
                                //Set TypeOfProfile 
                                imageItem.ColorProcess.TypeOfProfile = ProfileType.MxProfile;
                                // The standard detail ID and version are cleared, so the image's
                                // color process does not point to a specific standard version.
                                imageItem.ColorProcess.StandardDetailID = Guid.Empty;
                                imageItem.ColorProcess.StandardVersion = string.Empty;
                                imageItem.ColorProcess.TypeOfStandardDefinition = StandardType.Std_Device_Lin;                                
                                //Set ICC Engine
                                iccProfile.Engine = this._iSystem.SystemDefaults.ICCDefaults.ICCEngine;
                                mxProfile.ContoneProfile = string.Empty;
                                //Set Background Channels
                                if (_jobTemplateParams.CalibrationSettings != null && backgroundChannels != null && !_whitePrelinJobContext)
                                {
                                    // Each image gets its own BackgroundChannels instance built
                                    // from the shared one instead of a reference to it.
                                    imageItem.BackgroundChannels = new BackgroundChannels(backgroundChannels);
                                }
                                else
                                {
                                    // Used in the white prelin context, or when there are no
                                    // background channels; the image gets an empty instance.
                                    imageItem.BackgroundChannels = new BackgroundChannels();
                                }
                                //White Prelin context
                                if (_whitePrelinJobContext)
                                {
                                    //Upd color desc.
                                    foreach (Caching.Interfaces.IChannel channel in imageItem.Channels)
                                    {
                                        // The channel's color type must be White and its name must
                                        // be exactly "White"; a white channel with another name is
                                        // left unchanged.
                                        if (channel.ColorDefinition.ChannelColor == ChannelType.White && channel.ChannelName == "White")
                                        {
                                            // Adds a white layer at intensity 100 with the device
                                            // ink name and turns the definition into a device
                                            // link.
                                            var dColorVal = new QUARORIO.CPTypes.ColorDefinition.ColorValForLayer(ChannelType.White, 100.0d);
                                            dColorVal.Ink = dColorVal.Ink = "devu::white";
                                            channel.ColorDefinition.ColorVal.Add(dColorVal);
                                            channel.ColorDefinition.ColorType = QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.DeviceLink;
                                            // A print order of -1 is set on each white channel
                                            // that changes here.
                                            channel.ColorDefinition.PrintOrder = -1;
                                        }
                                    }
                                    //ScaleOption -  Force None
                                    imageItem.Layout.ScaleType = QUARORIO.CPTypes.Types.ScaleOption.None;
                                }
                                // NotDefined means the template does not set a filter, and the
                                // image keeps its own.
                                if (_jobTemplateParams.PreferedSoftwareFilter != CPTypes.Types.StandardProofControlFilter.NotDefined)
                                {
                                    imageItem.PreferedSoftwareFilter = _jobTemplateParams.PreferedSoftwareFilter;
                                }
                            }
                        }
                    }
                }
            } 
            
            //Set Zero Page offset flag - 0 if no offset, 1 if there is offset set for the job
            startPageOffsetSet = _jobTemplateParams.Layout == null ||
                                 string.IsNullOrEmpty(_jobTemplateParams.Layout.OffsetUnit) ||
                                 (_jobTemplateParams.Layout.OffsetX <= 0 && _jobTemplateParams.Layout.OffsetY <= 0)
                                    ? false
                                    : true;
            
            //Get Printer Roll dimension
            paperDims = GetPaperDims(job.Printer); 

            //Layout settings
            if (_jobTemplateParams.Layout != null)
            {
                //Perform Autorotate
                if (_jobTemplateParams.Layout.AutoRotate && (job.ChildsList.Count == 1))
                {
                    // Autorotation runs only when AutoRotate is set and the job has exactly one
                    // child. On a roll, a frame turns when it is portrait or wider than the roll
                    // and the roll is wide enough for the image height used below plus OffsetX.
                    if (paperDims.Roll)
                    {
                        //Check each frame in job
                        foreach (IJobElement frame in job.ChildsList)
                        {
                            if (frame is IFrame)
                            {
                                //Get smallest image in frame
                                double smallestImageHeight = frame.Layout.Height;
                                foreach (IJobElement image in ((IChilds)frame).ReadOnlyChildsList)
                                {
                                    if ((image is IImage) && image.Layout.Height < smallestImageHeight)
                                    {
                                        smallestImageHeight = image.Layout.Height;
                                        break; //Jump out!
                                    }
                                }

                                //Preconditions for proceed rotation:
                                // frame is portrait or wider than paper
                                if (frame.Layout.Height > frame.Layout.Width || paperDims.Width < frame.Layout.Width)
                                {
                                    // and xOffset is smaller then widht of roll minus smallest image
                                    if (paperDims.Width >= smallestImageHeight + _jobTemplateParams.Layout.OffsetX)
                                    {                                        
                                        //determine start page offset
                                        if (startPageOffsetSet)
                                        {
                                            // The flag is true when OffsetUnit is set and OffsetX
                                            // or OffsetY is above zero, e.g. unit set, X 0, Y 5
                                            // gives true, while X -3, Y 0 gives false. The offset
                                            // replaces the frame offset before rotation, and
                                            // clearing the flag keeps the numeric offset block
                                            // below from adding it again.
                                            quarorioResult = SetFrameOffset(frame);
                                            // An unparsable OffsetUnit ends the visit here, before
                                            // any image has been rotated.
                                            if (!quarorioResult.Succeeded)
                                            {
                                                return quarorioResult;
                                            }
                                            startPageOffsetSet = false; //reset flag
                                        }

                                        // Rotate all images in frame
                                        foreach (IJobElement image in ((IChilds)frame).ReadOnlyChildsList)
                                        {
                                            if (image is IImage)
                                            {
                                                // Only images inside the frame are rotated; the new
                                                // frame size comes from LayoutSizeVisitor below.
                                                image.Layout.RotateLeft();
                                            }
                                        }

                                        // Recalculate layout size
                                        quarorioResult = ((IVisitorLauncher<IJobElement>)new LayoutSizeVisitor(_iSystem.SystemDefaults.DefaultUnit, _iSystem.SystemPools.Units.GetPoolDic(), _interop, _iSystem.PathTranslator)).Start(frame);
                                        // The frame's layout size is recalculated from its rotated
                                        // images before the job is resized to the paper.
                                        if (!quarorioResult.Succeeded)
                                        {
                                            return quarorioResult;
                                        }

                                        //recalculate printable area
                                        RectangleF printableArea;
                                        // The printable area is recalculated with the job's
                                        // printer and the paper dimensions, then passed to
                                        // JobSizeVisitor.
                                        quarorioResult = GetPrintableArea(job, paperDims, out printableArea);
                                        // resize job to paper size
                                        quarorioResult = ((IVisitorLauncher<IJob>)new JobSizeVisitor(printableArea, paperDims)).Start(job);
                                        // The job is resized to fit the recalculated printable
                                        // area on the current paper.
                                        if (!quarorioResult.Succeeded)
                                        {
                                            return quarorioResult;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else //autoroate for not roll devices
                    {
                        //autorotate by 90 degree to return from landscape to portrait
                        //Check each frame in job
                        foreach (IJobElement frame in job.ChildsList)
                        {
                            // On sheet media, a frame turns only when it is wider than the paper
                            // and its height plus OffsetX is less than the paper width. For
                            // example, paper 210 wide and a frame 297 by 200 with OffsetX 5 gives
                            // 210 < 297 and 210 > 205, so it turns.
                            if (frame is IFrame &&
                                paperDims.Width < frame.Layout.Width &&
                                paperDims.Width > (frame.Layout.Height + _jobTemplateParams.Layout.OffsetX))
                            {
                                //determine start page offset
                                if (startPageOffsetSet)
                                {
                                    // As in the roll branch, the offset is set before rotation and
                                    // the flag is cleared so the offset block below does not apply
                                    // it again.
                                    quarorioResult = SetFrameOffset(frame);
                                    if (!quarorioResult.Succeeded)
                                    {
                                        return quarorioResult;
                                    }
                                    startPageOffsetSet = false; //reset flag
                                }

                                // Rotate all images in frame
                                foreach (IJobElement image in ((IChilds)frame).ReadOnlyChildsList)
                                {
                                    if (image is IImage)
                                    {
                                        image.Layout.RotateLeft();
                                    }
                                }

                                // Recalculate layout size
                                quarorioResult = ((IVisitorLauncher<IJobElement>)new LayoutSizeVisitor(_iSystem.SystemDefaults.DefaultUnit, _iSystem.SystemPools.Units.GetPoolDic(), _interop, _iSystem.PathTranslator)).Start(frame);
                                if (!quarorioResult.Succeeded)
                                {
                                    return quarorioResult;
                                }

                                //recalculate printable area
                                RectangleF printableArea;
                                // Same recalculation as in the roll branch, after rotation has
                                // changed the frame size.
                                quarorioResult = GetPrintableArea(job, paperDims, out printableArea);
                                // resize job to paper size
                                quarorioResult = ((IVisitorLauncher<IJob>)new JobSizeVisitor(printableArea, paperDims)).Start(job);
                                if (!quarorioResult.Succeeded)
                                {
                                    return quarorioResult;
                                }
                            }
                        }
                    }

                }

                //Layout Positioning Template
                //Process only if pos template is specified and jobs ChildsList has only one element, i.e. the job has only one frame.
                //(To position multiple frames separate addJobElements should have been used.)
                if (!string.IsNullOrEmpty(_jobTemplateParams.Layout.Position) && (job.ChildsList.Count == 1))
                {
                    // A position template and a numeric offset cannot both apply; the template
                    // wins, and the numeric offset is traced and dropped.
                    TraceIf(startPageOffsetSet, TraceLevels.Error, "Concurrent settings in Job Template: cannot specify numeric offset and positioning template same time!");
                    // Clearing the flag skips the numeric offset block below. An offset set during
                    // autorotation stays in place.
                    startPageOffsetSet = false;

                    JobTemplateLayout positionTemplate;
                    try
                    {
                        // The position name is parsed without regard to case; an unknown name
                        // returns the parse error and leaves the frames where they are.
                        positionTemplate = (JobTemplateLayout)Enum.Parse(typeof(JobTemplateLayout), _jobTemplateParams.Layout.Position, true);
                    }
                    catch (Exception e)
                    {
                        quarorioResult = QuarorioResultFactory.GetErrorFromException(e);
                        return quarorioResult;
                    }


                    // calculate smallest rect of all images on the job
                    Rectangle bCorner = GetSmallestRect(job);

                    //Switch on each pos template and perform job transformation
                    switch (positionTemplate)
                    {
                        // Top left: the frames are shifted by the negated corner of the bounding
                        // rectangle built by GetSmallestRect.
                        case JobTemplateLayout.jtLayoutPosition_topLeft:
                            MoveFrameTopLeft(job, bCorner); break;
                        case JobTemplateLayout.jtLayoutPosition_topMiddle:
                            // Top middle: the frames are centered across the job width and shifted
                            // up by the rectangle's Y.
                            CenterFrameOnTop(job, paperDims, bCorner); break;
                        case JobTemplateLayout.jtLayoutPosition_topRight:
                            MoveFrameTopRight(job, paperDims, bCorner); break;
                        case JobTemplateLayout.jtLayoutPosition_CenterFrame:
                            // On a roll the frame is centered on top because a roll has no fixed
                            // height. On sheets both axes are centered; for example, job width
                            // 1000 and a rectangle from X 0 with width 400 give a shift of 300.
                            if (paperDims.Roll)
                            {
                                //Center frame on top
                                CenterFrameOnTop(job, paperDims, bCorner);
                            }
                            else
                            {
                                //Center frame on media
                                MoveFrames(((job.Layout.Width - RectUtil.GetRectDouble(bCorner.Width - bCorner.X)) / 2),
                                            (job.Layout.Height - RectUtil.GetRectDouble(bCorner.Height - bCorner.Y)) / 2, job);
                            }
                            break;
                        case JobTemplateLayout.jtLayoutPosition_middleLeft:
                            // On a roll, every bottom or middle position falls back to the
                            // matching top corner or top center; only sheet media use the job
                            // height.
                            if (paperDims.Roll)
                            {
                                //Top left corner on roll
                                MoveFrameTopLeft(job, bCorner);
                            }
                            else
                            {
                                //Center left on media
                                MoveFrames(RectUtil.GetRectDouble(bCorner.X * (-1)),
                                            ((job.Layout.Height - RectUtil.GetRectDouble(bCorner.Height - bCorner.Y)) / 2), job);
                            }
                            break;
                        case JobTemplateLayout.jtLayoutPosition_middleRight:
                            if (paperDims.Roll)
                            {
                                //Top right corner on roll
                                MoveFrameTopRight(job, paperDims, bCorner);
                            }
                            else
                            {
                                //Center right on media
                                MoveFrames(job.Layout.Width - RectUtil.GetRectDouble(bCorner.Width - bCorner.X),
                                           ((job.Layout.Height - RectUtil.GetRectDouble(bCorner.Height - bCorner.Y)) / 2), job);
                            }
                            break;
                        case JobTemplateLayout.jtLayoutPosition_bottomLeft:
                            if (paperDims.Roll)
                            {
                                //Top left corner on roll
                                MoveFrameTopLeft(job, bCorner);
                            }
                            else
                            {
                                //Bottom left on media
                                MoveFrames(RectUtil.GetRectDouble(bCorner.X * (-1)),
                                            job.Layout.Height - RectUtil.GetRectDouble(bCorner.Height - bCorner.Y), job);
                            }
                            break;
                        case JobTemplateLayout.jtLayoutPosition_bottomCenter:
                            if (paperDims.Roll)
                            {
                                //Center frame on top
                                CenterFrameOnTop(job, paperDims, bCorner);
                            }
                            else
                            {
                                //Bottom center on media
                                MoveFrames(((job.Layout.Width - RectUtil.GetRectDouble(bCorner.Width - bCorner.X)) / 2),
                                            job.Layout.Height - RectUtil.GetRectDouble(bCorner.Height - bCorner.Y), job);
                            }
                            break;
                        case JobTemplateLayout.jtLayoutPosition_bottomRight:
                            if (paperDims.Roll) //TL on roll
                            {
                                //Top right corner on roll
                                MoveFrameTopRight(job, paperDims, bCorner);
                            }
                            else
                            {
                                //Bottom right on media
                                MoveFrames(job.Layout.Width - RectUtil.GetRectDouble(bCorner.Width - bCorner.X),
                                           job.Layout.Height - RectUtil.GetRectDouble(bCorner.Height - bCorner.Y), job);
                            }
                            break;
                        default:
                            // An enum value without a case is only traced; the frames stay where
                            // they are and the visit goes on.
                            Trace(TraceLevels.Error, "JobTemplateVisitor: unknown layout position enum value! Feel free to implement it...");
                            break;
                    }
                }


                //Layout Offset Template
                if (startPageOffsetSet)
                {
                    // OffsetUnit and OffsetX and/or OffsetY specified

                    //No positioning templates specified - OffSetX and/or OffsetY is valid and frames are processed idividually
                    foreach (IJobElement frame in job.ChildsList)
                    {
                        // Without a position template, the numeric offset is added to each frame's
                        // own offset instead of replacing it.
                        if (frame is IFrame)
                        {
                            // AddFrameOffset converts the offset into each frame's own unit first,
                            // so frames in different units get the same physical shift.
                            quarorioResult = AddFrameOffset(frame);
                            if (!quarorioResult.Succeeded)
                            {
                                return quarorioResult;
                            }
                        }
                    }

                    // Recalculate layout size
                    RectangleF printableArea;
                    // After offsets are added, the printable area is recalculated so
                    // JobSizeVisitor can fit the moved frames to the paper.
                    quarorioResult = GetPrintableArea(job, paperDims, out printableArea);
                    // resize job to paper size
                    quarorioResult = ((IVisitorLauncher<IJob>)new JobSizeVisitor(printableArea, paperDims)).Start(job);
                    if (!quarorioResult.Succeeded)
                    {
                        return quarorioResult;
                    }

                    // Cleared so the offset is applied only once in this visit.
                    startPageOffsetSet = false;

                }


                //AutoDelete Image Settings
                foreach (IJobElement childItem in job.ChildsList)
                {
                    // This loop is inside the layout block, so AutoDel is set only when the
                    // template has a layout section.
                    if (childItem is IFrame)
                    {
                        foreach (IJobElement grandChild in ((IChilds)childItem).ReadOnlyChildsList)
                        {
                            if (grandChild is IImage)
                            {
                                //Override Prooffile setting for Job Context
                                ((IImage)grandChild).AutoDel = _jobTemplateParams.AutoDeleteImage;
                            }
                        }
                    }
                }
            }

            // A fresh success is returned once every step has passed its check.
            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Adds the template offset to a frame's existing offset. OffsetUnit is parsed without
        /// regard to case, and an unknown unit returns the parse error and leaves the frame
        /// unchanged. When the units match, the values are added as they are; for example, frame X
        /// 5 plus template X 10 gives 15.
        /// </summary>
        private IQuarorioResult AddFrameOffset(IJobElement curFrameElement)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            LengthUnit lengthUnitFromOffset;
            try
            {
                lengthUnitFromOffset = (LengthUnit)Enum.Parse(typeof(LengthUnit), _jobTemplateParams.Layout.OffsetUnit, true);
            }
            catch (Exception xc)
            {
                result = QuarorioResultFactory.GetErrorFromException(xc);
                return result;
            }
            // The frame's unit comes from its layout's unit ID through the units pool, so the
            // offset is converted into that unit.
            LengthUnit lengthUnitOfFrame = _iSystem.SystemPools.Units.GetLengthUnit(curFrameElement.Layout.UnitID);

            var newOffsetX = _jobTemplateParams.Layout.OffsetX;
            var newOffsetY = _jobTemplateParams.Layout.OffsetY;

            // Conversion is skipped when both units are the same, so the template values are used
            // as they are.
            if (lengthUnitOfFrame != lengthUnitFromOffset)
            {
                newOffsetX = _iSystem.SystemPools.Units.ConvertLength(lengthUnitFromOffset, lengthUnitOfFrame, _jobTemplateParams.Layout.OffsetX);
                newOffsetY = _iSystem.SystemPools.Units.ConvertLength(lengthUnitFromOffset, lengthUnitOfFrame, _jobTemplateParams.Layout.OffsetY);
            }
            // Both axes are always added, so a zero offset on one axis leaves that axis unchanged.
            curFrameElement.Layout.OffsetX = curFrameElement.Layout.OffsetX + newOffsetX;
            curFrameElement.Layout.OffsetY = curFrameElement.Layout.OffsetY + newOffsetY;
            return result;
        }

        /// <summary>
        /// Same unit parsing and conversion as AddFrameOffset, but the converted offset replaces
        /// the frame's offset; frame X 5 with template X 10 gives 10.
        /// </summary>
        private IQuarorioResult SetFrameOffset(IJobElement curFrameElement)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            LengthUnit lengthUnitFromOffset;
            try
            {
                // Parsed without regard to case; an unknown unit returns the error before the
                // frame is changed.
                lengthUnitFromOffset = (LengthUnit)Enum.Parse(typeof(LengthUnit), _jobTemplateParams.Layout.OffsetUnit, true);
            }
            catch (Exception xc)
            {
                result = QuarorioResultFactory.GetErrorFromException(xc);
                return result;
            }
            LengthUnit lengthUnitOfFrame = _iSystem.SystemPools.Units.GetLengthUnit(curFrameElement.Layout.UnitID);

            var newOffsetX = _jobTemplateParams.Layout.OffsetX;
            var newOffsetY = _jobTemplateParams.Layout.OffsetY;

            // Values are converted from the template's unit into the frame's unit only when the
            // two differ.
            if (lengthUnitOfFrame != lengthUnitFromOffset)
            {
                newOffsetX = _iSystem.SystemPools.Units.ConvertLength(lengthUnitFromOffset, lengthUnitOfFrame, _jobTemplateParams.Layout.OffsetX);
                newOffsetY = _iSystem.SystemPools.Units.ConvertLength(lengthUnitFromOffset, lengthUnitOfFrame, _jobTemplateParams.Layout.OffsetY);
            }
            // Replacing the offset places the frame at the template position whatever it was
            // before; autorotation depends on this before it rotates.
            curFrameElement.Layout.OffsetX = newOffsetX;
            curFrameElement.Layout.OffsetY = newOffsetY;
            return result;
        }

        //Calculate the sum of all Frame dimensions and position
        private Rectangle GetSmallestRect(QUARORIO.Caching.JobElements.Job job)
        {
            // The union starts from an empty rectangle at the origin, and Rectangle.Union takes
            // the smallest and largest edges of both rectangles. The result therefore always spans
            // (0,0); for example, one frame at (10,20) sized 100x50 gives X 0, Y 0, width 110,
            // height 70. Each frame's values pass through RectUtil.GetRectInt before they enter
            // the rectangle.
            Rectangle biggestRect = new Rectangle(0, 0, 0, 0);
            foreach (IJobElement childItem in job.ChildsList)
            {
                if (childItem is IFrame)
                {
                    ILayout layout = childItem.Layout;
                    Rectangle itemRect = new Rectangle(RectUtil.GetRectInt(layout.OffsetX), RectUtil.GetRectInt(layout.OffsetY),
                                                       RectUtil.GetRectInt(layout.Width), RectUtil.GetRectInt(layout.Height));
                    biggestRect = Rectangle.Union(biggestRect, itemRect);
                }
            }
            return biggestRect;
        }

        /// <summary>
        /// Reads the paper size of the printer from the printer pool; the printer type settings and
        /// the two flags it also fills are not used here.
        /// </summary>
        private PaperSizeSettings GetPaperDims(Guid printerID)
        {
            //Get Printer Roll dimension
            PaperSizeSettings paperSize = new PaperSizeSettings();
            PrinterTypeSettings printerSettings = new PrinterTypeSettings();
            bool flipOnFront = false;
            bool change = false;
            // A failed lookup is only traced, and the default PaperSizeSettings is returned, so
            // Roll and Width then have their default values.
            bool ok = _iSystem.SystemPools.PrinterPool.GetPaperSizes(printerID, ref paperSize, ref printerSettings, ref flipOnFront, ref change);
            TraceIf(!ok, TraceLevels.Error, "failed to get paper size");
            return paperSize;
        }

        //Move frames to the top right corner
        private void MoveFrameTopRight(QUARORIO.Caching.JobElements.Job job, PaperSizeSettings paperDims, Rectangle outerRect)
        {
            // Top right: X shift is the job width minus the rectangle's width less its X, and Y
            // shift is the negated Y; for job width 1000 and rectangle X 0, width 400, Y 0 this is
            // (600, 0).
            MoveFrames(job.Layout.Width - RectUtil.GetRectDouble(outerRect.Width - outerRect.X),
                              RectUtil.GetRectDouble(outerRect.Y * (-1)), job);
        }
        //Center frames horizontally on top
        private void CenterFrameOnTop(QUARORIO.Caching.JobElements.Job job, PaperSizeSettings paperDims, Rectangle outerRect)
        {
            // Half of the free width goes to the left; for job width 1000 and rectangle X 0, width
            // 400 the shift is (300, -Y).
            MoveFrames(((job.Layout.Width - RectUtil.GetRectDouble(outerRect.Width - outerRect.X)) / 2),
                                RectUtil.GetRectDouble(outerRect.Y * (-1)), job);
        }

        private void MoveFrameTopLeft(QUARORIO.Caching.JobElements.Job job, Rectangle outerRect)
        {
            // Shifts every frame by the negated corner of the bounding rectangle on both axes.
            MoveFrames(RectUtil.GetRectDouble(outerRect.X * (-1)),
                       RectUtil.GetRectDouble(outerRect.Y * (-1)), job);
        }

        //Move all Frames - neded since frames can have different offsets but in this case they are handled the same
        private void MoveFrames(double offsetX, double offsetY, QUARORIO.Caching.JobElements.Job job)
        {
            // Only frame children move, each by the same amount, so the frames keep their
            // positions relative to each other.
            foreach (IJobElement childItem in job.ChildsList)
            {
                if (childItem is IFrame)
                {
                    childItem.Layout.OffsetX = childItem.Layout.OffsetX + offsetX;
                    childItem.Layout.OffsetY = childItem.Layout.OffsetY + offsetY;
                }
            }
        }

        /// <summary>
        /// Looks up the job's printer, then asks a job tree accessor for the printable area given
        /// the paper size, printer type settings and unit pool.
        /// </summary>
        private IQuarorioResult GetPrintableArea(IJob job, PaperSizeSettings paperSizeSettings, out RectangleF printableArea)
        {
            // The out value is set first, so an empty rectangle is returned whenever the method
            // ends with an error.
            printableArea = new RectangleF();

            if (job == null && job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            }
            var jobElement = job;
            // The printer is looked up by the job's printer ID; its type settings are passed to
            // the accessor.
            var printer = _iSystem.SystemPools.PrinterPool.GetPrinter(jobElement.Printer);
            // A new accessor comes from the factory on every call; a null accessor is turned into
            // an error result.
            var jobTreeAccessor = QUARORIO.Caching.Managers.JobTreeAccessorFactory.CreateJobTreeAccessor();
            if (jobTreeAccessor == null)
            {
                return QuarorioResultFactory.GetErrorFromException(
                    new NullReferenceException("No JobTreeAccessor"));
            }
            var lengthUnitIDs = _iSystem.SystemPools.Units.GetPoolDic();
            // The accessor's result and printable area are passed through unchanged to the caller.
            return jobTreeAccessor.GetPrintableArea(jobElement, paperSizeSettings,
               printer.PrinterTypeSettings, lengthUnitIDs, out printableArea);
        }
    }
}
