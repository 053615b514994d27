/*
 * Reassigns spot colour definitions to the channels of newly added frames, using one spot colour
 * database built from the first alternative spot set. Init must run first: it picks the spot set,
 * builds _spotColorDb and fails when the database is empty. The UpdateColorDefinition override
 * then goes through an element's channels. For each qualifying channel it looks the colour up,
 * clones the found definition with the channel's print order, applies a gradation from a matching
 * active spot set item, and records the channel for synchronisation. The layer override leaves
 * channels unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers.Helper;

namespace QUARORIO.CacheStructure.Controllers
{

    #region UpdateSpotColorInfoForNewFrames
    /// <summary>
    /// The constructor hands null to the base class for the printer type, printer and ink pools;
    /// all other dependencies are passed through.
    /// </summary>
    internal class UpdateSpotColorInfoForNewFrames : UpdateSpotColorInfo
    {
        /// <summary>
        /// Stays null unless Init finds at least one alternative spot set; in that case
        /// CreateSpotColorDb is called with null.
        /// </summary>
        private IEnumerable<ISpotSetItem> _chosenSpotset;

        /// <summary>
        /// The initial empty list is replaced by the constructor argument, which may be null; Init
        /// checks for both null and empty.
        /// </summary>
        private List<IEnumerable<ISpotSetItem>> _alternativeSpotSets = new List<IEnumerable<ISpotSetItem>>();

        /// <summary>
        /// Created by Init and read by UpdateColorDefinition, so Init has to run before any update.
        /// </summary>
        private SpotColorDb _spotColorDb;

        internal UpdateSpotColorInfoForNewFrames(string installationPath,
                                                                IDb3Connector spotColorPool,
                                                                ISpotSetTool spotSetTool,
                                                                List<IEnumerable<ISpotSetItem>> alternativeSpotSets,
                                                                IPrinterCalibrationPool printerCalibrationPool,
                                                                ICaliContainerPool caliContainerPool,
                                                                IProductInfo productInfo,
                                                                IInterop interop,
                                                                IStripPool stripPool,
                                                                IDbCommon db,
                                                                IChannelMappingProvider channelMapping,
                                                                bool useAlternateColorspace)

            : base(installationPath,
                    spotColorPool,
                    spotSetTool,
                    printerCalibrationPool,
                    caliContainerPool,
                    (IPrinterTypePool)null,
                    (IPrinterPool)null,
                    (IInkPool)null,
                    productInfo,
                    interop,
                    stripPool,
                    db,
                    channelMapping,
                    useAlternateColorspace)
        {
            _alternativeSpotSets = alternativeSpotSets;
        }

        /// <summary>
        /// Only the first alternative set is used, and later ones are ignored. An empty database is
        /// reported as an error wrapping an ArgumentException, so the caller can stop before any
        /// channel is updated.
        /// </summary>
        internal IQuarorioResult Init()
        {
            if (_alternativeSpotSets != null && _alternativeSpotSets.Count > 0)
            {
                _chosenSpotset = _alternativeSpotSets[0];
            }
            _spotColorDb = _spotSetTool.CreateSpotColorDb(_chosenSpotset);

            if (_spotColorDb.Count == 0)
            {
                return QuarorioResultFactory.GetErrorFromException(new System.ArgumentException());
            }
            return QuarorioResultFactory.GetSuccess();
        }

        protected override IQuarorioResult UpdateColorDefinition(IJobElement element,
                                                            IList<IFileInfo> fileInfoList, 
                                                            bool addToMsg,
                                                            ImageInfoAdditional imageInfo)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // An element without channels is not an error; the success result is returned as it
            // is.
            if (element == null || element.Channels == null)
            {
                return result;
            }
            foreach (IChannel channel in element.Channels)
            {
                // A channel with an ignored colour name is skipped; later channels of the element
                // are still processed.
                if (_ignoreColorNames.Contains(channel.ColorDefinition.ColorName))
                {
                    continue;
                }
                // A channel is processed only when its colour name is not in the ignore list and
                // it passes the base class's direct-search check.
                if (!UpdateSpotColorInfoBase.IsChannelOfInterest2DirectSearch(channel))
                {
                    continue;
                }
                string colorName = channel.ColorDefinition.ColorName;
                // With the Webcolor standard, only channels for which the channel mapping prevents
                // searching the open colour server are looked up here; all other channels are
                // skipped.
                if ((_standardType == StandardType.Webcolor) && !_channelMapping.PreventSearchingOnOpenColorServer(channel.ChannelName))
                {
                    continue;
                }

                string ImageSet = string.Empty;

                // The image set found for the colour name narrows the database lookup, together
                // with the channel's CxF definition and the calibration gamut file.
                ImageSet = UpdateSpotColorInfoBase.SearchForImageSet(imageInfo, colorName, ImageSet);
                CPTypes.ColorDefinition.ColorDefinition colorDefinition = 
                    _spotColorDb.GetColorDefinition(colorName, ImageSet, channel.CxFColorDefinition, _calibrationGamutFile);

                CPTypes.ColorDefinition.ColorDefinition activeColorDefinition = null;
                string newGradation = string.Empty;

                // When no definition is found, the channel keeps its current definition and is not
                // added to the sync list.
                if (colorDefinition != null)
                {
                    foreach (ISpotSetItem spotSetItem in _spotColorDb.SpotSetItems)
                    {
                        // The first active spot set item supplies the gradation when its source
                        // and internal set name equal the definition's database path and set name,
                        // and all of these and its gradation are non-empty. For example, an item
                        // with matching names but Active false is passed over, and the next item
                        // is tried.
                        if (!string.IsNullOrEmpty(spotSetItem.SpotDBSource) && !string.IsNullOrEmpty(spotSetItem.InternalSetName) && 
                            !string.IsNullOrEmpty(colorDefinition.SpotColorDbPath) && !string.IsNullOrEmpty(colorDefinition.SpotColorDbSetName) &&
                            !string.IsNullOrEmpty(spotSetItem.Gradation) && spotSetItem.Active &&
                            spotSetItem.SpotDBSource == colorDefinition.SpotColorDbPath && spotSetItem.InternalSetName == colorDefinition.SpotColorDbSetName)
                        {
                            newGradation = spotSetItem.Gradation;
                            break;
                        }
                    }
                    // copy PrintOrder
                    colorDefinition.PrintOrder = channel.ColorDefinition.PrintOrder;

                    // PrintOrder is set on the database definition before the copy, so the clone
                    // given to the channel keeps the channel's previous print order. FoundInDB is
                    // true for any database type other than Unknown.
                    activeColorDefinition = new CPTypes.ColorDefinition.ColorDefinition((IColorDefinitionAdmin)colorDefinition);
                    activeColorDefinition.FoundInDB = (activeColorDefinition.SpotColorDbType != SpotDbType.Unknown) ? true : false;

                }

                if (activeColorDefinition != null)
                {
                    channel.ColorDefinition = activeColorDefinition;
                    // Each replaced channel is paired with its new definition in _syncList.
                    _syncList.Add(new Caching.Interfaces.SyncItemPair(activeColorDefinition, channel as CP.Proxy.ISyncItem));
                    // A definition with no colour values gets four zero entries, one each for
                    // cyan, magenta, yellow and key, so ColorVal is never empty afterwards.
                    if (channel.ColorDefinition.ColorVal == null || channel.ColorDefinition.ColorVal.Count == 0)
                    {
                        channel.ColorDefinition.ColorVal = new List<ColorVal>();
                        channel.ColorDefinition.ColorVal.Add(new ColorVal(BasicTypes.Types.ChannelType.Cyan, 0));
                        channel.ColorDefinition.ColorVal.Add(new ColorVal(BasicTypes.Types.ChannelType.Magenta, 0));
                        channel.ColorDefinition.ColorVal.Add(new ColorVal(BasicTypes.Types.ChannelType.Yellow, 0));
                        channel.ColorDefinition.ColorVal.Add(new ColorVal(BasicTypes.Types.ChannelType.Key, 0));

                    }
                    // An empty gradation means no spot set item matched, so the gradation from the
                    // database definition stays.
                    if (!string.IsNullOrEmpty(newGradation))
                    {
                        channel.ColorDefinition.Gradation = newGradation;
                    }


                }

                if (!result.Succeeded)
                {
                    break;
                }

            }

            return result;
        }


        /// <summary>
        /// Layer channels are left as they are; success is returned without reading the channels.
        /// </summary>
        protected override IQuarorioResult UpdateLayerColorDefinition(IEnumerable<IChannel> channels)
        {
            return QuarorioResultFactory.GetSuccess();
        }
    }

    #endregion

}
