/*
 * Copies the settings of a workflow onto the elements of a job tree by walking it as a visitor.
 * Start hands the root to VisitChildPattern, and VisitJobRoot, VisitJob and VisitFrame pass each
 * child back through it, ignoring the children's results. For each image, VisitImage fills in
 * color preprocessing, color process profile, sharpening, layout scaling and mirroring, RIP
 * properties with screen channels, channel inversion and background channels, in that order. Two
 * fields carry state across visits: _currentFrame is set while a frame's children are walked, and
 * _firstStripDone tells VisitStrip which default strip of the workflow to apply.
 */
#region namespaces

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.Caching;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using ImageDef = QUARORIO.Caching.JobElements.ImageDef;
using ImageTool = QUARORIO.CPTypes.Helpers.ImageTool;
using RipProperties = QUARORIO.Caching.JobElements.RipProperties;


#endregion

namespace QUARORIO.Types
{
    /// <summary>
    /// Mutates the visited job elements in place, reading every value from the workflow given at
    /// construction; it is not exposed to COM.
    /// </summary>
    [ComVisible(false)]
    internal class WorkflowToJobPropertiesMappingVisitor : VisitorBase<WorkflowToJobPropertiesMappingVisitor>,
                                                           IVisitorLauncher<IJobElement>
    {
        /// <summary>
        /// Source of all mapped settings; Create refuses a null workflow, so the visit methods rely
        /// on it being set.
        /// </summary>
        private readonly IWorkflow _workflow;
        /// <summary>
        /// Handed to ImageAddOnHelper when a spot strip is completed; it may be null, since Create
        /// does not check it.
        /// </summary>
        private IStripPool _stripPool;
        /// <summary>
        /// Set after the first strip is mapped and never reset, so it spans the whole walk, not a
        /// single frame.
        /// </summary>
        private bool _firstStripDone;
        /// <summary>
        /// Frame whose children are being visited; read by CompleteSpotStrip and null outside
        /// VisitFrame.
        /// </summary>
        private IFrame _currentFrame;

        /// <summary>
        /// Protected, so instances come from Create, which builds the derived smart variant.
        /// </summary>
        protected WorkflowToJobPropertiesMappingVisitor(IWorkflow workflow, IStripPool stripPool)
        {
            _workflow = workflow;
            _stripPool = stripPool;
        }

        /// <summary>
        /// Returns null instead of throwing, both for a null workflow and for any exception raised
        /// while constructing, so callers must check the result.
        /// </summary>
        internal static WorkflowToJobPropertiesMappingVisitor Create(IWorkflow workflow, IStripPool stripPool)
        {
            try
            {
                if (workflow == null)
                {
                    return null;
                }
                return new SmartWorkflowToJobPropertiesMappingVisitor(workflow, stripPool);
            }
            catch (Exception ex)
            {
                // The message is written only when the switch level is exactly Info, not at
                // Verbose or any other level.
                System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ex.Message);
                return null;
            }
        }

        #region IVisitorLauncher<IJobElement> Members

        /// <summary>
        /// Any exception escaping the walk becomes an error result here, because no visit method
        /// below catches anything.
        /// </summary>
        public IQuarorioResult Start(IJobElement jobElement)
        {
            try
            {
                Trace(TraceLevels.Verbose, "Start()");
                return VisitChildPattern.VisitChild(this, jobElement);
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        #endregion

        #region VisitorBase<WorkflowToJobPropertiesMappingVisitor> Members

        /// <summary>
        /// Always reports success: results of children, including an image's RIP error, are
        /// discarded.
        /// </summary>
        public override IQuarorioResult VisitJob(Job job)
        {
            Trace(TraceLevels.Verbose, ".VisitJob()");

            foreach (var child in job.ChildsList)
            {
                VisitChildPattern.VisitChild(this, child);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the frame's children with _currentFrame pointing at this frame, so a strip
        /// visited below can inspect its sibling image.
        /// </summary>
        public override IQuarorioResult VisitFrame(Frame frame)
        {
            Trace(TraceLevels.Verbose, ".VisitFrame()");
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            // Must be set before the loop, since VisitStrip reaches CompleteSpotStrip, which reads
            // it.
            _currentFrame = frame;

            foreach (var child in frame.ChildsList)
            {
                VisitChildPattern.VisitChild(this, child);
            }
            // Reset to null rather than to an enclosing frame, so a frame nested inside another
            // leaves the outer one's remaining children without a current frame.
            _currentFrame = null;
            return result;
        }

        /// <summary>
        /// Applies each mapping to the image in a fixed order; only the RIP step can fail, and it
        /// stops the remaining steps.
        /// </summary>
        public override IQuarorioResult VisitImage(ImageDef image)
        {
            Trace(TraceLevels.Verbose, ".VisitImage()");

            MapColorPreprocessing(image);
            MapColorProcess(image);
            MapSharpening(image);
            MapLayout(image);

            // On failure the channel inversion and background channels are not applied, and
            // RipChannels may already hold entries for channels handled before the failing one.
            if (!MapRipProperties(image))
            {
                Trace(TraceLevels.Error, "Could not setup RIP properties.");
                return QuarorioResultFactory.GetCustomError("Could not setup RIP properties.");
            }

            var channelsEn = image.Channels.GetEnumerator();
            while (channelsEn.MoveNext())
            {
                // Combined with OR, so the workflow setting can switch inversion on for every
                // channel but never switches off a channel already inverted.
                channelsEn.Current.Inverted = channelsEn.Current.Inverted || _workflow.ImageProcessSettings.InvertChannels;
            }

            // Done last, after the RIP mapping has succeeded.
            MapBackgroundChannels(image);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Only touches images with no standard detail selected and an ICC profile in use;
        /// everything else keeps its color process as it is.
        /// </summary>
        protected virtual void MapColorProcess(ImageDef image)
        {
            if (image.ColorProcess.StandardDetailID == Guid.Empty
                && image.ColorProcess.TypeOfProfile == ProfileType.ICCProfile)
            {
                var customOutputProfile = image.ColorProcess.UsedProfile as IICC;

                // First throws when the workflow lists no ICC profile, and that exception travels
                // up to Start.
                var defaultOutputProfile = _workflow.ColorManagementSettings.ColorProcess.Profiles.
                    First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;

                // The rendering intent always comes from the workflow, even when the image carries
                // its own output profile.
                customOutputProfile.RenderingIntent = defaultOutputProfile.RenderingIntent;
                // Embedded ICC use is kept only when the source really has an embedded profile;
                // otherwise the workflow's input profile takes its place.
                if (customOutputProfile.UseEmbeddedICC &&
                    string.IsNullOrEmpty(image.SourceImageDescription.EmbeddedProfileName))
                {
                    customOutputProfile.UseEmbeddedICC = false;
                    customOutputProfile.InputProfile = defaultOutputProfile.InputProfile;
                }
            }
        }

        /// <summary>
        /// Physical mode writes target sizes to Width and Height, Percent mode writes ScaleX and
        /// ScaleY; a square image counts as portrait in both, so its width is the short edge and
        /// its height the long edge.
        /// </summary>
        protected virtual void MapLayout(ImageDef image)
        {
            if (_workflow.ImageProcessSettings.UseScaling && _workflow.ImageProcessSettings.CurrentScalingUnit == ScalingUnit.Physical)
            {
                // With only the short edge enabled, the other edge keeps the aspect ratio: a
                // 100x200 original with ScalingShortEdge 50 gets Width 50 and Height 200 / 100 *
                // 50 = 100.
                if (_workflow.ImageProcessSettings.UseScalingShortEdge && _workflow.ImageProcessSettings.ScalingShortEdge > 0)
                {
                    // The short edge is the width when the original is taller than or as tall as
                    // it is wide.
                    if (image.Layout.OrgWidth <= image.Layout.OrgHeight)
                    {
                        image.Layout.Width = _workflow.ImageProcessSettings.ScalingShortEdge;
                        if (!_workflow.ImageProcessSettings.UseScalingLongEdge)
                        {
                            // Height is derived only when the long-edge setting will not set it in
                            // the block that follows.
                            image.Layout.Height = image.Layout.OrgHeight / image.Layout.OrgWidth * _workflow.ImageProcessSettings.ScalingShortEdge;
                        }
                    }
                    else if (image.Layout.OrgWidth > image.Layout.OrgHeight)
                    {
                        image.Layout.Height = _workflow.ImageProcessSettings.ScalingShortEdge;
                        if (!_workflow.ImageProcessSettings.UseScalingLongEdge)
                        {
                            image.Layout.Width = image.Layout.OrgWidth / image.Layout.OrgHeight * _workflow.ImageProcessSettings.ScalingShortEdge;
                        }
                    }
                }

                // Runs after the short-edge block; when both are enabled each block sets only its
                // own edge, so both sides come straight from the settings and the aspect ratio is
                // not kept.
                if (_workflow.ImageProcessSettings.UseScalingLongEdge && _workflow.ImageProcessSettings.ScalingLongEdge > 0)
                {
                    if (image.Layout.OrgWidth > image.Layout.OrgHeight)
                    {
                        image.Layout.Width = _workflow.ImageProcessSettings.ScalingLongEdge;
                        if (!_workflow.ImageProcessSettings.UseScalingShortEdge)
                        {
                            image.Layout.Height = image.Layout.OrgHeight / image.Layout.OrgWidth * _workflow.ImageProcessSettings.ScalingLongEdge;
                        }
                    }
                    else if (image.Layout.OrgWidth <= image.Layout.OrgHeight)
                    {
                        image.Layout.Height = _workflow.ImageProcessSettings.ScalingLongEdge;
                        if (!_workflow.ImageProcessSettings.UseScalingShortEdge)
                        {
                            image.Layout.Width = image.Layout.OrgWidth / image.Layout.OrgHeight * _workflow.ImageProcessSettings.ScalingLongEdge;
                        }
                    }
                }
                // The scaling method is copied whenever physical scaling is on, even if neither
                // edge setting applied.
                image.Layout.ScaleType = _workflow.ImageProcessSettings.CurrentScalingMethod;
            }
            else if (_workflow.ImageProcessSettings.UseScaling && _workflow.ImageProcessSettings.CurrentScalingUnit == ScalingUnit.Percent)
            {
                // Percent mode handles the long edge first; with only it enabled, both axes get
                // the same percentage, so the aspect ratio is kept.
                if (_workflow.ImageProcessSettings.UsePercentageScalingLongEdge && _workflow.ImageProcessSettings.PercentageScalingLongEdge > 0)
                {
                    if (image.Layout.OrgWidth > image.Layout.OrgHeight)
                    {
                        image.Layout.ScaleX = _workflow.ImageProcessSettings.PercentageScalingLongEdge;
                        if(!_workflow.ImageProcessSettings.UsePercentageScalingShortEdge)
                        {
                            image.Layout.ScaleY = _workflow.ImageProcessSettings.PercentageScalingLongEdge;
                        }
                    }
                    else if (image.Layout.OrgWidth <= image.Layout.OrgHeight)
                    {
                        image.Layout.ScaleY = _workflow.ImageProcessSettings.PercentageScalingLongEdge;
                        if (!_workflow.ImageProcessSettings.UsePercentageScalingShortEdge)
                        {
                            image.Layout.ScaleX = _workflow.ImageProcessSettings.PercentageScalingLongEdge;
                        }
                    }
                }

                // With both enabled, the long axis gets the long-edge percentage and the short
                // axis this one: a 300x200 original with 80 and 60 ends with ScaleX 80 and ScaleY
                // 60.
                if (_workflow.ImageProcessSettings.UsePercentageScalingShortEdge && _workflow.ImageProcessSettings.PercentageScalingShortEdge > 0)
                {
                    if (image.Layout.OrgWidth <= image.Layout.OrgHeight)
                    {
                        image.Layout.ScaleX = _workflow.ImageProcessSettings.PercentageScalingShortEdge;
                        if (!_workflow.ImageProcessSettings.UsePercentageScalingLongEdge)
                        {
                            image.Layout.ScaleY = _workflow.ImageProcessSettings.PercentageScalingShortEdge;
                        }
                    }
                    else if (image.Layout.OrgWidth > image.Layout.OrgHeight)
                    {
                        image.Layout.ScaleY = _workflow.ImageProcessSettings.PercentageScalingShortEdge;
                        if (!_workflow.ImageProcessSettings.UsePercentageScalingLongEdge)
                        {
                            image.Layout.ScaleX = _workflow.ImageProcessSettings.PercentageScalingShortEdge;
                        }
                    }
                }
                // The percent mode uses its own scaling method setting, separate from the physical
                // one.
                image.Layout.ScaleType = _workflow.ImageProcessSettings.CurrentPercentageScalingMethod;
            }

            // Mirrors only an image that is not mirrored yet, so an existing mirror on the image
            // is left as it is.
            if (_workflow.ImageProcessSettings.Mirror && image.Layout.Mirror == MirroringOption.mirNone)
            {
                // For a quarter-turn rotation the vertical mirror is chosen instead of the
                // horizontal one.
                if (image.Layout.Rotate == RotationOption.rot90 ||
                    image.Layout.Rotate == RotationOption.rot270)
                {
                    image.Layout.MirVer();
                }
                else
                {
                    image.Layout.MirHor();
                }
            }
        }

        /// <summary>
        /// Replaces whatever sharpening the image had with a new object built from the workflow's
        /// post-process sharpening.
        /// </summary>
        protected virtual void MapSharpening(ImageDef image)
        {
            image.SharpeningParameters = new Sharpening(_workflow.ColorManagementSettings.PostprocessSharpening);
        }

        /// <summary>
        /// Takes background channels from one printer setting only, the first key the dictionary's
        /// enumerator yields; images are untouched when there are no printer settings.
        /// </summary>
        private void MapBackgroundChannels(ImageDef image)
        {
            if (_workflow != null && _workflow.WFPrinterSettings != null && _workflow.WFPrinterSettings.Count > 0)
            {
                // just get first WFPrinterSetting
                var printerSettingEnumerator = _workflow.WFPrinterSettings.Keys.GetEnumerator();
                var wfPrinterSettingGuid = Guid.Empty;
                if (printerSettingEnumerator.MoveNext())
                {
                    wfPrinterSettingGuid = printerSettingEnumerator.Current;
                }
                // A Guid.Empty key is treated as no printer setting and skipped.
                if (wfPrinterSettingGuid != Guid.Empty)
                {
                    image.BackgroundChannels = new BackgroundChannels(_workflow.WFPrinterSettings[wfPrinterSettingGuid].BackgroundChannels);
                }
            }
        }

        /// <summary>
        /// Returns false only when a separation channel cannot be matched to a screen set channel;
        /// images that are not RIP-type or one of the listed file types return true with
        /// RipProperties left as they were.
        /// </summary>
        private bool MapRipProperties(ImageDef image)
        {
            if (image.SourceImageDescription.IsRipFileType
                || image.SourceImageDescription.FileTypeEnum == FileType.QUARORIO
                || image.SourceImageDescription.FileTypeEnum == FileType.GMM ||
                image.SourceImageDescription.FileTypeEnum == FileType.GMS
                || image.SourceImageDescription.FileTypeEnum == FileType.GMC)
            {
                // A fresh object gets the defaults first, so any field the workflow does not
                // overwrite below keeps its default.
                image.RipProperties = new RipProperties();
                RipPropertiesDefaultsSetter.SetDefaultValues(image.RipProperties);
                image.RipProperties.RipOutputMode = _workflow.RipSettings.RipOutputMode;
                image.RipProperties.ScreenSet = _workflow.RipSettings.ScreenSet;
                image.RipProperties.DontRipPhotoshopEps = _workflow.RipSettings.DontRipPhotoshopEps;

                image.RipProperties.AdvancedRipProperties = new AdvancedRipProperties();

                image.RipProperties.AdvancedRipProperties.AllowDefaultFont =
                    _workflow.RipSettings.AdvancedRipProperties.AllowDefaultFont;
                image.RipProperties.AdvancedRipProperties.DefaultFontName =
                    _workflow.RipSettings.AdvancedRipProperties.DefaultFontName;
                image.RipProperties.AdvancedRipProperties.RipOutputFolder =
                    _workflow.RipSettings.AdvancedRipProperties.RipOutputFolder;
                image.RipProperties.AdvancedRipProperties.DefaultFontDirectory =
                    _workflow.RipSettings.AdvancedRipProperties.DefaultFontDirectory;
                image.RipProperties.AdvancedRipProperties.ScaleFactor =
                    _workflow.RipSettings.AdvancedRipProperties.ScaleFactor;
                image.RipProperties.AdvancedRipProperties.UseOverprint =
                    _workflow.RipSettings.AdvancedRipProperties.UseOverprint;
                image.RipProperties.AdvancedRipProperties.OverprintBlackLineArtLevel =
                    _workflow.RipSettings.AdvancedRipProperties.OverprintBlackLineArtLevel;
                image.RipProperties.AdvancedRipProperties.OverprintTextBlackLevel =
                    _workflow.RipSettings.AdvancedRipProperties.OverprintTextBlackLevel;
                image.RipProperties.AdvancedRipProperties.OutputColorSpace =
                    _workflow.RipSettings.AdvancedRipProperties.OutputColorSpace;
                image.RipProperties.AdvancedRipProperties.IgnoreSpoolerCopies =
                    _workflow.RipSettings.AdvancedRipProperties.IgnoreSpoolerCopies;
                image.RipProperties.AdvancedRipProperties.DefaultCMYK =
                    _workflow.RipSettings.AdvancedRipProperties.DefaultCMYK;
                image.RipProperties.AdvancedRipProperties.DefaultRGB =
                    _workflow.RipSettings.AdvancedRipProperties.DefaultRGB;

                // Screen channels are assigned only in separation mode with at least one RIP
                // channel configured.
                if (_workflow.RipSettings.RipOutputMode == RipOutputMode.Separations && _workflow.RipSettings.RipChannels.Count > 0)
                {
                    // fill rip properties with separation data
                    var ripList = GetRipList();
                    // Marks a dot proof rendered from an 8-bit PDF; GetScreenChannel uses it to
                    // remap "Multi ICC:" channels named after process colors.
                    var isDotProoof8BitPdf = _workflow.ColorManagementSettings.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof &&
                                             System.IO.Path.GetExtension(image.FilePathName) == ".pdf" &&
                                             image.SourceImageDescription.BitsPerChannel == 8;
                    // spotOrderNumber is the 1-based count of spot channels seen so far, including
                    // the current one; spotIndex is written by FindChannelInRipList and read by
                    // GetScreenChannel.
                    var spotIndex = 0;
                    var spotOrderNumber = 0;
                    foreach (var orgCh in image.Channels)
                    {
                        if (orgCh.ColorDefinition.ChannelColor == ChannelType.Spot)
                        {
                            spotOrderNumber++;
                        }

                        // Stops at the first image channel that cannot be matched, returning false
                        // without undoing the entries already added.
                        if (this.FindChannelInRipList(orgCh, ripList, spotOrderNumber, ref spotIndex))
                        {
                            var ch = GetScreenChannel(orgCh.ColorDefinition.ChannelColor, orgCh.ChannelName, spotIndex, isDotProoof8BitPdf);

                            if (ch != null)
                            {
                                // The name is set on the value returned by GetClonedChannel, not
                                // on the workflow's own list entry.
                                var newCh = ch.GetClonedChannel(false);
                                newCh.ChannelName = orgCh.ChannelName;
                                image.RipProperties.RipChannels.Add(newCh);
                                // AddScreenInfo has to run before the ScreenInfo fields below are
                                // written; those fields copy unit, angle and frequency from the
                                // screen channel chosen.
                                orgCh.AddScreenInfo();
                                
                                orgCh.ScreenInfo.FreqUnit = newCh.Unit;
                                orgCh.ScreenInfo.ModeOfLastSearch = SearchMode.TakeFromSSR;
                                orgCh.ScreenInfo.ScreenAngle = newCh.ScreenAngle;
                                orgCh.ScreenInfo.ScreenFreq = newCh.ScreenFrequency;
                                orgCh.ScreenInfo.ScreenType = ScreenState.CustomerOrWorkflowRip;
                            }
                            else
                            {
                                // there is no screenset channel to cope
                                return false;
                            }

                        }
                        else
                        {
                            // couldn't find channel
                            return false;
                        }

                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Picks a workflow RIP channel by position: 0 cyan, 1 magenta, 2 yellow, 3 for black and
        /// any other process type, 4 and up for spot colors in order; returns null when fewer than
        /// four channels exist or a spot index is out of range.
        /// </summary>
        private IScreenSetChannel GetScreenChannel(ChannelType channelType, string channelName, int spotIndex, bool isDotproof8BitPdf)
        {
            // The fixed indexes 0 to 3 below need at least four entries.
            if (_workflow.RipSettings.RipChannels == null || _workflow.RipSettings.RipChannels.Count < 4)
            {
                return null;
            }

            IScreenSetChannel res = null;

            switch (channelType)
            {
                case ChannelType.Cyan:
                        res = _workflow.RipSettings.RipChannels[0];
                    break;
                case ChannelType.Magenta:
                        res = _workflow.RipSettings.RipChannels[1];
                    break;
                case ChannelType.Yellow:
                        res = _workflow.RipSettings.RipChannels[2];
                    break;
                // With exactly four channels every spot channel falls back to entry 3.
                case ChannelType.Spot:
                    {
                        if (_workflow.RipSettings.RipChannels.Count <= 4)
                        { 
                            // No spot colors defined
                            res = _workflow.RipSettings.RipChannels[3];
                        }
                        else
                        {
                            // Spot color defined; calculate index
                            var spotCount = _workflow.RipSettings.RipChannels.Count - 4;

                            // May not exceed number of spot colors defined
                            if (spotIndex >= spotCount)
                            { 
                                // Example: six RIP channels give spotCount 2, so spotIndex 0 and 1
                                // are valid and map to entries 4 and 5, while 2 returns null.
                                return null;
                            }


                            // Normalized 8bit Pdf Dot Proof 
                            // Fix for situations in which the multi spot color pdf
                            // has spot color defined outside the range fo 5 spot colors
                            if (isDotproof8BitPdf && 
                                channelName.StartsWith("Multi ICC:", StringComparison.OrdinalIgnoreCase)
                            )
                            {
                                // In this case spotIndex is used directly as the list position, so
                                // it points into the process color entries 0 to 3 instead of past
                                // them.
                                if ( 
                                    channelName.EndsWith("Cyan",    StringComparison.OrdinalIgnoreCase) ||
                                    channelName.EndsWith("Magenta", StringComparison.OrdinalIgnoreCase) ||
                                    channelName.EndsWith("Yellow",  StringComparison.OrdinalIgnoreCase) ||
                                    channelName.EndsWith("Black",   StringComparison.OrdinalIgnoreCase) 
                                )
                                {
                                    res = _workflow.RipSettings.RipChannels[spotIndex];
                                    break;
                                }
                            }

                            // Spot colors defined for Rip follow immediately after process colors (4 channels).
                            // These are concatenated into a single list, so index needs to be adjusted accordingly.
                            res = _workflow.RipSettings.RipChannels[spotIndex + 4];
                        }
                    }
                    break;
                // Black and every other non-spot type that is not cyan, magenta or yellow share
                // entry 3.
                default:
                        res = _workflow.RipSettings.RipChannels[3];
                    break;
            }



            return res;
        }

        /// <summary>
        /// Returns a separate list holding the same channel objects in the same order as the
        /// workflow's RIP channels.
        /// </summary>
        private IList<IScreenSetChannel> GetRipList()
        {
            IList<IScreenSetChannel> ripSeparationsChanList = new List<IScreenSetChannel>();
            for (var i = 0; i < _workflow.RipSettings.RipChannels.Count; i++)
            {
                ripSeparationsChanList.Add(_workflow.RipSettings.RipChannels[i]);
            }
            return ripSeparationsChanList;
        }

        /// <summary>
        /// Returns true when the channel can take screen settings; non-spot channels first look for
        /// an exact, case-sensitive name match, and anything unmatched gets a spot slot chosen by
        /// wrapping its position over the RIP list's spot entries.
        /// </summary>
        private bool FindChannelInRipList(IChannel orgCh, IList<IScreenSetChannel> ripList, int spotColorPosition, ref int spotIndex)
        {
            var getScreenInfo = false;
            //search for exact name (for all other channels)
            if (orgCh.ColorDefinition.ChannelColor != ChannelType.Spot)
            {
                // spotIndex is -1 for non-spot channels; GetScreenChannel ignores it for them.
                spotIndex = -1;
                foreach (var ripCh in ripList)
                {
                    if (ripCh.ChannelName == orgCh.ChannelName)
                    {
                        getScreenInfo = true;
                        break;
                    }
                }
            }

            //get first available unused
            if (!getScreenInfo)
            {
                // Counts RIP entries whose names are not the four process color names, compared
                // without case; this matches GetScreenChannel's Count - 4 only when the first four
                // entries carry those names.
                var spotColorsCount = 0;
                foreach (var ripCh in ripList)
                {
                    if (!ripCh.ChannelName.Equals("cyan", StringComparison.InvariantCultureIgnoreCase) &&
                        !ripCh.ChannelName.Equals("magenta", StringComparison.InvariantCultureIgnoreCase) &&
                        !ripCh.ChannelName.Equals("yellow", StringComparison.InvariantCultureIgnoreCase) &&
                        !ripCh.ChannelName.Equals("black", StringComparison.InvariantCultureIgnoreCase))
                    {
                        spotColorsCount++;
                    }
                }

                // With no spot entries in the RIP list, an unmatched channel is reported as not
                // found.
                if (spotColorsCount > 0)
                {
                    spotColorPosition--;
                    // Spot positions wrap: with two spot entries, the third spot channel gets (3 -
                    // 1) % 2 = 0. An unmatched non-spot channel before any spot has position 0,
                    // and C# remainder keeps the dividend's sign, so the result is -1.
                    spotIndex = spotColorPosition % spotColorsCount;
                    getScreenInfo = true;
                }
            }
            return getScreenInfo;
        }

        /// <summary>
        /// The first strip visited takes default strip 0 of the workflow and is checked against
        /// frame child 1; every later strip takes default strip 1 and frame child 2.
        /// </summary>
        public override IQuarorioResult VisitStrip(Strip strip)
        {
            Trace(TraceLevels.Verbose, ".VisitStrip()");

            // The visited strip is replaced locally by a new Strip built from the default entry,
            // and that new object is what CompleteSpotStrip receives.
            if (!_firstStripDone
                && _workflow.PrerequisiteJobElements.DefaultStripList.Count > 0)
            {
                strip = new Strip(_workflow.PrerequisiteJobElements.DefaultStripList[0]);
                CompleteSpotStrip(strip, 1);
                _firstStripDone = true;
                return QuarorioResultFactory.GetSuccess();
            }
            // Reached only after the first strip has been mapped, so a single default strip leaves
            // later strips untouched.
            if (_firstStripDone &&
                _workflow.PrerequisiteJobElements.DefaultStripList.Count > 1)
            {
                strip = new Strip(_workflow.PrerequisiteJobElements.DefaultStripList[1]);
                CompleteSpotStrip(strip, 2);
                return QuarorioResultFactory.GetSuccess();
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits each top-level child and reports success whatever the children return.
        /// </summary>
        public override IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            Trace(TraceLevels.Verbose, ".VisitJobRoot()");

            foreach (var child in jobRoot.ChildsList)
            {
                VisitChildPattern.VisitChild(this, child);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        /// <summary>
        /// Chooses the CT and LW preprocess settings from the image's color space, then sets the
        /// conversion types and the embedded profile use along each preprocess chain.
        /// </summary>
        private void MapColorPreprocessing(ImageDef image)
        {
            var colorSpace = ColorspaceFromChannels.GetColorSpace(image.Channels, true);
            var normalizationCandidate = ImageTool.IsNormalizerToPDFPreConversion(image);
            var isRipCandidate = ImageTool.IsRipCandidate(image);
            var overrideImageColorSpace = false;

            // The color space is overridden for RIP candidates, except for images that are known
            // not to be preseparated and can be normalized to PDF before conversion.
            overrideImageColorSpace = !(image.SourceImageDescription.IsPreseparated == PreseparationValue.False &&
                                        normalizationCandidate) &&
                                      isRipCandidate;

            if (overrideImageColorSpace)
            {
                // set intial colorspace for separated PDF to CMYK
                colorSpace = ColorSpace.CMYK_420;
            }

            // Each case builds new ColorPreprocess objects from the matching entry of the CT and
            // LW sets in the workflow.
            switch (colorSpace)
            {
                case ColorSpace.csCMYK:
                    image.ColorPreprocess = new ColorPreprocess(_workflow.ColorManagementSettings.CTPreprocessSet.CMYK);
                    image.ColorPreprocessForLW = new ColorPreprocess(_workflow.ColorManagementSettings.LWPreprocessSet.CMYK);
                    break;
                case ColorSpace.csRGB:
                    image.ColorPreprocess = new ColorPreprocess(_workflow.ColorManagementSettings.CTPreprocessSet.RGB);
                    image.ColorPreprocessForLW = new ColorPreprocess(_workflow.ColorManagementSettings.LWPreprocessSet.RGB);
                    break;
                case ColorSpace.csGray:
                    image.ColorPreprocess = new ColorPreprocess(_workflow.ColorManagementSettings.CTPreprocessSet.Gray);
                    image.ColorPreprocessForLW = new ColorPreprocess(_workflow.ColorManagementSettings.LWPreprocessSet.Gray);
                    break;
                // Reached either through the override or because the channels themselves report
                // this space; a RIP candidate that is not overridden keeps its current preprocess.
                case ColorSpace.CMYK_420:
                    {
                        if (overrideImageColorSpace)
                        {
                            ColorPreprocessTool.SetColorPreProcess(image, ColorSpace.CMYK_420, _workflow.ColorManagementSettings);
                            break;
                        }
                        if (isRipCandidate)
                        {
                            break;
                        }
                        image.ColorPreprocess = new ColorPreprocess(_workflow.ColorManagementSettings.CTPreprocessSet.CMYK);
                        image.ColorPreprocessForLW = new ColorPreprocess(_workflow.ColorManagementSettings.LWPreprocessSet.CMYK);
                    }
                    break;
                case ColorSpace.csLAB:
                    image.ColorPreprocess = new ColorPreprocess(_workflow.ColorManagementSettings.CTPreprocessSet.LAB);
                    image.ColorPreprocessForLW = new ColorPreprocess(_workflow.ColorManagementSettings.LWPreprocessSet.LAB);
                    break;
                // Any other color space leaves both preprocess slots null, and the null checks
                // further down cover that.
                default:
                    image.ColorPreprocess = null;
                    image.ColorPreprocessForLW = null;
                    break;
            }

            // The workflow's conversion types survive only when the color space was overridden;
            // every other image is reset to Default just below.
            image.ConversionTypeForCt = _workflow.ColorManagementSettings.CTPreprocessSet.CurrentConversionType;
            image.ConversionTypeForLw = _workflow.ColorManagementSettings.LWPreprocessSet.CurrentConversionType;

            if (!overrideImageColorSpace)
            {
                image.ConversionTypeForCt = ConversionType.Default;
                image.ConversionTypeForLw = ConversionType.Default;
            }

            // In XoneXthree processing a data conversion stays and switches off every preprocess
            // step in the chain; in any other mode a data conversion is downgraded to Default.
            if (image.ProcessPDF == PDFProcessing.XoneXthree)
            {
                if (image.ConversionTypeForCt == ConversionType.DataConversion)
                {
                    this.SetInUseProperty(image.ColorPreprocess, false);
                }

                if (image.ConversionTypeForLw == ConversionType.DataConversion)
                {
                    this.SetInUseProperty(image.ColorPreprocessForLW, false);
                }
            }
            else
            {
                if (image.ConversionTypeForCt == ConversionType.DataConversion)
                {
                    image.ConversionTypeForCt = ConversionType.Default;
                }

                if (image.ConversionTypeForLw == ConversionType.DataConversion)
                {
                    image.ConversionTypeForLw = ConversionType.Default;
                }
            }

            // Embedded profile use is settled only for images that were not overridden: with no
            // embedded profile name, Embedded becomes AsIs, and with one it becomes Apply.
            if (!overrideImageColorSpace)
            {
                if (string.IsNullOrEmpty(image.SourceImageDescription.EmbeddedProfileName))
                {
                    if (image.ColorPreprocess != null && image.ColorPreprocess.UseEmbedded == EmbeddedICCProfile.Embedded)
                    {
                        this.SetUseEmbededProperty(image.ColorPreprocess, EmbeddedICCProfile.AsIs);
                    }

                    if (image.ColorPreprocessForLW != null && image.ColorPreprocessForLW.UseEmbedded == EmbeddedICCProfile.Embedded)
                    {
                        this.SetUseEmbededProperty(image.ColorPreprocessForLW, EmbeddedICCProfile.AsIs);
                    }
                }
                else
                {
                    if (image.ColorPreprocess != null && image.ColorPreprocess.UseEmbedded == EmbeddedICCProfile.Embedded)
                    {
                        this.SetUseEmbededProperty(image.ColorPreprocess, EmbeddedICCProfile.Apply);
                    }

                    if (image.ColorPreprocessForLW != null && image.ColorPreprocessForLW.UseEmbedded == EmbeddedICCProfile.Embedded)
                    {
                        this.SetUseEmbededProperty(image.ColorPreprocessForLW, EmbeddedICCProfile.Apply);
                    }
                }
            }

            // Copied regardless of the color space branch taken above.
            image.UseCTColorPreprocessForLW = _workflow.ColorManagementSettings.UseLWasCT;
        }

        /// <summary>
        /// Walks the chain linked by nextItem recursively, so every step from this one to the end
        /// gets the same flag.
        /// </summary>
        private void SetInUseProperty(IColorPreprocess colorPreprocess, bool inUse)
        {
            colorPreprocess.InUse = inUse;
            if (colorPreprocess.nextItem != null)
            {
                this.SetInUseProperty(colorPreprocess.nextItem, inUse);
            }
        }

        /// <summary>
        /// Applies the same value to this step and to each later step in the nextItem chain.
        /// </summary>
        private void SetUseEmbededProperty(IColorPreprocess colorPreprocess, EmbeddedICCProfile embeddedICCProfile)
        {
            colorPreprocess.UseEmbedded = embeddedICCProfile;
            if (colorPreprocess.nextItem != null)
            {
                this.SetUseEmbededProperty(colorPreprocess.nextItem, embeddedICCProfile);
            }
        }

        /// <summary>
        /// Only spot and spotlight strips are completed; indexOfStrip is the frame position the
        /// strip is compared against, 1 for the first default strip and 2 for the second.
        /// </summary>
        private void CompleteSpotStrip(Strip strip, int indexOfStrip)
        {
            if (StripType.Spot == strip.TypeOfStrip ||
                StripType.SpotLight == strip.TypeOfStrip)
            {
                // Gets _currentFrame, which is null when no frame is being visited; the frame
                // checks below run only when it is set.
                var helper = new ImageAddOnHelper(_currentFrame, _stripPool);
                helper.CompleteSpotStrip(strip);
                if (_currentFrame != null)
                {
                    // More than two children guarantees that positions 1 and 2 exist, with the
                    // image expected at position 0.
                    if (_currentFrame.ReadOnlyChildsList[0] is IImage && _currentFrame.ReadOnlyChildsList.Count > 2)
                    {
                        var image = _currentFrame.ReadOnlyChildsList[0] as IImage;
                        var isSpotChannelPresent = false;
                        foreach (var ch in image.Channels)
                        {
                            if (ch.Enabled && ch.ColorDefinition != null && ChannelType.Spot == ch.ColorDefinition.ChannelColor)
                            {
                                isSpotChannelPresent = true;
                                break;
                            }
                        }
                        // A MultiProof8BitIcc color process keeps the strip even when no enabled
                        // spot channel exists.
                        var colorProcessIsMultiProofic8BitPdf = false;
                        if (image.ColorProcess.TypeOfProfile == ProfileType.MultiProof8BitIcc)
                        {
                            colorProcessIsMultiProofic8BitPdf = true;
                        }

                        // The frame's child at that position is disabled, rather than the new
                        // strip built in VisitStrip, when the image has no enabled spot channel.
                        if (!isSpotChannelPresent && !colorProcessIsMultiProofic8BitPdf 
                            && _currentFrame.ReadOnlyChildsList[indexOfStrip] is IStrip)
                        {
                            (_currentFrame.ReadOnlyChildsList[indexOfStrip] as IStrip).Enable = false;
                        }

                    }
                }
            }
        }
    }
}
