/*
 * Decides whether a job element tree passes the user's colour selection, as one link in a chain of
 * filters. Create inspects the selected colour spaces and colour depths and builds a filter only
 * when the selection can reject something. AcceptJobElementTree takes the last image child of the
 * tree, derives its colour space from its channels and checks it against the selected spaces, then
 * against the 1-bit depth, then lets one PDF file type through regardless. An accepted tree is
 * handed to the filter in NextFilter, whose answer replaces this one. NextFilter must be set by
 * the caller before trees are passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.BasicTypes.Types;

using LRes = QUARORIO.Localized.Resources.Properties;
using T = QUARORIO.Types;
using CGTypes = QUARORIO.CPTypes.Types;
using BsTools = BasicTools;
using QUARORIO.CPTypes.StaticFct;

using QUARORIO.CPTypes.QuarorioResult;


namespace QUARORIO.Workflow
{
    /// <summary>
    /// Instances come only from Create, because the constructor is private.
    /// </summary>
    [BsTools.Logging.Log("Workflow")]
    internal class ColorDomainFilterForJobElementTree : BsTools.TraceBase<ColorDomainFilterForJobElementTree>, T.IFilterJobElementTree
    {
        #region private fields

        /// <summary>
        /// Null means this is the last filter, so this filter's own decision is the final answer.
        /// </summary>
        private T.IFilterJobElementTree _nextFilter;

        /// <summary>
        /// Both lists are stored as given and not copied, so later changes to the caller's lists
        /// change what this filter accepts.
        /// </summary>
        private List<T.WorkflowColorSpace> _colorSpaceFilterCollection;
        private List<T.WorkflowColorDepth> _colorDepthFilterCollection;
       
        #endregion

        #region C'tors

        /// <summary>
        /// No argument is checked here, so null lists are allowed; AcceptJobElementTree treats a
        /// null colour-space list as rejecting every tree.
        /// </summary>
        private ColorDomainFilterForJobElementTree(List<T.WorkflowColorSpace> colorSpaceFilterCollection, List<T.WorkflowColorDepth> colorDepthFilterCollection)
        {
            this._colorSpaceFilterCollection = colorSpaceFilterCollection;
            this._colorDepthFilterCollection = colorDepthFilterCollection;
        }    

        #endregion C'tors

        /// <summary>
        /// Every path returns success; the caller learns from necessary whether to add the filter
        /// to a chain, and filter stays null when it is not needed. If both lists are null, neither
        /// shortcut applies, so a filter is built that rejects every tree.
        /// </summary>
        internal static IQuarorioResult Create(List<T.WorkflowColorSpace> colorSpaceFilterCollection, List<T.WorkflowColorDepth> colorDepthFilterCollection, out bool necessary, out T.IFilterJobElementTree filter)
        {
            necessary = false;
            filter = null;
           
            // When every colour space enum value is selected, the colour filter would pass
            // everything, so no filter is built. This relies on the list holding no duplicates.
            if (colorSpaceFilterCollection != null && colorSpaceFilterCollection.Count == Enum.GetValues(typeof(T.WorkflowColorSpace)).GetLength(0))
            {
                necessary = false;
                return QuarorioResultFactory.GetSuccess();
            }
            // When the depth selection is only 1 bit per channel, no filter is built and colour
            // spaces are not checked at all, even if some are listed.
            if (colorDepthFilterCollection != null && colorDepthFilterCollection.Count == 1 && colorDepthFilterCollection.Contains(T.WorkflowColorDepth.OneBit))
            {
                necessary = false;
                return QuarorioResultFactory.GetSuccess();
            }
           
            // For example, spaces [RGB] with depths [OneBit, ColorDepth8_16or32BPC] fails the
            // second check because the depth count is 2, so a filter is built.
            necessary = true;
            filter = new ColorDomainFilterForJobElementTree(colorSpaceFilterCollection, colorDepthFilterCollection);
            return QuarorioResultFactory.GetSuccess();
        }

        #region T.IFilterJobElementTree

        /// <summary>
        /// This is an explicit interface implementation, so the successor can be read or set only
        /// through an IFilterJobElementTree reference.
        /// </summary>
        T.IFilterJobElementTree T.IFilterJobElementTree.NextFilter
        {
            get { return  _nextFilter; }
            set { _nextFilter = value; }
        }

        /// <summary>
        /// The returned result reports only errors; the decision is in acceptedByFilter, where
        /// success with false means rejected.
        /// </summary>
        IQuarorioResult T.IFilterJobElementTree.AcceptJobElementTree(IJobElement jobElementTree, out bool acceptedByFilter)
        {
            acceptedByFilter = false;
            try
            {
                // A null tree is only traced; it then fails the IChilds test, so no root image is
                // found and the tree is rejected with success.
                TraceIf(jobElementTree == null, BsTools.Logging.TraceLevels.Error, "AcceptJobElementTree: Variable jobElementTree is null.");

                // With no colour spaces selected, every tree is rejected, and the depth check
                // below is never reached.
                if (_colorSpaceFilterCollection == null || _colorSpaceFilterCollection.Count == 0)//filter inactive
                {
                    acceptedByFilter = false;
                    return QuarorioResultFactory.GetSuccess();
                }

                // A tree that does not expose children has no image to inspect and is rejected.
                IChilds jobElementTreeWithChilds = null;
                if (jobElementTree is IChilds)
                {
                    jobElementTreeWithChilds = jobElementTree as IChilds;
                }

                IImage rootImage = null;
                if (jobElementTreeWithChilds != null)
                {
                    // When several children are images, the last one is used as the root image.
                    foreach (IJobElement actChild in jobElementTreeWithChilds.ReadOnlyChildsList)
                    {
                        if (actChild is IImage)
                        {
                            rootImage = actChild as IImage;
                        }
                    }
                }

              // If no image child was found, the colour space stays unknown and the tree is
              // rejected below.
              CGTypes.ColorSpace rootImageColorSpace = rootImage == null ? CGTypes.ColorSpace.csUnknown : ColorspaceFromChannels.GetColorSpace(rootImage.Channels);


                // Both lists stay null when there is no root image; afterwards they serve only the
                // tracing below and the SpotcolorOnly check.
                List<ChannelType> channelTypesFromCollection = null;
                List<IChannel> channelCollection = null;

                if (rootImage != null)
                {
                    channelCollection = new List<IChannel>(rootImage.Channels);
                    channelTypesFromCollection = new List<ChannelType>();

                    foreach (IChannel actChanel in channelCollection)
                    {
                        channelTypesFromCollection.Add(actChanel.ColorDefinition.ChannelColor);
                    }
                }

                // These checks only write to the trace and do not change the decision.
                if (channelTypesFromCollection == null)
                {
                    Trace(BsTools.Logging.TraceLevels.Error, "AcceptJobElementTree: Variable channelTypeCollection is null.");
                }
                else if (channelTypesFromCollection.Count <= 0)
                {
                    Trace(BsTools.Logging.TraceLevels.Error, "AcceptJobElementTree: Variable channelTypeCollection is empty.");
                }

                if (channelCollection == null)
                {
                    Trace(BsTools.Logging.TraceLevels.Error, "AcceptJobElementTree: Variable channelCollection is null.");
                }
                else if (channelCollection.Count <= 0)
                {
                    Trace(BsTools.Logging.TraceLevels.Error, "AcceptJobElementTree: Variable channelCollection is empty.");
                }
              
                // Every colour test needs the root image, so without one acceptedByFilter keeps
                // its initial false.
                if (rootImage != null)
                {
                    // Selected spaces are tried in list order, and the first match ends the loop.
                    bool accepted = false;
                    foreach (T.WorkflowColorSpace currentWorkflowColorspace in _colorSpaceFilterCollection)
                    {
                        // For example, with the selection [RGB, LAB] and a csLAB image, the RGB
                        // case fails, then the LAB case sets accepted, and the loop stops.
                        switch (currentWorkflowColorspace)
                        {
                            case T.WorkflowColorSpace.CMYKSpotcolor:
                                // A CMYK selection also accepts Lab images.
                                if (rootImageColorSpace == CGTypes.ColorSpace.csCMYK
                                    || rootImageColorSpace == CGTypes.ColorSpace.ICCBasedCMYK
                                    || rootImageColorSpace == CGTypes.ColorSpace.csLAB
                                    )
                                {
                                    accepted = true;
                                }
                                break;
                              case T.WorkflowColorSpace.LAB:
                                if (rootImageColorSpace == CGTypes.ColorSpace.csLAB)
                                {
                                    accepted = true;
                                }
                                break;
                            case T.WorkflowColorSpace.RGB:
                                if (rootImageColorSpace == CGTypes.ColorSpace.csRGB)
                                {
                                    accepted = true;
                                }
                                break;
                             case T.WorkflowColorSpace.GrayColors:
                                if (rootImageColorSpace == CGTypes.ColorSpace.csGray)
                                {
                                    accepted = true;
                                }
                                break;
                            case T.WorkflowColorSpace.SpotcolorOnly:
                                // An image with no channels counts as all-separation, because the
                                // loop finds nothing to disprove it.
                                bool allSeparations = true;
                                foreach (ChannelType actChannelType in channelTypesFromCollection)
                                {
                                    if (actChannelType != ChannelType.Separation)
                                    {
                                        allSeparations = false;
                                        break;
                                    }
                                }
                                if (allSeparations)
                                {
                                    accepted = true;
                                }
                                break;
                            default:
                                // A selected value with no case here rejects at that entry only,
                                // and the next entry in the list is still tried.
                                accepted = false;
                                break;
                        }

                        // Once accepted is set, it stays true for the rest of the method, because
                        // the loop breaks before any later entry can reset it.
                        if (accepted)
                        {
                            acceptedByFilter = true;
                            break;
                        }
                    }

                    // The depth list is an alternative route: an image that failed the
                    // colour-space checks can still pass if it has 1 bit per channel. Any other
                    // depth entry never accepts.
                    if (!acceptedByFilter && _colorDepthFilterCollection != null)
                    {   
                        // This loop is entered with accepted still false, because the loop above
                        // set acceptedByFilter whenever accepted became true.
                        foreach (T.WorkflowColorDepth currentColorDepthFilter in _colorDepthFilterCollection)
                        {
                            if (currentColorDepthFilter == T.WorkflowColorDepth.OneBit)
                            {
                                // The check reads the source image description and not the
                                // channels. An image described with BitsPerChannel 1 passes, while
                                // one with 8 does not.
                                if (rootImage.SourceImageDescription.BitsPerChannel == 1)
                                {
                                    accepted = true;
                                }
                            }
                            else //currentColorDepthFilter is WorkflowColorDepth.ColorDepth8_16or32BPC
                            {
                                // A depth entry other than OneBit can never accept, so with depths
                                // [ColorDepth8_16or32BPC] only the colour-space checks decide.
                                accepted = false;
                            }

                            if (accepted)
                            {
                                acceptedByFilter = true;
                                break;
                            }
                        }
                    }
                }
          
                // The message is built before TraceIf runs, so the null-conditional is needed to
                // avoid dereferencing a null root image.
                TraceIf(rootImage != null, BsTools.Logging.TraceLevels.Info, "accepted: " + acceptedByFilter.ToString() + "root image file:" + rootImage?.FilePathName);

                //pdf files should be accepted always
                if (rootImage != null && rootImage.SourceImageDescription.FileTypeEnum == QUARORIO.CPTypes.ImageTypes.FileType.pdfV1_3)
                {
                    // This overrides any rejection from the checks above, but only for the pdfV1_3
                    // file type and only when a root image was found.
                    acceptedByFilter = true;
                }

                // A rejected tree ends here, so later filters in the chain never see it.
                if (!acceptedByFilter)
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                if (_nextFilter != null)
                {
                    // An accepted tree then has to pass the rest of the chain as well, and the
                    // final result comes from the last filter that runs.
                    return _nextFilter.AcceptJobElementTree(jobElementTree, out acceptedByFilter);
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                // The decision is reset, so a failure can never count as an acceptance even if it
                // was thrown after acceptedByFilter was set to true.
                acceptedByFilter = false;
                return (QuarorioResultFactory.GetErrorFromException(ex));
            }

          }

        #endregion T.IFilterJobElementTree
    }
}
