/*
 * Builds and removes the strip frames that hold measurement strips in a job tree. The public add
 * methods read the processing type and route proofing and calibration requests to private
 * builders. Each builder follows the same order: it creates a frame and a job strip, sets the
 * strip's color process standard, fills in and adds a label, and only then hangs the finished
 * frame under the root node. Errors come back as result objects rather than exceptions. The
 * color-process request doubles as the standard pool when a standard's details or its default
 * control strip must be looked up.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

using BasicTools.Logging;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.QUARORIOFont;

using ColorProcessStandard = QUARORIO.CP.Standard.ColorProcessStandard;

namespace QUARORIO.Caching.Controllers
{
    /// <summary>
    /// Turns strip requests into frame, strip and label elements, using a factory for new elements
    /// and the job tree rules to decide what may be added where.
    /// </summary>
    [ComVisible(false)]
    public sealed class JobStripsBuilder
    {
        /// <summary>
        /// Supplies every new frame, job strip, label and job-tree-rules object the builders use.
        /// </summary>
        private readonly JobElementFactory _jobElementFactory;
        /// <summary>
        /// Resolves standard details into color process standards; AddProofStrips also casts it to
        /// IStandardPool to look up standards and their default control strips.
        /// </summary>
        private readonly IColorProcessRequest _colorProcessRequest;
        /// <summary>
        /// Scale type given to every Layout this builder creates, for frames, strips and labels
        /// alike.
        /// </summary>
        private readonly ScaleOption _defalutScaleType;

        /// <summary>
        /// Stores the three collaborators as they are given; nothing is checked or copied here.
        /// </summary>
        public JobStripsBuilder(JobElementFactory jobElementFactory, IColorProcessRequest colorProcessRequest, ScaleOption defalutScaleType)
        {
            _jobElementFactory = jobElementFactory;
            _colorProcessRequest = colorProcessRequest;
            _defalutScaleType = defalutScaleType;
        }

        /// <summary>
        /// Static shortcut that gives the same result as calling the constructor with the same
        /// arguments.
        /// </summary>
        public static JobStripsBuilder Create(JobElementFactory jobElementFactory, IColorProcessRequest colorProcessRequest, ScaleOption defaultScaleType)
        {
            return new JobStripsBuilder(jobElementFactory, colorProcessRequest, defaultScaleType);
        }
        
        /// <summary>
        /// Routes a strip request by processing type: Proofing and ProofingAndProofMetadata go to
        /// AddProofStrips, JobCalibrationStrip goes to AddCaliStrips, and any other type adds
        /// nothing and returns success. The root node must be a container that can take children,
        /// because the builders cast it that way.
        /// </summary>
        public IQuarorioResult AddJobStrips(StripProcessingType theStripProcessingType, Guid measurementDevice, bool measureInternal, StripType theStripType,
                                       string stripName, Guid stripTypeID, LabelStripPosition stripPosition,
                                       IMeasurementTerms measurementTerms, IJobElement rootNode, DefaultAdditionalJobElements defaultAdditionalJobElements,
                                       IStripPool stripPool, bool overrideLabelVersion)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, (this + ".AddJobStrips()"));

            // The trace result is nested inside the failure result below, so a caller who gets a
            // failure can see which method produced it.
            IQuarorioResult trace = QuarorioResultFactory.GetTrace(QuarorioResultType.InFoTraceResult);
            trace.UserMessage = this + ".AddJobStrips()";

            // Built ahead of time and returned only on failure. The real reason is added to its
            // NestedResults, either the builder's failing result or the exception.
            IQuarorioResult theResult = QuarorioResultFactory.GetCustomError(Resources.AddJobStripsToJobFailed, trace);

            try
            {
                // Starts as an error value. A type that matches neither branch leaves it
                // untouched, and only its nested results, if it has any, are carried into the
                // success returned below.
                IQuarorioResult localQuarorioResult = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

                if (theStripProcessingType == StripProcessingType.Proofing || theStripProcessingType == StripProcessingType.ProofingAndProofMetadata)
                {
                    localQuarorioResult = AddProofStrips(theStripProcessingType, measurementDevice, measureInternal, theStripType, stripName, stripTypeID, stripPosition, rootNode, defaultAdditionalJobElements, stripPool);

                    if (!localQuarorioResult.Succeeded)
                    {
                        // The builder's own failure is wrapped instead of returned directly, so
                        // the caller always gets the AddJobStripsToJobFailed message at the top
                        // level.
                        theResult.NestedResults.Add(localQuarorioResult);
                        return theResult;
                    }
                }
                else if (theStripProcessingType == StripProcessingType.JobCalibrationStrip)
                {
                    localQuarorioResult = AddCaliStrips(theStripProcessingType, measurementDevice, measureInternal, theStripType, stripName, stripTypeID, stripPosition,
                                                   measurementTerms, rootNode, overrideLabelVersion);

                    if (!localQuarorioResult.Succeeded)
                    {
                        theResult.NestedResults.Add(localQuarorioResult);
                        return theResult;
                    }
                }

                // AddProofStrips can report success and still carry nested results from its last
                // standard lookup. They are copied here so that detail is not lost.
                IQuarorioResult result = QuarorioResultFactory.GetSuccess();

                if (localQuarorioResult.NestedResults != null && localQuarorioResult.NestedResults.Count > 0)
                {
                    foreach (IQuarorioResult r in localQuarorioResult.NestedResults)
                    {
                        result.NestedResults.Add(r);
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                // Unlike the other public methods, this one also logs the exception before
                // returning the wrapped failure.
                theResult.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(e));

                Logging.LogException(e, ColorProofProductThread.None);

                return theResult;
            }
        }

        /// <summary>
        /// Adding job strip to job. The strip is stored into a new frame
        /// </summary>
        public IQuarorioResult AddJobStrip(StripProcessingType theStripProcessingType, IJobStrip templateStrip, IColorProcessStandard templateColorProcessstandard,
                                      IJobElement rootNode, DefaultAdditionalJobElements defaultAdditionalJobElements)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, (this + ".AddJobStrips()"));

            IQuarorioResult trace = QuarorioResultFactory.GetTrace(QuarorioResultType.InFoTraceResult);
            trace.UserMessage = this + ".AddJobStrips()";

            IQuarorioResult theResult = QuarorioResultFactory.GetCustomError(Resources.AddJobStripsToJobFailed, trace);

            try
            {
                QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

                // Only the two proofing types add anything. Every other processing type falls
                // through and returns success without changing the tree.
                if (theStripProcessingType == StripProcessingType.Proofing || theStripProcessingType == StripProcessingType.ProofingAndProofMetadata)
                {
                    List<IImage> rootImages = new List<IImage>();
                    // The node's images decide the path. With no images the strip takes its units
                    // from the root node, and with images it takes them from the first image.
                    FindRootImages((IChilds)rootNode, ref rootImages);

                    if (rootImages.Count == 0)
                    {
                        // An empty job gets one strip frame whose units come from rootNode.Layout.
                        return AddJobStripToEmptyJob(rootNode, theStripProcessingType, templateStrip, templateColorProcessstandard, defaultAdditionalJobElements);
                    }
                    else
                    {
                        // The job's images are passed along so the new frame and strip use the
                        // units of the first image.
                        return AddJobStripToJob(rootImages, rootNode, theStripProcessingType, templateStrip, templateColorProcessstandard, defaultAdditionalJobElements);
                    }
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception e)
            {
                theResult.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(e));
                // Exceptions are wrapped but not logged here, unlike AddJobStrips.
                return theResult;
            }
        }

        /// <summary>
        /// Removes every direct child frame of the given element that holds at least one job strip
        /// of the given processing type, together with everything else in that frame. Frames nested
        /// deeper, and strips placed directly under the element, are not examined.
        /// </summary>
        public IQuarorioResult RemoveJobStrips(StripProcessingType theStripProcessingType, IChilds parentJobElement)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, (this + ".RemoveJobStrips()"));

            IQuarorioResult trace = QuarorioResultFactory.GetTrace(QuarorioResultType.InFoTraceResult);
            trace.UserMessage = this + ".RemoveJobStrips()";

            IQuarorioResult theResult = QuarorioResultFactory.GetCustomError(Resources.RemoveJobStripFromJobFailed, trace);

            try
            {
                QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

                // A frame is listed once for each matching strip it holds. So a frame with two
                // matching strips appears twice in the list handed to RemoveChilds.
                List<IJobElement> framesWithReqStrips = new List<IJobElement>();

                IList<IJobElement> childsList = parentJobElement.ReadOnlyChildsList;
                foreach (IJobElement jelem1 in childsList)
                {
                    if (jelem1 is IFrame)
                    {
                        // Only the strip's own frame is removed. Any label or other child sharing
                        // that frame goes with it.
                        IList<IJobElement> childsList1 = ((IChilds)jelem1).ReadOnlyChildsList;
                        foreach (IJobElement jelem2 in childsList1)
                        {
                            if (jelem2 is IJobStrip && ((IJobStrip)jelem2).TypeOfStripProcessing == theStripProcessingType)
                            {
                                framesWithReqStrips.Add(jelem1);
                            }
                        }
                    }
                }

                ((IComposite)parentJobElement).RemoveChilds(framesWithReqStrips);

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception e)
            {
                theResult.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(e));
                return theResult;
            }
        }
        
        /// <summary>
        /// Removes the first direct child frame that holds a job strip with the given ID, then
        /// stops. If no strip has that ID, nothing changes and success is still returned.
        /// </summary>
        public IQuarorioResult RemoveJobStrip(StripProcessingType theStripProcessingType, Guid stripID, IChilds parentJobElement)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, (this + ".AddJobStrips()"));

            IQuarorioResult trace = QuarorioResultFactory.GetTrace(QuarorioResultType.InFoTraceResult);
            trace.UserMessage = this + ".AddJobStrips()";

            IQuarorioResult theResult = QuarorioResultFactory.GetCustomError(Resources.AddJobStripsToJobFailed, trace);

            try
            {
                QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

                List<IJobElement> framesWithReqStrips = new List<IJobElement>();

                IList<IJobElement> childsList = parentJobElement.ReadOnlyChildsList;
                foreach (IJobElement jelem1 in childsList)
                {
                    if (jelem1 is IFrame)
                    {
                        // Unlike RemoveJobStrips, this reads the frame's ChildsList through
                        // IComposite. It returns straight after RemoveChilds, so the loops never
                        // continue over a list that has just been changed.
                        IEnumerable<IJobElement> childsList1 = ((IComposite)jelem1).ChildsList;
                        foreach (IJobElement jelem2 in childsList1)
                        {
                            if (jelem2 is IJobStrip && ((IJobStrip)jelem2).ID == stripID)
                            {
                                // RemoveChilds takes a list, so the single frame is wrapped in a
                                // one-item list.
                                IList<IJobElement> removeableFrame = new List<IJobElement>();
                                removeableFrame.Add(jelem1);
                                ((IComposite)parentJobElement).RemoveChilds(removeableFrame);
                                return QuarorioResultFactory.GetSuccess();
                            }
                        }
                    }
                }
                // Reached when no frame holds the ID. This counts as success, so asking to remove
                // an absent strip is not an error.
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception e)
            {
                theResult.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(e));
                return theResult;
            }
        }

        private IQuarorioResult AddJobStripToEmptyJob(IJobElement rootNode, StripProcessingType theStripProcessingType, IJobStrip templateStrip, IColorProcessStandard templateColorProcessstandard, DefaultAdditionalJobElements defaultAdditionalJobElements)
        {
            IQuarorioResult trace = QuarorioResultFactory.GetTrace(QuarorioResultType.InFoTraceResult);
            trace.UserMessage = this + ".AddJobStrips()";

            // Every failure below returns this message alone, with no nested reason to tell
            // whether a rule refused the child or AddChild itself failed.
            IQuarorioResult theResult = QuarorioResultFactory.GetCustomError(Resources.AddJobStripsToJobFailed, trace);

            //create a frame for the new strip
            IFrame theFrame = _jobElementFactory.GetFrame();
            // With no images in the job, both the frame and the strip take their unit from the
            // root node's layout so they match the job.
            theFrame.Layout = new Layout(100, 100, _defalutScaleType);
            theFrame.Layout.UnitID = rootNode.Layout.UnitID;

            IJobStrip theJobStrip = _jobElementFactory.GetJobStrip();
            theJobStrip.TypeOfStripProcessing = theStripProcessingType;
            // Only these template fields are copied. StripTypeID and StripDefaultType are left at
            // the factory's values, unlike in AddJobStripToJob.
            theJobStrip.MeasurementDevice = templateStrip.MeasurementDevice;
            theJobStrip.MeasureInternal = templateStrip.MeasureInternal;
            theJobStrip.TypeOfStrip = templateStrip.TypeOfStrip;
            theJobStrip.Position = templateStrip.Position;
            theJobStrip.Name = templateStrip.Name;
            theJobStrip.Layout = new Layout(100, 100, _defalutScaleType);
            theJobStrip.Layout.UnitID = rootNode.Layout.UnitID;


            // A non-empty calibration container on the job means the strip gets a real standard
            // resolved from the template's detail ID, if there is a template. In every other case
            // the standard is marked NotDefined.
            if(((IJob)rootNode).ColorProcess.CaliContainerID != Guid.Empty)
            {
                IColorProcessStandard colorProcessStandard = new ColorProcessStandard();
                if (templateColorProcessstandard != null)
                {
                    colorProcessStandard.SetFromStandardDetail(_colorProcessRequest, templateColorProcessstandard.StandardDetailID);
                }
                else
                {
                    colorProcessStandard.TypeOfStandardDefinition = StandardType.NotDefined;
                }
                theJobStrip.ColorProcess = colorProcessStandard;
            }
            else
            {
                IColorProcessStandard colorProcessStandard = new ColorProcessStandard();
                colorProcessStandard.TypeOfStandardDefinition = StandardType.NotDefined;
                theJobStrip.ColorProcess = colorProcessStandard;
            }

            IJobTreeRules jobRules = _jobElementFactory.GetJobTreeRules();

            // The rules are asked before each add. A refusal and a failed AddChild both end the
            // method early, before the frame reaches the root, so the job tree is left as it was.
            if (jobRules.IsAllowed2AddAsChild(theFrame, theFrame.ReadOnlyChildsList, theJobStrip))
            {
                if (!theFrame.AddChild(theJobStrip))
                {
                    return theResult;
                }
            }
            else
            {
                return theResult;
            }

            // Move the label into the whole job frame
            if (defaultAdditionalJobElements != null &&
                defaultAdditionalJobElements.DefaultJobLabel != null)
            {
                // The template label object itself is changed and added, not a copy. Its layout
                // and its label settings are overwritten below.
                ILabel labelObj = defaultAdditionalJobElements.DefaultJobLabel;

                if (labelObj.Layout == null)
                {
                    // A label without a layout gets a 0 by 0 one, so that UnitID can be set on the
                    // next line.
                    labelObj.Layout = new Layout(0, 0, _defalutScaleType);
                }

                labelObj.Layout.UnitID = rootNode.Layout.UnitID;

                // Sets color, font, position and the enabled elements to match the strip's
                // position. It must run before the add so that the rules check the finished label.
                CompleteLabelForJobStrip(labelObj, theJobStrip.Position);

                if (jobRules.IsAllowed2AddAsChild(theFrame, theFrame.ReadOnlyChildsList, labelObj))
                {
                    if (!theFrame.AddChild(labelObj))
                    {
                        return theResult;
                    }
                }
                else
                {
                    return theResult;
                }
            }

            // The frame is attached to the root last, after it holds its strip and label. A
            // failure up to here therefore leaves the job tree untouched.
            if (jobRules.IsAllowed2AddAsChild(rootNode, ((IChilds)rootNode).ReadOnlyChildsList, theFrame))
            {
                if (!((IComposite)rootNode).AddChild(theFrame))
                {
                    return theResult;
                }
            }
            else
            {
                return theResult;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult AddJobStripToJob(List<IImage> rootImages, IJobElement rootNode, StripProcessingType theStripProcessingType, IJobStrip templateStrip, IColorProcessStandard templateColorProcessstandard, DefaultAdditionalJobElements defaultAdditionalJobElements)
        {
            IQuarorioResult trace = QuarorioResultFactory.GetTrace(QuarorioResultType.InFoTraceResult);
            trace.UserMessage = this + ".AddJobStrips()";

            IQuarorioResult theResult = QuarorioResultFactory.GetCustomError(Resources.AddJobStripsToJobFailed, trace);

            //create a frame for the new strip
            IFrame theFrame = _jobElementFactory.GetFrame();
            theFrame.Layout = new Layout(100, 100, _defalutScaleType);
            // Units come from the first root image here, not from the root node. rootImages is
            // never empty on this path, because the caller sends empty jobs elsewhere.
            theFrame.Layout.UnitID = rootImages[0].Layout.UnitID;

            IJobStrip theJobStrip = _jobElementFactory.GetJobStrip();
            theJobStrip.TypeOfStripProcessing = theStripProcessingType;
            theJobStrip.MeasurementDevice = templateStrip.MeasurementDevice;
            theJobStrip.MeasureInternal = templateStrip.MeasureInternal;
            theJobStrip.TypeOfStrip = templateStrip.TypeOfStrip;
            theJobStrip.Position = templateStrip.Position;
            theJobStrip.Name = templateStrip.Name;
            theJobStrip.StripTypeID = templateStrip.StripTypeID;
            theJobStrip.StripDefaultType = templateStrip.StripDefaultType;
            theJobStrip.Layout = new Layout(100, 100, _defalutScaleType);
            theJobStrip.Layout.UnitID = rootImages[0].Layout.UnitID;

            if (((IJob)rootNode).ColorProcess.CaliContainerID != Guid.Empty)
            {
                IColorProcessStandard colorProcessStandard = new ColorProcessStandard();
                // Unlike the empty-job version, there is no null check here. When CaliContainerID
                // is set, templateColorProcessstandard must not be null.
                colorProcessStandard.SetFromStandardDetail(_colorProcessRequest, templateColorProcessstandard.StandardDetailID);
                theJobStrip.ColorProcess = colorProcessStandard;
            }
            else
            {
                IColorProcessStandard colorProcessStandard = new ColorProcessStandard();
                colorProcessStandard.TypeOfStandardDefinition = StandardType.NotDefined;
                theJobStrip.ColorProcess = colorProcessStandard;
            }

            IJobTreeRules jobRules = _jobElementFactory.GetJobTreeRules();

            if (jobRules.IsAllowed2AddAsChild(theFrame, theFrame.ReadOnlyChildsList, theJobStrip))
            {
                if (!theFrame.AddChild(theJobStrip))
                {
                    return theResult;
                }
            }
            else
            {
                return theResult;
            }

            // move the label into the whole job frame
            ILabel labelObj = defaultAdditionalJobElements.DefaultJobLabel; 

            if (labelObj != null)
            {
                if (labelObj.Layout == null)
                {
                    labelObj.Layout = new Layout(0, 0, _defalutScaleType);
                }

                // The shared label takes the image units as well, so frame, strip and label all
                // match.
                labelObj.Layout.UnitID = rootImages[0].Layout.UnitID;

                CompleteLabelForJobStrip(labelObj, theJobStrip.Position);

                if (jobRules.IsAllowed2AddAsChild(theFrame, theFrame.ReadOnlyChildsList, labelObj))
                {
                    if (!theFrame.AddChild(labelObj))
                    {
                        return theResult;
                    }
                }
                else
                {
                    return theResult;
                }
            }

            // hack to show job element changed
            Guid elemID = rootNode.ID;
            // The root's own ID is read and written back unchanged, both before and after the
            // frame is added.
            rootNode.ID = elemID;

            if (jobRules.IsAllowed2AddAsChild(rootNode, ((IChilds)rootNode).ReadOnlyChildsList, theFrame))
            {
                if (!((IComposite)rootNode).AddChild(theFrame))
                {
                    return theResult;
                }
            }
            else
            {
                return theResult;
            }

            // hack to show job element changed
            elemID = rootNode.ID;
            rootNode.ID = elemID;

            return QuarorioResultFactory.GetSuccess();
        }
        
        /// <summary>
        /// Builds one calibration frame from the given arguments and attaches it to the root.
        /// Unlike the other builders, it takes a fresh label from the factory and adds children
        /// without asking the job tree rules.
        /// </summary>
        private IQuarorioResult AddCaliStrips(StripProcessingType theStripProcessingType, Guid measurementDevice, bool measureInternal,
                                         StripType theStripType, string stripName, Guid stripTypeID, LabelStripPosition stripPosition,
                                          IMeasurementTerms measurementTerms, IJobElement rootNode, bool overrideLabelVersion)
        {
            // This generic error is what every failing AddChild below returns, so the caller
            // cannot tell which add failed.
            IQuarorioResult localQuarorioResult = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

            //create a frame for the new strip
            IFrame theFrame = _jobElementFactory.GetFrame();

            List<IImage> rootImages = new List<IImage>();
            FindRootImages((IChilds)rootNode, ref rootImages);

            theFrame.Layout = new Layout(100, 100, _defalutScaleType);
            theFrame.Layout.UnitID = rootNode.Layout.UnitID;

            IJobStrip theJobStrip = _jobElementFactory.GetJobStrip();

            // The strip always gets its own new MeasurementTerms, so the caller's object is never
            // shared with it. With no terms given, the defaults stay.
            MeasurementTerms terms = new MeasurementTerms();

            theJobStrip.MesurementTerms = terms;

            theJobStrip.Layout = new Layout(100, 100, _defalutScaleType);
            theJobStrip.Layout.UnitID = rootNode.Layout.UnitID;

            IColorProcessStandard colorProcessStandard = new ColorProcessStandard();
            colorProcessStandard.TypeOfStandardDefinition = StandardType.NotDefined;
            theJobStrip.ColorProcess = colorProcessStandard;

            theJobStrip.TypeOfStripProcessing = theStripProcessingType;
            theJobStrip.MeasurementDevice = measurementDevice;
            theJobStrip.MeasureInternal = measureInternal;
            theJobStrip.TypeOfStrip = theStripType;
            theJobStrip.Position = stripPosition;
            theJobStrip.Name = stripName;
            theJobStrip.StripTypeID = stripTypeID;


            if (measurementTerms != null)
            {
                // Only these four tolerance values are copied from the caller's terms.
                theJobStrip.MesurementTerms.AverageDeltaE = measurementTerms.AverageDeltaE;
                theJobStrip.MesurementTerms.AverageDeltaL = measurementTerms.AverageDeltaL;
                theJobStrip.MesurementTerms.MaxDeltaE = measurementTerms.MaxDeltaE;
                theJobStrip.MesurementTerms.MaxDeltaL = measurementTerms.MaxDeltaL;
            }


            // overrideLabelVersion is passed straight to the factory, which decides what kind of
            // label this produces.
            ILabel label = _jobElementFactory.GetLabel(overrideLabelVersion);

            label.Layout = new Layout(0, 0, _defalutScaleType);
            label.Layout.UnitID = rootNode.Layout.UnitID;

            // The label is completed before it is added, using the position just set on the strip.
            CompleteLabelForJobStrip(label, theJobStrip.Position);

            if (!theFrame.AddChild(theJobStrip))
            {
                return localQuarorioResult;
            }

            if (!theFrame.AddChild(label))
            {
                return localQuarorioResult;
            }

            // hack to show job element changed
            Guid elemID = rootNode.ID;
            rootNode.ID = elemID;

            // The frame joins the root only after both children are in it. A failure before this
            // point leaves the root untouched.
            if (!((IComposite)rootNode).AddChild(theFrame))
            {
                return localQuarorioResult;
            }

            // hack to show job element changed
            elemID = rootNode.ID;
            rootNode.ID = elemID;

            localQuarorioResult = QuarorioResultFactory.GetSuccess();

            return localQuarorioResult;
        }

        /// <summary>
        /// Creates one proof strip frame for each distinct standard detail used by the job's
        /// images, plus one more for each extra custom standard. All the frames are built and
        /// checked first and then added to the root together, so a failure during the build leaves
        /// the root untouched.
        /// </summary>
        private IQuarorioResult AddProofStrips(StripProcessingType theStripProcessingType, Guid measurementDevice, bool measureInternal,
                                          StripType theStripType, string stripName, Guid stripTypeID,
                                          LabelStripPosition stripPosition, IJobElement rootNode, DefaultAdditionalJobElements defaultAdditionalJobElements, IStripPool stripPool)
        {
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

            List<IImage> rootImages = new List<IImage>();
            FindRootImages((IChilds)rootNode, ref rootImages);

            // get a list of all the frames that have images (i.e. should have proof strips added)
            // Used to determine if job contains workflow frames as the strips should not be added for the workflow frames
            List<IFrame> framesWithImages = new List<IFrame>();
            // This scan looks only at frames that are direct children of the root. A frame with
            // several images is listed once per image.
            FindFramesWithImages((IChilds)rootNode, ref framesWithImages);


            int workflowFrames = 0;
            // Any image frame with a workflow ID switches every strip to the template standard, or
            // to NotDefined, instead of a standard taken from the images.
            bool containsWorkflowFrame = ContainsWorkflowFrame(framesWithImages, ref workflowFrames);


            List<System.Guid> colorStandards = new List<System.Guid>();

            // add the distinct color standard ids for the images
            // add only if it is not already in the list
            if (rootImages.Count != 0)
            {
                // The first image's detail ID goes first, so strip order follows image order.
                // Without images, the template standard is the single entry, and with neither
                // there is nothing to base a strip on.
                colorStandards.Add(rootImages[0].ColorProcess.StandardDetailID);
            }
            else if (defaultAdditionalJobElements.ColorProcessStandard != null)
            {
                colorStandards.Add(defaultAdditionalJobElements.ColorProcessStandard.StandardDetailID);
            }
            else
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "AddProofStrips", "JobStripsBuilder: Unable to create Proof strip without color process standard!"));
                // This is the only early exit before any frame is built. It returns
                // InvalidArgument rather than the generic error.
                return QuarorioResultFactory.GetError(QuarorioResultType.InvalidArgument);
            }

            // Keeps the IDs distinct and in first-seen order. For images with IDs A, A, B and
            // Empty the list becomes A, B, Empty.
            foreach (IImage image in rootImages)
            {
                if (!colorStandards.Contains(image.ColorProcess.StandardDetailID))
                {
                    colorStandards.Add(image.ColorProcess.StandardDetailID);
                }
            }


            List<IColorProcessStandard> customColorProcessStandards = new List<IColorProcessStandard>();

            // find the images with custom color process standard
            foreach (IImage image in rootImages)
            {
                // A custom standard is one with an empty StandardDetailID. Such images share the
                // single Empty entry in colorStandards, and the later ones get their own strips in
                // the second loop.
                if (image.ColorProcess.StandardDetailID == Guid.Empty)
                {
                    customColorProcessStandards.Add(image.ColorProcess);
                }
            }

            int order = 0;

            List<IJobElement> newFramesJobElements = new List<IJobElement>();

            foreach (Guid stdDetailsThatNeedStrips in colorStandards)
            {
                StripCacheItem theStrip = null;

                // check that the std detail actually exists
                // also validate that the standard has a control strip
                if (stdDetailsThatNeedStrips != Guid.Empty)
                {
                    // A request that is not a standard pool skips every non-empty ID, so no strip
                    // is built for it.
                    IStandardPool stdPool = _colorProcessRequest as IStandardPool;

                    if (stdPool == null)
                    {
                        continue;
                    }

                    Guid stdID;

                    stdPool.GetStandardIDForStdDetail(stdDetailsThatNeedStrips, out stdID);

                    Standard theStd = stdPool.GetStandard(stdID);

                    // A detail ID whose standard or detail no longer exists is skipped silently,
                    // with no frame and no error.
                    if (theStd == null ||
                        theStd.GetDetail(stdDetailsThatNeedStrips) == null)
                    {
                        continue;
                    }
                }

                // With no strip type given, the standard's default control strip is looked up by
                // name for the requested device. If it is found, it overrides the strip arguments
                // below.
                if (stripTypeID == Guid.Empty)
                {
                    IStandardPool stdPool = _colorProcessRequest as IStandardPool;

                    if (stdPool == null)
                    {
                        continue;
                    }

                    Guid stdID;

                    stdPool.GetStandardIDForStdDetail(stdDetailsThatNeedStrips, out stdID);

                    Standard theStd = stdPool.GetStandard(stdID);

                    if (theStd == null)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(theStd.DefaultControlStrip))
                    {
                        theStrip = stripPool.GetStripByName(theStd.DefaultControlStrip, measurementDevice);
                    }
                }

                //create a frame for the new strip
                IFrame theFrame = _jobElementFactory.GetFrame();
                theFrame.Layout = new Layout(100, 100, _defalutScaleType);
                theFrame.Layout.UnitID = rootNode.Layout.UnitID;

                // If we have a strip in the templates, base on that one!
                IJobStrip theJobStrip = null;
                // The first proofing-type strip in the template list is copied and given a new ID,
                // so each frame gets its own strip object even though they share one template.
                foreach (IJobStrip jobStrip in defaultAdditionalJobElements.DefaultJobStripList)
                {
                    if (jobStrip.TypeOfStripProcessing == StripProcessingType.ProofingAndProofMetadata ||
                        jobStrip.TypeOfStripProcessing == StripProcessingType.Proofing)
                    {
                        theJobStrip = new JobStrip(jobStrip);
                        theJobStrip.ID = Guid.NewGuid();
                        break;
                    }
                }

                // No JobStrip in the default list...use the one from the factory
                if (theJobStrip == null)
                {
                    theJobStrip = _jobElementFactory.GetJobStrip();
                }

                // A control strip found in the pool supplies device, type, name and ID, and marks
                // the strip as a control strip. Otherwise the caller's arguments are used.
                if (theStrip != null)
                {
                    theJobStrip.MeasurementDevice = theStrip.MeasDevID;
                    theJobStrip.TypeOfStrip = theStrip.Type;
                    theJobStrip.Name = theStrip.Name;
                    theJobStrip.StripTypeID = theStrip.ID;
                    theJobStrip.StripDefaultType = StripDefaultType.Control;
                }
                else
                {
                    theJobStrip.MeasurementDevice = measurementDevice;
                    theJobStrip.TypeOfStrip = theStripType;
                    theJobStrip.Name = stripName;
                    theJobStrip.StripTypeID = stripTypeID;
                }

                theJobStrip.TypeOfStripProcessing = theStripProcessingType;
                theJobStrip.MeasureInternal = measureInternal;
                theJobStrip.Position = stripPosition;

                if (theJobStrip.Layout == null)
                {
                    theJobStrip.Layout = new Layout(100, 100, _defalutScaleType);
                }

                // A strip taken from a template keeps its own layout size, but the unit is always
                // reset to the root node's.
                theJobStrip.Layout.UnitID = rootNode.Layout.UnitID;

                if (rootImages.Count != 0 && !containsWorkflowFrame)
                {
                    // The strip of the custom standards takes a copy of the first custom standard.
                    IColorProcessStandard colorProcessStandard = (stdDetailsThatNeedStrips == Guid.Empty && customColorProcessStandards.Count > 0)
                        ? new ColorProcessStandard(customColorProcessStandards[0]) : new ColorProcessStandard();
                    theJobStrip.ColorProcess = colorProcessStandard;

                    // Only the result of the last call is kept. FailureResult reports it if a
                    // later step fails, and its nested results reach the final success.
                    result = theJobStrip.ColorProcess.SetFromStandardDetail(_colorProcessRequest, stdDetailsThatNeedStrips);
                }
                else
                {
                    //If there is an color process standard in the templates, take that instead of the NoProfile
                    if (defaultAdditionalJobElements.ColorProcessStandard != null)
                    {
                        IColorProcessStandard colorProcessStandard = new ColorProcessStandard(defaultAdditionalJobElements.ColorProcessStandard);
                        theJobStrip.ColorProcess = colorProcessStandard;
                    }
                    else
                    {
                        theJobStrip.ColorProcess = new ColorProcessStandard();
                        theJobStrip.ColorProcess.TypeOfStandardDefinition = StandardType.NotDefined;
                    }
                }

                // Orders run on across both loops. For images A, B and two custom ones, the strips
                // for A, B and Empty get 0, 1 and 2, and the second custom strip gets 3.
                theJobStrip.Order = order;


                IJobTreeRules jobRules = _jobElementFactory.GetJobTreeRules();

                if (jobRules.IsAllowed2AddAsChild(theFrame, theFrame.ReadOnlyChildsList, theJobStrip))
                {
                    if (!theFrame.AddChild(theJobStrip))
                    {
                        return FailureResult(result);
                    }
                }
                else
                {
                    return FailureResult(result);
                }

                // move the label into the whole job frame
                ILabel label = defaultAdditionalJobElements.DefaultJobLabel;

                if (label != null)
                {
                    if (label.Layout == null)
                    {
                        // A label without a layout gets 10 by 10 here, unlike the 0 by 0 default
                        // used in the other builders.
                        label.Layout = new Layout(10, 10, _defalutScaleType);
                    }

                    label.Layout.UnitID = rootNode.Layout.UnitID;

                    CompleteLabelForJobStrip(label, theJobStrip.Position);

                    if (jobRules.IsAllowed2AddAsChild(theFrame, theFrame.ReadOnlyChildsList, label))
                    {
                        if (!theFrame.AddChild(label))
                        {
                            return FailureResult(result);
                        }
                    }
                    else
                    {
                        return FailureResult(result);
                    }
                }

                // hack to show job element changed
                Guid elemID = rootNode.ID;
                rootNode.ID = elemID;

                // The frame is only checked against the root's current children and then
                // collected. Frames collected earlier are not yet children, so the rules never see
                // them during this check.
                if (jobRules.IsAllowed2AddAsChild(rootNode, ((IChilds)rootNode).ReadOnlyChildsList, theFrame))
                {
                    newFramesJobElements.Add(theFrame);
                }
                else
                {
                    return FailureResult(result);
                }

                // hack to show job element changed
                elemID = rootNode.ID;
                rootNode.ID = elemID;

                order++;
            }

            // only need to look at the custom color process standard if there is more than one (1)
            // no need to do anything else because there are no custom color process standards
            if (customColorProcessStandards.Count > 1)
            {
                // start at 1 because the first custom color process standard was added to the standard strip above
                for (int index = 1; index < customColorProcessStandards.Count; index++)
                {
                    //create a frame for the new strip
                    IFrame theFrame = _jobElementFactory.GetFrame();
                    // Each extra custom standard gets its own frame, built the same way as in the
                    // first loop but always from the caller's strip arguments.
                    theFrame.Layout = new Layout(100, 100, _defalutScaleType);
                    theFrame.Layout.UnitID = rootNode.Layout.UnitID;

                    // If we have a strip in the templates, base on that one!
                    IJobStrip theJobStrip = null;
                    foreach (IJobStrip jobStrip in defaultAdditionalJobElements.DefaultJobStripList)
                    {
                        if (jobStrip.TypeOfStripProcessing == StripProcessingType.ProofingAndProofMetadata ||
                            jobStrip.TypeOfStripProcessing == StripProcessingType.Proofing)
                        {
                            theJobStrip = new JobStrip(jobStrip);
                            theJobStrip.ID = Guid.NewGuid();
                            break;
                        }
                    }

                    // No JobStrip in the default list...use the one from the factory
                    if (theJobStrip == null)
                    {
                        theJobStrip = _jobElementFactory.GetJobStrip();
                    }

                    theJobStrip.TypeOfStripProcessing = theStripProcessingType;
                    theJobStrip.MeasurementDevice = measurementDevice;
                    theJobStrip.MeasureInternal = measureInternal;
                    theJobStrip.TypeOfStrip = theStripType;
                    theJobStrip.Position = stripPosition;
                    theJobStrip.Name = stripName;
                    theJobStrip.StripTypeID = stripTypeID;

                    if (theJobStrip.Layout == null)
                    {
                        theJobStrip.Layout = new Layout(100, 100, _defalutScaleType);
                    }

                    theJobStrip.Layout.UnitID = rootNode.Layout.UnitID;

                    if (rootImages.Count != 0 && !containsWorkflowFrame)
                    {
                        // Each extra strip takes a copy of the custom standard of its own image.
                        IColorProcessStandard colorProcessStandard = new ColorProcessStandard(customColorProcessStandards[index]);
                        theJobStrip.ColorProcess = colorProcessStandard;
                    }
                    else
                    {
                        //If there is an color process standard in the templates, take that instead of the NoProfile
                        if (defaultAdditionalJobElements.ColorProcessStandard != null)
                        {
                            IColorProcessStandard colorProcessStandard = new ColorProcessStandard(defaultAdditionalJobElements.ColorProcessStandard);
                            theJobStrip.ColorProcess = colorProcessStandard;
                        }
                        else
                        {
                            theJobStrip.ColorProcess = new ColorProcessStandard();
                            theJobStrip.ColorProcess.TypeOfStandardDefinition = StandardType.NotDefined;
                        }
                    }

                    theJobStrip.Order = order;

                    IJobTreeRules jobRules = _jobElementFactory.GetJobTreeRules();
                    if (jobRules.IsAllowed2AddAsChild(theFrame, theFrame.ReadOnlyChildsList, theJobStrip))
                    {
                        if (!theFrame.AddChild(theJobStrip))
                        {
                            return FailureResult(result);
                        }
                    }
                    else
                    {
                        return FailureResult(result);
                    }

                    // move the label into the whole job frame
                    ILabel label = defaultAdditionalJobElements.DefaultJobLabel;

                    if (label != null)
                    {
                        if (label.Layout == null)
                        {
                            label.Layout = new Layout(10, 10, _defalutScaleType);
                        }

                        label.Layout.UnitID = rootNode.Layout.UnitID;

                        CompleteLabelForJobStrip(label, theJobStrip.Position);

                        if (jobRules.IsAllowed2AddAsChild(theFrame, theFrame.ReadOnlyChildsList, label))
                        {
                            if (!theFrame.AddChild(label))
                            {
                                return FailureResult(result);
                            }
                        }
                        else
                        {
                            return FailureResult(result);
                        }
                    }

                    // hack to show job element changed
                    Guid elemID = rootNode.ID;
                    rootNode.ID = elemID;

                    if (jobRules.IsAllowed2AddAsChild(rootNode, ((IChilds)rootNode).ReadOnlyChildsList, theFrame))
                    {
                        newFramesJobElements.Add(theFrame);
                    }
                    else
                    {
                        return FailureResult(result);
                    }

                    // hack to show job element changed
                    elemID = rootNode.ID;
                    rootNode.ID = elemID;

                    order++;
                }
            }



            // Optimization : bulk insert job elements
            if (newFramesJobElements.Count > 1)
            {
                //first insert all but the last element at once
                if (!((IComposite)rootNode).AddChilds(newFramesJobElements.GetRange(0, newFramesJobElements.Count - 1)))
                {
                    // Reached when the bulk add of all frames but the last fails. With three
                    // frames, indices 0 and 1 go in through AddChilds, and index 2 is then added
                    // on its own through AddChild.
                    return FailureResult(result);
                }

                //then the last one
                if (!((IComposite)rootNode).AddChild(newFramesJobElements[newFramesJobElements.Count - 1]))
                {
                    return FailureResult(result);
                }
            }
            else if (newFramesJobElements.Count > 0)
            {
                // With exactly one frame only this single add runs. With none the root is not
                // touched, and success is still returned.
                if (!((IComposite)rootNode).AddChild(newFramesJobElements[newFramesJobElements.Count - 1]))
                {
                    return FailureResult(result);
                }
            }

            // The success carries the nested results of the last standard lookup. AddJobStrips
            // copies them on to its caller.
            IQuarorioResult localQuarorioResult = QuarorioResultFactory.GetSuccess();

            if (result.NestedResults != null && result.NestedResults.Count > 0)
            {
                foreach (IQuarorioResult r in result.NestedResults)
                {
                    localQuarorioResult.NestedResults.Add(r);
                }
            }

            return localQuarorioResult;
        }

        private static IQuarorioResult FailureResult(IQuarorioResult result)
        {
            // Returns the last lookup result when it is itself a failure, so its reason gets
            // through. Otherwise it returns a generic UnknownError, because a successful lookup
            // says nothing about the step that failed. Before any lookup has run, result is still
            // the initial UnknownError.
            return result.Succeeded ? QuarorioResultFactory.GetError(QuarorioResultType.UnknownError) : result;
        }

        private void FindRootImages(IChilds parentJobElement, ref List<IImage> rootImages)
        {
            // Collects the images that sit directly inside a frame, and searches containers that
            // are not frames recursively. Images inside a frame nested in another frame are not
            // collected, because frames are searched only one level deep.
            IList<IJobElement> childsList = parentJobElement.ReadOnlyChildsList;
            foreach (IJobElement jelem in childsList) {
                if (jelem is IFrame) {
                    IList<IJobElement> childsList1 = ((IChilds)jelem).ReadOnlyChildsList;
                    foreach (IJobElement jelem1 in childsList1) {
                        if (jelem1 is IImage) {
                            rootImages.Add((IImage)jelem1);
                        }
                    }
                } else if (jelem is IChilds) {
                    //found the root images
                    FindRootImages((IChilds)jelem, ref rootImages);
                }
            }
        }

        private void FindFramesWithImages(IChilds parentJobElement, ref List<IFrame> frames)
        {
            // Unlike FindRootImages, this looks only at the parent's direct children and does not
            // recurse. A frame is added once for each image it holds.
            IList<IJobElement> childsList = parentJobElement.ReadOnlyChildsList;
            foreach (IJobElement jelem in childsList) {
                if (jelem is IFrame && jelem is IChilds) {
                    IList<IJobElement> childsList1 = ((IChilds)jelem).ReadOnlyChildsList;
                    foreach (IJobElement jelem1 in childsList1) {
                        if (jelem1 is IImage) {
                            frames.Add((IFrame)jelem);
                        }
                    }
                }
            }
        }

        private bool ContainsWorkflowFrame(List<IFrame> frames, ref int wfFrames)
        {
            // Counts image entries, not distinct frames. A workflow frame holding two images was
            // listed twice, so it adds 2 to wfFrames.
            wfFrames = 0;

            bool contains = false;
            int wfFrameCount = 0;

            foreach (IFrame frame in frames)
            {
                if (frame.WorkflowID != Guid.Empty)
                {
                    contains = true;
                    wfFrameCount++;
                }
            }

            wfFrames = wfFrameCount;

            return contains;
        }

        /// <summary>
        /// Fill the JobStripLabel with appropriate default settings
        /// </summary>
        public static void CompleteLabelForJobStrip(ILabel label, LabelStripPosition position)
        {
            // The label is changed in place. Its color becomes 0 Cyan, 0 Magenta, 0 Yellow and 100
            // Black, its Width is fixed, and its style is set to outline filled.
            List<ColorVal> colorVals = new List<ColorVal>();

            colorVals.Add(new ColorVal(ChannelType.Cyan, 0));
            colorVals.Add(new ColorVal(ChannelType.Magenta, 0));
            colorVals.Add(new ColorVal(ChannelType.Yellow, 0));
            colorVals.Add(new ColorVal(ChannelType.Black, 100));

            label.Color = colorVals;
            label.NonChangableSizeElems = LabelSizeRoot.Width;

            label.Style = LabelStyle.OutlineFilled;
            // A new font is built with 6 as its first argument and every other field copied from
            // the current font. label.Font must therefore already exist.
            label.Font = new QUARORIOFont(6, label.Font.LfWidth, label.Font.LfEscapement, label.Font.LfOrientation, label.Font.LfWeight,
                                    (int)label.Font.LfItalic, (int)label.Font.LfUnderline, (int)label.Font.LfStrikeOut, (int)label.Font.LfCharSet,
                                    (int)label.Font.LfOutPrecision, (int)label.Font.LfClipPrecision, (int)label.Font.LfQuality, (int)label.Font.LfPitchAndFamily, label.Font.FaceName);

            //for Workflow files with special strips the caliStrip is placed on top of the proof
            if (position == LabelStripPosition.CaliStripTopProofStrip || position == LabelStripPosition.Calibration)
            {
                // Calibration and CaliStripTopProofStrip both map to CaliStripTopProofStrip. Every
                // other strip position becomes ProofStripTopCaliStrip.
                label.Position = LabelStripPosition.CaliStripTopProofStrip;
            }
            else
            {
                label.Position = LabelStripPosition.ProofStripTopCaliStrip;
            }

            // Only instruction text, job name, strip name and custom elements stay enabled. Every
            // other element type is switched off, whatever it was before.
            foreach (ILabelElement labelElememt in label.LabelElement) {
                if (labelElememt.Type.LabelContentType == LabelContentType.InstructionTxtTyp
                    || labelElememt.Type.LabelContentType == LabelContentType.Jobname
                    || labelElememt.Type.LabelContentType == LabelContentType.Stripname
                    || labelElememt.Type.LabelContentType == LabelContentType.Custom)

                {
                    labelElememt.Enabled = true;
                }
                else
                {
                    labelElememt.Enabled = false;
                }
            }
        }
    }
}
