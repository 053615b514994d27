/*
 * Edits the background-channel settings that a list of images share: on/off state, mode,
 * intensity, colour and gradation. The caller passes services in through Init and the property
 * setters, then assigns BackgroundChannelsForImages, which runs UpdateData. UpdateData loads the
 * first image's settings into the controls, or disables every control when the list is empty or
 * the images disagree. Each control's change handler writes the new value back to every image in
 * the list. While _inRefresh is set, the handlers return at once, so values set in code are not
 * written back. The colour and gradation choices open spot-colour dialogs or a file dialog before
 * the result is applied to all images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Colors.SpotColors.Dialogs;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Properties;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Controls;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Channels.View
{
    public partial class BackgroundChannelView : UserControl
    {
        /// <summary>
        /// Replaces the designer's items with localized strings. The colour combo's order matters
        /// because the handlers act by index: 0 opens the spot colour browser, 1 opens the
        /// define-spot dialog and 2 sets white ink.
        /// </summary>
        public BackgroundChannelView()
        {
            InitializeComponent();
            _colorComboBox.Items.Clear();
            _colorComboBox.Items.AddRange(new object[] { Resources.ColorBox_FreeSpotColor, 
                                                         Resources.ColorBox_SpotColorDialog, 
                                                         Resources.White});

            _modeComboBox.Items.Clear();
            _modeComboBox.Items.AddRange(new object[] { Resources.UndercoatCtrl_ModeCombo_LI_FullFrame,
                                                        Resources.UndercoatCtrl_ModeCombo_LI_OnlyNonWhiteAreas});
            _gradationComboBox.SelectedItem = 0;

            _selectGradFileDefaultText = _gradationComboBox.SelectedText;
            _internalSelectDBSpotText = "from db";
            // Field initializers run before the constructor body, so _customSpot already holds
            // Resources.Custom here.
            _selectFreeSpotText = _customSpot;
            // Holds clones of the channels removed when the checkbox is cleared, keyed by image
            // ID, so that checking it again can restore them.
            _backgroundChannelsForImagesOldStatusForChecked = new List<IBackgroundChannels>();
        }

        #region Members

        public event EventHandler ParamsChanged;
        public event EventHandler BackgroundChannelEnableChanged;

        /// <summary>
        /// UpdateData sets this on entry and clears it after the controls are filled. Every change
        /// handler returns while it is set, and both event raisers stay silent while it is set.
        /// </summary>
        bool _inRefresh;
        private ISpotSetTool _spotSetTool;
        private ISpotColorPool _spotColorPool;
        private IProductInfo _productInfo;
        private ISpotColorCache _spotColorCache;
        private IDb3Connector _db3Connector;
        private IInkColorDomain _printerInkColorDomain;
        private IJobTreeAccessor _channelFactory;

        string _selectGradFileDefaultText = string.Empty;
        string _internalSelectDBSpotText = string.Empty;
        string _selectFreeSpotText = string.Empty;

        IList<IBackgroundChannels> _backgroundChannelsForImagesOldStatusForChecked;


        /// <summary>
        /// These ability flags come from SetAbility. UpdateData combines each one with the checkbox
        /// state to decide whether the matching controls are enabled.
        /// </summary>
        private bool _switchOn = true;
        private bool _mode = true;
        private bool _intensity = true;
        private bool _defineColour = true;
        private bool _defineGradation = true;
        private string _spotColorGamutFile;
        /// <summary>
        /// Element 0 of the image list. It is shown in the controls, and SameSettings compares
        /// every other image against it.
        /// </summary>
        private IBackgroundChannels _firstImageBackgroundChannels;
        private string _customSpot = Resources.Custom;
        /// <summary>
        /// The calibration and printer type IDs are used only when no job constraint is set, to
        /// choose which activated spot sets the browser offers.
        /// </summary>
        private Guid _caliID = Guid.Empty;
        private Guid _prtTypeID = Guid.Empty;

        /// <summary>
        /// The list is shared by reference. The handlers change its elements in place rather than a
        /// copy.
        /// </summary>
        private IList<IBackgroundChannels> _backgroundChannelsForImages;
        private IJob _jobConstraint;
        #endregion

        #region Init

        /// <summary>
        /// Returns false and stores nothing if any of the five required services is null. The
        /// factory and the gamut file are not checked. The colour handlers use _spotSetTool and
        /// _channelFactory, so Init must succeed before a colour is picked.
        /// </summary>
        public bool Init(ISpotSetTool spotSetTool, ISpotColorPool spotColorPool, IProductInfo productInfo, ISpotColorCache spotColorCache, IDb3Connector db3Connector, IJobTreeAccessor factory, string spotColorGamutFile)
        {
            if ((spotSetTool == null) || (spotColorPool == null) || (productInfo == null) || (spotColorCache == null) || (db3Connector == null))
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

        #endregion

        #region Properties

        /// <summary>
        /// Reads the checkbox itself, not the images, so the value reflects the last UpdateData or
        /// the last click.
        /// </summary>
        public bool BackgroundChannelEnabled
        {
            get
            {
                return _backgroundChannelOnCheckBox.Checked;
            }
        }

        /// <summary>
        /// Caches element 0 as the reference image and then refreshes. For example, assigning an
        /// empty list or null sets the reference to null and disables every control.
        /// </summary>
        public IList<IBackgroundChannels> BackgroundChannelsForImages
        {
            set
            {
                _backgroundChannelsForImages = value;

                if ((_backgroundChannelsForImages != null) && _backgroundChannelsForImages.Count > 0)
                {
                    _firstImageBackgroundChannels = _backgroundChannelsForImages[0];
                }
                else
                {
                    _firstImageBackgroundChannels = null;
                }

                UpdateData();
            }
            get
            {
                return _backgroundChannelsForImages;
            }
        }

        /// <summary>
        /// When this is non-null, the spot sets offered come from the job instead of from the
        /// printer type and calibration IDs.
        /// </summary>
        public IJob JobConstraint
        {
            set
            {
                _jobConstraint = value;
            }
        }

        /// <summary>
        /// Both spot dialogs read the managed and unmanaged domains from this, so it must be set
        /// before the colour combo is used.
        /// </summary>
        public IInkColorDomain PrinterInkColorDomain
        {
            set
            {
                _printerInkColorDomain = value;
            }
        }

        public Guid CaliID
        {
            set
            {
                _caliID = value;
            }
        }

        public Guid PrtTypeID
        {
            set
            {
                _prtTypeID = value;
            }
        }

        #endregion

        #region Public Functions

        public void SetControlsTopicColour(Color colour)
        {
            _backgroundChannelOnCheckBox.ForeColor = colour;
        }

        /// <summary>
        /// Hides or shows each label together with its control. Unlike SetAbility, it does not
        /// reload data or change the enabled state.
        /// </summary>
        public void SetVisibility(bool switchOn, bool mode, bool intensity,
                           bool defineColour, bool defineGradation)
        {
            _backgroundChannelOnCheckBox.Visible = switchOn;
            _intensityLabel.Visible = _intensityNumericUpDown.Visible = intensity;
            _backgroundModeLabel.Visible = _modeComboBox.Visible = mode;
            _colorLabel.Visible = _colorComboBox.Visible = defineColour;
            _gradationLabel.Visible = _gradationComboBox.Visible = defineGradation;
        }

        /// <summary>
        /// Stores the flags and reloads, so the enabled state is worked out again from the new
        /// flags and the checkbox.
        /// </summary>
        public void SetAbility(bool switchOn, bool mode, bool intensity,
                               bool defineColour, bool defineGradation)
        {
            _switchOn = switchOn;
            _intensity = intensity;
            _mode = mode;
            _defineColour = defineColour;
            _defineGradation = defineGradation;

            UpdateData();
        }

        /// <summary>
        /// The filter argument is ignored, and a full refresh runs.
        /// </summary>
        public void UpdateData(Guid filter)
        {
            UpdateData();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Fills the controls from the reference image only after SameSettings confirms that every
        /// image matches it. When that check fails, the controls are disabled rather than showing
        /// one image's values as if they applied to all.
        /// </summary>
        private void UpdateData()
        {
            _inRefresh = true;
            if ((_backgroundChannelsForImages == null) || (_backgroundChannelsForImages.Count == 0))
            {
                DisableAll();
                return;
            }

            // A settings is correct when all images have the same settings for channel
            if ((_backgroundChannelsForImages != null) && (_backgroundChannelsForImages.Count > 0) && !SameSettings())
            {
                DisableAll();
                return;
            }

            if ((_backgroundChannelsForImages != null) && (_backgroundChannelsForImages.Count > 0))
            {
                // The checkbox shows on for every mode except NONE and SAME_AS_SOURCE.
                _backgroundChannelOnCheckBox.Checked = (_firstImageBackgroundChannels.BackgroundMode != BackgroundModeType.NONE
                    && _firstImageBackgroundChannels.BackgroundMode != BackgroundModeType.SAME_AS_SOURCE);
            }

            // Only the two background modes map to a combo index. Any other mode leaves the
            // previous selection in place.
            switch (_firstImageBackgroundChannels.BackgroundMode)
            {
                case BackgroundModeType.BACKGROUND_ONLY:
                    _modeComboBox.SelectedIndex = 0;
                    break;
                case BackgroundModeType.BACKGROUND_KEEP_WHITE:
                    _modeComboBox.SelectedIndex = 1;
                    break;
            }

            // NumericUpDown throws if the converted value is outside its Minimum and Maximum,
            // which are set from resources.
            _intensityNumericUpDown.Value = (decimal)_firstImageBackgroundChannels.Intensity;

            IChannel channel = null;

            // Only the first channel of the reference image is shown, which matches what
            // SameSettings compares.
            if (_firstImageBackgroundChannels.Channels != null && _firstImageBackgroundChannels.Channels.GetEnumerator() != null)
            {
                var enumerator = _firstImageBackgroundChannels.Channels.GetEnumerator();
                if (enumerator != null && enumerator.MoveNext())
                {
                    channel = enumerator.Current;
                }
            }
            if (channel != null)
            {
                if (channel.ColorDefinition != null)
                {
                    // An empty gradation selects item 1. A named gradation selects item 0 and puts
                    // the file name in the box's text.
                    if (string.IsNullOrEmpty(channel.ColorDefinition.Gradation))
                    {
                        _gradationComboBox.SelectedIndex = 1;
                    }
                    else
                    {
                        _gradationComboBox.SelectedIndex = 0;
                        _gradationComboBox.SelectedText = channel.ColorDefinition.Gradation;
                    }

                    // A database colour is checked first and shows its name in item 0. Then white
                    // ink shows as item 2, and a device-unspecific colour without white ink shows as
                    // custom spot.
                    if (channel.ColorDefinition.FoundInDB) // is from Database
                    {
                        _colorComboBox.SelectedIndex = 0;
                        SetDefineColourComboItemStrings(channel.ColorDefinition.ColorName, string.Empty);
                    }
                    else
                    {
                        if (ColorContextTool.HasWhiteInk(channel.ColorDefinition))
                        {
                            _colorComboBox.SelectedIndex = 2;
                            SetDefineColourComboItemStrings(string.Empty, string.Empty);
                        }
                        else if (channel.ColorDefinition.ChannelColor == ChannelType.DEVICEUNSPECIFIC)
                        {
                            _colorComboBox.SelectedIndex = 1;
                            SetDefineColourComboItemStrings(string.Empty, _customSpot);
                        }
                    }
                }
            }
            else
            {
                // With no channel, the gradation combo falls back to item 1 and the colour combo
                // to item 0.
                _gradationComboBox.SelectedIndex = 1;
                _colorComboBox.SelectedIndex = 0;
            }

            _backgroundChannelOnCheckBox.Enabled = true;
            // Each control is enabled only when the checkbox is on and its ability flag is set.
            // For example, checked with _intensity false leaves the intensity label and spinner
            // disabled.
            bool onChecked = _backgroundChannelOnCheckBox.Checked;
            _backgroundModeLabel.Enabled = onChecked && _mode;
            _intensityLabel.Enabled = onChecked && _intensity;
            _intensityNumericUpDown.Enabled = onChecked && _intensity;
            _colorComboBox.Enabled = onChecked && _defineColour;
            _colorLabel.Enabled = onChecked && _defineColour;
            _gradationComboBox.Enabled = onChecked && _defineGradation;
            _gradationLabel.Enabled = onChecked && _defineGradation;
            _modeComboBox.Enabled = onChecked && _mode;
            _inRefresh = false;
        }

        /// <summary>
        /// Disables every input, including the checkbox, so settings that differ between images
        /// cannot be edited as one.
        /// </summary>
        private void DisableAll()
        {
            _backgroundChannelOnCheckBox.Enabled = _intensityLabel.Enabled = _intensityNumericUpDown.Enabled =
            _backgroundModeLabel.Enabled = _colorComboBox.Enabled = _colorLabel.Enabled =
            _gradationComboBox.Enabled = _gradationLabel.Enabled = _modeComboBox.Enabled = false;
        }

        /// <summary>
        /// Relabels the colour combo items after a load. The second argument only acts as a switch:
        /// item 1 always receives _selectFreeSpotText, not the value passed in. When both arguments
        /// are empty, item 2 is set back to the White label. For example, a database colour named
        /// "Gold" makes item 0 read "Gold" until the list is next opened.
        /// </summary>
        private void SetDefineColourComboItemStrings(string optionalSpotDB, string optionalSpotFree)
        {
            if (!string.IsNullOrEmpty(optionalSpotDB))
            {
                _colorComboBox.Items[0] = optionalSpotDB; // overwrite default spot combo item with some optional spot
            }
            if (!string.IsNullOrEmpty(optionalSpotFree))
            {
                _colorComboBox.Items[1] = _selectFreeSpotText; // overwrite default spot combo item with some optional spot
            }
            if ((string.IsNullOrEmpty(optionalSpotFree)) && (string.IsNullOrEmpty(optionalSpotDB)))
            {
                _colorComboBox.Items[2] = Resources.White;
            }
        }

        /// <summary>
        /// Compares each image from index 1 onward with the reference image by mode, exact double
        /// intensity, whether channels exist, and then the first channel's name and colour through
        /// ColorDefinitionModel.IsEqual. When either channel set is empty, the channel check is
        /// skipped for that image. A one-image list returns true.
        /// </summary>
        private bool SameSettings()
        {
            for (int i = 1; i < _backgroundChannelsForImages.Count; i++)
            {
                IBackgroundChannels image = _backgroundChannelsForImages[i];
                if ((image.BackgroundMode != _firstImageBackgroundChannels.BackgroundMode) || (image.Intensity != _firstImageBackgroundChannels.Intensity))
                {
                    return false;
                }
                if ((image.Channels == null && _firstImageBackgroundChannels.Channels != null) ||
                    (image.Channels != null && _firstImageBackgroundChannels.Channels == null))
                {
                    return false;
                }
                if ((image.Channels != null) && (_firstImageBackgroundChannels.Channels != null))
                {
                    var enumerator1 = image.Channels.GetEnumerator();
                    var enumerator2 = _firstImageBackgroundChannels.Channels.GetEnumerator();
                    if (enumerator1.MoveNext() && enumerator2.MoveNext())
                    {
                        if (enumerator1.Current.ChannelName != enumerator2.Current.ChannelName)
                        {
                            return false;
                        }
                        var firstColour = new ColorDefinitionModel(enumerator1.Current.ColorDefinition);
                        var otherColour = new ColorDefinitionModel(enumerator2.Current.ColorDefinition);
                        if (!firstColour.IsEqual(otherColour))
                        {
                            return false;
                        }
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// Open the open file dialog and return the filename picked upon validation
        /// </summary>
        private bool ChooseGradationFileDialog(ref string gradationFileName)
        {
            var ofd = new OpenFileDialog();

            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.Filter = @"sfg files (*.sfg)|*.sfg|All files (*.*)|*.*";
            ofd.FilterIndex = 1;
            if (System.IO.Directory.Exists(Settings.Default.SfgFolder))
            {
                ofd.InitialDirectory = Settings.Default.SfgFolder;
            }
            ofd.Multiselect = false;
            ofd.RestoreDirectory = true;

            if (ofd.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(ofd.FileName))
            {
                // The extension test is ordinal and case-sensitive, so "grad.SFG" is rejected even
                // though the filter shows it.
                if (System.IO.Path.GetExtension(ofd.FileName) != ".sfg")
                {
                    MessageBox.Show(Resources.GradationCombo_InvalidFile);
                    ofd.Dispose();
                    return false;
                }
                gradationFileName = ofd.FileName;

                var parent = System.IO.Directory.GetParent(gradationFileName);
                if (parent != null)
                {
                    Settings.Default.SfgFolder = parent.FullName;
                    Settings.Default.Save();
                }

                ofd.Dispose();
                return true;
            }
            ofd.Dispose();
            return false;
        }

        /// <summary>
        /// Shows the define-spot dialog preloaded with the channel's current colour. On OK, a
        /// created colour replaces the channel's definition, and the channel is then set on every
        /// image, even when nothing was created.
        /// </summary>
        private void OpenDefineSpotColorDialog(IChannel channel)
        {
            var onlyOdpsColorDefCreationPossible = true;

            var spotHandlingForm = DefineSpotColorDialog.Create(onlyOdpsColorDefCreationPossible,
                                                                _printerInkColorDomain.ManagedInkColorDomain,
                                                                _printerInkColorDomain.UnmanagedInkColorDomain);

            if (channel.ColorDefinition != null)
            {
                spotHandlingForm.CurrentColDef = channel.ColorDefinition;
            }

            spotHandlingForm.ShowDialog();
            if (spotHandlingForm.DialogResult == DialogResult.OK)
            {
                var colorItem = spotHandlingForm.CreatedColorItem;
                if (colorItem != null)
                {
                    channel.ColorDefinition = new ColorDefinitionModel(colorItem.ColorDef);
                }

                // so far colordef data filled in
                // take over in all pages
                foreach (var image in _backgroundChannelsForImages)
                {
                    image.SetChannel(channel);
                }
            }
            spotHandlingForm.Dispose();
        }

        /// <summary>
        /// Fills the spot colour browser with the spot sets available for the job, or for the
        /// printer type and calibration when there is no job. It preselects the channel's current
        /// colour and shows an error and stops when no spot set is available.
        /// </summary>
        private void OpenSpotColorBrowser(IChannel channel)
        {
            SpotColorBrowser spotBrowser = null;


            spotBrowser = new SpotColorBrowser();

            var jobConstraint = _jobConstraint as IJob;
            System.Collections.Generic.List<ISpotSetItem> availabeSpotSetItems = null;

            if (_jobConstraint != null)
            {
                availabeSpotSetItems = _spotSetTool.GetAvailableSpotSetsForJob(jobConstraint, _spotColorPool, null, null);
            }
            else
            {
                availabeSpotSetItems = _spotSetTool.GetAvailableSpotSetsActivated(_prtTypeID, _caliID, new System.Collections.Generic.List<ISpotSetItem>(), _spotColorPool, null, null);
            }
            if (availabeSpotSetItems == null || availabeSpotSetItems.Count == 0)
            {
                MessageBox.Show(Resources.ErrMsg_Channel_AllSpotSetsNotActive, _productInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ISpotSetItem activeItemInColorBrowser = null;
            var channel1 = channel;
            if (channel1 != null && channel1.ColorDefinition != null)
            {
                // Wraps the current colour definition as a spot set item so that the browser opens
                // with it selected.
                activeItemInColorBrowser = new SpotSetItem(0, true, channel1.ColorDefinition);
            }
            spotBrowser.Init(_productInfo, _spotColorCache, _spotColorPool, _db3Connector, _spotSetTool, availabeSpotSetItems, activeItemInColorBrowser, _spotColorGamutFile, _printerInkColorDomain.ManagedInkColorDomain, _printerInkColorDomain.UnmanagedInkColorDomain);
            if (spotBrowser == null)
            {
                return;
            }
            try
            {
                spotBrowser.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }


            // On OK, the chosen colour replaces the channel's definition, and the channel is then
            // applied to every image, as in the define dialog.
            if (spotBrowser.DialogResult == DialogResult.OK)
            {
                var selectedItem = spotBrowser.SelectedColorItem;
                if (selectedItem != null)
                {
                    channel.ColorDefinition = new ColorDefinitionModel(selectedItem.ColorDef);
                }

                // so far colordef data filled in
                // take over in all pages
                foreach (var image in _backgroundChannelsForImages)
                {
                    image.SetChannel(channel);
                }
            }

            spotBrowser.Dispose();
        }

        #endregion

        #region Events

        /// <summary>
        /// For each image, checking restores the backup kept for its ID, or adds a new channel when
        /// there is none. Clearing backs up a clone and then removes the channel. For example,
        /// clearing and then checking again gives each image back the channel settings it had.
        /// Enable-changed is raised before params-changed.
        /// </summary>
        private void _backgroundChannelOnCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_inRefresh)
            {
                return;
            }
            foreach (var image in _backgroundChannelsForImages)
            {
                if (_backgroundChannelOnCheckBox.Checked)
                {
                    var oldBGS = RestoreBackgroundChannelsForImagesOldStatusForChecked(image);
                    if (oldBGS != null)
                    {
                        image.SetBackgroundChannelsFromSource(oldBGS);
                    }
                    else
                    {
                        image.AddBackgroundChannel();
                    }
                }
                else
                {
                    BackupBackgroundChannelsForImagesOldStatusForChecked(image);
                    image.RemoveBackgroundChannel();
                }
            }

            OnBackgroundChannelEnableChanged(sender);
            OnParamsChanged(sender);
        }

        /// <summary>
        /// Finds the backup by a linear search on ID and returns null when there is none. The entry
        /// stays in the list after it is restored.
        /// </summary>
        private IBackgroundChannels RestoreBackgroundChannelsForImagesOldStatusForChecked(IBackgroundChannels bgChannels)
        {
            IBackgroundChannels obj = null;
            foreach (var entry in _backgroundChannelsForImagesOldStatusForChecked)
            {
                if (entry.ID == bgChannels.ID)
                {
                    obj = entry;
                    break;
                }
            }
            return obj;
        }

        /// <summary>
        /// Removes any earlier entry with the same ID before adding, so the list keeps at most one
        /// backup per image. The clone means later edits to the image do not change the backup.
        /// </summary>
        private void BackupBackgroundChannelsForImagesOldStatusForChecked(IBackgroundChannels bgChannels)
        {
            IBackgroundChannels obj = null;
            foreach (var entry in _backgroundChannelsForImagesOldStatusForChecked)
            {
                if (entry.ID == bgChannels.ID)
                {
                    obj = entry;
                    break;
                }
            }
            if (obj != null)
            {
                _backgroundChannelsForImagesOldStatusForChecked.Remove(obj);
            }
            if (bgChannels != null)
            {
                _backgroundChannelsForImagesOldStatusForChecked.Add(bgChannels.Clone() as IBackgroundChannels);
            }
        }

        /// <summary>
        /// Index 0 maps to BACKGROUND_ONLY. Any other index, including -1, maps to
        /// BACKGROUND_KEEP_WHITE. The result is written to every image.
        /// </summary>
        private void _modeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_inRefresh)
            {
                return;
            }
            BackgroundModeType bckMode = BackgroundModeType.NONE;
            switch (_modeComboBox.SelectedIndex)
            {
                case 0:
                    bckMode = BackgroundModeType.BACKGROUND_ONLY;
                    break;
                case 1:
                default:
                    bckMode = BackgroundModeType.BACKGROUND_KEEP_WHITE;
                    break;
            }
            foreach (var image in _backgroundChannelsForImages)
            {
                image.BackgroundMode = bckMode;
            }
        }

        /// <summary>
        /// Builds a working channel from the factory, copying the reference image's first channel
        /// when there is one. It then acts on the chosen index. A null enumerator ends the handler
        /// with nothing changed, and index -1 matches no case.
        /// </summary>
        private void _colorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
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
                var enumerator = _firstImageBackgroundChannels.Channels.GetEnumerator();
                if (enumerator == null)
                {
                    return;
                }
                if (!enumerator.MoveNext() || enumerator.Current == null)
                {
                    channel = _channelFactory.CreateChannel();
                }
                else
                {
                    channel = _channelFactory.CreateChannel(enumerator.Current);
                }
            }

            switch (_colorComboBox.SelectedIndex)
            {
                case 0:// "From Database" is selected
                    OpenSpotColorBrowser(channel);
                    break;
                case 1: // Define own spot color - Spot dialog
                    OpenDefineSpotColorDialog(channel);
                    break;
                case 2:
                    {
                        // White is stored as a device-unspecific colour whose single colour value
                        // names the white ink. The same channel is then set on every image.
                        var colorDef = new ColorDefinitionModel(ChannelType.DEVICEUNSPECIFIC, 0);
                        channel.ColorDefinition = colorDef;
                        var colorVal = new ColorValForLayer(ChannelType.DEVICEUNSPECIFIC, 0) {Ink = "devu::white"};
                        channel.ColorDefinition.ColorVal = new List<ColorVal> { colorVal };

                        foreach (var image in _backgroundChannelsForImages)
                        {
                            image.SetChannel(channel);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Index 0 asks for a gradation file. A cancelled or invalid choice, or index 1, leaves the
        /// name empty, which clears the gradation. The result goes to the first channel of every
        /// image that has a colour definition.
        /// </summary>
        private void _gradationComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_inRefresh)
            {
                return;
            }
            string gradationFileName = string.Empty;
            if ((_gradationComboBox.SelectedIndex == 0) && (!ChooseGradationFileDialog(ref gradationFileName)))
            {
                gradationFileName = string.Empty;
            }
            foreach (var image in _backgroundChannelsForImages)
            {
                if (image.Channels == null)
                {
                    continue;
                }
                var enumerator = image.Channels.GetEnumerator();
                if (!enumerator.MoveNext() || enumerator.Current == null || enumerator.Current.ColorDefinition == null)
                {
                    continue;
                }

                // While the mode combo is at index 1, no image's gradation is changed. Any other
                // mode index writes the name.
                switch (_modeComboBox.SelectedIndex)
                {
                    case 1:
                        break;
                    default:
                        enumerator.Current.ColorDefinition.Gradation = gradationFileName;
                        break;
                }
            }
        }

        /// <summary>
        /// The decimal from the spinner is converted to double and written to every image, so all
        /// images share one intensity.
        /// </summary>
        private void _intensityNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            if (_inRefresh)
            {
                return;
            }
            foreach (var image in _backgroundChannelsForImages)
            {
                image.Intensity = (double)_intensityNumericUpDown.Value;
            }
        }

        /// <summary>
        /// Raised only from the checkbox handler and only outside a refresh.
        /// </summary>
        private void OnParamsChanged(object sender)
        {
            if (ParamsChanged != null && !_inRefresh)
            {
                ParamsChanged.Invoke(sender, new EventArgs());
            }
        }

        private void OnBackgroundChannelEnableChanged(object sender)
        {
            if (BackgroundChannelEnableChanged != null && !_inRefresh)
            {
                BackgroundChannelEnableChanged.Invoke(sender, new EventArgs());
            }
        }


        /// <summary>
        /// Remember the selected colour label across one open and close of the list.
        /// </summary>
        string _selectionText = string.Empty;
        int _selectionIndex = -1;
        /// <summary>
        /// While the list is open, all three items show their generic action labels instead of a
        /// loaded name such as a database colour. The current label is saved first. _inRefresh
        /// stays set while the items are replaced, so the colour handler ignores any selection
        /// event this raises.
        /// </summary>
        private void _colorComboBox_DropDown(object sender, System.EventArgs e)
        {
            _inRefresh = true;
            _selectionIndex = _colorComboBox.SelectedIndex;
            _selectionText = _selectionIndex >= 0 ? _colorComboBox.Items[_selectionIndex] as string : string.Empty;
            _colorComboBox.Items[0] = Resources.ColorBox_FreeSpotColor;
            _colorComboBox.Items[1] = Resources.ColorBox_SpotColorDialog;
            _colorComboBox.Items[2] = Resources.White;
            _inRefresh = false;
        }

        /// <summary>
        /// If a different item was picked, its generic label stays until the next UpdateData
        /// relabels the items.
        /// </summary>
        private void _colorComboBox_DropDownClosed(object sender, System.EventArgs e)
        {
            _inRefresh = true;
            // Puts the remembered label back when the same item is still selected as the list closes.
            if (_selectionIndex >= 0 && _colorComboBox.SelectedIndex == _selectionIndex)
            {
                _colorComboBox.Items[_selectionIndex] = _selectionText;
            }
            _inRefresh = false;
        }

        /// <summary>
        /// Widens the drop-down list to fit its longest item and never makes it narrower than it
        /// already is. Each item's measured width has the scroll bar width added when the items
        /// exceed MaxDropDownItems, and 5 pixels are added at the end. For example, items measuring
        /// 140 and 180 with a current width of 120 and no scroll bar give 185.
        /// </summary>
        private void _modeComboBox_DropDown(object sender, System.EventArgs e)
        {
            var senderComboBox = sender as System.Windows.Forms.ComboBox;
            if (senderComboBox == null)
            {
                return;
            }

            int width = senderComboBox.DropDownWidth;
            System.Drawing.Graphics g = senderComboBox.CreateGraphics();
            System.Drawing.Font font = senderComboBox.Font;
            int vertScrollBarWidth =
                (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;

            int newWidth;
            foreach (string s in ((System.Windows.Forms.ComboBox)sender).Items)
            {
                newWidth = (int)g.MeasureString(s, font).Width + vertScrollBarWidth;
                if (width < newWidth)
                {
                    width = newWidth;
                }
            }

            width += 5;
            senderComboBox.DropDownWidth = width;
        }

        #endregion
    }
}
