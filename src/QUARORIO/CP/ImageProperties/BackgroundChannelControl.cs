/*
 * Binds a background-channel editor (on/off check box, mode, intensity, colour and gradation) to a
 * list of per-image background channel sets: it shows the first image's settings and writes every
 * edit to all of them. Callers call Init to supply the spot colour services, set
 * PrinterInkColorDomain, the job constraint and the ID properties, and then assign
 * BackgroundChannelsForImages, whose setter refreshes the controls through UpdateData. While
 * UpdateData fills the controls it sets _inRefresh, and every change handler returns early while
 * that flag is set, so displayed values are not written back. Each handler loops over all images'
 * channel sets. Turning the check box off keeps a clone of each set, so turning it back on can
 * restore it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.Colors;
using QUARORIO.Colors.SpotColors;
using System.Drawing;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTypes;
using QUARORIO.Colors.SpotColors.Dialogs;
using System.IO;
using QUARORIO.Caching;
using QUARORIO.CP.Properties;
using QUARORIO.Controls;
using ISpotColorCache = QUARORIO.CPTypes.System.ISpotColorCache;
// ReSharper disable BitwiseOperatorOnEnumWithoutFlags
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.ImageProperties
{
    /// <summary>
    /// Provides the UI for background channel implementation.
    /// </summary>
    public partial class BackgroundChannelControl : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Re-entrancy guard. It is true while the code fills controls programmatically, so the
        /// SelectedIndexChanged, ValueChanged and CheckedChanged handlers ignore the events those
        /// assignments raise.
        /// </summary>
        private bool _inRefresh;
        private ISpotSetTool _spotSetTool;
        private ISpotColorPool _spotColorPool;
        private IProductInfo _productInfo;
        private ISpotColorCache _spotColorCache;
        private IDb3Connector _db3Connector;
        private IInkColorDomain _printerInkColorDomain;
        /// <summary>
        /// Creates the IChannel instances the colour handler edits before they are pushed to each
        /// image through SetChannel.
        /// </summary>
        private IJobTreeAccessor _channelFactory;

        /// <summary>
        /// Clones of channel sets taken when the check box is cleared, at most one per ID because
        /// each backup first removes any entry with the same ID. Checking the box again looks these
        /// up by ID to restore the earlier settings.
        /// </summary>
        private IList<IBackgroundChannels> _backgroundChannelsForImagesOldStatusForChecked; 
        #endregion

        #region Private Properties
        private string _selectGradFileDefaultText = string.Empty;
        private string _internalSelectDBSpotText = string.Empty;
        private string _selectFreeSpotText = string.Empty;
        private string _spotColorGamutFile;
        /// <summary>
        /// Ability flags stored by SetAbility. UpdateData combines each one with the check box
        /// state to enable or disable the matching controls.
        /// </summary>
        private bool _switchOn = true;
        private bool _mode = true;
        private bool _intensity = true;
        private bool _defineColour = true;
        private bool _defineGradation = true;
        /// <summary>
        /// Text shown in colour item 1 when the displayed channel holds a custom spot colour that
        /// is neither from the database nor white.
        /// </summary>
        private string _customSpot = Resources.Custom;
        private Guid _caliID = Guid.Empty;
        private Guid _prtTypeID = Guid.Empty;
        /// <summary>
        /// Label of the selected colour item, saved when the colour list opens and put back when it
        /// closes.
        /// </summary>
        private string _selectionText = string.Empty;
        #endregion

        #region Public Properties

        /// <summary>
        /// BackgroundChannels (for images) that are handled in this control.
        /// </summary>
        public IList<IBackgroundChannels> BackgroundChannelsForImages
        {
            get { return _backgroundChannelsForImages; }
            // The setter caches element 0 as the reference set that UpdateData displays and
            // SameSettings compares against. It then refreshes at once. An empty list or null
            // clears the reference, and UpdateData then disables every control.
            set
            {
                _backgroundChannelsForImages = value;
                if (_backgroundChannelsForImages != null && _backgroundChannelsForImages.Count > 0)
                {
                    _firstImageBackgroundChannels = _backgroundChannelsForImages[0];
                }
                else
                {
                    _firstImageBackgroundChannels = null;
                }

                UpdateData();
            }
        }

        private IBackgroundChannels _firstImageBackgroundChannels;
        private IList<IBackgroundChannels> _backgroundChannelsForImages;
        /// <summary>
        /// Used only by OpenSpotColorBrowser. When it is non-null, the available spot sets come
        /// from this job rather than from the printer type and calibration IDs.
        /// </summary>
        private IJob _jobConstraint;

        /// <summary>
        /// Job constraint that specifies possible SpotSets
        /// </summary>
        public IJob JobConstraint
        {
            set
            {
                _jobConstraint = value;
            }
        }

        /// <summary>
        /// Supplies the managed and unmanaged ink colour domains that both colour dialogs receive.
        /// It must be set before a colour is chosen from items 0 or 1, because those paths read it
        /// without a null check.
        /// </summary>
        public IInkColorDomain PrinterInkColorDomain
        {
            set { _printerInkColorDomain = value; }
        }

        public Guid CaliID
        {
            set { _caliID = value; }
        }

        public Guid PrtTypeID
        {
            set { _prtTypeID = value; }
        }

        private IEnumerable<ISpotSetItem> _spotSetItems;
        /// <summary>
        /// Spot set items passed to GetAvailableSpotSetsActivated when no job constraint is set.
        /// </summary>
        public IEnumerable<ISpotSetItem> SpotSetItems
        {
            set { _spotSetItems = value; }
        }

        #endregion

        #region Construction
        public BackgroundChannelControl()
        {
            InitializeComponent();

            // Replaces the designer's resource items with localized strings. The order matters
            // because the handlers treat colour index 0 as the spot colour browser, 1 as the
            // define-spot-colour dialog and 2 as white, and mode index 0 as FollowImage and 1 as
            // FrameImage.
            _colorComboBox.Items.Clear();
            _colorComboBox.Items.AddRange(new object[]
			{
				Resources.ColorBox_FreeSpotColor,
				Resources.ColorBox_SpotColorDialog,
				Resources.White
            });

            _modeComboBox.Items.Clear();
            _modeComboBox.Items.AddRange(new object[]
			{
				Resources.UndercoatCtrl_ModeCombo_LI_FullFrame,
				Resources.UndercoatCtrl_ModeCombo_LI_OnlyNonWhiteAreas
            });

            _gradationComboBox.SelectedItem = 0;
            _selectGradFileDefaultText = _gradationComboBox.SelectedText;
            _internalSelectDBSpotText = "from db";
            _selectFreeSpotText = _customSpot;
            // Starts with no backups, so the first time the check box is ticked each image gets a
            // new channel from AddBackgroundChannel.
            _backgroundChannelsForImagesOldStatusForChecked = new List<IBackgroundChannels>();
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Stores the services the colour dialogs need. It returns false and stores nothing when
        /// any of the first five arguments is null. The factory and the gamut file path are not
        /// checked, so a null factory only fails later, when a colour item is chosen.
        /// </summary>
        public bool Init(ISpotSetTool spotSetTool,
                         ISpotColorPool spotColorPool,
                         IProductInfo productInfo,
                         ISpotColorCache spotColorCache,
                         IDb3Connector db3Connector,
                         IJobTreeAccessor factory,
                         string spotColorGamutFile)
        {
            if (spotSetTool == null || spotColorPool == null || productInfo == null || spotColorCache == null || db3Connector == null)
            {
                return false;
            }

            _spotColorPool = spotColorPool;
            _spotSetTool = spotSetTool;
            _productInfo = productInfo;
            _spotColorCache = spotColorCache;
            _db3Connector = db3Connector;
            _channelFactory = factory;

            _spotColorGamutFile = spotColorGamutFile;
            return true;
        }

        /// <summary>
        /// Only the check box caption is recoloured. The labels keep their own colours.
        /// </summary>
        public void SetControlsTopicColour(Color colour)
        {
            _backgroundChannelOnCheckBox.ForeColor = colour;
        }

        /// <summary>
        /// Changes visibility at once. Each flag shows or hides a label together with its input,
        /// for example intensity covers both the intensity label and the spin box.
        /// </summary>
        public void SetVisibility(bool switchOn, bool mode, bool intensity, bool defineColour, bool defineGradation)
        {
            _backgroundChannelOnCheckBox.Visible = switchOn;
            _intensityLabel.Visible = _intensityNumericUpDown.Visible = intensity;
            _backgroundModeLabel.Visible = _modeComboBox.Visible = mode;
            _colorLabel.Visible = _colorComboBox.Visible = defineColour;
            _gradationLabel.Visible = _gradationComboBox.Visible = defineGradation;
        }

        /// <summary>
        /// Unlike SetVisibility, these flags are only remembered. They take effect in UpdateData,
        /// which is called here so the new enable states apply immediately.
        /// </summary>
        public void SetAbility(bool switchOn, bool mode, bool intensity, bool defineColour, bool defineGradation)
        {
            _switchOn = switchOn;
            _intensity = intensity;
            _mode = mode;
            _defineColour = defineColour;
            _defineGradation = defineGradation;
            UpdateData();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes the controls in the same way as the parameterless overload.
        /// </summary>
        public void UpdateData(Guid filter)
        {
            UpdateData();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills the controls from the first image's settings and then sets enable states. With no
        /// images, or with images whose settings differ, every control is disabled and the values
        /// are left as they were.
        /// </summary>
        private void UpdateData()
        {
            _inRefresh = true;

            if (_backgroundChannelsForImages == null || _backgroundChannelsForImages.Count == 0)
            {
                DisableAll();
                return;
            }

            //the parameter 'switchOn' is not needed!!!
            if (_backgroundChannelsForImages != null && _backgroundChannelsForImages.Count > 0 && !SameSettings())
            {
                DisableAll();
                return;
            }

            if (_backgroundChannelsForImages != null && _backgroundChannelsForImages.Count > 0)
            {
                // The box is checked for any mode except None and Undefined. For example,
                // FrameImage checks it.
                _backgroundChannelOnCheckBox.Checked = (_firstImageBackgroundChannels.BackgroundMode != BackgroundModeType.None
                                                        && _firstImageBackgroundChannels.BackgroundMode != BackgroundModeType.Undefined);
            }

            // Other modes, such as None, leave the mode selection unchanged.
            switch (_firstImageBackgroundChannels.BackgroundMode)
            {
                case BackgroundModeType.FollowImage:
                    _modeComboBox.SelectedIndex = 0;
                    break;
                case BackgroundModeType.FrameImage:
                    _modeComboBox.SelectedIndex = 1;
                    break;
            }

            // Intensity is stored as a double and shown with two decimals. For example, 75.5
            // appears as 75.50. A value outside the spin box's Minimum..Maximum range makes this
            // assignment throw.
            _intensityNumericUpDown.Value = (decimal)_firstImageBackgroundChannels.Intensity;

            // Only the first channel of the first image drives the colour and gradation display.
            IChannel firstChannel = null;
            if (_firstImageBackgroundChannels.Channels != null && _firstImageBackgroundChannels.Channels.GetEnumerator() != null)
            {
                IEnumerator<IChannel> enumerator = _firstImageBackgroundChannels.Channels.GetEnumerator();
                if (enumerator != null && enumerator.MoveNext())
                {
                    firstChannel = enumerator.Current;
                }
            }
            
            if (firstChannel != null)
            {
                if (firstChannel.ColorDefinition != null)
                {
                    // Index 1 stands for "no gradation file". Index 0 means a file is set, and its
                    // path is then placed in the editable text of the combo.
                    if (string.IsNullOrEmpty(firstChannel.ColorDefinition.Gradation))
                    {
                        _gradationComboBox.SelectedIndex = 1;
                    }
                    else
                    {
                        _gradationComboBox.SelectedIndex = 0;
                        _gradationComboBox.SelectedText = firstChannel.ColorDefinition.Gradation;
                    }

                    // The checks run in order, and the first match wins. A database colour selects
                    // item 0 and relabels it with the colour name, white ink selects item 2, and
                    // any other spot channel selects item 1 with the custom label. If none match,
                    // the current selection stays.
                    if (firstChannel.ColorDefinition.FoundInDB)
                    {
                        _colorComboBox.SelectedIndex = 0;
                        SetDefineColourComboItemStrings(firstChannel.ColorDefinition.ColorName, string.Empty);
                    }
                    else if (ColorContextTool.HasWhiteInk(firstChannel.ColorDefinition))
                    {
                        _colorComboBox.SelectedIndex = 2;
                        SetDefineColourComboItemStrings(string.Empty, string.Empty);
                    }
                    else if (firstChannel.ColorDefinition.ChannelColor == ChannelType.SpotChannel)
                    {
                        _colorComboBox.SelectedIndex = 1;
                        SetDefineColourComboItemStrings(string.Empty, _customSpot);
                    }
                }
            }
            else
            {
                // Without a channel, the display falls back to no gradation and the first colour
                // item.
                _gradationComboBox.SelectedIndex = 1;
                _colorComboBox.SelectedIndex = 0;
            }

            _backgroundChannelOnCheckBox.Enabled = true;
            // Each input is enabled only if the background is on and its SetAbility flag allows
            // it. Clearing the check box therefore greys out everything but the box itself.
            bool bgChecked = _backgroundChannelOnCheckBox.Checked;
            _backgroundModeLabel.Enabled = bgChecked && _mode;
            _intensityLabel.Enabled = bgChecked && _intensity;
            _intensityNumericUpDown.Enabled = bgChecked && _intensity;
            _colorComboBox.Enabled = bgChecked && _defineColour;
            _colorLabel.Enabled = bgChecked && _defineColour;
            _gradationComboBox.Enabled = bgChecked && _defineGradation;
            _gradationLabel.Enabled = bgChecked && _defineGradation;
            _modeComboBox.Enabled = bgChecked && _mode;
            _inRefresh = false;
        }

        /// <summary>
        /// Disables every input, the check box included, so a selection that cannot be shown as one
        /// value cannot be edited either.
        /// </summary>
        private void DisableAll()
        {
            _backgroundChannelOnCheckBox.Enabled = _modeComboBox.Enabled = _intensityLabel.Enabled =
            _intensityNumericUpDown.Enabled = _backgroundModeLabel.Enabled = _colorComboBox.Enabled =
            _colorLabel.Enabled = _gradationComboBox.Enabled = _gradationLabel.Enabled = false;
        }

        /// <summary>
        /// Relabels the colour items so the closed combo shows the current colour. A database name
        /// replaces item 0. A non-empty free spot argument makes item 1 show _selectFreeSpotText.
        /// When both are empty, item 2 is reset to the white label.
        /// </summary>
        private void SetDefineColourComboItemStrings(string optionalSpotDB, string optionalSpotFree)
        {
            if (!string.IsNullOrEmpty(optionalSpotDB))
            {
                _colorComboBox.Items[0] = optionalSpotDB;
            }

            if (!string.IsNullOrEmpty(optionalSpotFree))
            {
                _colorComboBox.Items[1] = _selectFreeSpotText;
            }

            if (string.IsNullOrEmpty(optionalSpotFree) && string.IsNullOrEmpty(optionalSpotDB))
            {
                _colorComboBox.Items[2] = Resources.White;
            }
        }

        /// <summary>
        /// Compares each image from index 1 on with the reference at index 0: mode, intensity,
        /// whether Channels is null, and then the name and colour definition of the first channel
        /// only. For example, intensities of 100 and 80 return false. When either channel sequence
        /// is empty, the pair counts as equal.
        /// </summary>
        private bool SameSettings()
        {
            for (int i = 1; i < _backgroundChannelsForImages.Count; i++)
            {
                IBackgroundChannels curBgc = _backgroundChannelsForImages[i];

                if (curBgc.BackgroundMode != _firstImageBackgroundChannels.BackgroundMode ||
                    curBgc.Intensity != _firstImageBackgroundChannels.Intensity)
                {
                    return false;
                }

                if ((curBgc.Channels == null && _firstImageBackgroundChannels.Channels != null) ||
                    (curBgc.Channels != null && _firstImageBackgroundChannels.Channels == null))
                {
                    return false;
                }

                if (curBgc.Channels != null && _firstImageBackgroundChannels.Channels != null)
                {
                    IEnumerator<IChannel> curChannels = curBgc.Channels.GetEnumerator();
                    IEnumerator<IChannel> firstChannels = _firstImageBackgroundChannels.Channels.GetEnumerator();

                    if (curChannels.MoveNext() && firstChannels.MoveNext())
                    {
                        if (curChannels.Current.ChannelName != firstChannels.Current.ChannelName)
                        {
                            return false;
                        }

                        // The casts assume the concrete ColorDefinition type, because IsEqual is
                        // called on that class. A channel with a null colour definition would
                        // throw here.
                        CPTypes.ColorDefinition.ColorDefinition firstColorDefinition = (CPTypes.ColorDefinition.ColorDefinition) firstChannels.Current.ColorDefinition;
                        CPTypes.ColorDefinition.ColorDefinition curColorDefinition = (CPTypes.ColorDefinition.ColorDefinition) curChannels.Current.ColorDefinition;
                        if (!curColorDefinition.IsEqual(firstColorDefinition))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true and sets gradationFileName only when the user confirms a file whose
        /// extension is exactly ".sfg". The comparison is case-sensitive, so "a.SFG" shows the
        /// invalid-file message and returns false. A cancel also returns false and leaves the
        /// argument unchanged.
        /// </summary>
        private bool ChooseGradationFileDialog(ref string gradationFileName)
        {
            var sfgChooseDialog = new OpenFileDialog
            {
                CheckFileExists = true,
                CheckPathExists = true,
                Filter = "sfg files (*.sfg)|*.sfg|All files (*.*)|*.*",
                FilterIndex = 1
            };

            // Starts in the folder remembered from the last accepted file, if it still exists.
            if (Directory.Exists(Settings.Default.SfgFolder))
            {
                sfgChooseDialog.InitialDirectory = Settings.Default.SfgFolder;
            }

            sfgChooseDialog.Multiselect = false;
            sfgChooseDialog.RestoreDirectory = true;
            DialogResult result = sfgChooseDialog.ShowDialog();
            if (result == DialogResult.OK && !string.IsNullOrEmpty(sfgChooseDialog.FileName))
            {
                if (Path.GetExtension(sfgChooseDialog.FileName) != ".sfg")
                {
                    MessageBox.Show(Resources.GradationCombo_InvalidFile);
                    sfgChooseDialog.Dispose();
                    return false;
                }

                gradationFileName = sfgChooseDialog.FileName;
                var directory = Directory.GetParent(gradationFileName);
                if (directory != null)
                {
                    // Remembers the parent folder of the accepted file for the next dialog and
                    // saves the settings at once.
                    Settings.Default.SfgFolder = directory.FullName;
                    Settings.Default.Save();
                }

                sfgChooseDialog.Dispose();
                return true;
            }

            sfgChooseDialog.Dispose();
            return false;
        }

        /// <summary>
        /// Opens the define-spot-colour dialog preset to the channel's current colour. On OK it
        /// stores the created colour in the channel, when there is one, and hands the channel to
        /// every image. On cancel no image changes.
        /// </summary>
        private void OpenDefineSpotColorDialog(IChannel channel)
        {
            var defineSpotColorDialog = DefineSpotColorDialog.Create(true, _printerInkColorDomain.ManagedInkColorDomain, _printerInkColorDomain.UnmanagedInkColorDomain);

            if (channel.ColorDefinition != null)
            {
                defineSpotColorDialog.CurrentColDef = channel.ColorDefinition;
            }

            defineSpotColorDialog.ShowDialog();
            if (defineSpotColorDialog.DialogResult == DialogResult.OK)
            {
                IColorItem colorItem = defineSpotColorDialog.CreatedColorItem;

                if (colorItem != null)
                {
                    channel.ColorDefinition = new CPTypes.ColorDefinition.ColorDefinition(colorItem.ColorDef);
                }

                // SetChannel is called on OK even when no colour item was created, so every image
                // still receives the channel as it was passed in.
                foreach (IBackgroundChannels curBgc in _backgroundChannelsForImages)
                {
                    curBgc.SetChannel(channel);
                }
            }
            defineSpotColorDialog.Dispose();
        }

        /// <summary>
        /// Lets the user pick a spot colour from the spot sets that are available. If there are
        /// none, it shows an error with the product caption and changes nothing. An exception from
        /// the dialog is shown as a message, and no image changes in that case.
        /// </summary>
        private void OpenSpotColorBrowser(IChannel channel)
        {
            SpotColorBrowser spotColorBrowser = null; 
            spotColorBrowser = new SpotColorBrowser();

        	IJob job = _jobConstraint;
            List<ISpotSetItem> availableSpotSets = null;

            // A job constraint limits the choice to that job's spot sets. Otherwise sets are
            // filtered by printer type, calibration ID and the given spot set items.
            if (_jobConstraint != null)
            {
        		availableSpotSets = _spotSetTool.GetAvailableSpotSetsForJob(job, _spotColorPool, null, null);
            }
            else
            {
                availableSpotSets = _spotSetTool.GetAvailableSpotSetsActivated(_prtTypeID, _caliID, _spotSetItems,
                                                                               _spotColorPool, null, null);
            }

            if (availableSpotSets == null || availableSpotSets.Count == 0)
            {
                MessageBox.Show(Resources.ErrMsg_Channel_AllSpotSetsNotActive, _productInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            IChannel targetChannel = channel;
            ISpotSetItem selectedSpotSetItem = null;
            // Wraps the channel's current colour in a spot set item so the browser opens with that
            // colour preselected.
            if (targetChannel != null && targetChannel.ColorDefinition != null)
            {
                selectedSpotSetItem = new SpotSetItem(0, true, targetChannel.ColorDefinition);
            }

            spotColorBrowser.Init(_productInfo, _spotColorCache, _spotColorPool, _db3Connector, _spotSetTool, availableSpotSets, selectedSpotSetItem, _spotColorGamutFile, _printerInkColorDomain.ManagedInkColorDomain, _printerInkColorDomain.UnmanagedInkColorDomain);
            if (spotColorBrowser == null)
            {
                return;
            }
            try
            {
                spotColorBrowser.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            // On OK the chosen colour, if any, goes into the channel, and the same channel is then
            // set on every image.
            if (spotColorBrowser.DialogResult == DialogResult.OK)
            {
                IColorItem colorItem = spotColorBrowser.SelectedColorItem;

                if (colorItem != null)
                {
                    channel.ColorDefinition = new CPTypes.ColorDefinition.ColorDefinition(colorItem.ColorDef);
                }

                foreach (IBackgroundChannels curBgc in _backgroundChannelsForImages)
                {
                    curBgc.SetChannel(channel);
                }
            }
            spotColorBrowser.Dispose();
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Clearing the box backs up each image's set and then removes its background channel.
        /// Ticking it restores an image's backup when one exists, and otherwise adds a background
        /// channel. In the shown code this is the only handler that raises ParamsChanged.
        /// </summary>
        private void _backgroundChannelOnCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
            {
                return;
            }

            foreach (IBackgroundChannels curBgc in _backgroundChannelsForImages)
            {
                if (_backgroundChannelOnCheckBox.Checked)
                {
                    // Restoring looks up the backup by ID. For example, an image that was cleared
                    // earlier gets back its old mode, intensity and colour instead of a new
                    // channel.
                    IBackgroundChannels bgChannelsFromHistory = RestoreBackgroundChannelsForImagesOldStatusForChecked(curBgc);
                    if (bgChannelsFromHistory != null)
                    {
                        curBgc.SetBackgroundChannelsFromSource(bgChannelsFromHistory);
                    }
                    else
                    {
                        curBgc.AddBackgroundChannel();
                    }
                }
                else
                {
                    BackupBackgroundChannelsForImagesOldStatusForChecked(curBgc);
                    curBgc.RemoveBackgroundChannel();
                }
            }
            OnParamsChanged(sender);
        }

        /// <summary>
        /// Linear search by ID. It returns null when no backup exists for that image.
        /// </summary>
        private IBackgroundChannels RestoreBackgroundChannelsForImagesOldStatusForChecked(IBackgroundChannels bgChannels)
        {
            IBackgroundChannels result = null;
            foreach (IBackgroundChannels curBgc in _backgroundChannelsForImagesOldStatusForChecked)
            {
                if (curBgc.ID == bgChannels.ID)
                {
                    result = curBgc;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps one backup per ID: any earlier entry with the same ID is removed before a new
        /// clone is added. The clone is taken before RemoveBackgroundChannel runs, so it still
        /// holds the channel.
        /// </summary>
        private void BackupBackgroundChannelsForImagesOldStatusForChecked(IBackgroundChannels bgChannels)
        {
            IBackgroundChannels itemToRemove = null;
            foreach (IBackgroundChannels curBgc in _backgroundChannelsForImagesOldStatusForChecked)
            {
                if (curBgc.ID == bgChannels.ID)
                {
                    itemToRemove = curBgc;
                    break;
                }
            }

            if (itemToRemove != null)
            {
                _backgroundChannelsForImagesOldStatusForChecked.Remove(itemToRemove);
            }

            if (bgChannels != null)
            {
                _backgroundChannelsForImagesOldStatusForChecked.Add(bgChannels.Clone() as IBackgroundChannels);
            }
        }

        /// <summary>
        /// Index 0 maps to FollowImage. Index 1, and any other index, map to FrameImage.
        /// </summary>
        private void _modeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
            {
                return;
            }

            foreach (IBackgroundChannels curBgc in _backgroundChannelsForImages)
            {
                switch (_modeComboBox.SelectedIndex)
                {
                    case 0:
                        curBgc.BackgroundMode = BackgroundModeType.FollowImage;
                        break;
                    case 1:
                    default:
                        curBgc.BackgroundMode = BackgroundModeType.FrameImage;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a channel from the first channel of the first image, or a new one when there is
        /// none. It then applies the chosen colour source: index 0 opens the spot colour browser,
        /// index 1 the define dialog, and index 2 sets white directly.
        /// </summary>
        private void _colorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
            {
                return;
            }

            IChannel channel = null;

            if (_firstImageBackgroundChannels == null || _firstImageBackgroundChannels.Channels == null)
            {
                channel = _channelFactory.CreateChannel();
            }
            else
            {
                IEnumerator<IChannel> chanEnum = _firstImageBackgroundChannels.Channels.GetEnumerator();
                if (chanEnum == null)
                {
                    // A null enumerator stops the handler before any channel is created.
                    return;
                }

                if (!chanEnum.MoveNext() || chanEnum.Current == null)
                {
                    channel = _channelFactory.CreateChannel();
                }
                else
                {
                    channel = _channelFactory.CreateChannel(chanEnum.Current);
                }
            }

            switch (_colorComboBox.SelectedIndex)
            {
                case 0:
                    OpenSpotColorBrowser(channel);
                    break;
                case 1:
                    OpenDefineSpotColorDialog(channel);
                    break;
                case 2:
                    // White is stored as a spot channel colour definition with a single colour
                    // value whose ink is the literal "devu::white". UpdateData's HasWhiteInk check
                    // maps this back to index 2.
                    CPTypes.ColorDefinition.ColorDefinition whiteColorDefinition = new CPTypes.ColorDefinition.ColorDefinition(ChannelType.SpotChannel, 0);

                    channel.ColorDefinition = whiteColorDefinition;
                    ColorValForLayer whiteColorVal = new ColorValForLayer(ChannelType.SpotChannel, 0);
                    whiteColorVal.Ink = "devu::white";

                    // The colour value list is replaced rather than extended, so white is the only
                    // colour value on the channel.
                    channel.ColorDefinition.ColorVal = new List<ColorVal>();
                    channel.ColorDefinition.ColorVal.Add(whiteColorVal);

                    foreach (IBackgroundChannels curBgc in _backgroundChannelsForImages)
                    {
                        curBgc.SetChannel(channel);
                    }
                    break;
            }
        }

        /// <summary>
        /// Index 0 asks for a gradation file, and index 1 clears it. A cancelled or rejected file
        /// dialog also writes an empty gradation, even though index 0 stays selected.
        /// </summary>
        private void _gradationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
            {
                return;
            }

            string newGradationFileName = string.Empty;
            if (_gradationComboBox.SelectedIndex == 0)
            {
                if (!ChooseGradationFileDialog(ref newGradationFileName))
                {
                    newGradationFileName = string.Empty;
                }
            }

            foreach (IBackgroundChannels curBgc in _backgroundChannelsForImages)
            {
                // Images without channels, or with an empty channel sequence, are skipped. Only
                // each image's first channel gets the gradation.
                if (curBgc.Channels == null)
                {
                    continue;
                }

                IEnumerator<IChannel> channels = curBgc.Channels.GetEnumerator();
                if (channels.MoveNext())
                {
                    switch (_modeComboBox.SelectedIndex)
                    {
                        // While the mode combo shows index 1 (FrameImage), gradation is not
                        // written to any image.
                        case 1:
                            continue;
                        default:
                            channels.Current.ColorDefinition.Gradation = newGradationFileName;
                            continue;
                    }
                }
            }
        }

        private void _intensityNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
            {
                return;
            }

            // The decimal spin box value is converted to double and written to every image. For
            // example, 80.50 becomes 80.5 on each one.
            foreach (IBackgroundChannels curBgc in _backgroundChannelsForImages)
            {
                curBgc.Intensity = (double)_intensityNumericUpDown.Value;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Raised after the background is switched on or off. It is not raised during a refresh.
        /// </summary>
        public event EventHandler ParamsChanged;

        private void OnParamsChanged(object sender)
        {
            if (ParamsChanged != null && !_inRefresh)
            {
                ParamsChanged(sender, new EventArgs());
            }
        }
        #endregion

		/// <summary>
		/// When the list opens, all three generic item labels are restored, and the label shown
		/// while closed, such as a database colour name, is saved. The _inRefresh flag stops these
		/// item writes from triggering the colour handler.
		/// </summary>
		private void _colorComboBox_DropDown(object sender, EventArgs e)
		{
			_inRefresh = true;
			_selectionText = (string)_colorComboBox.Items[_colorComboBox.SelectedIndex];
			_colorComboBox.Items[0] = Resources.ColorBox_FreeSpotColor;
			_colorComboBox.Items[1] = Resources.ColorBox_SpotColorDialog;
			_colorComboBox.Items[2] = Resources.White;
			_inRefresh = false;
		}

		/// <summary>
		/// Puts the saved label back on the selected item. If the user picked another item, the
		/// handler for that item has already run, and this call relabels it with the saved text.
		/// </summary>
		private void _colorComboBox_DropDownClosed(object sender, EventArgs e)
		{
			_inRefresh = true;
			_colorComboBox.Items[_colorComboBox.SelectedIndex] = _selectionText;
			_inRefresh = false;
		}

        /// <summary>
        /// Widens the mode drop-down to fit its longest item. For example, with DropDownWidth 121,
        /// items measuring 150 and 90 pixels and no scroll bar, the width becomes 150 + 5 = 155. It
        /// never shrinks below the current width.
        /// </summary>
        private void _modeComboBox_DropDown(object sender, EventArgs e)
        {
            if (!(sender is ComboBox))
            {
                return;
            }

            ComboBox comboBox = (ComboBox)sender;

            int width = comboBox.DropDownWidth;
            Graphics g = comboBox.CreateGraphics();
            Font font = comboBox.Font;

            // The scroll bar width is added to every item only when there are more items than fit
            // in the list at once.
            int vertScrollBarWidth = (comboBox.Items.Count > comboBox.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
            int newWidth;
            foreach (string s in ((ComboBox)sender).Items)
            {
                newWidth = (int)g.MeasureString(s, font).Width + vertScrollBarWidth;
                if (width < newWidth)
                {
                    width = newWidth;
                }
            }

            width += 5;
            comboBox.DropDownWidth = width;
        }
    }
}
