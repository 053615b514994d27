/*
 * Adds OpenColor-specific behavior to the channels view controller: which channel order methods
 * can be picked, and which channel table rows can be re-sorted. Init runs the base setup and then
 * enables the XMP and PDF2 order options from checks over every selected image. Afterwards it
 * shows the order method stored on the first selected image. UpdateView first refreshes
 * sortability for MxProof rows, then may lock every row based on the first image's profile. Every
 * step reads _selectedImages or GetSelectedImages at index 0, so a non-empty selection is assumed
 * throughout.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.Image;
using QUARORIO.CP.Boundaries;
using QUARORIO.CPTypes.QuarorioResult;
using System.Windows.Forms;
using QUARORIO.CP.Cut;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CPTypes.ColorProcessing;
using NLog;

namespace QUARORIO.CP.Channels.Controllers
{
    internal class OpenColor_ChannelsViewController : ChannelsViewController, IChannelsViewController, IChannelsController
    {
        #region Constructors

        internal OpenColor_ChannelsViewController(IChannelColorViewController channelColorViewController)
            : base(channelColorViewController)
        {
        }

        #endregion

        public override void SetChannelOrderEnum(ChannelOrder.Method chanelOrderEnum)
        {
            // The method is stored only on the first selected image, which is later read back as
            // the value for the whole selection.
            if (_selectedImages[0].LastChannelOrderCreationMethod != chanelOrderEnum)
            {
                _selectedImages[0].LastChannelOrderCreationMethod = chanelOrderEnum;
                // A resort is done only when the method actually changes, so choosing the same
                // value again does nothing. The resort covers all selected images and the group
                // IDs.
                _modelUpdater.Resort(_selectionProvider.DataRoot, chanelOrderEnum, GetSelectedImages(), GroupIDList);
            }
        }

        public override IQuarorioResult Init(IDialogController<IJobElement> dialogController, Control parentControl)
        {
            /*init standard channels' data and views*/
            IQuarorioResult result = base.Init(dialogController, parentControl);
            /*init openColor specific data*/
            bool isFromXmpOptionEnabled = CheckImagesForFromXmpOption();
            bool isFromPdf2OptionEnabled = CheckImagesForFromPdf2Option();
            // Each option is true only when every selected image supports it.
            _channelsView.InitOpenColorControls(isFromXmpOptionEnabled, isFromPdf2OptionEnabled);
            /*set jobelement's order*/
            ChannelOrder.Method newChannelOrderMethod = GetLastChannelOrderCreationMethodFromImages();
            _channelsView.SetChannelOrderSelectedValue(newChannelOrderMethod);
            // The base result is returned unchanged, and these OpenColor steps run whatever that
            // result is.
            _channelsViewFactory.IsUsedForOpenColorStandardJob = true;

            return result;
        }

        public override void UpdateView()
        {
            base.UpdateView();
            // MxProof sortability is only worked out when the order comes from the profile.
            // Otherwise the rows keep the state the base update gave them.
            if (_selectedImages[0].LastChannelOrderCreationMethod == ChannelOrder.Method.FromProfile)
            {
                UpdateMXNCustomTableItemsSortability();
            }

            ChannelOrder.Method newChannelOrderMethod = GetLastChannelOrderCreationMethodFromImages();
            _channelsView.SetChannelOrderSelectedValue(newChannelOrderMethod);
            // This runs last, so it can switch off sorting that
            // UpdateMXNCustomTableItemsSortability just switched on.
            UpdateCustomTableItemsMovingAbility();
        }

        private void UpdateCustomTableItemsMovingAbility()
        {
            IMXN usedProfile = _selectedImages[0].ColorProcess.UsedProfile as IMXN;

            // Sorting is locked on every row only when both profile paths are empty. In any other
            // case the rows keep their current SortPossibilities.
            if (string.IsNullOrEmpty(usedProfile.ContoneProfile) && string.IsNullOrEmpty(usedProfile.DotProofProfile))
            {
                foreach (IChannelTableItem channelTableItem in _channelTableItems)
                {
                    channelTableItem.SortPossibilities = false;
                }
            }
        }

        /// <summary>
        /// An MxProof row becomes sortable when at least one neighbor is also MxProof. Other row
        /// types are never touched. For example, with rows [A, M, M, B, M], the rows at 1 and 2
        /// become sortable, but the row at 4 does not, because its only neighbor is B.
        /// </summary>
        private void UpdateMXNCustomTableItemsSortability()
        {
            int currentTableItemIndex = 0;
            foreach (IChannelTableItem tableItem in _channelTableItems)
            {
                if (tableItem is ChannelTableItemMxProof)
                {
                    bool isPreviousCompatible = false;
                    bool isNextCompatible = false;
                    // The bounds checks keep the first and last rows from reading past the list.
                    if (currentTableItemIndex > 0 && (_channelTableItems[currentTableItemIndex - 1] is ChannelTableItemMxProof))
                    {
                        isPreviousCompatible = true;
                    }
                    if (currentTableItemIndex < _channelTableItems.Count - 1 && (tableItem is ChannelTableItemMxProof) && (_channelTableItems[currentTableItemIndex + 1] is ChannelTableItemMxProof))
                    {
                        isNextCompatible = true;
                    }

                    // All three true branches give the same result, so only an isolated MxProof
                    // row ends up false.
                    if (isPreviousCompatible && isNextCompatible)
                    {
                        tableItem.SortPossibilities = true;
                    }
                    else if (isPreviousCompatible)
                    {
                        tableItem.SortPossibilities = true;
                    }
                    else if (isNextCompatible)
                    {
                        tableItem.SortPossibilities = true;
                    }
                    else
                    {
                        tableItem.SortPossibilities = false;
                    }
                }
                currentTableItemIndex++;
            }
        }

        private ChannelOrder.Method GetLastChannelOrderCreationMethodFromImages()
        {
            ChannelOrder.Method channelCreationMethod;
            // all images in selection have the same channel order creation method
            channelCreationMethod = GetSelectedImages()[0].LastChannelOrderCreationMethod;

            return channelCreationMethod;
        }

        private bool CheckImagesForFromXmpOption()
        {
            bool isEnabled = true;
            // The loop stops at the first image without an XMP print order. An empty selection
            // leaves the option enabled.
            foreach (IImage image in GetSelectedImages())
            {
                if (!_cpSystem.JobAccessor.IsImageWithPrintOrderInXmp(image))
                {
                    isEnabled = false;
                    break;
                }
            }

            return isEnabled;
        }

        private bool CheckImagesForFromPdf2Option()
        {
            bool isEnabled = true;
            foreach (IImage image in GetSelectedImages())
            {
                // Same rule as the XMP check, but for a PDF2 print order.
                if (!_cpSystem.JobAccessor.IsImageWithPrintOrderInPdf2(image))
                {
                    isEnabled = false;
                    break;
                }
            }

            return isEnabled;
        }
    }
}
