/*
 * Connects a channels view to the job model for the current selection. Init reads the selection,
 * creates the channels manager for its images and creates the view; the other calls rely on what
 * it sets up. UpdateView rereads the selection each time and gathers printer cutting options,
 * proof profile channels, combo items, spot sets and background channels, then pushes one row per
 * channel into the view. Edits come back through the view's callbacks: colour changes go to the
 * channel colour controller, and moves and resorting go to the channels manager, always against
 * the selection's data root with GroupIDList as the update groups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.Controls;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Channels.View;
using QUARORIO.CP.Cut;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Printer.Cutting;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Channels.Controllers
{
    /// <summary>
    /// Controller of the job channels view: builds one table row per channel of the first
    /// selected image (a copy of the job channel, so edits reach the job only through the channels
    /// manager), hands them to the view, and turns the view's edits, moves and order choices into
    /// channels manager operations on the selection's data root.
    /// </summary>
    internal class ChannelsViewController : IChannelsViewController, IChannelsController
    {
        #region Fields

        protected readonly IChannelColorViewController _channelColorViewController;
        protected IDialogController<IJobElement> _dialogController;
        protected ICPSystem _cpSystem;
        protected ISelectionProvider<IJobElement> _selectionProvider;
        /// <summary>
        /// Created by each successful Init for the images selected at that moment; MoveChannel and
        /// SetChannelOrderEnum go through it.
        /// </summary>
        protected IChannelsManager _modelUpdater;
        /// <summary>
        /// A factory is only created while this is still null, so one set before Init (the field is
        /// protected) is kept, and later Inits reuse it.
        /// </summary>
        protected IChannelsViewFactory _channelsViewFactory;
        protected IChannelsView _channelsView;
        protected IList<IImage> _selectedImages = new List<IImage>();
        protected IList<IChannelTableItem> _channelTableItems = new List<IChannelTableItem>();
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup> { UpdateGroup.Job, UpdateGroup.Image, UpdateGroup.Image_Channel, UpdateGroup.Image_ChannelOrder, UpdateGroup.Image_LastChannelOrderCreationMethod, UpdateGroup.BackgroundChannels, UpdateGroup.Channels };

        #endregion

        #region Constructors

        internal ChannelsViewController(IChannelColorViewController channelColorViewController)
        {
            _channelColorViewController = channelColorViewController;
        }

        #endregion

        #region IChannelsController

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        /// <summary>
        /// Creates the view and hosts it, docked, in parentControl. Fails when nothing with an
        /// image is selected.
        /// </summary>
        public virtual IQuarorioResult Init(IDialogController<IJobElement> dialogController, Control parentControl)
        {
            _dialogController = dialogController;
            _cpSystem = dialogController.CPSystem;
            _selectionProvider = dialogController.SelectionProvider;
            // The selection provider must already be stored here, because GetSelectedImages
            // returns an empty list while it is null.
            _selectedImages = GetSelectedImages();
            if (_selectedImages.Count == 0)
            {
                // Returning here leaves the manager, the view and parentControl as any earlier
                // Init left them.
                return QuarorioResultFactory.GetError(QuarorioResultType.NotFound);
            }
            // The manager is bound to this image list. UpdateView refreshes _selectedImages later
            // but does not recreate the manager.
            _modelUpdater = QUARORIO.CacheStructure.JobManagers.ChannelsManager.Create(_cpSystem, _selectedImages);

            if (_channelsViewFactory == null)
            {
                _channelsViewFactory = new ChannelsViewFactory();
            }

            _channelsView = _channelsViewFactory.CreateChannelViewFromChannelModel(this, _cpSystem.SpotSetTool, _cpSystem.SystemPools.SpotColorPool,
                _cpSystem.ProductInfo, _cpSystem.SpotColorCache, _cpSystem.SystemPools.SpotDb3Connector, _cpSystem.JobAccessor,
                _cpSystem.SystemDefaults.DefaultGamutFile, _cpSystem.OpenColorService, _cpSystem.Revulytics);

            // A view that is not a Control is created but not hosted, and parentControl keeps its
            // old children.
            Control viewControl = _channelsView as Control;
            if (viewControl != null && parentControl != null)
            {
                // The view of the previous controller is replaced.
                List<Control> oldControls = parentControl.Controls.Cast<Control>().ToList();
                parentControl.Controls.Clear();
                oldControls.ForEach(c => c.Dispose());
                viewControl.Dock = DockStyle.Fill;
                parentControl.Controls.Add(viewControl);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Rebuilds the rows from the current selection and shows them. Imported read-only jobs
        /// are shown disabled.
        /// </summary>
        public virtual void UpdateView()
        {
            // The selection is read again here, so rows follow the current selection rather than
            // the one Init saw. With no images, or before Init has created a view, nothing is
            // shown or cleared.
            _selectedImages = GetSelectedImages();
            if (_selectedImages.Count == 0 || _channelsView == null)
            {
                return;
            }

            // Only the first selected image supplies rows, while the background channels below are
            // collected from all selected images.
            IImage image = _selectedImages[0];
            // When the data root is not a job, there is no printer and no spot sets, and the view
            // stays enabled.
            IJob job = _selectionProvider.DataRoot as IJob;
            PrinterBase printer = job != null ? _cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer) : null;
            // Cutting stays off in these options unless the printer is a cutting printer whose
            // model supports cutting.
            CuttingChannelOptions cuttingChannelOptions = CreateCuttingChannelOptions(printer);

            IMXN mxn = image.ColorProcess.UsedProfile as IMXN;
            bool isMxnProfile = mxn != null;
            // MxD means an MxN profile used for a dot proof. For an MX profile or no profile, both
            // flags are false.
            bool isMxdProfile = isMxnProfile && image.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
            IList<IChannel> profileChannels = GetProfileChannels(image);

            List<ColorComboItemModel> colorItems = _channelColorViewController.CreateColorComboBoxItems(cuttingChannelOptions, profileChannels, isMxnProfile, isMxdProfile);
            List<GradationComboItemModel> gradationItems = _channelColorViewController.CreateGradationComboBoxItems(image.Channels.ToList());
            bool showGradationCombo = !isMxnProfile;

            _channelTableItems = new List<IChannelTableItem>();
            // Rows follow PrintOrder, not collection order: channels with print orders 3, 1, 2
            // produce rows ordered 1, 2, 3.
            foreach (IChannel channel in image.Channels.OrderBy(c => c.ColorDefinition.PrintOrder))
            {
                // A job channel matches when its colour name equals a profile channel's name, and
                // the first such match wins. The last argument below tells the row whether a match
                // was found.
                IChannel profileChannel = profileChannels.FirstOrDefault(p => p.ChannelName == channel.ColorDefinition.ColorName);
                IChannelTableItem item = _channelsViewFactory.CreateChannelViewItem(new ChannelModel(channel), colorItems, gradationItems, showGradationCombo,
                    cuttingChannelOptions, isMxnProfile, isMxdProfile, profileChannel != null);
                // Without a matching profile channel the row relates to its own job channel, so
                // this value is never null.
                item.RelatedProfileOrDBChannel = profileChannel ?? channel;
                item.SortPossibilities = true;
                _channelTableItems.Add(item);
            }

            // Images without background channels are skipped, and the view is told whether any
            // remain.
            IList<IBackgroundChannels> backgroundChannels = _selectedImages.Where(i => i.BackgroundChannels != null).Select(i => i.BackgroundChannels).ToList();
            IList<ISpotSetItem> jobSpotSets = job != null
                ? (IList<ISpotSetItem>)_cpSystem.SpotSetTool.GetAvailableSpotSetsForJob(job, _cpSystem.SystemPools.SpotColorPool, null, null)
                : new List<ISpotSetItem>();
            StandardDetail standardDetail = image.ColorProcess.StandardDetailID != System.Guid.Empty
                ? _cpSystem.SystemPools.StdPool.GetDetail(image.ColorProcess.StandardDetailID)
                : null;
            // The domain is rebuilt on every update from the current data root, so changed layer
            // capabilities show on the next UpdateView.
            IInkColorDomain printerColorDomain = InkColorDomainFactory.ExtendForLayerCapabilities(InkColorDomainFactory.Create(), _selectionProvider.DataRoot);
            bool disableView = job != null && job.ReadOnlyImport;

            _channelsView.UpdateViewFromModel(disableView, _channelTableItems, printerColorDomain, backgroundChannels, jobSpotSets,
                cuttingChannelOptions, backgroundChannels.Count > 0, standardDetail);
        }

        #endregion

        #region IChannelsViewController

        /// <summary>
        /// Hands the edited rows to the channels manager. The multi ICC rows of an MxN profile go
        /// as a set of their own, and only when one of them was edited.
        /// </summary>
        public virtual void UpdateModelFromView(IList<IChannelTableItem> channelTableItems, IList<IChannelTableItem> mxnChannelTableItems)
        {
            // Every passed row goes to the colour controller, whether or not its change flags are
            // set.
            List<IChannel> changedChannels = channelTableItems.Select(i => i.Channel).ToList();
            _channelColorViewController.UpdateColorModelFromView(changedChannels, GroupIDList);

            if (mxnChannelTableItems != null && channelTableItems.Any(i => i.ColorDef.IsMultiICC))
            {
                // MxN rows already in channelTableItems are excluded, so each channel is handed
                // over once. For example, with MxN rows A, B and C and only A edited, the first
                // call gets A and this call gets B and C.
                List<IChannel> mxnChannels = mxnChannelTableItems.Where(i => !channelTableItems.Contains(i)).Select(i => i.Channel).ToList();
                if (mxnChannels.Count > 0)
                {
                    _channelColorViewController.UpdateColorModelFromView(mxnChannels, GroupIDList);
                }
            }

            // The flags are cleared only after both hand-overs and only for the passed rows; MxN
            // rows sent in the second set keep their flags.
            foreach (IChannelTableItem item in channelTableItems)
            {
                item.IsColorChanged = false;
                item.IsChannelChanged = false;
            }
        }

        public virtual void MoveChannel(QUARORIOCustomTablePosButtonEventArgs posButton, List<IChannel> channels)
        {
            // A position button other than the four handled here moves nothing.
            switch (posButton.PositionButton)
            {
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonTop:
                    _modelUpdater.MoveChannelsTop(channels, _selectionProvider.DataRoot, GroupIDList);
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonUp:
                    _modelUpdater.MoveChannelsUp(channels, _selectionProvider.DataRoot, GroupIDList);
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonDown:
                    _modelUpdater.MoveChannelsDown(channels, _selectionProvider.DataRoot, GroupIDList);
                    break;
                case QUARORIOCustomTablePosButtonEventArgs.PosButton.posButtonBottom:
                    _modelUpdater.MoveChannelsBottom(channels, _selectionProvider.DataRoot, GroupIDList);
                    break;
            }
        }

        /// <summary>
        /// Every selected image takes the method, and the channels are resorted by it.
        /// </summary>
        public virtual void SetChannelOrderEnum(ChannelOrder.Method chanelOrderEnum)
        {
            // Images come from a fresh selection read, not from _selectedImages, so the method
            // applies to what is selected now.
            IList<IImage> images = GetSelectedImages();
            foreach (IImage image in images)
            {
                image.LastChannelOrderCreationMethod = chanelOrderEnum;
            }
            // The method is stored on every image before Resort runs, and Resort receives the same
            // image list.
            _modelUpdater.Resort(_selectionProvider.DataRoot, chanelOrderEnum, images, GroupIDList);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The images of the selection: selected images themselves, else the images below the
        /// selected elements.
        /// </summary>
        protected IList<IImage> GetSelectedImages()
        {
            List<IImage> images = new List<IImage>();
            if (_selectionProvider == null)
            {
                return images;
            }

            IList<IJobElement> selection = new List<IJobElement>();
            // A failed selection request or a null list gives an empty result rather than an
            // error.
            if (!_selectionProvider.GetSelection(ref selection).Succeeded || selection == null)
            {
                return images;
            }

            foreach (IJobElement element in selection)
            {
                IImage image = element as IImage;
                if (image != null)
                {
                    // Duplicates are dropped and first-seen order is kept. For example, selecting
                    // an image together with an element whose filtered images include it lists the
                    // image once.
                    if (!images.Contains(image))
                        images.Add(image);
                    continue;
                }
                foreach (IImage child in JobTreeFilter<IImage>.FilterJobTree(element))
                {
                    if (!images.Contains(child))
                        images.Add(child);
                }
            }
            return images;
        }

        /// <summary>
        /// Channels of the image's proof profile (the dot proof profile for a dot proof, else the
        /// contone profile); empty when the image has no readable MX or MxN profile.
        /// </summary>
        private IList<IChannel> GetProfileChannels(IImage image)
        {
            string profile = null;
            bool isDotProof = image.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
            IMXN mxn = image.ColorProcess.UsedProfile as IMXN;
            IMX mx = image.ColorProcess.UsedProfile as IMX;
            // MxN is checked before MX, so a profile object that is both is treated as MxN.
            if (mxn != null)
            {
                profile = isDotProof ? mxn.DotProofProfile : mxn.ContoneProfile;
            }
            else if (mx != null)
            {
                profile = isDotProof ? mx.DotProofProfile : mx.ContoneProfile;
            }

            IList<IChannel> channels = null;
            if (!string.IsNullOrEmpty(profile))
            {
                ProfileCOMInfo profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                // Channels are built only when the profile info loads and reports valid out
                // parameters; otherwise channels stays null.
                if (profileInfo.GetProfileInfo(profile) && profileInfo.OutParams != null && profileInfo.OutParams.IsValid)
                {
                    _cpSystem.JobAccessor.CreateProofProfileChannelCollection(profileInfo.OutParams, out channels);
                }
            }
            // Callers always get a list, never null, so UpdateView can search it without a null
            // check.
            return channels ?? new List<IChannel>();
        }

        private static CuttingChannelOptions CreateCuttingChannelOptions(PrinterBase printer)
        {
            CuttingChannelOptions options = new CuttingChannelOptions();
            ICuttingPrinter cuttingPrinter = printer as ICuttingPrinter;
            // All three conditions must hold. A null printer fails the as cast, and the options
            // then keep their defaults.
            if (cuttingPrinter != null && printer.Model != null && printer.Model.CutSupported)
            {
                options.PrinterSupportsCutting = true;
                options.EnableCuttingView = true;
                options.CuttingDescriptor = cuttingPrinter.CuttingDescriptor;
                options.BladeCollection = ((ICuttingPrinterModel)printer.Model).OfferedBladeCollection;
            }
            return options;
        }

        #endregion
    }
}
