/*
 * Shows and edits the halftone screen settings (frequency, angle and screened state) of each
 * channel of a one-bit image that sits as a child of the single selected job element. UpdateData
 * and RefreshControls read the selection through the dialog controller, collect that image's
 * channels into _channelList and rebuild or update the list view rows from them. Edits in the list
 * view are written straight back into the matching channel's ScreenInfo. The screen-set combo is
 * filled once from AngleParameters.xml, and its Assign button copies the chosen set's angles onto
 * the listed channels. Init must run before Activate, DeActivate or any button, because they all
 * use _dialogController.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

using QUARORIO.CP.Dialogs.StandardDialog;
using QUARORIO.Dialog;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Shared.Colors;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Revulytics;

using BasicTools.Help;
using QUARORIO.Preview.Mixed;
using QUARORIO.CPTypes;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.BasicTools;
using QUARORIO.Interfaces.QuarorioResult;
using BasicTools.Logging;
using QUARORIO.Tools.InvokeCheck;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.Controls
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    [QUARORIOContextHelp("10")]
    public class OneBitPage : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        /// <summary>
        /// Holds the four process-colour angles of one named set read from AngleParameters.xml;
        /// instances are stored in _colorSetResultListFromXML under the set name.
        /// </summary>
        private class ColorSetFromXML
        {
            public double CyanAngle { get; set; }
            public double MagentaAngle { get; set; }
            public double YellowAngle { get; set; }
            public double BlackAngle { get; set; }

            /// <summary>
            /// The argument order matches the order in which GetSpotColorAnglesFromXML parses the
            /// cyan, magenta, yellow and black angles.
            /// </summary>
            public ColorSetFromXML(double cyan, double magenta, double yellow, double black)
            {
                CyanAngle = cyan;
                MagentaAngle = magenta;
                YellowAngle = yellow;
                BlackAngle = black;
            }
        }

        #region Fields

        /// <summary>
        /// Used to derive the per-centimetre frequency limits from the per-inch ones, e.g. 12 /
        /// 2.54 ≈ 4.72 and 300 / 2.54 ≈ 118.11.
        /// </summary>
        private const double CM_TO_INCH_RATIO = 2.54;
        private const double MIN_IMPERIAL_FREQUENCY = 12;
        private const double MAX_IMPERIAL_FREQUENCY = 300;
        private const double MIN_ANGLE = 0;
        /// <summary>
        /// The upper angle limit is 89.5 degrees, so 90 itself cannot be entered.
        /// </summary>
        private const double MAX_ANGLE = 90 - 0.5;

        /// <summary>
        /// Null until Init runs; GetSelection then returns null, so the page acts as if nothing is
        /// selected.
        /// </summary>
        private IDialogController<IJobElement> _dialogController;
        private List<UpdateGroup> _groupIDList;
        private Guid _controlID;
        /// <summary>
        /// Channels of the image currently shown; RefreshControls clears and refills it, and the
        /// Assign button reads it.
        /// </summary>
        private List<IChannel> _channelList;
        /// <summary>
        /// Stays null until the first call to GetSpotColorAnglesFromXML, which creates it once; its
        /// keys are the set names offered in the combo.
        /// </summary>
        private Dictionary<string, ColorSetFromXML> _colorSetResultListFromXML;

        private IContainer components;
        private Panel panelScreen;
        private Label labelScreen;
        private Label screenParams;
        private Button btnManual;
        private QuarorioImageScreenSetListView _ImageScreenSetListView;
        private Panel _ScreeningTablePanel;
        private Button assignScreenSetButton;
        private ReadOnlyDropDownComboBox screenSetSellectionComboBox;
        private Label screenSetLabel;

        /// <summary>
        /// ID of the channel last selected in the list view, used by arrow-key navigation to find
        /// the current row.
        /// </summary>
        private Guid _channelId = Guid.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because it creates the controls used below. The
        /// palette colours then replace the designer colours. InitScreenSetComboBox loads the XML
        /// file here, so a missing file makes XmlDocument.Load throw from the constructor.
        /// </summary>
        public OneBitPage()
        {
            InitializeComponent();
            _ImageScreenSetListView.AlternateItemBackColor = ProductPalette.Current.GetColor(ProductColors.XControlGridAlternativeRow);
            _ImageScreenSetListView.HeaderColor = ProductPalette.Current.GetColor(ProductColors.XGridHeader);
            _groupIDList = new List<UpdateGroup> { UpdateGroup.Job, UpdateGroup.Jde};
            _controlID = new Guid("{4A45C4B2-C093-445a-BF1B-DC0AF7C1116A}");
            _channelList = new List<IChannel>();
            InitScreenSetComboBox();
        }

        /// <summary>
        /// Detaches the selection handlers that OneBitPage_Load attaches.
        /// </summary>
        public void UnloadEventHandlers()
        {
            _ImageScreenSetListView.OnItemSelected -= _ImageScreenSetListView_OnItemSelected;
            _ImageScreenSetListView.OnItemDeselected -= _ImageScreenSetListView_OnItemDeselected;
        }

        #endregion
        #region Properties

        /// <summary>
        /// The getter may return the combo's placeholder text. The setter ignores null and empty
        /// values so the italic default text stays in place.
        /// </summary>
        public string ScreensetName
        {
            get { return screenSetSellectionComboBox.Text; }
            set
            {
                if (value != null && value != String.Empty)
                {
                    //don't clear default italic text.
                    screenSetSellectionComboBox.Text = value;
                }
            }
        }

        #endregion

        #region IControlExtender Members

        /// <summary>
        /// Fixed ID assigned in the constructor; it identifies this control when it logs in to the
        /// GUI updater.
        /// </summary>
        public Guid ControlID
        {
            get { return _controlID; }
        }

        /// <summary>
        /// The update groups (Job and Jde) this control is registered for; the list is fixed at
        /// construction and assigning it throws.
        /// </summary>
        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Always reports false; assigning it throws.
        /// </summary>
        public bool UICheckerEnable
        {
            get { return false; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// The filter is ignored: every update triggers a full refresh, which RefreshControls
        /// marshals to the UI thread if needed.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, null);
        }

        #endregion

        #region IDialogControlInit<IJobElement> Members

        /// <summary>
        /// A second Init first logs this control out from the previous controller's updater, so
        /// only the new controller pushes updates to it.
        /// </summary>
        public void Init(IDialogController<IJobElement> controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException();
            }

            if (_dialogController != null)
            {
                DeActivate();
            }

            _dialogController = controller;
        }

        #endregion

        #region IActivateHandler Members

        /// <summary>
        /// Logging in to GUIUpdater is what makes UpdateData calls arrive. It also records a
        /// usage-tracking event each time the tab is opened.
        /// </summary>
        public void Activate()
        {
            _dialogController.GUIUpdater.LogIn(this);
            _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Operation, QUARORIO.CP.Revulytics.EventName.OpenOneBitTab40180);
        }

        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }

        #endregion

        /// <summary>
        /// Subscribes control_PreviewKeyDown on the given control and all of its descendants
        /// recursively. Each call adds another subscription, so it is only called once, from
        /// OneBitPage_Load.
        /// </summary>
        private void AssingEventToKeyDown(Control ctrl)
        {
            if (ctrl != null)
            {
                ctrl.PreviewKeyDown += control_PreviewKeyDown;

                foreach (Control childControl in ctrl.Controls)
                {
                    AssingEventToKeyDown(childControl);
                }
            }
        }

        #region ImageScreenSetListView Helpers

        /// <summary>
        /// Rebuilds all rows when the channel set differs from the rows shown, and otherwise
        /// updates the existing rows in place. For example, if the view holds C, M, Y and K and the
        /// image now has five channels, the count check (4 vs 5) forces a rebuild. With equal
        /// counts, one channel ID not found in the view also forces a rebuild.
        /// </summary>
        private void UpdateImageScreenSetListView()
        {
            // if channels are different, organize a new list view
            bool newViewNecessary = false;

            if (_ImageScreenSetListView.Count != _channelList.Count)
            {
                newViewNecessary = true;
            }
            else
            {
                foreach (IChannel lChannel in _channelList)
                {
                    if (_ImageScreenSetListView.GetScreenParameterItem(lChannel.ID) == null)
                    {
                        newViewNecessary = true;
                        break;
                    }
                }
            }

            if (newViewNecessary)
            {
                _ImageScreenSetListView.ClearAllScreenParameterItems();
                List<ImageScreenSetListViewItem> itemList = new List<ImageScreenSetListViewItem>();

                foreach (IChannel lChannel in _channelList)
                {
                    ImageScreenSetListViewItem lItem = new ImageScreenSetListViewItem();
                    lItem.Id = lChannel.ID;

                    UpdateImageScreenSetListViewItem(lChannel, lItem);
                    itemList.Add(lItem);
                }

                // sort for print order
                itemList.Sort();

                foreach (ImageScreenSetListViewItem lItem in itemList)
                {
                    _ImageScreenSetListView.AddScreenParameterItem(lItem);
                }
            }
            else
            {
                // In-place path: rows keep their position, so the current selection stays on the
                // same channel.
                foreach (IChannel lChannel in _channelList)
                {
                    ImageScreenSetListViewItem lItem = _ImageScreenSetListView.GetScreenParameterItem(lChannel.ID);

                    if (lItem != null)
                    {
                        UpdateImageScreenSetListViewItem(lChannel, lItem);
                    }

                    _ImageScreenSetListView.UpdateScreenParameterItem(lItem);
                }
            }
        }

        /// <summary>
        /// Strips every occurrence of the prefix "Multi ICC: " and trims the rest, e.g. "Multi ICC:
        /// Orange " becomes "Orange"; names without the prefix are returned unchanged.
        /// </summary>
        private string CheckMultiICC(string name)
        {
            string retVal = name;
            if (name.StartsWith("Multi ICC: "))
            {
                retVal = name.Replace("Multi ICC: ", string.Empty).Trim();
            }
            return retVal;
        }

        /// <summary>
        /// Copies one channel's colour, name, limits, values and warning flag into a row. If
        /// ColorDefinition or ScreenInfo is missing it does nothing, so a new row keeps only its Id
        /// and an existing row keeps its old values.
        /// </summary>
        private void UpdateImageScreenSetListViewItem(IChannel lChannel, ImageScreenSetListViewItem lItem)
        {
            if (lChannel.ColorDefinition == null || lChannel.ScreenInfo == null)
            {
                return;
            }

           // The row swatch is the channel's CMYK definition converted to RGB; see GetColor for
           // how missing components become zero.
           BraraNexCMYK color = GetColor(lChannel.ColorDefinition.ColorVal);

            lItem.ScreenColour = BraraNexConverter.ConvertCmyk2Rgb(color);
            lItem.ColourName = CheckMultiICC(lChannel.ChannelName);

            lItem.FormatUnit = lChannel.ScreenInfo.FreqUnit;
            // Frequency limits follow the channel's unit: 12–300 for lpi, otherwise the same range
            // divided by 2.54.
            if (lChannel.ScreenInfo.FreqUnit == ScreenSizeUnit.lpi)
            {
                lItem.MinFormatValue  = MIN_IMPERIAL_FREQUENCY;
                lItem.MaxFormatValue = MAX_IMPERIAL_FREQUENCY;
            }
            else
            {
                lItem.MinFormatValue = MIN_IMPERIAL_FREQUENCY / CM_TO_INCH_RATIO;
                lItem.MaxFormatValue = MAX_IMPERIAL_FREQUENCY / CM_TO_INCH_RATIO;
            }
            lItem.FormatValue = lChannel.ScreenInfo.ScreenFreq;

            lItem.MinAngleValue = MIN_ANGLE;
            lItem.MaxAngleValue = MAX_ANGLE;
            lItem.AngleValue = lChannel.ScreenInfo.ScreenAngle;

            // Builds an array of every ScreenState value, in declaration order, to serve as the
            // choices of the screened-state column.
            Array screenStates = Enum.GetValues(typeof(ScreenState));
            ScreenState[] screenValues = new ScreenState[screenStates.Length];
            int count = 0;
            foreach (var screen in screenStates)
            {
                screenValues[count] = (ScreenState)screenStates.GetValue(count);
                count++;
            }
            lItem.ScreenedValues = screenValues;
            lItem.ScreenedValue = lChannel.ScreenInfo.ScreenType;
            lItem.PrintOrder = lChannel.ColorDefinition.PrintOrder;

            // A warning is shown when the channel is unscreened (sptNo), or when it is a process
            // colour (C, M, Y or K) in any state other than sptScreen. Other channels warn only on
            // sptNo.
            if (lChannel.ScreenInfo.ScreenType == ScreenState.sptNo || IsNonScreenedProcessColor(lChannel.ScreenInfo.ScreenType, lChannel.ColorDefinition.ChannelColor))
            {
                lItem.ShowWarning = true;
            }
            else
            {
                lItem.ShowWarning = false;
            }
        }

        #endregion

        #region Update View Members

        /// <summary>
        /// When called off the UI thread it queues itself with BeginInvoke and returns at once, so
        /// the refresh happens later and asynchronously.
        /// </summary>
        private void RefreshControls(object sender, EventArgs e)
        {
            if (InvokeCheck.InvokeRequiredShort(this) == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            //Save the selection  before clearing the view so we can select the same item again (if possible) after refreshing the view
            int selIdx = -1;
            // The row index is saved rather than the item, because a rebuild replaces all items;
            // the same row position is selected again afterwards.
            ImageScreenSetListViewItem selItem = _ImageScreenSetListView.CurrentScreenParameterItem;
            if (selItem != null)
            {
                selIdx = _ImageScreenSetListView.GetScreenParameterItemIndex(selItem.Id);
            }

            // Cleared before the selection checks, so on every early return below _channelList is
            // empty and the Assign button changes nothing.
            _channelList.Clear();

            IList<IJobElement> lSelection = GetSelection();

            // no selection or multiple
            if (lSelection == null || lSelection.Count > 1)
            {
                // With no selection or several selections the existing rows stay visible but
                // disabled; only the non-one-bit case below also clears them.
                EnablePage(false);
                return;
            }

            // only valid, if 1 bit image
            IImage lImage = GetRootImageFromFrame(lSelection[0]);

            // Only images with exactly one bit per channel are edited here; anything else empties
            // and disables the page.
            if (lImage == null || lImage.SourceImageDescription.BitsPerChannel != 1)
            {
                _ImageScreenSetListView.ClearAllScreenParameterItems();
                EnablePage(false);
                return;
            }

            EnablePage(true);
            // The image's channels become the source for both the list rows and the Assign button.
            _channelList.AddRange(((IJobElement)lImage).Channels);

            // update screen information for channels of selected image
            _ImageScreenSetListView.OnFormatChanged -= OnImageScreenSetListViewFormatChanged;
            // The three edit handlers are detached while rows are filled and the selection is
            // restored, so that filling the rows writes nothing back to the model. The designer
            // attaches them once, and this detach-then-attach pattern keeps one subscription each.
            _ImageScreenSetListView.OnScreenStateChanged -= OnImageScreenSetListViewScreenStateChanged;
            _ImageScreenSetListView.OnAngleChanged -= OnImageScreenSetListViewAngleChanged;

            UpdateImageScreenSetListView();

            // Restores the saved row position, which after a rebuild may hold a different channel.
            if (selIdx >= 0)
            {
                _ImageScreenSetListView.SetSelectedItem(selIdx);
            }

            // Reattached only after the view matches the model, so that from here on user edits
            // update the channels.
            _ImageScreenSetListView.OnFormatChanged += OnImageScreenSetListViewFormatChanged;
            _ImageScreenSetListView.OnScreenStateChanged += OnImageScreenSetListViewScreenStateChanged;
            _ImageScreenSetListView.OnAngleChanged += OnImageScreenSetListViewAngleChanged;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Disables both the list and the surrounding panel, including the Manual button inside it.
        /// </summary>
        private void EnablePage(bool enable)
        {
            _ImageScreenSetListView.Enabled = enable;
            panelScreen.Enabled = enable;
        }

        /// <summary>
        /// Returns null when there is no controller, when the query fails or when nothing is
        /// selected. A non-null result therefore always holds at least one element.
        /// </summary>
        private IList<IJobElement> GetSelection()
        {
            if (_dialogController == null)
            {
                return null;
            }

            IList<IJobElement> elements = new List<IJobElement>();

            if (_dialogController.SelectionProvider.GetSelection(ref elements).Succeeded)
            {
                if (elements.Count > 0)
                {
                    return elements;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first direct child that is an IImage. The element itself is never returned,
        /// and elements that are not IChilds give null.
        /// </summary>
        private IImage GetRootImageFromFrame(IJobElement elem)
        {
            IChilds elemChilds = elem as IChilds;
            if (elemChilds == null)
            {
                return null;
            }

            foreach (IJobElement child in elemChilds.ReadOnlyChildsList)
            {
                IImage childImage = child as IImage;
                if (childImage != null)
                {
                    return childImage;
                }
            }

            return null;
        }

        /// <summary>
        /// True only for a cyan, magenta, yellow or black channel whose state is not sptScreen.
        /// </summary>
        private bool IsNonScreenedProcessColor(ScreenState screenState, ChannelType channelType)
        {
            if ((channelType == ChannelType.Cyan ||
                channelType == ChannelType.Black ||
                channelType == ChannelType.Magenta ||
                channelType == ChannelType.Yellow)
                && screenState != ScreenState.sptScreen)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a CMYK value from the channel's colour values. Components not present stay 0,
        /// other channel types are ignored, and a repeated channel type keeps its last value. A
        /// null list gives all four components as 0.
        /// </summary>
        private BraraNexCMYK GetColor(IList<CPTypes.ColorDefinition.ColorVal> iList)
        {
            double c = 0.0;
            double m = 0.0;
            double y = 0.0;
            double k = 0.0;

            if (iList != null)
            {
                foreach (CPTypes.ColorDefinition.ColorVal cv in iList)
                {
                    switch (cv.ChType)
                    {
                        case ChannelType.Cyan:
                            c = cv.ChannelValue;
                            break;

                        case ChannelType.Magenta:
                            m = cv.ChannelValue;
                            break;

                        case ChannelType.Yellow:
                            y = cv.ChannelValue;
                            break;

                        case ChannelType.Black:
                            k = cv.ChannelValue;
                            break;
                    }
                }
            }
            return new BraraNexCMYK(c, m, y, k);
        }

        /// <summary>
        /// Loads the sets only once: the dictionary is created before Load, so if loading throws,
        /// later calls see a non-null empty dictionary and do not retry. Each Sets node needs a
        /// SetName plus Color entries named cyan, magenta, yellow and black, each with an Angle.
        /// Commas are turned into dots so "7,5" parses as 7.5 under invariant culture. The resolver
        /// is null, so external references in the file are not resolved.
        /// </summary>
        private void GetSpotColorAnglesFromXML()
        {
            if (_colorSetResultListFromXML == null)
            {
                _colorSetResultListFromXML = new Dictionary<string, ColorSetFromXML>();
                XmlDocument angleParametersXMLDocument = new XmlDocument();
                angleParametersXMLDocument.XmlResolver = null;
                string path = SoftwareSuiteEnvironment.GetRootBinPathForSuite() + @"\AngleParameters.xml";
                angleParametersXMLDocument.Load(path);
                XmlNodeList nodeList = angleParametersXMLDocument.SelectNodes("AngleParameters/Sets");
                if (nodeList != null
                    && nodeList.Count > 0)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        if (node.HasChildNodes)
                        {
                            try
                            {
                                string name = node.SelectSingleNode("SetName").InnerText;
                                // Each XPath picks the Color child whose ColorName text is exactly
                                // the lower-case name. A missing entry or an unparsable angle
                                // throws here, and the catch below then skips and logs that set.
                                ColorSetFromXML retVal = new ColorSetFromXML(double.Parse(node.SelectSingleNode("Color[ColorName[text() = 'cyan']]").SelectSingleNode("Angle").InnerText.Replace(",", "."), CultureInfo.InvariantCulture),
                                                                              double.Parse(node.SelectSingleNode("Color[ColorName[text() = 'magenta']]").SelectSingleNode("Angle").InnerText.Replace(",", "."), CultureInfo.InvariantCulture),
                                                                              double.Parse(node.SelectSingleNode("Color[ColorName[text() = 'yellow']]").SelectSingleNode("Angle").InnerText.Replace(",", "."), CultureInfo.InvariantCulture),
                                                                              double.Parse(node.SelectSingleNode("Color[ColorName[text() = 'black']]").SelectSingleNode("Angle").InnerText.Replace(",", "."), CultureInfo.InvariantCulture));
                                // A duplicate set name makes Add throw, so the first set with a
                                // given name is kept and later ones are logged as invalid.
                                _colorSetResultListFromXML.Add(name, retVal);
                            }
                            catch
                            {
                                //this colorset is not valid.
                                Logging.LogMessage("Problem loading: AngleParameters.xml. Unable to parse Screening data for Screenset: " +
                                    node.ChildNodes[0].InnerText + ". Color angles not valid.");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the set names in dictionary enumeration order and shows the localized placeholder
        /// as the italic first entry. The Assign button stays disabled until a real set is chosen.
        /// </summary>
        private void InitScreenSetComboBox()
        {
            GetSpotColorAnglesFromXML();
            screenSetSellectionComboBox.MakeFirstItemItalic = true;
            foreach (string key in _colorSetResultListFromXML.Keys)
            {
                screenSetSellectionComboBox.Items.Add(key);
            }
            screenSetSellectionComboBox.InitialText = Resources.OneBitPage_ScreenSetComboBox_DefaultText;
            EnableDisableAssignButton(false);
        }

        private void EnableDisableAssignButton(bool enabled)
        {
            if (enabled)
            {
                assignScreenSetButton.Enabled = true;
            }
            else
            {
                assignScreenSetButton.Enabled = false;
            }
        }

        #endregion

        #region Key Navigation Management

        /// <summary>
        /// Arrow keys are marked as input keys so they reach the list instead of moving focus. On
        /// the list controls, Up and Down move the selection one row from the index of _channelId;
        /// Left and Right are only marked, not handled.
        /// </summary>
        private void control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Right || e.KeyCode == Keys.Left)
            {
                e.IsInputKey = true;
                if (sender is QuarorioListView || sender is QuarorioListViewSubItem || sender is QuarorioImageScreenSetListView)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Up:
                            _ImageScreenSetListView.SetSelectedItem(_ImageScreenSetListView.GetScreenParameterItemIndex(_channelId) - 1);
                            break;

                        case Keys.Down:
                            _ImageScreenSetListView.SetSelectedItem(_ImageScreenSetListView.GetScreenParameterItemIndex(_channelId) + 1);
                            break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Repeats the selection checks of RefreshControls, fetches the soft-proof XML for the
        /// image and opens the preview form on the current row. When the form closes with OK,
        /// angle, frequency and screen type are copied back for channels matched by ID; channels
        /// without ScreenInfo are left unchanged. Unlike the list-view edits, this path leaves
        /// ModeOfLastSearch as it was.
        /// </summary>
        private void btnManual_Click(object sender, EventArgs e)
        {
            IList<IJobElement> lSelection = GetSelection();

            if (lSelection == null || lSelection.Count > 1) // no selection or multiple
            {
                return;
            }

            IImage lImage = GetRootImageFromFrame(lSelection[0]);

            if (lImage == null || lImage.SourceImageDescription.BitsPerChannel != 1) // only valid, if 1 bit image
            {
                return;
            }

            bool enableSoftProof = _dialogController.CPSystem.DefaultViewSettings.EnableSoftProof;
            string lData = String.Empty;

            if (lImage != null)
            {
                if (!_dialogController.CPSystem.JobAccessor.GetSoftProofXml(enableSoftProof, false, lImage, _dialogController.CPSystem.SpotColorLiveRead, out lData).Succeeded)
                {
                    return;
                }
            }

            // The preview form is disposed when the block ends, after its edited channels have
            // been copied.
            using (var lPreviewForm = new OneBitPreviewForm())
            {
                int selectedIndex = -1;
                ImageScreenSetListViewItem selItem = _ImageScreenSetListView.CurrentScreenParameterItem;
                if (selItem != null)
                {
                    selectedIndex = _ImageScreenSetListView.GetScreenParameterItemIndex(selItem.Id);
                }

                lPreviewForm.Init(_dialogController.CPSystem, lImage, lData, selectedIndex);

                if (lPreviewForm.ShowDialog() == DialogResult.OK)
                {
                    foreach (IChannel modifiedChannel in lPreviewForm.Image.Channels)
                    {
                        foreach (IChannel channel in lImage.Channels)
                        {
                            if (modifiedChannel.ID == channel.ID)
                            {
                                if (channel.ScreenInfo == null)
                                {
                                    break;
                                }

                                channel.ScreenInfo.ScreenAngle = modifiedChannel.ScreenInfo.ScreenAngle;
                                channel.ScreenInfo.ScreenFreq = modifiedChannel.ScreenInfo.ScreenFreq;
                                channel.ScreenInfo.ScreenType = modifiedChannel.ScreenInfo.ScreenType;
                                break;
                            }
                        }
                    }
                }
            }
        }

        #region Screening ListView Management

        /// <summary>
        /// The target image is looked up again from the current selection rather than taken from
        /// _channelList. Only a channel with that ID and a ScreenInfo receives the row's angle, and
        /// it is marked as manually set.
        /// </summary>
        private void OnImageScreenSetListViewAngleChanged(object sender, ScreenSetParameterEventArgs e)
        {
            // update model
            IList<IJobElement> lSelection = GetSelection();

            if (lSelection != null)
            {
                if (lSelection.Count == 1)
                {
                    IImage lImage = GetRootImageFromFrame(lSelection[0]);
                    if (lImage != null && lImage.SourceImageDescription.BitsPerChannel == 1)
                    {
                        foreach (IChannel lChannel in lImage.Channels)
                        {
                            if (e.ChannelId == lChannel.ID)
                            {
                                if (lChannel.ScreenInfo == null)
                                {
                                    break;
                                }

                                lChannel.ScreenInfo.ModeOfLastSearch = SearchMode.Manual;
                                lChannel.ScreenInfo.ScreenAngle = _ImageScreenSetListView.GetScreenParameterItem(e.ChannelId).AngleValue;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as the angle handler; writes the row's frequency and marks the channel as
        /// manually set.
        /// </summary>
        private void OnImageScreenSetListViewFormatChanged(object sender, ScreenSetParameterEventArgs e)
        {
            // update model
            IList<IJobElement> lSelection = GetSelection();

            if (lSelection != null)
            {
                if (lSelection.Count == 1)
                {
                    IImage lImage = GetRootImageFromFrame(lSelection[0]);

                    if (lImage != null && lImage.SourceImageDescription.BitsPerChannel == 1)
                    {
                        foreach (IChannel lChannel in lImage.Channels)
                        {
                            if (e.ChannelId == lChannel.ID)
                            {
                                if (lChannel.ScreenInfo == null)
                                {
                                    break;
                                }

                                lChannel.ScreenInfo.ModeOfLastSearch = SearchMode.Manual;
                                lChannel.ScreenInfo.ScreenFreq = _ImageScreenSetListView.GetScreenParameterItem(e.ChannelId).FormatValue;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as the angle handler; writes the row's screened state and marks the channel
        /// as manually set.
        /// </summary>
        private void OnImageScreenSetListViewScreenStateChanged(object sender, ScreenSetParameterEventArgs e)
        {
            // update model
            IList<IJobElement> lSelection = GetSelection();

            if (lSelection != null)
            {
                if (lSelection.Count == 1)
                {
                    IImage lImage = GetRootImageFromFrame(lSelection[0]);

                    if (lImage != null && lImage.SourceImageDescription.BitsPerChannel == 1)
                    {
                        foreach (IChannel lChannel in lImage.Channels)
                        {
                            if (e.ChannelId == lChannel.ID)
                            {
                                if (lChannel.ScreenInfo == null)
                                {
                                    break;
                                }

                                lChannel.ScreenInfo.ModeOfLastSearch = SearchMode.Manual;
                                lChannel.ScreenInfo.ScreenType = _ImageScreenSetListView.GetScreenParameterItem(e.ChannelId).ScreenedValue;
                                break;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Selection handlers and key handling are attached here; UnloadEventHandlers removes the
        /// selection handlers.
        /// </summary>
        private void OneBitPage_Load(object sender, EventArgs e)
        {
            _ImageScreenSetListView.OnItemSelected += _ImageScreenSetListView_OnItemSelected;
            _ImageScreenSetListView.OnItemDeselected += _ImageScreenSetListView_OnItemDeselected;
            AssingEventToKeyDown(_ImageScreenSetListView);
        }

        /// <summary>
        /// Remembers the selected channel for arrow-key navigation and focuses the list so that the
        /// next key presses go to it.
        /// </summary>
        private void _ImageScreenSetListView_OnItemSelected(object sender, ScreenSetParameterEventArgs e)
        {
            if (_channelId != e.ChannelId)
            {
                _channelId = e.ChannelId;
            }

            _ImageScreenSetListView.Focus();
        }

        /// <summary>
        /// The stored ID is cleared only in read-only mode; in edit mode the last ID is kept, so
        /// arrow navigation continues from it.
        /// </summary>
        private void _ImageScreenSetListView_OnItemDeselected(object sender, ScreenSetParameterEventArgs e)
        {
            if (_ImageScreenSetListView.ReadOnly)
            {
                _channelId = Guid.Empty;
            }
        }

        /// <summary>
        /// Acts only when the combo text equals a loaded set name, so the placeholder does nothing.
        /// Every channel that is not cyan, magenta or yellow, spot colours included, gets the black
        /// angle: with a set whose black angle is 45, a spot channel is set to 45. The model is
        /// changed directly, so the list shows the new angles only after the next refresh.
        /// </summary>
        private void assignScreenSetButton_Click(object sender, EventArgs e)
        {
            string colorSet = screenSetSellectionComboBox.Text;
            if (_colorSetResultListFromXML.ContainsKey(colorSet))
            {
                foreach (IChannel lChannel in _channelList)
                {
                    if (lChannel.ColorDefinition == null || lChannel.ScreenInfo == null)
                    {
                        continue;
                    }

                    switch (lChannel.ColorDefinition.ChannelColor)
                    {
                        case ChannelType.Cyan:
                            lChannel.ScreenInfo.ScreenAngle = _colorSetResultListFromXML[colorSet].CyanAngle;
                            break;

                        case ChannelType.Magenta:
                            lChannel.ScreenInfo.ScreenAngle = _colorSetResultListFromXML[colorSet].MagentaAngle;
                            break;

                        case ChannelType.Yellow:
                            lChannel.ScreenInfo.ScreenAngle = _colorSetResultListFromXML[colorSet].YellowAngle;
                            break;

                        default:
                            lChannel.ScreenInfo.ScreenAngle = _colorSetResultListFromXML[colorSet].BlackAngle;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Enables Assign whenever the text differs from the placeholder; the click handler still
        /// checks that the name exists.
        /// </summary>
        private void screenSetSellectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableAssignButton(screenSetSellectionComboBox.Text != Resources.OneBitPage_ScreenSetComboBox_DefaultText);
        }

        #region ProcessCmdKey

        /// <summary>
        /// F1 opens the context help for this page; every other key goes to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer-held components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and attaches the designer event handlers, including the
        /// three edit handlers that RefreshControls later detaches and reattaches.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OneBitPage));
            this.panelScreen = new Panel();
            this._ScreeningTablePanel = new Panel();
            this.assignScreenSetButton = new Button();
            this.screenSetSellectionComboBox = new ReadOnlyDropDownComboBox();
            this.screenSetLabel = new Label();
            this._ImageScreenSetListView = new QuarorioImageScreenSetListView();
            this.screenParams = new Label();
            this.btnManual = new Button();
            this.labelScreen = new Label();
            this.panelScreen.SuspendLayout();
            this._ScreeningTablePanel.SuspendLayout();
            this.SuspendLayout();
            //
            // panelScreen
            //
            resources.ApplyResources(this.panelScreen, "panelScreen");
            this.panelScreen.Controls.Add(this._ScreeningTablePanel);
            this.panelScreen.Controls.Add(this.screenParams);
            this.panelScreen.Controls.Add(this.btnManual);
            this.panelScreen.Controls.Add(this.labelScreen);
            this.panelScreen.Name = "panelScreen";
            //
            // _ScreeningTablePanel
            //
            resources.ApplyResources(this._ScreeningTablePanel, "_ScreeningTablePanel");
            this._ScreeningTablePanel.Controls.Add(this.assignScreenSetButton);
            this._ScreeningTablePanel.Controls.Add(this.screenSetSellectionComboBox);
            this._ScreeningTablePanel.Controls.Add(this.screenSetLabel);
            this._ScreeningTablePanel.Controls.Add(this._ImageScreenSetListView);
            this._ScreeningTablePanel.Name = "_ScreeningTablePanel";
            //
            // assignScreenSetButton
            //
            resources.ApplyResources(this.assignScreenSetButton, "assignScreenSetButton");
            this.assignScreenSetButton.Name = "assignScreenSetButton";
            this.assignScreenSetButton.UseVisualStyleBackColor = true;
            this.assignScreenSetButton.Click += new EventHandler(this.assignScreenSetButton_Click);
            //
            // screenSetSellectionComboBox
            //
            this.screenSetSellectionComboBox.BackColor = System.Drawing.Color.White;
            this.screenSetSellectionComboBox.DrawMode = DrawMode.OwnerDrawVariable;
            this.screenSetSellectionComboBox.FormattingEnabled = true;
            this.screenSetSellectionComboBox.InitialText = "";
            resources.ApplyResources(this.screenSetSellectionComboBox, "screenSetSellectionComboBox");
            this.screenSetSellectionComboBox.MakeFirstItemItalic = false;
            this.screenSetSellectionComboBox.Name = "screenSetSellectionComboBox";
            this.screenSetSellectionComboBox.SelectedIndexChanged += new EventHandler(this.screenSetSellectionComboBox_SelectedIndexChanged);
            //
            // screenSetLabel
            //
            resources.ApplyResources(this.screenSetLabel, "screenSetLabel");
            this.screenSetLabel.Name = "screenSetLabel";
            //
            // _ImageScreenSetListView
            //
            this._ImageScreenSetListView.AlternateItemBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            resources.ApplyResources(this._ImageScreenSetListView, "_ImageScreenSetListView");
            this._ImageScreenSetListView.DividerColor = System.Drawing.Color.FromArgb(243, 246, 251);
            this._ImageScreenSetListView.DividerWidth = 1;
            this._ImageScreenSetListView.HeaderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._ImageScreenSetListView.HeaderHeight = 25;
            this._ImageScreenSetListView.HeaderTextColor = System.Drawing.Color.Black;
            this._ImageScreenSetListView.ItemBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this._ImageScreenSetListView.Name = "_ImageScreenSetListView";
            this._ImageScreenSetListView.OkImage = (System.Drawing.Image)resources.GetObject("_ImageScreenSetListView.OkImage");
            this._ImageScreenSetListView.ReadOnly = false;
            this._ImageScreenSetListView.WarningImage = (System.Drawing.Image)resources.GetObject("_ImageScreenSetListView.WarningImage");
            this._ImageScreenSetListView.OnAngleChanged += new ScreenSetParameterItem.ScreenSetParameterHandler(this.OnImageScreenSetListViewAngleChanged);
            this._ImageScreenSetListView.OnFormatChanged += new ScreenSetParameterItem.ScreenSetParameterHandler(this.OnImageScreenSetListViewFormatChanged);
            this._ImageScreenSetListView.OnScreenStateChanged += new ScreenSetParameterItem.ScreenSetParameterHandler(this.OnImageScreenSetListViewScreenStateChanged);
            //
            // screenParams
            //
            resources.ApplyResources(this.screenParams, "screenParams");
            this.screenParams.Name = "screenParams";
            //
            // btnManual
            //
            resources.ApplyResources(this.btnManual, "btnManual");
            this.btnManual.Name = "btnManual";
            this.btnManual.UseVisualStyleBackColor = true;
            this.btnManual.Click += new EventHandler(this.btnManual_Click);
            //
            // labelScreen
            //
            resources.ApplyResources(this.labelScreen, "labelScreen");
            this.labelScreen.Name = "labelScreen";
            //
            // OneBitPage
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelScreen);
            resources.ApplyResources(this, "$this");
            this.Name = "OneBitPage";
            this.Load += new EventHandler(this.OneBitPage_Load);
            this.panelScreen.ResumeLayout(false);
            this.panelScreen.PerformLayout();
            this._ScreeningTablePanel.ResumeLayout(false);
            this._ScreeningTablePanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
