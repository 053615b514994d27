/*
 * Builds the print jobs for one spot color iteration. CreateJobs gets the jobs from the base class
 * and, in dot proof mode, then runs a dot proof enabler visitor on each job. CustomizeJobs reworks
 * each job in turn: it names it, maps the parameter's spot color items onto spot channels,
 * disables strips and labels, and auto-places it. It then adds header images, shifts the earlier
 * frames down by the header frame's height, positions the header and places the job again. A
 * single spot item index is passed by ref across all jobs, so consecutive jobs take consecutive
 * spot color items.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Printer;
using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTools.Util;
using QUARORIO.Caching.Factories;
using QUARORIO.CacheStructure;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.SpotColorIteration;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Workflow;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System;

namespace QUARORIO.Caching.Managers
{
    /// <summary>
    /// Specializes the base job creator for spot color iteration charts, with optional dot proof
    /// screening.
    /// </summary>
    public class SpotColorIterationJobCreator : JobCreatorBase
    {
        public SpotColorIterationJobCreator(
            JobManagerObject jobManager,
            ICPSystem cpSystem)
            : base(jobManager, cpSystem)
        {
        }

        public override IQuarorioResult CreateJobs(IJobCreatorParams jcParam, out List<IJob> jobs)
        {
            // The direct cast throws InvalidCastException unless the caller passes spot color
            // iteration parameters.
            ISpotColorIterationJobCreatorParams param = (ISpotColorIterationJobCreatorParams)jcParam;

            // A failed base result is returned before any dot proof handling.
            IQuarorioResult res = base.CreateJobs(jcParam, out jobs);
            if (!res.Succeeded)
                return res;

            if (param.IsDotProofMode)
            {
                // The dot proof result replaces the base result, and it only reflects the visitor
                // run on the last job.
                res = EnableDotProof(jobs);
                return res;
            }

            return res;
        }

        protected override IQuarorioResult CustomizeJobs(IJobCreatorParams jcParam, PrinterBase printer, List<IJob> jobs)
        {
            ISpotColorIterationJobCreatorParams param = (ISpotColorIterationJobCreatorParams)jcParam;
            // Shared by ref across every job. With three spot items and two jobs of two spot
            // channels each, job one takes items 0 and 1, while job two takes item 2 and disables
            // its second spot channel.
            int spotItemIndex = 0;

            _cpSystem.SystemPools.PaperPool.GetDbPaperSizeById(printer.Media.PaperSize);

            for (int i = 0; i < jobs.Count; i++)
            {
                IJob job = jobs[i];
                job.Name = GetName(param);

                if (param.IsDotProofMode)
                {
                    IList<QUARORIO.Caching.Interfaces.IImage> images = null;
                    if (param.IsDotProofMode)
                    {
                        // Selects only nested images, those whose first child is itself an image,
                        // so that the default screening reaches them.
                        images = JobTreeFilter<QUARORIO.Caching.Interfaces.IImage>.FilterJobTree(
                            job,
                            delegate(QUARORIO.Caching.Interfaces.IImage image) { return ((IChilds)image).ReadOnlyChildsList.Count > 0 && ((IChilds)image).ReadOnlyChildsList[0] is QUARORIO.Caching.Interfaces.IImage; });
                    }
                    else
                    {
                        images = JobTreeFilter<QUARORIO.Caching.Interfaces.IImage>.FilterJobTree(job);
                    }

                    SetDefaultScreeningProperties(images);
                }

                // Spot channels are remapped before strips, labels and placement are touched, so
                // placement sees the final channel set.
                ExecuteSpotColorsChannelMapping(ref spotItemIndex, param, job);

                // disable all strips (no gripper, no disturbing)
                JobTreeFilter<QUARORIO.Caching.JobElements.Strip>.Process(job, delegate(QUARORIO.Caching.JobElements.Strip s)
                {
                    s.Enable = false;
                });

                // disable all labels
                JobTreeFilter<QUARORIO.Caching.JobElements.Label>.Process(job, delegate(QUARORIO.Caching.JobElements.Label label)
                {
                    label.DisableAll();
                });

                // Remove old labels if existing
                _jobManager.RemoveJobLabel(job);

                //Perform the job's autoplacement
                IQuarorioResult res = _jobManager.AutoPlacement(job, CuttingOptimization.Undefined, AutoPlacementMode.Undefined, _cpSystem.VisitorSystem.ImagePlacement);
                // A placement failure stops the loop, and the jobs handled earlier keep their
                // changes.
                if (!res.Succeeded)
                    return res;

                // saving the stuff after auto placement to prevent possible
                // neighbour changings on the placement engine side

                // get all frames
                IList<IFrame> frames = JobTreeFilter<QUARORIO.Caching.Interfaces.IFrame>.FilterJobTree(job);

                // get linear profile
                string linearProfile = GetLinearProfile(param.IsDotProofMode);

                // add header-images to JOB
                res = _jobManager.AddImagesToJob(param.HeaderFileList, param.Genetic1BitPattern, Guid.Empty, ref job, linearProfile, false);
                // Header images are added only after the first placement, so they are placed
                // together with the content in the second placement pass.
                if (!res.Succeeded)
                    return res;

                IList<IImage> headerImage = null;
                // In normal mode the header is found by its file path, which is a key of
                // HeaderFileList. In dot proof mode it is the image with exactly four children.
                if (!param.IsDotProofMode)
                {
                    headerImage = JobTreeFilter<IImage>.FilterJobTree(job,
                        delegate(IImage image) { return param.HeaderFileList.ContainsKey(image.FilePathName); });
                }
                else
                {
                    // DotProof has a DisplayArea with an HeaderImage child to calculate the correct placement -> find the right image
                    headerImage = JobTreeFilter<IImage>.FilterJobTree(job,
                        delegate(IImage image) { return ((IChilds)image).ReadOnlyChildsList.Count == 4; });        // charts have 4 imagedefs!
                }

                if (param.IsDotProofMode)
                {
                    SetDefaultScreeningProperties(headerImage);
                }
                
                // get frame for the image
                IList<IFrame> imageFrames = JobTreeFilter<QUARORIO.Caching.Interfaces.IFrame>.FilterJobTree(job,
                    delegate(QUARORIO.Caching.Interfaces.IFrame frame) { return frame.ReadOnlyChildsList.Contains(headerImage[0]); });

                // get label for the image frame
                IList<ILabel> headerLabels = JobTreeFilter<ILabel>.FilterJobTree(imageFrames[0]);

                // The frames list was taken before the header images were added, so the header
                // frame itself is not shifted. With a header frame 30 units high, every earlier
                // frame moves 30 units down.
                double frameOffsetY = imageFrames[0].Layout.Height;
                // move all frames to the bottom
                foreach (IFrame frame in frames)
                {
                    frame.Layout.OffsetY += frameOffsetY;
                }

                RectangleF paperArea;
                // The printable area width is read in millimeters and converted to tenths for
                // ProcessHeaderElements. For example, 210 mm becomes 2100.
                _jobManager.GetPrintableArea(jobs[i], out paperArea);

                // Expects at least one header image, one frame holding it and one label in that
                // frame, because the [0] indexing throws on an empty list.
                ProcessHeaderElements(param, imageFrames[0], headerImage[0], headerLabels[0], _cpSystem.SystemPools.Units.ConvertLength(LengthUnit.mm, LengthUnit.Tenth_Millimeters, paperArea.Width));

                //Perform a new job's autoplacement
                job.State = PrintStatus.None;
                // The state is reset to None first, and the placement then runs again with the
                // header in its final position.
                res = _jobManager.AutoPlacement(job, CuttingOptimization.Undefined, AutoPlacementMode.Undefined, _cpSystem.VisitorSystem.ImagePlacement);
                if (!res.Succeeded)
                    return res;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Pins the header frame at 5 mm from the top left and narrows the header image to the
        /// paper. It shows only the job name and the 2D barcode on the header label.
        /// </summary>
        private void ProcessHeaderElements(ISpotColorIterationJobCreatorParams param, IFrame frame, IImage image, ILabel label, double paperSize)
        {
            // disable all strips (no gripper, no disturbing)
            JobTreeFilter<QUARORIO.Caching.JobElements.Strip>.Process(frame, delegate(QUARORIO.Caching.JobElements.Strip s)
            {
                s.Enable = false;
            });

            LengthUnit defaultUnit = _cpSystem.SystemDefaults.DefaultUnit;
            double offsetXY = UnitConverter.Convert(5.0, LengthUnit.mm, defaultUnit);
            double offsetFrameY = UnitConverter.Convert(20.0, LengthUnit.mm, defaultUnit);
            // paperSize arrives in tenths of millimeters and is converted to the system's default
            // unit.
            double paperSizeInCurrentUnit = UnitConverter.Convert(paperSize, LengthUnit.Tenth_Millimeters, defaultUnit);

            frame.Layout.OffsetX = offsetXY;
            frame.Layout.OffsetY = offsetXY;

            // scale image to paper size (limit printable area)
            image.Layout.Right = (image.Layout.Width - paperSizeInCurrentUnit) + offsetFrameY;
            image.Name = GetName(param);

            // enable some labels
            label.DisableAll();
            foreach (ILabelElement labelItem in label.LabelList)
            {
                if (labelItem.ContentType == LabelContentType.FullLabel)
                {
                    labelItem.Enabled = true;
                    labelItem.Text = GetName(param);
                }
                else if (labelItem.ContentType == LabelContentType.Barcode_2D ||
                    labelItem.ContentType == LabelContentType.Barcode_2D_Content)
                {
                    labelItem.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Produces "ParentName - Version - &lt;Iteration&gt; N", where N is one-based.
        /// CurrentIteration 0 yields iteration 1.
        /// </summary>
        private string GetName(ISpotColorIterationJobCreatorParams param)
        {
            //SpotColor name
            SpotColorDetail detail = _cpSystem.SystemPools.SpotColorPool.GetDetail(param.SpotColorDetail);
            string name = String.Format("{0} - {1} - {2} {3}", detail.ParentSpotColor.Name, detail.Version, Resources.Iteration, (param.CurrentIteration + 1).ToString());
            return name;
        }

        /// <summary>
        /// Disables every label in every job and returns success.
        /// </summary>
        private IQuarorioResult ProcessLabels(ISpotColorIterationJobCreatorParams param, List<IJob> jobs)
        {
            //Remove old labels
            foreach (IJob job in jobs)
            {
                JobTreeFilter<Label>.Process(job, delegate(Label label) { label.DisableAll(); });
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Disables every strip in every job and returns success.
        /// </summary>
        private IQuarorioResult DisableAllStrips(List<IJob> jobs)
        {
            foreach (IJob job in jobs)
            {
                JobTreeFilter<Strip>.Process(job, delegate(Strip s) { s.Enable = false; });
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Applies the screen angle and frequency of the first screen set in the pool to each
        /// non-spot channel whose color name equals a screen channel name. Channels without a match
        /// are left unchanged. An empty pool returns an error before any image is touched.
        /// </summary>
        private IQuarorioResult SetDefaultScreeningProperties(IList<IImage> images)
        {
            IScreenSet screenSet = null;
            foreach (IScreenSet set in _cpSystem.SystemPools.ScreenSetPool.ScreenSetList)
            {
                screenSet = set;
                break;
            }

            if (screenSet == null)
                return QuarorioResultFactory.GetCustomError("No screen set found.");

            foreach (IImage image in images)
            {
                // Iterates over a copy of the channel collection, so this loop does not depend on
                // the image's own collection.
                List<IChannel> channels = new List<IChannel>(image.Channels);
                for (int j = 0; j < channels.Count; j++)
                {
                    IChannel channel = channels[j];

                    if (channel.ColorDefinition.ChannelColor == ChannelType.SpotColor)
                        continue;

                    IScreenSetChannel setChannel = null;
                    foreach (IScreenSetChannel ch in screenSet.ScreenChannelList)
                    {
                        if (ch.ChannelName == channel.ColorDefinition.ColorName)
                        {
                            setChannel = ch;
                            break;
                        }
                    }

                    if (setChannel != null)
                    {
                        channel.AddScreenInfo();
                        channel.ScreenInfo.FreqUnit = ScreenSizeUnit.lpi;
                        channel.ScreenInfo.ModeOfLastSearch = SearchMode.ColorProperties;
                        channel.ScreenInfo.ScreenType = ScreenState.ChannelSpecific;

                        channel.ScreenInfo.ScreenAngle = setChannel.ScreenAngle;
                        channel.ScreenInfo.ScreenFreq = setChannel.ScreenFrequency;
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Assigns spot color items in order to the spot channels of each image definition that has
        /// at least five channels. colorIndex advances only when an item is assigned, so the caller
        /// can continue with the next job.
        /// </summary>
        private IQuarorioResult ExecuteSpotColorsChannelMapping(ref int colorIndex, ISpotColorIterationJobCreatorParams param, IJob job)
        {
            // get image defs for current job
            IList<ImageDef> imagedefs = JobTreeFilter<ImageDef>.FilterJobTree(job);
            int frameNo = 0;

            IComparer<string> logicalComparer;

            foreach (ImageDef imagedef in imagedefs)
            {
                // Fewer than five channels means no spot channel beyond CMYK, so the definition
                // keeps its name, order and colors.
                if (imagedef.Channels.Count < 5)        // default CMYK + 1 Spot Color
                    continue; // dont change order or skip spotcolor mapping

                // set image name
                imagedef.Name = String.Format(Resources.SciwJobFrameName, (frameNo + 1).ToString());
                frameNo++;

                logicalComparer = new StringLogicalComparer();

                // Sorting this copy changes only the order in which items are assigned, not the
                // order of the definition's channels.
                List<IChannel> channels = new List<IChannel>(imagedef.Channels);

                // sort spot channels
                channels.Sort(delegate(IChannel x, IChannel y) { return logicalComparer.Compare(x.ChannelName, y.ChannelName); });

                // From the second iteration on in dot proof mode, the caller's SpotColorItems list
                // is sorted in place by color name. This repeats for each qualifying image
                // definition.
                if (param.IsDotProofMode && param.CurrentIteration >= 1)
                    param.SpotColorItems.Sort(delegate(IColorDefinitionAdmin x, IColorDefinitionAdmin y) { return logicalComparer.Compare(x.ColorName, y.ColorName); });  

                for (int j = 0; j < channels.Count; j++)
                {
                    IChannel channel = channels[j];

                    if (channel.ColorDefinition.ChannelColor != ChannelType.SpotColor)
                        continue;                   

                    // remove screening - a HT channel will receive no screening or default AM
                    if (param.IsDotProofMode)
                    {
                        channel.AddScreenInfo();
                        channel.ScreenInfo.FreqUnit = ScreenSizeUnit.lpi;
                        channel.ScreenInfo.ModeOfLastSearch = SearchMode.ColorProperties;
                        channel.ScreenInfo.ScreenAngle = param.SpotColorScreenAngle;
                        channel.ScreenInfo.ScreenFreq = param.SpotColorScreenFreq;
                        channel.ScreenInfo.ScreenType = ScreenState.Default;
                    }

                    // Spot channels beyond the available items are disabled rather than left with
                    // their old colors.
                    if (colorIndex >= param.SpotColorItems.Count)
                    {
                        channel.Enabled = false;
                        continue;
                    }

                    channel.ColorDefinition.ColorName = param.SpotColorItems[colorIndex].ColorName;
                    channel.ColorDefinition.ColorVal = param.SpotColorItems[colorIndex].ColorVal;
                    channel.ColorDefinition.ChannelColor = ChannelType.SpotColor;
                    channel.ColorDefinition.ColorType = ColorDefinition.colorType.Custom;
                    channel.ColorDefinition.TargetLab = param.SpotColorItems[colorIndex].GetTargetLab();
                    channel.ColorDefinition.FoundInDB = true;
                    channel.ColorDefinition.CombineType = SpotCombineType.ColorMaskCombine;

                    if (param.IsDotProofMode)
                    {
                        // Places spot inks after the four process colors. For example, item index
                        // 2 gets print order 6.
                        channel.ColorDefinition.PrintOrder = colorIndex + 4;        // + CMYK
                    }

                    ChannelDefinitionHelper.FillSpotColorInfo(channel.ColorDefinition, param.SpotColorItems[colorIndex]);

                    channel.ColorDefinition.SpotColorDbType = SpotDbType.CxF;
                    channel.ColorDefinition.WithColorProfile = false;           // no ICC profile for spotcolor ch
                    channel.ColorDefinition.WithPrinterCalibration = true;

                    colorIndex++;
                }
            }

            // update SpotSetItems for the current job.SpotColorIteration
            SpotColorDb spotDb = new QUARORIO.CPTypes.SpotColors.SpotColorDb(_cpSystem.SpotSetTool, _cpSystem.SystemPools.SpotDb3Connector);
            // The job's spot set is rebuilt from the full parameter item list, not only from the
            // items assigned to this job's channels.
            spotDb.Init(param.SpotColorItems);
            job.SpotSetItems = spotDb.SpotSetItems;

            IVisitorLauncher<IJobElement> UpdateSpotColorInfoVisitor = VisitorFactory.GetUpdateSpotColorInfoVisitor(_cpSystem);
            // Refreshes the spot color info of the elements in the job, and a failure is passed on
            // to the caller.
            IQuarorioResult res = UpdateSpotColorInfoVisitor.Start(job);
            if (!res.Succeeded)
                return res;       

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Runs auto-placement and then the layout position visitor on each job. Both results are
        /// overwritten on each pass, so only the last job's layout result is returned. An empty
        /// list returns UnexpectedError.
        /// </summary>
        private IQuarorioResult ExecutePlacementVisitors(List<IJob> jobs)
        {
            IQuarorioResult res = QuarorioResultFactory.GetError(QuarorioResultType.UnexpectedError);

            foreach (IJob job in jobs)
            {
                res = _jobManager.AutoPlacement(job, CuttingOptimization.Undefined, AutoPlacementMode.Undefined, _cpSystem.VisitorSystem.ImagePlacement);

                IVisitorLauncher<IJob> jobAddOnLayoutPositionVisitor =
                    VisitorFactory.GetJobAddOnLayoutPositionVisitor(_cpSystem.WorkflowSystem.WorkflowPools, _cpSystem.SystemDefaults);

                res = jobAddOnLayoutPositionVisitor.Start(job);
            }
            return res;
        }

        /// <summary>
        /// Runs a new dot proof enabler visitor on each job and returns only the last job's result.
        /// An empty list yields UnexpectedError.
        /// </summary>
        private IQuarorioResult EnableDotProof(List<IJob> jobs)
        {
            IQuarorioResult res = QuarorioResultFactory.GetError(QuarorioResultType.UnexpectedError);
            foreach (IJob job in jobs)
            {
                IVisitorLauncher<IJobElement> dotProofEnablerVisitor = VisitorFactory.GetDotProofEnablerVisitor(_cpSystem);
                res = dotProofEnablerVisitor.Start(job);
            }
            return res;
        }
    }
}
