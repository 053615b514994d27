/*
 * Shows and edits the screening settings of the images inside the selected job elements: a
 * checkbox that switches the output mode, a screen-set combo and a table of per-channel screen
 * angles. Init stores the dialog controller and fills the screen-set combo from the system pool,
 * Activate registers the control with the controller's GUI updater, and UpdateData rebuilds the
 * display from the selection through InitRipOutput. The editors are filled only when every
 * selected element holds an image with the same output mode, screen set, screen channels and
 * channel colors; otherwise they are disabled. The combo, checkbox and table handlers write the
 * user's changes back to the RipProperties of each selected image, and the _sendChange flag keeps
 * the combo and table handlers from writing while nothing should be sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP;
using QUARORIO.CP.Definitions;
using QUARORIO.Dialog;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Validation;
using QUARORIO.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.Boundaries;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using BasicTools.Help;

namespace QUARORIO.Controls
{
    [QUARORIOContextHelp("10")]
    public partial class RIPOutput : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        /// <summary>
        /// Holds one screen set as an ID, a display name and an ordered list of channels. The
        /// channel list field starts null, so ScreenChannelList must be assigned before
        /// AddScreenChannel or InsertScreenChannel is called.
        /// </summary>
        internal class ScreenSet : IScreenSet
        {
            #region Properties
            System.Guid _setID;

            public System.Guid SetID
            {
                get { return _setID; }
                set { _setID = value; }
            }

            string _screenSetName;

            public string ScreenSetName
            {
                get { return _screenSetName; }
                set { _screenSetName = value; }
            }

            List<IScreenSetChannel> _screenChannelList;

            public List<IScreenSetChannel> ScreenChannelList
            {
                get { return _screenChannelList; }
                set { _screenChannelList = value; }
            }
            #endregion


            #region Public methods

            public void AddScreenChannel(IScreenSetChannel iScreenSetChannel)
            {
                _screenChannelList.Add(iScreenSetChannel);
            }

            public void InsertScreenChannel(int iIndex, IScreenSetChannel iScreenSetChannel)
            {
                _screenChannelList.Insert(iIndex, iScreenSetChannel);
            }

            /// <summary>
            /// An index outside 0 to Count-1 is ignored instead of throwing.
            /// </summary>
            public void RemoveScreenChannel(int iIndex)
            {
                if (iIndex >= 0 && iIndex < _screenChannelList.Count)
                {
                    _screenChannelList.RemoveAt(iIndex);
                }
            }

            /// <summary>
            /// Indexes at or past the end of the list are ignored; SetNominalScreenFrequency below
            /// uses the same check.
            /// </summary>
            public void SetNominalScreenAngle(int iIndex, double iAngle)
            {
                if (iIndex < _screenChannelList.Count)
                {
                    _screenChannelList[iIndex].NominalScreenAngle = iAngle;
                }
            }

            public void SetNominalScreenFrequency(int iIndex, double iFequency)
            {
                if (iIndex < _screenChannelList.Count)
                {
                    _screenChannelList[iIndex].NominalScreenFrequency = iFequency;
                }
            }
            #endregion
        }



        #region Constructor and Destructor
        /// <summary>
        /// The two update groups are exposed through GroupIDList and the fixed GUID through
        /// ControlID for the IControlExtender interface.
        /// </summary>
        public RIPOutput()
        {
            InitializeComponent();
            _groupIDList = new List<UpdateGroup>();
            _groupIDList.Add(UpdateGroup.RIPOation);
            _groupIDList.Add(UpdateGroup.RIPSeperations);
            _controlID = new Guid("{A86DA4F4-4428-4729-8CDC-A4DF5584E35E}");

            // Setting DataSource to a type gives an empty list typed to that item, so the screen
            // table can bind to it before any data exists; later code only clears and adds items,
            // so the table keeps the same binding objects.
            _comboItemList = new BindingSource();
            _comboItemList.DataSource = typeof(QUARORIO.CP.Definitions.ComboItem<double>);

            _channelList = new BindingSource();
            _channelList.DataSource = typeof(QUARORIO.Caching.Interfaces.IScreenSetChannel);

            screenTable.ListComboItems = _comboItemList;
            screenTable.ChannelList = _channelList;

            _nominalToScreenAngleMap = new Dictionary<double, double>();
        }

        /// <summary>
        /// Runs from Dispose before the components are released. _sendChange is cleared first so
        /// that detaching the combo's data source cannot make its handler write to images, and the
        /// map is set to null, which screenTable_OnRowChanged checks for.
        /// </summary>
        private void CleanUp()
        {
            _sendChange = false;
            comboRasterSet.DataSource = null;
            screenTable.ListComboItems = null;
            screenTable.ChannelList = null;
            _nominalToScreenAngleMap = null;

            if (_comboItemList != null)
            {
                _comboItemList.DataSource = null;
            }

            if (_channelList != null)
            {
                _channelList.DataSource = null;
            }

            if (_proofOutput != null)
            {
                _proofOutput.DataSource = null;
            }

            if (_rasterSet != null)
            {
                _rasterSet.DataSource = null;
            }
        }
        #endregion


        #region Implementation of IDialogControlInit
        /// <summary>
        /// A second call first logs the control out from the previous controller's GUI updater,
        /// then replaces the controller and rebuilds the combos; InitCombos reads
        /// _dialogController, so the assignment must come before it.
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
            
            InitCombos();
        }

        /// <summary>
        /// Requires Init to have run, since both calls go through _dialogController; DeActivate
        /// undoes the LogIn.
        /// </summary>
        public void Activate()
        {
            _dialogController.GUIUpdater.LogIn(this);
            _dialogController.CPSystem.Revulytics.TrackEvent(CP.Revulytics.EventGroup.EditingFeatures, CP.Revulytics.EventName.RIPOutputFeatureUsed);
        }

        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }
        #endregion

        #region Implementation of IControlExtender

        Guid _controlID;

        public Guid ControlID
        {
            get { return _controlID; }
        }

        List<UpdateGroup> _groupIDList;

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Always reports false; assigning this property or GroupIDList throws.
        /// </summary>
        public bool UICheckerEnable
        {
            get { return false; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// The filter is ignored, so every update rebuilds the whole display. _sendChange is false
        /// during the refresh so that selecting the screen set and refilling the table do not make
        /// the combo and row handlers write to images; the checkbox handler has no such guard.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            _sendChange = false;
            RefreshControls(this, null);
            _sendChange = true;
        }

        #endregion


        /// <summary>
        /// Off the UI thread the call is posted with BeginInvoke and this method runs again on the
        /// UI thread with the same arguments, where it rebuilds the display.
        /// </summary>
        private void RefreshControls(object sender, EventArgs e)
        {
            if (InvokeCheck.InvokeRequiredShort(this) == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            InitRipOutput();
        }

        /// <summary>
        /// Returns null instead of an empty list when there is no controller, the provider reports
        /// failure or nothing is selected, so callers only need to test for null.
        /// </summary>
        private IList<IJobElement> GetSelection()
        {
            if (_dialogController == null)
            {
                return null;
            }

            IList<IJobElement> input = new List<IJobElement>();
            if (!_dialogController.SelectionProvider.GetSelection(ref input).Succeeded || input.Count <= 0)
            {
                return null;
            }
            return input;
        }

        /// <summary>
        /// Looks only at the element's direct children and returns the first one that is an image;
        /// an element without a children list, or whose children hold no image, yields null.
        /// </summary>
        private IImage GetRootImageFromFrame(IJobElement elem)
        {
            IChilds containertype = elem as IChilds;
            if (containertype == null)
            {
                return null;
            }

            foreach (IJobElement ce in containertype.ReadOnlyChildsList)
            {
                IImage im = ce as IImage;

                if (im != null)
                {
                    return im;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the whole control from the selection. The first image seeds the expected output
        /// mode, screen set, proof type, screen channels and channel list; each image is then
        /// compared against them, and any difference disables the editors. Only a uniform selection
        /// whose mode is EDGE fills the angle combo and the channel table.
        /// </summary>
        private void InitRipOutput()
        {
            IList<IJobElement> sel = GetSelection();
            //No items are selected
            if (sel == null)
            {
                EnableControls(false);
                checkboxScreenSet.Enabled = false;
                comboRasterSet.SelectedIndex = -1;

                _comboItemList.Clear();
                _channelList.Clear();

                return;
            }

            RipOutputMode? currentOutputMode = null;
            OneBitProofType? currentProofType = null;
            Guid? currentScreenSet = null;
            // Filled from the channels' GetClonedChannel(false) results; these are the objects
            // renamed below and shown in the table.
            var currentRipChannelList = new List<IScreenSetChannel>();
            IList<IChannel> originalChannelList = new List<IChannel>();

            bool breakInitLoop = false;
            bool validSelection = true;

            //The items have all the same values?
            foreach (IJobElement jobElement in sel)
            {
                IImage im = GetRootImageFromFrame(jobElement);

                if (im == null)
                {
                    EnableControls(false);
                    checkboxScreenSet.Enabled = false;
                    return;
                }

                // Stays true only if every image examined uses a simulation profile; it later
                // decides whether channel name prefixes are replaced.
                validSelection &= im.ColorProcess.TypeOfProfile == ProfileType.SimulationProfile;

                if (currentOutputMode == null)
                {
                    currentOutputMode = im.RipProperties.RipOutputMode;
                }

                if (currentScreenSet == null)
                {
                    currentScreenSet = im.RipProperties.ScreenSet;
                }

                if (currentProofType == null)
                {
                    currentProofType = (OneBitProofType)im.ColorProcess.ProofType;
                }

                // The seed comes from the first image that has any rip channels, not strictly the
                // first image; the original channel list below works the same way. For example, if
                // the first image has no rip channels and the second has two, the first matches
                // the empty list and the second then seeds the list and matches itself.
                if (currentRipChannelList.Count == 0)
                {
                    foreach (IScreenSetChannel channelItem in im.RipProperties.RipChannels)
                    {
                        currentRipChannelList.Add(channelItem.GetClonedChannel(false));
                    }
                }

                if (originalChannelList.Count == 0)
                {
                    foreach (IChannel channel in ((IJobElement)im).Channels)
                    {
                        originalChannelList.Add(channel);
                    }
                }

                //If the items have different output modes, screensets, screensetchannels or original chennels then the selection is not valid
                if (currentOutputMode == im.RipProperties.RipOutputMode &&
                    !(currentScreenSet != im.RipProperties.ScreenSet) &&
                    !(DiffRipChannel(currentRipChannelList, im.RipProperties.RipChannels)) &&
                    !(DiffOrgChannel(originalChannelList, ((IJobElement)im).Channels)))
                {
                    continue;
                }

                // Clearing the mode makes the check after the loop take the disabled path.
                currentOutputMode = null;
                currentScreenSet = null;
                EnableControls(false);
                checkboxScreenSet.Enabled = false;
                breakInitLoop = true;
                break;
            }

            // Read before the lists are cleared so the same row can be selected again once the
            // table is refilled.
            int selRow = screenTable.SelectRow;
            _channelList.Clear();
            _comboItemList.Clear();

            if (currentScreenSet != null)
            {
                // Selects by the ID value member set in InitCombos. The combo's
                // SelectedIndexChanged handler returns at once while _sendChange is false, so this
                // does not write back to the images during UpdateData.
                comboRasterSet.SelectedValue = (Guid)currentScreenSet;
            }

            // The checkbox is usable only when the first image's proof type is None; otherwise it
            // stays disabled and, in the EDGE case, EnableControls below also receives false.
            if (currentProofType != null && currentProofType == OneBitProofType.None)
            {
                checkboxScreenSet.Enabled = true;
            }
            else
            {
                checkboxScreenSet.Enabled = false;
            }


            // currentOutputMode is null here only after a mismatch, since the first image always
            // sets it.
            if (breakInitLoop || currentOutputMode == null)
            {
                _comboItemList.Clear();
                _channelList.Clear();
                EnableControls(false);

                return;
            }

            // After the check above all images share one mode; a common mode other than EDGE
            // takes the else branch below.
            if (currentOutputMode == RipOutputMode.EDGE)
            {
                // If the box was unchecked this fires checkboxScreenSet_CheckedChanged, which has
                // no _sendChange guard, sets EDGE on every selected image (the mode they already
                // share) and enables the editors; the next line then limits them to the checkbox's
                // enabled state.
                checkboxScreenSet.Checked = true;

                EnableControls(checkboxScreenSet.Enabled);
                // With no screen set selected the map step is skipped and the angle combo list
                // stays empty; a selected set without a channel list disables the editors and
                // leaves the table empty.
                if (comboRasterSet.SelectedItem != null && !CreateNominalToScreenAngleMap())
                {
                    _comboItemList.Clear();
                    _channelList.Clear();

                    rasterTableLabel.Enabled = false;
                    comboRasterSet.Enabled = false;
                    comboRasterSet.SelectedIndex = -1;

                    screenTable.Enabled = false;
                    return;
                }
            }
            else
            {
                // Unchecking here only shows the images' mode; the handler would reset it to 0.
                checkboxScreenSet.CheckedChanged -= checkboxScreenSet_CheckedChanged;
                checkboxScreenSet.Checked = false;
                checkboxScreenSet.CheckedChanged += checkboxScreenSet_CheckedChanged;

                _comboItemList.Clear();
                _channelList.Clear();

                rasterTableLabel.Enabled = false;
                comboRasterSet.Enabled = false;
                comboRasterSet.SelectedIndex = -1;

                screenTable.Enabled = false;
                return;
            }


            // Names are rewritten only when every image uses a simulation profile; the replacement
            // prefix depends on whether the proof type is None.
            if (validSelection)
            {
                if (currentProofType != null && currentProofType == OneBitProofType.None)
                {
                    // ToList gives ForEach a separate list, but its items are the same channel
                    // objects, so the renamed names are the ones the table shows.
                    currentRipChannelList.ToList().ForEach(x => x.ChannelName = x.ChannelName.Replace("Multi ICC: ", "MXD: "));
                }
                else
                {
                    currentRipChannelList.ToList().ForEach(x => x.ChannelName = x.ChannelName.Replace("Multi ICC: ", "MXN: "));
                }
            }

            foreach (IScreenSetChannel isc in currentRipChannelList)
            {
                _channelList.Add(isc);
            }

            if (selRow >= 0)
            {
                screenTable.SelectRow = selRow;
            }
        }

        /// <summary>
        /// Fills the angle combo with every nominal angle of the selected set, formatted with the
        /// fixed-point "F" format, and maps each nominal angle to its screen angle, the first
        /// channel with a given nominal winning. For example, channels with nominal/screen angles
        /// 15/14.9, 75/75.3 and 15/15.2 give combo items 15.00, 75.00, 15.00 and the map {15: 14.9,
        /// 75: 75.3}. InitRipOutput clears _comboItemList before calling this.
        /// </summary>
        private bool CreateNominalToScreenAngleMap()
        {
            if (comboRasterSet.SelectedItem == null)
            {
                return false;
            }

            IScreenSet selectedSet = ((ComboItemTag<Guid, IScreenSet>)comboRasterSet.SelectedItem).Tag;

            if (selectedSet.ScreenChannelList == null)
            {
                return false;
            }

            _nominalToScreenAngleMap.Clear();
            foreach (IScreenSetChannel screenChannelItem in selectedSet.ScreenChannelList)
            {
                _comboItemList.Add(new ComboItem<double>(screenChannelItem.NominalScreenAngle, screenChannelItem.NominalScreenAngle.ToString("F")));

                if (!_nominalToScreenAngleMap.ContainsKey(screenChannelItem.NominalScreenAngle))
                {
                    _nominalToScreenAngleMap.Add(screenChannelItem.NominalScreenAngle, screenChannelItem.ScreenAngle);
                }
            }

            return true;
        }

        /// <summary>
        /// Leaves checkboxScreenSet alone; callers set its Enabled state separately.
        /// </summary>
        private void EnableControls(bool enable)
        {
            comboRasterSet.Enabled = enable;
            rasterTableLabel.Enabled = enable;
            screenTable.Enabled = enable;
        }

        /// <summary>
        /// Must run after _dialogController is set, since the screen sets come from its system
        /// pool.
        /// </summary>
        private void InitCombos()
        {
            //rip output
            _proofOutput = new BindingSource();
            _proofOutput.DataSource = typeof(ComboItemTag<RipOutputMode, RipOutputMode>);

            // Labels are taken by position, so names[0] and names[1] must be the declared names of
            // Contone and EDGE in that order for each label to match its value.
            string[] names = Enum.GetNames(typeof(RipOutputMode));

            if (names != null)
            {
                string text = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(RipOutputMode), names[0]);
                _proofOutput.Add(new ComboItemTag<RipOutputMode, RipOutputMode>(RipOutputMode.Contone, text, RipOutputMode.Contone));

                text = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(RipOutputMode), names[1]);
                _proofOutput.Add(new ComboItemTag<RipOutputMode, RipOutputMode>(RipOutputMode.EDGE, text, RipOutputMode.EDGE));
            }


            // Init the combo list

            _rasterSet = new BindingSource();
            _rasterSet.DataSource = typeof(ComboItemTag<Guid, IScreenSet>);

            // Each entry pairs the set's ID as value, its name as display text and the set itself
            // as tag; CreateNominalToScreenAngleMap reads the tag.
            foreach (IScreenSet screenSet in _dialogController.CPSystem.SystemPools.ScreenSetPool.ScreenSetList)
            {
                _rasterSet.Add(new ComboItemTag<Guid, IScreenSet>(screenSet.SetID, screenSet.ScreenSetName, screenSet));
            }

            comboRasterSet.DataSource = _rasterSet;
            comboRasterSet.DisplayMember = "Name";
            comboRasterSet.ValueMember = "ID";
            // Nothing is shown until InitRipOutput selects the screen set shared by the selection.
            comboRasterSet.SelectedIndex = -1;
        }

        /// <summary>
        /// Enumerates the image's channels once to count them and again to compare colors position
        /// by position. A difference in count or in the color at any position returns true, so the
        /// same colors in another order count as different.
        /// </summary>
        private bool DiffOrgChannel(IList<IChannel> orgList, IEnumerable<IChannel> iEnumerable)
        {
            IEnumerator<IChannel> enumerator = iEnumerable.GetEnumerator();

            int count = 0;
            while (enumerator.MoveNext())
            {
                count++;
            }

            if (count != orgList.Count)
            {
                return true;
            }

            enumerator = iEnumerable.GetEnumerator();

            foreach (IChannel orgListchannel in orgList)
            {
                enumerator.MoveNext();
                if (orgListchannel.ColorDefinition.ChannelColor != enumerator.Current.ColorDefinition.ChannelColor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the two lists position by position on eight properties, using exact equality
        /// for the angle and frequency values; the first difference returns true, and equal counts
        /// with no difference return false.
        /// </summary>
        private bool DiffRipChannel(IList<IScreenSetChannel> chList, IList<IScreenSetChannel> iList)
        {
            if (chList.Count != iList.Count)
            {
                return true;
            }

            for (int i = 0; i < chList.Count; i++)
            {
                if (iList[i].ChannelName != chList[i].ChannelName)
                {
                    return true;
                }
                if (iList[i].DotForm != chList[i].DotForm)
                {
                    return true;
                }
                if (iList[i].NominalScreenAngle != chList[i].NominalScreenAngle)
                {
                    return true;
                }
                if (iList[i].NominalScreenFrequency != chList[i].NominalScreenFrequency)
                {
                    return true;
                }
                if (iList[i].Resolution != chList[i].Resolution)
                {
                    return true;
                }
                if (iList[i].ScreenAngle != chList[i].ScreenAngle)
                {
                    return true;
                }
                if (iList[i].ScreenFrequency != chList[i].ScreenFrequency)
                {
                    return true;
                }
                if (iList[i].Unit != chList[i].Unit)
                {
                    return true;
                }
            }

            return false;
        }

        #region GUI Event handlers

        /// <summary>
        /// Does nothing until UpdateData has set _sendChange. Each selected image whose screen set
        /// differs from the combo's value gets the new ID, and the angle and channel lists are
        /// cleared because they describe the previous set until InitRipOutput fills them again.
        /// </summary>
        private void comboRasterSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_sendChange)
            {
                return;
            }

            IList<IJobElement> sel = GetSelection();
            if (sel == null)
            {
                return;
            }

            foreach (IJobElement jobElement in sel)
            {
                IImage im = GetRootImageFromFrame(jobElement);

                if (im != null)
                {
                    if (comboRasterSet.SelectedValue != null)
                    {
                        if (im.RipProperties.ScreenSet != (Guid)comboRasterSet.SelectedValue)
                        {
                            _comboItemList.Clear();
                            _channelList.Clear();

                            im.RipProperties.ScreenSet = (Guid)comboRasterSet.SelectedValue;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Runs on every change of Checked, programmatic ones included, since it has no _sendChange
        /// guard. Unchecking clears each selected image's screen set to Guid.Empty, empties its rip
        /// channels and sets the output mode to the enum's zero value; checking only switches the
        /// mode to EDGE.
        /// </summary>
        private void checkboxScreenSet_CheckedChanged(object sender, EventArgs e)
        {
            comboRasterSet.Enabled = checkboxScreenSet.Checked;
            rasterTableLabel.Enabled = checkboxScreenSet.Checked;
            screenTable.Enabled = checkboxScreenSet.Checked;

            IList<IJobElement> sel = GetSelection();

            if (sel != null)
            {

                foreach (IJobElement jobElement in sel)
                {
                    IImage im = GetRootImageFromFrame(jobElement);

                    if (im != null)
                    {
                        if (!checkboxScreenSet.Checked)
                        {
                            im.RipProperties.ScreenSet = Guid.Empty;
                            im.RipProperties.RipChannels.Clear();
                            im.RipProperties.RipOutputMode = 0;
                        }
                        else
                        {
                            im.RipProperties.RipOutputMode = RipOutputMode.EDGE;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the edited row's angles to the channel at the same index in every selected image,
        /// skipping images that have fewer channels than the row index needs.
        /// </summary>
        void screenTable_OnRowChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_sendChange)
            {
                return;
            }

            IList<IJobElement> selectedElements = GetSelection();

            if (selectedElements == null)
            {
                return;
            }

            foreach (IJobElement jobElement in selectedElements)
            {
                IImage im = GetRootImageFromFrame(jobElement);

                if (im != null)
                {

                    if (e.RowIndex >= 0 && e.RowIndex < im.RipProperties.RipChannels.Count)
                    {
                        // Positions the binding source on the edited row: MoveFirst goes to
                        // position 0 and the loop calls MoveNext RowIndex times, so for row 2 it
                        // moves twice and Current is the third channel.
                        _channelList.MoveFirst();
                        int i;
                        for (i = 0; e.RowIndex > i; i++)
                        {
                            _channelList.MoveNext();
                        }

                        IScreenSetChannel sc = (IScreenSetChannel)_channelList.Current;
                        // The map is rebuilt only by CreateNominalToScreenAngleMap from the
                        // selected screen set, so this lookup expects the row's nominal angle to be
                        // one of that set's nominal angles; an angle outside the set is not
                        // written.
                        double screenAngle;
                        if (_nominalToScreenAngleMap == null || !_nominalToScreenAngleMap.TryGetValue(sc.NominalScreenAngle, out screenAngle))
                        {
                            continue;
                        }
                        double nominalAngle = sc.NominalScreenAngle;

                        // For a row with nominal angle 75 and a map entry from 75 to 75.3, this
                        // writes screen angle 75.3 and nominal angle 75.
                        im.RipProperties.RipChannels[e.RowIndex].SetScreenAngles(screenAngle, nominalAngle);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// F1 opens context help for this control and returns true so the key is not passed on;
        /// other keys get the default handling.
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

        #region Data
        private IDialogController<IJobElement> _dialogController;
        /// <summary>
        /// Starts false, so the combo and row handlers write nothing until the first UpdateData
        /// completes.
        /// </summary>
        private bool _sendChange;

        private BindingSource _proofOutput;
        private BindingSource _rasterSet;
        private BindingSource _comboItemList;
        private BindingSource _channelList;
        /// <summary>
        /// Keyed by nominal screen angle, holding the screen angle of the first channel with that
        /// nominal in the selected set; null after CleanUp.
        /// </summary>
        private Dictionary<double, double> _nominalToScreenAngleMap;
        #endregion
    }
}
