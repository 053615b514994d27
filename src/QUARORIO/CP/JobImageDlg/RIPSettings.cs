/*
 * Shows and edits the RIP settings (resolution, its unit, antialiasing with its quality and
 * filter, and the Photoshop EPS option) of the images the dialog has selected, or of every image
 * frame of the job when no image settings come from the selection. RefreshControls fills the
 * controls from the first image's settings. ControlValueChanged writes only the changed setting to
 * every image in that same set. The _refreshing flag keeps the controls' own change events from
 * writing back while they are being filled, and ReadOnly turns all writing off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.Types;
using QUARORIO.Dialog;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.InvokeCheck;

namespace QUARORIO.CP.JobImageDlg
{
    /// <summary>
    /// The job dialog's RIP settings page: resolution and its unit, antialiasing (quality and
    /// filter) and whether Photoshop EPS files are ripped, for the selected images (all images of
    /// the job when none is selected). The first image's settings are shown; a change is written
    /// to every one of the images. ReadOnly shows the settings without letting them change.
    /// </summary>
    public class RIPSettings : UserControl, IDialogControlInit<IJobElement>, IControlExtender
    {
        private readonly Guid _controlID = Guid.NewGuid();
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        /// <summary>
        /// Only stored and returned; nothing in this class reads it.
        /// </summary>
        private bool _uiCheckerEnable;
        private IDialogController<IJobElement> _dialogController;
        /// <summary>
        /// True while RefreshControls fills the controls; their change events fire then too, and
        /// ControlValueChanged must not write those values to the images.
        /// </summary>
        private bool _refreshing;
        /// <summary>
        /// When set, ControlValueChanged writes nothing and the table is disabled.
        /// </summary>
        private bool _readOnly;

        private readonly TableLayoutPanel _table;
        private readonly NumericUpDown _resolution;
        private readonly ComboBox _resolutionUnit;
        private readonly CheckBox _antialiasing;
        private readonly NumericUpDown _antialiasingQuality;
        private readonly ComboBox _antialiasingFilter;
        private readonly CheckBox _dontRipPhotoshopEps;

        public RIPSettings()
        {
            _groupIDList.Add(UpdateGroup.RIP);

            _table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

            // Resolution is a whole number from 1 to 10000 and antialiasing quality one from 1 to
            // 16; RefreshControls clamps stored values into these ranges.
            _resolution = new NumericUpDown { Minimum = 1, Maximum = 10000, DecimalPlaces = 0, Width = 120 };
            // Both lists are bound to every value of their enum, so SelectedItem takes and returns
            // the enum value itself.
            _resolutionUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120, DataSource = Enum.GetValues(typeof(ResolutionUnit)) };
            _antialiasing = new CheckBox { Text = Resources.Antialiasing, AutoSize = true };
            _antialiasingQuality = new NumericUpDown { Minimum = 1, Maximum = 16, Width = 120 };
            _antialiasingFilter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120, DataSource = Enum.GetValues(typeof(AntialiasFilter)) };
            _dontRipPhotoshopEps = new CheckBox { Text = Resources.DontRipPhotoshopFiles, AutoSize = true };

            AddRow(Resources.Resolution, _resolution);
            AddRow(Resources.ResolutionUnit, _resolutionUnit);
            AddRow(string.Empty, _antialiasing);
            AddRow(Resources.Antialiasing_Quality, _antialiasingQuality);
            AddRow(Resources.Antialiasing, _antialiasingFilter);
            AddRow(string.Empty, _dontRipPhotoshopEps);

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(_table);

            // These events fire for changes made in code as well as by the user, which is why
            // _refreshing is needed.
            _resolution.ValueChanged += ControlValueChanged;
            _resolutionUnit.SelectedIndexChanged += ControlValueChanged;
            _antialiasing.CheckedChanged += ControlValueChanged;
            _antialiasingQuality.ValueChanged += ControlValueChanged;
            _antialiasingFilter.SelectedIndexChanged += ControlValueChanged;
            _dontRipPhotoshopEps.CheckedChanged += ControlValueChanged;
        }

        private void AddRow(string caption, Control control)
        {
            // Each call fills the next row: caption in column 0, control in column 1; an empty
            // caption leaves the label blank for the checkboxes.
            _table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, _table.RowCount);
            _table.Controls.Add(control, 1, _table.RowCount);
            _table.RowCount++;
        }

        /// <summary>
        /// Shows the settings without letting them change.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                // Disabling the table disables every control in it, while the page itself stays
                // enabled.
                _table.Enabled = !value;
            }
        }

        #region IControlExtender

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        public bool UICheckerEnable
        {
            get { return _uiCheckerEnable; }
            set { _uiCheckerEnable = value; }
        }

        public void UpdateData(List<Guid> filter)
        {
            // The filter is not used; every update reloads the whole page.
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;
            // Refreshes at once, so the page shows the current images without waiting for an
            // update.
            RefreshControls(this, EventArgs.Empty);
        }

        public void Activate()
        {
            // Before Init both calls do nothing.
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogIn(this);
            }
        }

        public void DeActivate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        /// <summary>
        /// The RIP settings of the selected images; without a selected image, of every image of
        /// the job.
        /// </summary>
        private List<IRipProperties> GetRipSettings()
        {
            List<IRipProperties> ripSettings = new List<IRipProperties>();
            // Before Init there is nothing to read and the list stays empty.
            if (_dialogController == null)
            {
                return ripSettings;
            }

            IList<IJobElement> selection = new List<IJobElement>();
            // A failed selection request adds nothing, so the fallback to the whole job below
            // takes over.
            var result = _dialogController.SelectionProvider.GetSelection(ref selection);
            if (result.Succeeded)
            {
                foreach (IJobElement element in selection)
                {
                    // An image element is used as it is; a frame gives the image inside it; any
                    // other element, and any image without RIP properties, is skipped.
                    IImage image = element as IImage ?? (element is IFrame ? FrameUtil.GetImageFromFrame(element) : null);
                    if (image != null && image.RipProperties != null)
                    {
                        ripSettings.Add(image.RipProperties);
                    }
                }
            }

            IJob job = _dialogController.SelectionProvider.DataRoot as IJob;
            // The job's images are used only when the selection yielded no settings at all, for
            // example when it holds only non-image elements.
            if (ripSettings.Count == 0 && job != null)
            {
                foreach (IJobElement frame in FrameUtil.GetImageFrames(job))
                {
                    IImage image = FrameUtil.GetImageFromFrame(frame);
                    if (image != null && image.RipProperties != null)
                    {
                        ripSettings.Add(image.RipProperties);
                    }
                }
            }
            return ripSettings;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            // The list is read again on every refresh, so it follows the current selection.
            List<IRipProperties> ripSettings = GetRipSettings();
            if (ripSettings.Count == 0)
            {
                // With no image to show, the whole page is disabled and the controls keep their
                // last values.
                Enabled = false;
                return;
            }

            // Only the first image's values are shown; other images may hold different ones.
            IRipProperties first = ripSettings[0];
            _refreshing = true;
            try
            {
                // Setting NumericUpDown.Value outside Minimum..Maximum throws, so the value is
                // clamped: a stored 20000 shows as 10000 and 0 as 1; the image keeps its own value
                // until the user changes it.
                _resolution.Value = Math.Max(_resolution.Minimum, Math.Min(_resolution.Maximum, (decimal)first.Resolution));
                _resolutionUnit.SelectedItem = first.ResoulutionUnit;
                _antialiasing.Checked = first.Antialiasing;
                _antialiasingQuality.Value = Math.Max(_antialiasingQuality.Minimum, Math.Min(_antialiasingQuality.Maximum, first.AntialiasingQuality));
                _antialiasingFilter.SelectedItem = first.AntialiasingFilter;
                _dontRipPhotoshopEps.Checked = first.DontRipPhotoshopEps;

                // Quality and filter can be edited only while antialiasing is on.
                _antialiasingQuality.Enabled = _antialiasing.Checked;
                _antialiasingFilter.Enabled = _antialiasing.Checked;
            }
            finally
            {
                _refreshing = false;
            }
            // Re-enables the page that an earlier empty refresh may have disabled.
            Enabled = true;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Runs before the checks below so the dependent controls also follow the checkbox
            // during a refresh or when read-only.
            _antialiasingQuality.Enabled = _antialiasing.Checked;
            _antialiasingFilter.Enabled = _antialiasing.Checked;

            if (_refreshing || _readOnly)
            {
                return;
            }

            // The settings are looked up again, so the write reaches the images selected now.
            foreach (IRipProperties ripSettings in GetRipSettings())
            {
                // Only the setting whose control raised the event is written; for two images at
                // 300 and 600 with different filters, a resolution of 720 sets both to 720 and
                // leaves each filter as it was.
                if (sender == _resolution)
                    ripSettings.Resolution = (double)_resolution.Value;
                else if (sender == _resolutionUnit && _resolutionUnit.SelectedItem != null)
                    ripSettings.ResoulutionUnit = (ResolutionUnit)_resolutionUnit.SelectedItem;
                else if (sender == _antialiasing)
                    ripSettings.Antialiasing = _antialiasing.Checked;
                else if (sender == _antialiasingQuality)
                    ripSettings.AntialiasingQuality = (int)_antialiasingQuality.Value;
                else if (sender == _antialiasingFilter && _antialiasingFilter.SelectedItem != null)
                    ripSettings.AntialiasingFilter = (AntialiasFilter)_antialiasingFilter.SelectedItem;
                else if (sender == _dontRipPhotoshopEps)
                    ripSettings.DontRipPhotoshopEps = _dontRipPhotoshopEps.Checked;
            }
        }
    }
}
