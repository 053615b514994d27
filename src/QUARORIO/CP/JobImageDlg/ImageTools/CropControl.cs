/*
 * Lets the user crop the images inside the currently selected frames by editing their layout's
 * left, top, right and bottom margins through three interchangeable panels (border, two points,
 * width/height), and by choosing a bounding-box mode for images that ImageTool.IsRipCandidate
 * accepts. Init(controller) has to run before Activate, which logs the control into the GUI
 * updater and attaches the edit handlers. UpdateData then calls RefreshControls, which rebuilds
 * _selectedImages under _selectedListLock and loads values and limits into the panels through
 * SetCropValues and UpdateMinMaxValues. Each edit handler takes a snapshot of that list and writes
 * every element's layout inside one bundler transaction, while _inRefresh and RemoveContolEvents
 * keep the control's own value updates from flowing back into the layouts.
 */
#region using
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.Layout;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Dialog;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using BasicTools.Help;
#endregion

namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    /// <summary>
    /// Main Interface for Crop control tab
    /// </summary>
    [QUARORIOContextHelp("18")]
    public partial class CropControl : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        /// <summary>
        /// Set only by Init(controller). Every handler that reaches CPSystem, Bundler, GUIUpdater
        /// or SelectionProvider dereferences it without a check, except GetSelection, so
        /// Init(controller) must come before Activate or any user edit.
        /// </summary>
        private IDialogController<IJobElement> _dialogController;

        #region Members

        private readonly System.Guid _controlID = new System.Guid("{AD1B3D02-CE51-49d2-A292-3CAE5789C550}");
        /// <summary>
        /// The constructor adds the crop update group as the single entry, and GroupIDList hands
        /// this same list out by reference.
        /// </summary>
        private readonly List<UpdateGroup> _groupIDList = new List<UpdateGroup>();

        /// <summary>
        /// Holds images, not the frames that were selected: RefreshControls fills it with each
        /// frame's first child. Every read or write goes through _selectedListLock, and handlers
        /// work on copies from GetSelectedListSnapshot.
        /// </summary>
        private IList<IJobElement> _selectedImages = new List<IJobElement>();
        private readonly object _selectedListLock = new object();

        /// <summary>
        /// True while RefreshControls pushes values into child controls. The edit handlers and the
        /// bounding-box handler return at once while it is set, so values written by the code are
        /// not treated as user edits and copied back into layouts.
        /// </summary>
        private bool _inRefresh;

        // the last focused StringEdit
        private StringEdit _lastFocusedStringEdit;

        /// <summary>
        /// The combo box stores only the localized texts, so _comboBoxMode_SelectedIndexChanged and
        /// RefreshControls find a mode by comparing texts against these values; each mode's text
        /// therefore has to be distinct for the lookup to find the intended mode.
        /// </summary>
        private readonly Dictionary<CropMode, string> _cropModes = new Dictionary<CropMode, string>();
        /// <summary>
        /// Holds the active crop mode. Its CropModeChanged event is hooked in Init and drives the
        /// picture and panel switching in _state_CropModeChanged.
        /// </summary>
        private readonly CropModeController _state = new CropModeController();
        #endregion

        #region Construction

        public CropControl()
        {
            InitializeComponent();

            // The control stays disabled until RefreshControls finds at least one image in the
            // selection.
            Enabled = false;

            // Init runs after InitializeComponent, so the designer has already wired
            // _comboBoxMode_SelectedIndexChanged when Init selects the first mode.
            Init();
            _groupIDList.Add(UpdateGroup.CropCocntrol);
        }
        #endregion

        #region Implementation of IControlExtender

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public bool UICheckerEnable
        {
            get { return true; }
            set { throw new Exception("The method or operation is not implemented."); }
        }


        /// <summary>
        /// The filter is ignored: any update rebuilds everything from the current selection, and
        /// RefreshControls itself moves the work to the UI thread when called from elsewhere.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, new EventArgs());
        }

        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;
            // These are starting units only; SetCropValues later replaces them with the unit of
            // the first selected image's layout.
            _cropBorderControl.Unit = _dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
            _cropTwoPointsControl.Unit = _dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
            _cropWidthHeightControl.Unit = _dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
            // The index is the enum value cast to int, so the bounding-box combo's item order must
            // match BoundingBoxType's numeric values; None is the starting choice.
            _cropBoundingBox._comboBoxMode.SelectedIndex = (int) BoundingBoxType.None;
        }
        #endregion

        public void Activate()
        {
            // logi to GUI updater
            _dialogController.GUIUpdater.LogIn(this);

            // A usage-tracking event is sent on every activation.
            _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents, EventName.CropControlActivation);

            // AddContolEvents detaches before attaching, so activating twice does not make each
            // edit write twice.
            AddContolEvents();
        }

        public void DeActivate()
        {
            // After log-out and handler removal, panel edits no longer reach the layouts until the
            // next Activate.
            _dialogController.GUIUpdater.LogOut(this);

            RemoveContolEvents();
        }


        /// <summary>
        /// event handler for the reset button
        /// </summary>
        private void _buttonReset_Click(object sender, EventArgs e)
        {
            DoReset();
        }

        /// <summary>
        /// sets the crop values to 0 and resets the bounding box of the selected images
        /// </summary>
        public void DoReset()
        {
            // Sets all four margins to zero on every selected image. For rip candidates it also
            // returns the media box to None and recomputes the bounding box. All writes share one
            // bundler transaction, and any exception from any step is caught and ignored, so the
            // method never throws to the button handler.
            try
            {
                // The loop works on an array copied under the lock, so layout setters run without
                // holding _selectedListLock.
                var selectedSnapshot = GetSelectedListSnapshot();

                using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
                {
                    foreach (var foos in selectedSnapshot)
                    {
                        foos.Layout.Left = foos.Layout.Right = foos.Layout.Top = foos.Layout.Bottom = 0;

                        // Only rip candidates get their media box reset; other images keep theirs
                        // and only lose their margins.
                        if (foos is IImage image && QUARORIO.CPTypes.Helpers.ImageTool.IsRipCandidate(image))
                        {
                            foos.Layout.MediaBox = BoundingBoxType.None;
                            BoundingBox.SetBoundingBoxForElement(image, _dialogController.CPSystem.SystemPools.Units.GetPoolDic(), _dialogController.CPSystem.Interop.HFTools);
                        }
                    }
                }                
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// crops the single selected image to its size
        /// </summary>
        private void _buttonCropToSize_Click(object sender, EventArgs e)
        {
            // Crop-to-size acts only when exactly one image is selected, which matches
            // RefreshControls enabling the button only for a count of one. The element is read
            // under the lock, and the cropper runs outside it.
            IJobElement folder = null;
            lock (_selectedListLock)
            {
                if (_selectedImages != null && _selectedImages.Count == 1)
                {
                    folder = _selectedImages[0];
                }
            }

            if (folder != null)
            {
                ImageCrop.ImageToSizeCropper.CropImageToSize(folder, _dialogController.CPSystem);
            }
        }

        /// <summary>
        /// event handler for crop mode change
        /// </summary>
        private void _state_CropModeChanged(object sender, CropModeEventArgs args)
        {
            switch (args.CropMode)
            {
                case CropMode.TwoPoints:
                    break;

                case CropMode.WidthHeight:
                    break;

                case CropMode.Border:
                    break;
                default:
                    break;
            }
                        
            // Both helpers read _state.CropMode, so they reflect the mode that was just set.
            SetCropModeImage();
            ShowCropModeControl();
        }


        /// <summary>
        /// event handler for the combo box selection index change
        /// </summary>
        private void _comboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reverse lookup from the chosen text to its CropMode. If no item is selected,
            // SelectedItem is null and ToString throws; the catch swallows that and the mode stays
            // as it was.
            try
            {
                // select the user interface mode from popup list box 
                foreach (var pair in _cropModes)
                {
                    if (pair.Value == _comboBoxMode.SelectedItem.ToString())
                    {
                        _state.CropMode = pair.Key;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// event handler for bounding box mode combo box selection index change
        /// </summary>
        private void _comboBoxBoundingBoxMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // RefreshControls sets this combo's SelectedIndex itself, so the flag stops that
            // change from being written back into every image.
            if (_inRefresh)
                return;

            // Only typed combo items carry a bounding-box value; anything else skips the layout
            // writes but still refreshes the controls.
            if (_cropBoundingBox._comboBoxMode.SelectedItem is ComboItem<BoundingBoxType> comboItem)
            {
                var bb = comboItem.ID;

                var selectedSnapshot = GetSelectedListSnapshot();

                using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
                {
                    foreach (var baa in selectedSnapshot)
                    {
                        // Images that are not rip candidates are skipped. Because RefreshControls
                        // disables this combo when such an image or mixed media boxes are
                        // selected, a choice made through the UI reaches a uniform set of images.
                        if (baa is IImage image && QUARORIO.CPTypes.Helpers.ImageTool.IsRipCandidate(image))
                        {
                            baa.Layout.MediaBox = bb;
                            BoundingBox.SetBoundingBoxForElement(image, _dialogController.CPSystem.SystemPools.Units.GetPoolDic(), _dialogController.CPSystem.Interop.HFTools);
                        }
                    }
                }
            }

            // update controls
            RefreshControls(this, EventArgs.Empty);
        }


        /// <summary>
        /// control for border crop top has changed
        /// </summary>
        private void Border_Top_Changed(object sender, EventArgsDoubleValue e)
        {
            // Each border handler records which edit fired, then writes the entered value into the
            // same margin of every selected image in one transaction.
            if (_inRefresh)
                return;

            // RefreshControls compares the focused edit with this field and restores focus only
            // when they differ.
            _lastFocusedStringEdit = _cropBorderControl._stringEditTop;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image in list
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        // The tracking event is sent once per image, not once per edit. A failure
                        // there is logged and does not stop the layout write that follows.
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch (Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // No clamping happens here; the allowed range is the MaxVal that
                    // UpdateMinMaxValues set on the edit.
                    t.Layout.Top = e.val;
                }
            }
        }

        /// <summary>
        /// control for border crop right has changed
        /// </summary>
        private void Border_Right_Changed(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            _lastFocusedStringEdit = _cropBorderControl._stringEditRight;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image in list
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch (Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // The right margin is measured inward from the right edge of the layout's full
                    // width.
                    t.Layout.Right = e.val;
                }
            }
        }

        /// <summary>
        /// control for border crop left has changed
        /// </summary>
        private void Border_Left_Changed(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            _lastFocusedStringEdit = _cropBorderControl._stringEditLeft;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image in list
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch (Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // The left margin is measured inward from the left edge.
                    t.Layout.Left = e.val;
                }
            }
        }

        /// <summary>
        /// control for border crop bottom has changed
        /// </summary>
        private void Border_Bottom_Changed(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            _lastFocusedStringEdit = _cropBorderControl._stringEditBottom;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image in list
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch(Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // The bottom margin is measured upward from the bottom edge of the layout's
                    // full height.
                    t.Layout.Bottom = e.val;
                }
            }
        }

        /// <summary>
        /// control for two points crop height has changed
        /// </summary>
        private void TwoP_Height_Changed(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            // In two-points mode, Height is the visible height below the fixed top margin, so the
            // handler solves for the bottom margin.
            _lastFocusedStringEdit = _cropTwoPointsControl._stringEditHeight;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction) _dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image in list
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch (Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // The bottom margin is derived so that Top + height + Bottom equals the full
                    // Height. For example, with Height 100, Top 10 and an entered height of 60,
                    // Bottom = 100 − (60 + 10) = 30, and the visible strip spans from 10 to 70.
                    t.Layout.Bottom = t.Layout.Height - (e.val + t.Layout.Top);
                }
            }
        }

        /// <summary>
        /// control for two points crop width has changed
        /// </summary>
        private void TwoP_Width_Changed(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            _lastFocusedStringEdit = _cropTwoPointsControl._stringEditWidth;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image in list
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch (Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // Same relation horizontally. For example, with Width 200, Left 20 and an
                    // entered width of 150, Right = 200 − (150 + 20) = 30.
                    t.Layout.Right = t.Layout.Width - (e.val + t.Layout.Left);
                }
            }
        }

        /// <summary>
        /// control for two points crop x has changed
        /// </summary>
        private void TwoP_X_Changed(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            // save last focused stringedit
            _lastFocusedStringEdit = _cropTwoPointsControl._stringEditX;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image in list
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch (Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // Only Left changes and Right is kept, so moving X changes the visible width
                    // by the same amount rather than shifting the crop area; SetCropValues
                    // recomputes the width shown after the next refresh.
                    t.Layout.Left = e.val;
                }
            }
        }

        /// <summary>
        /// control for two points crop y has changed
        /// </summary>
        private void TwoP_Y_Changed(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh) return;

            _lastFocusedStringEdit = _cropTwoPointsControl._stringEditY;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image in list
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch (Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // As with X, only Top changes; Bottom stays put, so the visible height shrinks
                    // or grows.
                    t.Layout.Top = e.val;
                }
            }
        }

        /// <summary>
        /// control for width height crop height has changed
        /// </summary>
        private void WH_Height_Changed(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh) return;

            // The width/height panel uses the same formulas as the two-points size fields but has
            // no X/Y fields, so it changes only the bottom and right margins.
            _lastFocusedStringEdit = _cropWidthHeightControl._stringEditHeight;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image in list
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch (Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // Top stays fixed and the bottom margin absorbs the change, e.g. Height 100,
                    // Top 0, entered 80 gives Bottom 20.
                    t.Layout.Bottom = t.Layout.Height - (e.val + t.Layout.Top);
                }
            }
        }

        /// <summary>
        /// control for width height crop width has changed
        /// </summary>
        private void WH_Width_Changed(object sender, EventArgsDoubleValue e)
        {
            if (_inRefresh)
                return;

            _lastFocusedStringEdit = _cropWidthHeightControl._stringEditWidth;

            var selectedSnapshot = GetSelectedListSnapshot();

            //action from GUI - transaction
            using (((IBundlerTransaction)_dialogController.Bundler).CreateTransaction("CropControl"))
            {
                // process every image intlist
                foreach (var t in selectedSnapshot)
                {
                    try
                    {
                        _dialogController.CPSystem.Revulytics.TrackEvent(EventGroup.Documents,
                            EventName.ImageParameterChanging);
                    }
                    catch (Exception ex)
                    {
                            global::BasicTools.Logging.Logging.LogException(ex);
                    }
                    // Left stays fixed and the right margin absorbs the change, e.g. Width 200,
                    // Left 0, entered 120 gives Right 80.
                    t.Layout.Right = t.Layout.Width - (e.val + t.Layout.Left);
                }
            }
        }

        /// <summary>
        /// configures the controls
        /// </summary>
        private void Init()
        {
            // Every CropMode value is enumerated, but only the three handled below get an entry;
            // any other value never appears in the combo box.
            var modes = Enum.GetValues(typeof(CropMode));

            // The dictionary is emptied first because Add throws on a key that is already present.
            _cropModes.Clear();

            // hook up crop change mode events
            _state.CropModeChanged += _state_CropModeChanged;

            foreach (CropMode figure in modes)
            {
                switch (figure)
                {
                    case CropMode.TwoPoints:
                        _cropModes.Add(figure, Resources.CropMode_TwoPoints);
                        break;
                    case CropMode.WidthHeight:
                        _cropModes.Add(figure, Resources.CropMode_WidthHeight);
                        break;
                    case CropMode.Border:
                        _cropModes.Add(figure, Resources.CropMode_Borders);
                        break;
                }
            }

            foreach (var pair in _cropModes)
            {
                // Combo indices follow the order in which the dictionary enumerates its entries.
                _comboBoxMode.Items.Add(pair.Value);
            }

            // Selecting the first item raises _comboBoxMode_SelectedIndexChanged, which sets
            // _state.CropMode and, through the CropModeChanged handler hooked above, shows the
            // matching picture and panel.
            _comboBoxMode.SelectedIndex = 0;
            // The bounding-box handler is attached only in AddContolEvents, so this selection
            // writes nothing to layouts.
            _cropBoundingBox._comboBoxMode.SelectedIndex = (int)BoundingBoxType.None;
            Enabled = false;
        }

        /// <summary>
        /// sets the values in the boundingbox based on the selected images,
        /// enables/disables the form depending if an images is selected
        /// </summary>
        private void RefreshControls(object sender, EventArgs e)
        {
            // Three outcomes: null is handled by waiting for HandleCreated and refreshing then;
            // true reposts the call to the UI thread; false continues here on the UI thread.
            bool? invokeCheck = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);
            if (null == invokeCheck)
            {
                // OnHandleCreated detaches itself before it reruns this method.
                HandleCreated += OnHandleCreated;

                return;
            }

            if (invokeCheck == true)
            {
                // BeginInvoke is asynchronous, so the caller returns before the refresh has run.
                BeginInvoke(new EventHandler(RefreshControls), new object[] { sender, e });
                return;
            }

            // Set before any child value changes. Every return path below clears it again.
            _inRefresh = true;

            lock (_selectedListLock)
            {
                // The list is cleared and rebuilt while the lock is held, so
                // GetSelectedListSnapshot never copies a partly built list.
                _selectedImages.Clear();

                // restore last focused stringedit
                StringEdit oldSE = null;
                // The focus search looks one level into each direct child panel for a focused
                // StringEdit, then records the innermost focused control of that panel so focus
                // can be put back after the values are rewritten.
                Control innerControl = null;
                foreach (Control contr in this.Controls)
                {
                    if (contr.ContainsFocus)
                    {
                        foreach (Control c in contr.Controls)
                        {
                            if (c.ContainsFocus && c is StringEdit)
                            {
                                oldSE = c as StringEdit;

                                // If focus sits in the edit the user last changed, nothing is
                                // restored; restoring happens only when focus is in a different
                                // edit.
                                if (_lastFocusedStringEdit == oldSE)
                                    oldSE = null;

                                innerControl = GetFocusedControl(contr);
                                break;
                            }
                        }
                    }
                }

                // get the current selection
                var selection = GetSelection();

                // nothing selected
                if (selection == null)
                {
                    // GetSelection returns null for a missing controller, a failed read or an
                    // empty selection. The form is disabled and _selectedImages is left empty.
                    Enabled = false;
                    _inRefresh = false;
                    return;
                }
                
                // doIt marks that bb already holds the first image's media box, and each later
                // image is compared with it. For example, images with media boxes A, A, B end with
                // differentBoundingBoxes true.
                var differentBoundingBoxes = false;
                bool doIt = false;
                BoundingBoxType bb = BoundingBoxType.None;

                foreach (IJobElement item in selection)
                {
                    // only images are supported, so get the images from the frames
                    if (item is IFrame)
                    {
                        // Only frames count, and only their first child when it is an image; other
                        // selected elements contribute nothing.
                        if (((IChilds)item).ReadOnlyChildsList[0] is IImage image)
                        {
                            if (doIt)
                            {
                                if (bb != image.Layout.MediaBox)
                                {
                                    differentBoundingBoxes = true;
                                }
                            }
                            else
                            {
                                bb = image.Layout.MediaBox;

                                doIt = true;
                            }

                            _selectedImages.Add((IJobElement)((IChilds)item).ReadOnlyChildsList[0]);

                            // A non-rip image takes the same path as mixed media boxes: the
                            // bounding-box combo is reset to None and disabled.
                            if (!QUARORIO.CPTypes.Helpers.ImageTool.IsRipCandidate(image))
                            {
                                differentBoundingBoxes = true;
                            }
                        }
                    }
                }

                if (differentBoundingBoxes)
                {
                    // Setting the index may raise the bounding-box handler, which returns early
                    // because _inRefresh is true.
                    _cropBoundingBox._comboBoxMode.SelectedIndex = (int) BoundingBoxType.None;
                    _cropBoundingBox.Enabled = false;
                }
                else
                {
                    _cropBoundingBox.Enabled = true;
                    // The media box is cast to a combo index, which relies on items being ordered
                    // by enum value.
                    _cropBoundingBox._comboBoxMode.SelectedIndex = (int) bb;
                }

                // nothing selected, disable the form and return
                if (_selectedImages.Count <= 0)
                {
                    // This path is reached when the selection held no frames with images, even
                    // though GetSelection returned items.
                    Enabled = false;
                    _inRefresh = false;
                    return;
                }

                Enabled = true;
                // set crop mode to Border if its more than one image selected
                if (_selectedImages.Count > 1)
                {
                    // With several images, the border mode's text is selected. Through
                    // _comboBoxMode_SelectedIndexChanged this updates _state and the visible
                    // panel.
                    foreach (var pair in _cropModes)
                    {
                        if (pair.Key == CropMode.Border)
                        {
                            _comboBoxMode.SelectedItem = pair.Value;
                            break;
                        }
                    }
                }

                // allow crop to size only one image is selected
                _buttonCropToSize.Enabled = _selectedImages.Count == 1;

                // configure the controls
                SetCropValues();

                // SetCropValues has just rewritten the edit texts, so the previously focused edit
                // gets its text selected and the innermost focused control is focused again.
                if (oldSE != null)
                {
                    oldSE.SelectAll();

                    if (innerControl != null)
                    {
                        innerControl.Select();
                        innerControl.Focus();
                        if (innerControl is NumericUpDown)
                        {
                            ((NumericUpDown)innerControl).Select();
                        }
                    }
                }
            }
            _inRefresh = false;
        }

        /// <summary>
        /// Depth-first search: returns c if it has focus, otherwise the first focused descendant,
        /// or null when nothing beneath c has focus.
        /// </summary>
        private Control GetFocusedControl(Control c)
        {
            if (c.Focused)
                return c;

            foreach (Control cc in c.Controls)
            {
                if (cc.Focused)
                    return cc;

                var res = GetFocusedControl(cc);
                if (res != null)
                    return res;
            }

            return null;
        }

        private void OnHandleCreated(object sender, EventArgs e)
        {
            // Detaches first so a later handle re-creation does not rerun the refresh through this
            // subscription.
            HandleCreated -= OnHandleCreated;
            RefreshControls(sender, e);
        }

        /// <summary>
        /// gets the current selection, 
        /// returns null if the selection could not be read or if there is no selection
        /// </summary>
        /// <returns>list of selected elements or null</returns>
        private IList<IJobElement> GetSelection()
        {
            // A null controller means Init(controller) has not run yet; callers treat null as
            // nothing selected.
            if (_dialogController == null)
                return null;

            // The list is passed by ref, so the provider may fill it or replace it. The result is
            // used only when the call reports success and the list holds at least one element.
            IList<IJobElement> selectedList = new List<IJobElement>();

            // get the current selection
            if (_dialogController.SelectionProvider.GetSelection(ref selectedList).Succeeded && selectedList.Count > 0)
            {
                return selectedList;
            }

            return null;
        }

        /// <summary>
        /// sets all Crop values(left/top/right/bottom etc.) for all crop modes based on the first image in <see cref="_selectedImages"/>
        /// </summary>
        private void SetCropValues()
        {
            // Values shown come from the first image only; the other images matter only through
            // the equality test below.
            ILayout layout;
            // areDiff starts true and becomes false at the first image whose left, right, top or
            // bottom differs from the first image's. With one image it stays true, and the margin
            // panels are enabled only while it is true.
            var areDiff = true;

            lock (_selectedListLock)
            {
                if (_selectedImages == null || _selectedImages.Count == 0)
                {
                    return;
                }

                layout = _selectedImages[0].Layout;

                if (_selectedImages.Count > 1)
                {
                    for (var i = 1; i < _selectedImages.Count; i++)
                    {
                        if (_selectedImages[i].Layout.Left != layout.Left ||
                            _selectedImages[i].Layout.Right != layout.Right ||
                            _selectedImages[i].Layout.Top != layout.Top || _selectedImages[i].Layout.Bottom != layout.Bottom)
                        {
                            areDiff = false;
                            break;
                        }
                    }
                }
            }

            // Handlers are detached while values and limits are written, so these writes do not
            // fire edit handlers and change layouts; AddContolEvents at the end attaches them
            // again.
            RemoveContolEvents();

            // enable border only if there is no difference


            // enable controls if images have same media box
            if (((ComboItem<BoundingBoxType>)_cropBoundingBox._comboBoxMode.SelectedItem).ID != BoundingBoxType.None)
            {
                // Any media box other than None locks all three margin panels and the mode combo,
                // so margins cannot be edited while a bounding box is in use.
                _cropBorderControl.Enabled = false;
                _cropTwoPointsControl.Enabled = false;
                _cropWidthHeightControl.Enabled = false;
                _comboBoxMode.Enabled = false;
            }
            else
            {
                _cropBorderControl.Enabled = areDiff;
                _cropTwoPointsControl.Enabled = areDiff;
                _cropWidthHeightControl.Enabled = areDiff;
                _comboBoxMode.Enabled = true;
            }

            // Visible size after cropping. For example, Width 200 with Left 20 and Right 30 gives
            // 150; Height 100 with Top 10 and Bottom 30 gives 60.
            var modifiedWidth = layout.Width - (layout.Left + layout.Right);
            var modifiedHeight = layout.Height - (layout.Top + layout.Bottom);

            UpdateMinMaxValues();

            // The unit pool tells GetLayoutUnit which length unit the first image's layout uses;
            // all three panels show that unit.
            var units = _dialogController.CPSystem.SystemPools.Units.GetPoolDic();

            // set length unit of the layout
            _cropBorderControl.Unit = layout.GetLayoutUnit(units).ToString();
            _cropTwoPointsControl.Unit = layout.GetLayoutUnit(units).ToString();
            _cropWidthHeightControl.Unit = layout.GetLayoutUnit(units).ToString();


            // set values
            // border
            _cropBorderControl._stringEditBottom.Value = layout.Bottom;
            _cropBorderControl._stringEditLeft.Value = layout.Left;
            _cropBorderControl._stringEditRight.Value = layout.Right;
            _cropBorderControl._stringEditTop.Value = layout.Top;

            // double points
            _cropTwoPointsControl._stringEditX.Value = layout.Left;
            // X and Y are the left and top margins, and Width and Height are the visible size: the
            // inverse of the TwoP handlers' formulas.
            _cropTwoPointsControl._stringEditY.Value = layout.Top;
            _cropTwoPointsControl._stringEditWidth.Value = modifiedWidth;
            _cropTwoPointsControl._stringEditHeight.Value = modifiedHeight;
            // width/height
            _cropWidthHeightControl._stringEditWidth.Value = modifiedWidth;
            _cropWidthHeightControl._stringEditHeight.Value = modifiedHeight;

            // Attaches the edit handlers again even if none were attached before this call.
            AddContolEvents();
        }

        /// <summary>
        /// sets the minimum and maximum values in the StringEdits based on <see cref="_selectedImages"/>
        /// </summary>
        private void UpdateMinMaxValues()
        {
            // The maximums start at double.MaxValue and shrink to the smallest Width and Height
            // across all selected images, so every limit fits the smallest image. The margins used
            // in the formulas come from the first image.
            var maxWidth = double.MaxValue;
            var maxHeight = double.MaxValue;

            // One point is the smallest visible size left after cropping. It is converted into the
            // layout's unit, for example to about 0.353 when that unit is millimetres.
            double minValue = 1;

            ILayout layout;

            lock (_selectedListLock)
            {
                if (_selectedImages == null || _selectedImages.Count == 0)
                {
                    return;
                }

                foreach (var item in _selectedImages)
                {
                    if (item.Layout.Width < maxWidth)
                    {
                        maxWidth = item.Layout.Width;
                    }
                    if (item.Layout.Height < maxHeight)
                    {
                        maxHeight = item.Layout.Height;
                    }
                }

                layout = _selectedImages[0].Layout;
            }

            var mm = _dialogController.CPSystem.SystemPools.Units.GetPoolDic();
            var curUnit = layout.GetLayoutUnit(mm);

            if (curUnit != LengthUnit.Point)
            {
                minValue = UnitConverter.Convert(minValue, LengthUnit.Point, curUnit);
            }

            // border crop control
            _cropBorderControl._stringEditBottom.MaxVal = maxHeight - (layout.Top + minValue);
            // Each border's maximum keeps the opposite margin plus minValue visible. For example,
            // with height 100, Bottom 20 and minValue 1, Top may reach 100 − (20 + 1) = 79.
            _cropBorderControl._stringEditTop.MaxVal = maxHeight - (layout.Bottom + minValue);
            _cropBorderControl._stringEditRight.MaxVal = maxWidth - (layout.Left + minValue);
            _cropBorderControl._stringEditLeft.MaxVal = maxWidth - (layout.Right + minValue);

            // two points crop control
            _cropTwoPointsControl._stringEditY.MaxVal = maxHeight - (layout.Bottom + minValue);
            // X and Y follow the same limits as the left and top borders.
            _cropTwoPointsControl._stringEditX.MaxVal = maxWidth - (layout.Right + minValue);
            // The size fields may grow up to the remaining extent after the fixed margin, e.g.
            // width 200 with Left 20 allows 180, and may not drop below minValue.
            _cropTwoPointsControl._stringEditWidth.MaxVal = maxWidth - (layout.Left);
            _cropTwoPointsControl._stringEditHeight.MaxVal = maxHeight - (layout.Top);
            _cropTwoPointsControl._stringEditWidth.MinVal = minValue;
            _cropTwoPointsControl._stringEditHeight.MinVal = minValue;

            // width height crop control
            _cropWidthHeightControl._stringEditWidth.MaxVal = maxWidth - (layout.Left);
            // Same limits as the two-points size fields, since both panels derive the bottom and
            // right margins the same way.
            _cropWidthHeightControl._stringEditHeight.MaxVal = maxHeight - (layout.Top);
            _cropWidthHeightControl._stringEditWidth.MinVal = minValue;
            _cropWidthHeightControl._stringEditHeight.MinVal = minValue;
        }

        /// <summary>
        /// sets the image to be displayed in the CropModeCombobox
        /// </summary>
        private void SetCropModeImage()
        {
            // The picture that was replaced is disposed only when it differs from the new one. The
            // default case leaves the box empty.
            var oldimage = _pictureBoxCutMode.Image;

            switch (_state.CropMode)
            {
                case CropMode.TwoPoints:
                    _pictureBoxCutMode.Image = QUARORIO.CP.Properties.Resources.Beschneiden_Zwei_Punkte;
                    break;

                case CropMode.WidthHeight:
                    _pictureBoxCutMode.Image = QUARORIO.CP.Properties.Resources.Beschneiden_Breite_Hoehe;
                    break;

                case CropMode.Border:
                    _pictureBoxCutMode.Image = QUARORIO.CP.Properties.Resources.Beschneiden_Raender;
                    break;
                default:
                    _pictureBoxCutMode.Image = null;
                    break;
            }

            if (oldimage != _pictureBoxCutMode.Image)
            {
                if (oldimage != null)
                {
                    oldimage.Dispose();
                }
            }
        }

        /// <summary>
        /// switches the corp area panel based on the selected <see cref="_state.CropMode"/>
        /// </summary>
        private void ShowCropModeControl()
        {
            // Each known mode shows exactly one panel. The width/height panel is narrower, so the
            // buttons move left to x 400 instead of 490. An unknown mode leaves visibility and
            // positions as they were.
            switch (_state.CropMode)
            {

                case CropMode.TwoPoints:
                    _cropBorderControl.Visible = false;
                    _cropTwoPointsControl.Visible = true;
                    _cropWidthHeightControl.Visible = false;
                    _buttonReset.Location = new Point(490, 15);
                    _buttonCropToSize.Location = new Point(490, 60);
                    break;

                case CropMode.WidthHeight:
                    _cropBorderControl.Visible = false;
                    _cropTwoPointsControl.Visible = false;
                    _cropWidthHeightControl.Visible = true;
                    _buttonReset.Location = new Point(400, 15);
                    _buttonCropToSize.Location = new Point(400, 60);
                    break;

                case CropMode.Border:
                    _cropBorderControl.Visible = true;
                    _cropTwoPointsControl.Visible = false;
                    _cropWidthHeightControl.Visible = false;
                    _buttonReset.Location = new Point(490, 15);
                    _buttonCropToSize.Location = new Point(490, 60);
                    break;
            }
        }

        void AddContolEvents()
        {
            // Removing first keeps each handler attached at most once, however often Activate or
            // SetCropValues call this.
            RemoveContolEvents();
            // add border crop events
            _cropBorderControl._stringEditBottom.DoubleChanged += Border_Bottom_Changed;
            _cropBorderControl._stringEditLeft.DoubleChanged += Border_Left_Changed;
            _cropBorderControl._stringEditRight.DoubleChanged += Border_Right_Changed;
            _cropBorderControl._stringEditTop.DoubleChanged += Border_Top_Changed;

            // add two points crop events
            _cropTwoPointsControl._stringEditHeight.DoubleChanged += TwoP_Height_Changed;
            _cropTwoPointsControl._stringEditWidth.DoubleChanged += TwoP_Width_Changed;
            _cropTwoPointsControl._stringEditX.DoubleChanged += TwoP_X_Changed;
            _cropTwoPointsControl._stringEditY.DoubleChanged += TwoP_Y_Changed;

            // add width height crop events
            _cropWidthHeightControl._stringEditHeight.DoubleChanged += WH_Height_Changed;
            _cropWidthHeightControl._stringEditWidth.DoubleChanged += WH_Width_Changed;

            // add combobox events
            _cropBoundingBox._comboBoxMode.SelectedIndexChanged += _comboBoxBoundingBoxMode_SelectedIndexChanged;
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so this may be called repeatedly,
        /// as SetCropValues and AddContolEvents do.
        /// </summary>
        void RemoveContolEvents()
        {
            // remove border crop events
            _cropBorderControl._stringEditBottom.DoubleChanged -= Border_Bottom_Changed;
            _cropBorderControl._stringEditLeft.DoubleChanged -= Border_Left_Changed;
            _cropBorderControl._stringEditRight.DoubleChanged -= Border_Right_Changed;
            _cropBorderControl._stringEditTop.DoubleChanged -= Border_Top_Changed;

            // remove two points crop events
            _cropTwoPointsControl._stringEditHeight.DoubleChanged -= TwoP_Height_Changed;
            _cropTwoPointsControl._stringEditWidth.DoubleChanged -= TwoP_Width_Changed;
            _cropTwoPointsControl._stringEditX.DoubleChanged -= TwoP_X_Changed;
            _cropTwoPointsControl._stringEditY.DoubleChanged -= TwoP_Y_Changed;

            // remove width height crop events
            _cropWidthHeightControl._stringEditHeight.DoubleChanged -= WH_Height_Changed;
            _cropWidthHeightControl._stringEditWidth.DoubleChanged -= WH_Width_Changed;

            // remove combobox events
            _cropBoundingBox._comboBoxMode.SelectedIndexChanged -= _comboBoxBoundingBoxMode_SelectedIndexChanged;
        }

        /// <summary>
        /// gets a lock free snapshot of the selection
        /// </summary>
        private IJobElement[] GetSelectedListSnapshot()
        {
            // The copy is made under the lock, so callers iterate it while RefreshControls may
            // clear and rebuild the live list. A null list yields an empty array.
            lock (_selectedListLock)
            {
                return _selectedImages != null ? _selectedImages.ToArray() : new IJobElement[0];
            }
        }

        #region extra help

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 pressed anywhere inside this control opens context help for it, and returning
            // true stops further handling of the key.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        #endregion
    }
}
