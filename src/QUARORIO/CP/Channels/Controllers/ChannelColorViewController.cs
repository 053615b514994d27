/*
 * Builds the item lists behind a channel color view's color, background-color and gradation combo
 * boxes, and passes color changes on to the channels manager. Each color list starts with fixed
 * action entries made from fresh ChannelModel instances, followed by entries built from the
 * profile channels in input order. Multi-ICC and ink-library channels get display names formatted
 * from resource prefixes. The background list collects white candidates from the profile and adds
 * a built-in white reference only when no candidate has the same layer ink sequence. Gradation
 * items come from distinct gradation files that exist on disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Caching;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Cut;

namespace QUARORIO.CP.Channels.Controllers
{
	/// <summary>
	/// Holds no list state between calls: every Create method builds and returns a new list, and
	/// only the update method touches the injected collaborators.
	/// </summary>
	internal class ChannelColorViewController : IChannelColorViewController
	{
		#region data members

		/// <summary>
		/// Set once in the constructor and used only by UpdateColorModelFromView, which hands it
		/// the changed channels.
		/// </summary>
		private IChannelsManager _modelUpdater;
		/// <summary>
		/// Only its DataRoot is read, at the moment a color update is forwarded.
		/// </summary>
		private ISelectionProvider<IJobElement> _selectionProvider;

		#endregion

		#region constructors

		public ChannelColorViewController(IChannelsManager modelUpdater
            , ISelectionProvider<IJobElement> selectionProvider)
		{
			_modelUpdater = modelUpdater;
			_selectionProvider = selectionProvider;
		}

		#endregion

		#region interface implementations

		/// <summary>
		/// Result order is two fixed action entries, an optional cut entry, then one entry per
		/// profile channel. profileChannelCollection is enumerated directly, so it must not be null
		/// even when empty.
		/// </summary>
		public virtual List<ColorComboItemModel> CreateColorComboBoxItems(CuttingChannelOptions cuttingChannelOptions,
			IList<IChannel> profileChannelCollection, bool isMxnProfile, bool isMxdProfile)
        {
			List<ColorComboItemModel> colorBoxItems = new List<ColorComboItemModel>();

			IChannel chooseSpotColorChannel = new ChannelModel();
            chooseSpotColorChannel.ChannelName = Resources.ColorBox_FreeSpotColor;
            chooseSpotColorChannel.ColorDefinition.ChannelColor = ChannelType.Channel_SpotColor;
			// The first constructor argument is a fixed key for this action entry, while profile
			// entries further down use the channel name or a formatted name in that position.
			ColorComboItemModel chooseSpotColorBoxModel = new ColorComboItemModel("ChooseSpotColor", chooseSpotColorChannel.ChannelName, chooseSpotColorChannel);
			colorBoxItems.Add(chooseSpotColorBoxModel);

			IChannel defineSpotColorChannel = new ChannelModel();
			defineSpotColorChannel.ChannelName = Resources.ColorBox_SpotColorDialog;
            defineSpotColorChannel.ColorDefinition.ChannelColor = ChannelType.Channel_SpotColorSeparated;
			ColorComboItemModel defineSpotColorBoxModel = new ColorComboItemModel("DefineSpotColor", defineSpotColorChannel.ChannelName, defineSpotColorChannel);
			colorBoxItems.Add(defineSpotColorBoxModel);

            // The cut entry is third in the list, and only when options are given and both
            // EnableCuttingView and PrinterSupportsCutting are true. A null options object simply
            // omits it.
            if (cuttingChannelOptions != null && cuttingChannelOptions.EnableCuttingView && cuttingChannelOptions.PrinterSupportsCutting)
            {
                IChannel defineCutChannel = new ChannelModel();
                defineCutChannel.ChannelName = Resources.ColorBox_DefineCutChannel;
                defineCutChannel.ColorDefinition.ChannelColor = ChannelType.Channel_Cuttingchannel;
                ColorComboItemModel defineCutBoxModel = new ColorComboItemModel("DefineCutChannel", defineCutChannel.ChannelName, defineCutChannel);
                colorBoxItems.Add(defineCutBoxModel);
            }

            foreach (IChannel profileChannel in profileChannelCollection)
            {
                if (profileChannel.IsMultiICC)
                {
                    // Example: a channel named "Multi ICC: Orange" gives mcName "Orange", which is
                    // placed into the MXD prefix format when isMxdProfile is true and the MXN one
                    // otherwise. Replace is case-sensitive, so a differently cased prefix stays in
                    // the name.
                    String mcName = profileChannel.ChannelName.Replace("Multi ICC: ", String.Empty).Trim();                    
                    string itemNamePrefix = isMxdProfile ? CPTools.Controls.Properties.Resources.ColorManagement_Channel_MxdNamePrefix : CPTools.Controls.Properties.Resources.ColorManagement_Channel_MxnNamePrefix;
					// For multi-ICC entries the same formatted string serves as both the key and
					// the display text.
					ColorComboItemModel colorBoxMxModel = new ColorComboItemModel(string.Format(itemNamePrefix, mcName), string.Format(itemNamePrefix, mcName), profileChannel);
                    colorBoxItems.Add(colorBoxMxModel);
                }
                else
                {
                    String profileName = profileChannel.ChannelName;
                    String colorBoxModelToAdd = profileName;
                    // Ink-library channels keep the raw channel name as the key, but their display
                    // text is the decomposed name wrapped in the unmanaged prefix format. The ink
                    // layer, color domain and fallback outputs are not used here.
                    if (SpotDbType.INKCHLIBRARY == profileChannel.ColorDefinition.SpotColorDbType)
                    {
                        // applies to non-db colors
                        String inkLayerName, colorDomainName;
                        bool isFallbackInkName;
                        colorBoxModelToAdd = InkColorDomainFactory.DeComposeCannelString(profileName, out inkLayerName, out colorDomainName, out isFallbackInkName);
                        colorBoxModelToAdd = string.Format(CPTools.Controls.Properties.Resources.ColorManagement_Channel_MxUnmanagedNamePrefix, colorBoxModelToAdd);
                    }
					ColorComboItemModel colorBoxModel = new ColorComboItemModel(profileName, colorBoxModelToAdd, profileChannel);
                    colorBoxItems.Add(colorBoxModel);
                }
            }
			return colorBoxItems;
		}

        /// <summary>
        /// Result order is the two fixed action entries, then profile white candidates in profile
        /// order, then the built-in white if it was not matched. The channel argument is not read.
        /// </summary>
        public List<ColorComboItemModel> CreateBackgroundColorComboBoxItems(IChannel channel, IList<IChannel> profileChannelCollection, bool isMxdProfile)
        {
            List<ColorComboItemModel> colorBoxItems = new List<ColorComboItemModel>();

            IChannel chooseSpotColorChannel = new ChannelModel();
            chooseSpotColorChannel.ChannelName = Resources.ColorBox_FreeSpotColor;
			chooseSpotColorChannel.ColorDefinition.ChannelColor = ChannelType.Channel_SpotColor;
			ColorComboItemModel chooseSpotColorBoxModel = new ColorComboItemModel("ChooseSpotColor", chooseSpotColorChannel.ChannelName, chooseSpotColorChannel);
			colorBoxItems.Add(chooseSpotColorBoxModel);

			IChannel defineSpotColorChannel = new ChannelModel();
			defineSpotColorChannel.ChannelName = Resources.ColorBox_SpotColorDialog;
			defineSpotColorChannel.ColorDefinition.ChannelColor = ChannelType.Channel_SpotColorSeparated;
			ColorComboItemModel defineSpotColorBoxModel = new ColorComboItemModel("DefineSpotColor", defineSpotColorChannel.ChannelName, defineSpotColorChannel);
            colorBoxItems.Add(defineSpotColorBoxModel);

            // Holds only the built-in white entry, kept apart so it can be dropped after comparing
            // it with the profile candidates.
            List<ColorComboItemModel> backgroundColorBoxItems = new List<ColorComboItemModel>();            

            IChannel whiteChannelModel = new ChannelModel();
            CreateWhiteReference(whiteChannelModel);
            ColorComboItemModel whiteCcModel = new ColorComboItemModel("White", whiteChannelModel.ChannelName, whiteChannelModel);
            backgroundColorBoxItems.Add(whiteCcModel);

            // Every candidate gets the key "White", so callers cannot tell a profile white from
            // the built-in one by key alone.
            List<ColorComboItemModel> mxProfilesHaveWhite = new List<ColorComboItemModel>();
            foreach (IChannel profileChannel in profileChannelCollection)
            {
                if (profileChannel.IsMultiICC)
                {
                    // Only a multi-ICC channel whose whole name equals "Multi ICC: white",
                    // ignoring case, becomes a candidate. Other multi-ICC channels are skipped.
                    if (profileChannel.ChannelName.Equals("Multi ICC: white", StringComparison.InvariantCultureIgnoreCase) /*checking channel name because in the old implementation white was not defined inside the ColorDefinition.ColorVal*/)
                    {
                        String mcName = profileChannel.ChannelName.Replace("Multi ICC: ", String.Empty).Trim();
                        string itemNamePrefix = isMxdProfile ? CPTools.Controls.Properties.Resources.ColorManagement_Channel_MxdNamePrefix : CPTools.Controls.Properties.Resources.ColorManagement_Channel_MxnNamePrefix;
                        // CreateMxnWhiteReference then rewrites the ColorVal of this new model
                        // with the white layer layout, and another new model built from it goes
                        // into the item.
                        IChannel mxnWhiteChannelModel = new ChannelModel(profileChannel);
                        CreateMxnWhiteReference(mxnWhiteChannelModel);
						ColorComboItemModel colorBoxMxModel = new ColorComboItemModel("White", string.Format(itemNamePrefix, mcName), new ChannelModel(mxnWhiteChannelModel));
                        mxProfilesHaveWhite.Add(colorBoxMxModel);
                    }
                }
                else if (SpotDbType.INKCHLIBRARY == profileChannel.ColorDefinition.SpotColorDbType)
                {
                    // applies to non-db colors
                    String inkLayerName = String.Empty, colorDomainName = String.Empty;
                    bool isFallbackInkName = false;
                    String colorBoxModelToAdd = InkColorDomainFactory.DeComposeCannelString(profileChannel.ChannelName, out inkLayerName, out colorDomainName, out isFallbackInkName);
                    colorBoxModelToAdd = string.Format(CPTools.Controls.Properties.Resources.ColorManagement_Channel_MxUnmanagedNamePrefix, colorBoxModelToAdd);                    
					ColorComboItemModel colorBoxModel = new ColorComboItemModel("White", colorBoxModelToAdd, new ChannelModel(profileChannel));
                    mxProfilesHaveWhite.Add(colorBoxModel);
                }
            }

            // A candidate and the built-in white match when both ColorVal lists are null, or when
            // both exist and the Ink values of their ColorValForLayer entries are equal in the
            // same order. Plain ColorVal entries are ignored. Example: a multi-ICC white rebuilt
            // by CreateMxnWhiteReference has one layer ink "devu::white", the same as the built-in
            // white, so the built-in entry is removed.
            List<ColorComboItemModel> removableColorBoxModels = new List<ColorComboItemModel>();
            foreach (ColorComboItemModel mxMap in mxProfilesHaveWhite)
            {
                foreach (ColorComboItemModel backgroundMap in backgroundColorBoxItems)
                {
                    IList<ColorVal> test = mxMap.Channel.ColorDefinition.ColorVal;
                    IList<ColorVal> once = backgroundMap.Channel.ColorDefinition.ColorVal;

                    IEnumerable<string> testInks = null;
                    if (test != null)
                    {
                        testInks = test.Where(x => x is ColorValForLayer).Cast<ColorValForLayer>().Select(x => x.Ink);
                    }
                    IEnumerable<string> onceInks = null;
                    if (once != null)
                    {
                        onceInks = once.Where(x => x is ColorValForLayer).Cast<ColorValForLayer>().Select(x => x.Ink);
                    }
                    bool isMatching = (testInks == null) == (onceInks == null);
                    if (isMatching)
                    {
                        if (testInks != null)
                        {
                            // SequenceEqual runs the lazy Where/Select queries here. Both are
                            // non-null at this point, since the null states were already found
                            // equal.
                            isMatching = testInks.SequenceEqual(onceInks);
                        }
                    }
                    if (isMatching)
                    {
                        // Several candidates can match the same background entry; the Contains
                        // check keeps the removal list free of duplicates.
                        if (!removableColorBoxModels.Contains(backgroundMap))
                        {
                            removableColorBoxModels.Add(backgroundMap);
                        }
                    }
                }
            }
            // Removal happens after both loops because changing backgroundColorBoxItems while
            // enumerating it in the inner loop would throw.
            foreach (ColorComboItemModel removableColorBoxModel in removableColorBoxModels)
            {
                backgroundColorBoxItems.Remove(removableColorBoxModel);
            }
            foreach (ColorComboItemModel colorBoxModel in mxProfilesHaveWhite)
            {
                colorBoxItems.Add(colorBoxModel);
            }
            foreach (ColorComboItemModel colorBoxModel in backgroundColorBoxItems)
            {
                colorBoxItems.Add(colorBoxModel);
            }
                        
            return colorBoxItems;
        }

        /// <summary>
        /// Result order is the two fixed entries, then one entry per distinct gradation path in
        /// channel order. The key is the full path and the display text is the file name only.
        /// </summary>
        public List<GradationComboItemModel> CreateGradationComboBoxItems(IList<IChannel> channels)
        {
            List<GradationComboItemModel> gradationCbItems = new List<GradationComboItemModel>();

            GradationComboItemModel gradationChooseFileCbModel = new GradationComboItemModel("ChooseGradationFile", Resources.GradationCombo_ChooseFile);
            gradationCbItems.Add(gradationChooseFileCbModel);

            GradationComboItemModel gradationLinearCbModel = new GradationComboItemModel("Linear", Resources.GradationCombo_Linear);
            gradationCbItems.Add(gradationLinearCbModel);

            List<string> handledGradationFiles = new List<string>();
            foreach (IChannel channel in channels)
            {
                // Channels with a null or empty gradation add nothing.
                if (!String.IsNullOrEmpty(channel.ColorDefinition.Gradation))
                {
                    String gradationFilePath = channel.ColorDefinition.Gradation;
                    // for old proofs where each color has separate file and for generated proofs the files are same
                    if (File.Exists(gradationFilePath) && !handledGradationFiles.Contains(gradationFilePath))
                    {
                        handledGradationFiles.Add(gradationFilePath);
                        GradationComboItemModel gradationFileCbModel = new GradationComboItemModel(gradationFilePath, Path.GetFileName(gradationFilePath));
                        gradationCbItems.Add(gradationFileCbModel);
                    }
                }
            }

            return gradationCbItems;
        }		  

		/// <summary>
		/// The data root is read from the selection provider at call time, so the change applies to
		/// whatever root is current when the view commits.
		/// </summary>
		public void UpdateColorModelFromView(List<IChannel> channelsToUpdate, List<UpdateGroup> additionalOperationGroups)
		{
            _modelUpdater.ChangeColor(channelsToUpdate, _selectionProvider.DataRoot, additionalOperationGroups);
		}

        #endregion interface implementations

        #region helper methods

        /// <summary>
        /// Fills a blank channel as an opaque white spot color with an empty ID: zero cyan,
        /// magenta, yellow and black, plus one layer value of 100 with ink "devu::white". That
        /// single layer ink is what the background matching compares.
        /// </summary>
        private void CreateWhiteReference(IChannel whiteChannelModel)
        {
            whiteChannelModel.ChannelName = Resources.White;
            whiteChannelModel.ID = Guid.Empty;
            whiteChannelModel.Enabled = true;
            whiteChannelModel.Inverted = false;
            whiteChannelModel.ColorDefinition.FoundInDB = false;
            whiteChannelModel.ColorDefinition.ColorType = ColorDefinition.colorType.None;
			whiteChannelModel.ColorDefinition.ColorName = Resources.White;
            whiteChannelModel.ColorDefinition.ChannelColor = ChannelType.Channel_SpotColor;
            whiteChannelModel.ColorDefinition.CombineType = SpotCombineType.Opaque;
            whiteChannelModel.ColorDefinition.Opacity = 0;
            whiteChannelModel.ColorDefinition.WithColorProfile = false;
            whiteChannelModel.ColorDefinition.WithPrinterCalibration = true;
            whiteChannelModel.ColorDefinition.ColorVal = new List<ColorVal>();
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Channel_Cyan, 0));
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Channel_Magenta, 0));
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Channel_Yellow, 0));
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Channel_Black, 0));
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorValForLayer(ChannelType.Channel_SpotColor, 100.0D)
                {
                    SpotcolorName = Resources.White,
                    LayerName = "Additional Layer",
                    Ink = "devu::white",
                    LayerOrder = 0,
                    LayerID = Guid.Empty
                });
        }

        /// <summary>
        /// Replaces only the ColorVal list and keeps the name and every other setting of the
        /// channel passed in. SpotcolorName is taken from the channel's current ColorName, so that
        /// must already be set before the call.
        /// </summary>
        private void CreateMxnWhiteReference(IChannel whiteChannelModel)
        {
            whiteChannelModel.ColorDefinition.ColorVal = new List<ColorVal>();
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Channel_Cyan, 0));
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Channel_Magenta, 0));
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Channel_Yellow, 0));
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorVal(ChannelType.Channel_Black, 0));
            // The layer entry uses the same ink, layer name, order and empty layer ID as
            // CreateWhiteReference, which is why a multi-ICC white always matches the built-in
            // white and replaces it.
            whiteChannelModel.ColorDefinition.ColorVal.Add(new ColorValForLayer(ChannelType.Channel_SpotColor, 100.0D)
            {
                SpotcolorName = whiteChannelModel.ColorDefinition.ColorName,
                LayerName = "Additional Layer",
                Ink = "devu::white",
                LayerOrder = 0,
                LayerID = Guid.Empty
            });
        }        

        #endregion helper methods
	}
}
