/*
 * Edits one control strip's settings on a WinForms page and writes each change straight back into
 * a ParamsStrip. Init fills the controls from the parameters while _initializing is set, so the
 * change handlers stay silent during that fill. After that, every text or selection change goes
 * through ValueChanged. ValueChanged calls ForceUpdate to copy all controls into the parameters,
 * redraws the screening grid and then raises ParamsChange. Screenings are derived only for several
 * one-bit files, read per channel through the interop, and are swapped into the parameters under
 * ParamsLock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Tools;
using IInterop = QUARORIO.CPInterop.IInterop;
using QUARORIO.CPTypes.Interfaces.Strip;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.Attributes;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Strip
{
    /// <summary>
    /// Page of the strip dialog: name, measurement device and type of a control strip, its image
    /// file(s) and its ProofControl definition file. Every change is written into the strip
    /// parameters and reported by ParamsChange; for one-bit strips (one tif per channel) the
    /// screening of each channel is read from its file.
    /// </summary>
    public class StripsCtrl : UserControl
    {
        #region Fields
        /// <summary>
        /// Guards reads and writes of _paramsStrip.Screenings; ParamsLock exposes it so other code
        /// can hold the same lock.
        /// </summary>
        private readonly object _paramsLock = new object();

        private ParamsStrip _paramsStrip;
        private IInterop _interop;
        private ICPSystemDefaults _systemDefaults;
        private IMeasurementDevicePool _measurementDevicePool;
        private IStripPool _stripPool;
        /// <summary>
        /// True while Init fills the controls; ValueChanged returns early then, so half-filled
        /// values are never written back and ParamsChange is not raised.
        /// </summary>
        private bool _initializing;

        private TableLayoutPanel _layout;
        private TextBox _nameTextBox;
        private ComboBox _deviceComboBox;
        private ComboBox _typeComboBox;
        private TextBox _filesTextBox;
        private Button _filesButton;
        private TextBox _definitionTextBox;
        private Button _definitionButton;
        private DataGridView _screeningGrid;
        #endregion

        /// <summary>
        /// Raised after a value of the page was written into the strip parameters.
        /// </summary>
        public event EventHandler<EventArgs> ParamsChange;

        public StripsCtrl()
        {
            // After construction the controls exist, but nothing is written to parameters until
            // Init supplies them.
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// Held while the screenings of the strip parameters are replaced.
        /// </summary>
        public object ParamsLock
        {
            get { return _paramsLock; }
        }

        /// <summary>
        /// The strip parameters the page writes into; Init sets them.
        /// </summary>
        public ParamsStrip ParamsStrip
        {
            get { return _paramsStrip; }
            set { _paramsStrip = value; }
        }

        public IStripPool StripPool
        {
            get { return _stripPool; }
        }

        public string StripName
        {
            get { return _nameTextBox.Text; }
        }

        /// <summary>
        /// Name of the chosen measurement device; empty while none is chosen.
        /// </summary>
        public string MeasurementDevices
        {
            get { return _deviceComboBox.SelectedItem == null ? string.Empty : _deviceComboBox.Text; }
        }

        /// <summary>
        /// Label of the chosen strip type; empty while none is chosen.
        /// </summary>
        public string StripType
        {
            get { return _typeComboBox.SelectedItem == null ? string.Empty : _typeComboBox.Text; }
        }

        public string[] ImportStripFiles
        {
            get
            {
                // Splits on semicolons, the separator Init and FilesButtonClick use when joining
                // paths, and trims and drops blanks: "a.tif; ;b.tif" gives two paths, an empty box
                // an empty array.
                return _filesTextBox.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(f => f.Trim()).Where(f => f.Length > 0).ToArray();
            }
        }

        /// <summary>
        /// True when every chosen image file exists.
        /// </summary>
        public bool ImportStripExists
        {
            get
            {
                string[] files = ImportStripFiles;
                // An empty list counts as not existing, since All alone would return true for zero
                // files.
                return files.Length > 0 && files.All(File.Exists);
            }
        }

        public string ProofControlDefinitionFile
        {
            get { return _definitionTextBox.Text.Trim(); }
        }

        public bool ProofControlDefinitionFileExists
        {
            // File.Exists returns false rather than throwing for a blank or invalid path.
            get { return File.Exists(ProofControlDefinitionFile); }
        }
        #endregion

        #region Init
        /// <summary>
        /// Shows the given strip parameters; an existing strip is shown with its values.
        /// </summary>
        public void Init(ParamsStrip paramsStrip, IInterop interop, ICPSystemDefaults systemDefaults,
            IMeasurementDevicePool measurementDevicePool, IStripPool stripPool, IProductInfo productInfo)
        {
            // Stored before the fill, since ShowScreenings and later ValueChanged calls read
            // _paramsStrip and _interop.
            _paramsStrip = paramsStrip;
            _interop = interop;
            _systemDefaults = systemDefaults;
            _measurementDevicePool = measurementDevicePool;
            _stripPool = stripPool;

            _initializing = true;
            try
            {
                _nameTextBox.Text = paramsStrip.ImportParams.StripName ?? string.Empty;

                _deviceComboBox.Items.Clear();
                // Devices are listed by name. The one whose ID matches MeasurementDeviceID is
                // selected. If none matches, the combo has no selection, and a later ForceUpdate
                // writes Guid.Empty.
                foreach (MeasurementDeviceInfo device in measurementDevicePool.GetAllMeasurementDevices().Values.OrderBy(d => d.Name))
                {
                    ComboItem<Guid> item = new ComboItem<Guid>(device.ID, device.Name);
                    _deviceComboBox.Items.Add(item);
                    if (device.ID == paramsStrip.MeasurementDeviceID)
                    {
                        _deviceComboBox.SelectedItem = item;
                    }
                }

                _typeComboBox.Items.Clear();
                // Every StripType value is listed with its label attribute text, and the stored
                // one is selected.
                foreach (StripType type in Enum.GetValues(typeof(StripType)))
                {
                    ComboItem<StripType> item = new ComboItem<StripType>(type, QUARORIOLabelAttribute.GetLabelForEnumItem(type));
                    _typeComboBox.Items.Add(item);
                    if (type == paramsStrip.TheStripType)
                    {
                        _typeComboBox.SelectedItem = item;
                    }
                }

                string[] files = paramsStrip.ImportParams.AllFilePathNames;
                // Joined with ';' so ImportStripFiles splits them back into the same list.
                _filesTextBox.Text = files == null ? string.Empty : string.Join(";", files);
                _definitionTextBox.Text = paramsStrip.ImportParams.ProofControlDefinition ?? string.Empty;
                // Shows the screenings already stored in the parameters; the files are not read
                // again here.
                ShowScreenings();
            }
            finally
            {
                // Reset in finally so a failing fill does not leave the change handlers switched
                // off for good.
                _initializing = false;
            }
        }

        /// <summary>
        /// Shows the strip read-only.
        /// </summary>
        public void DisableAllControls()
        {
            // Only direct children of the layout are disabled, which covers every input, both
            // buttons and the grid.
            foreach (Control control in _layout.Controls)
            {
                control.Enabled = false;
            }
        }
        /// <summary>
        /// Marks the screening table with the given background, e.g. to show that it differs
        /// from another strip.
        /// </summary>
        public void HighlightScreeningControl(Color color)
        {
            // Both are set so the rows and the empty grid area show the same color.
            _screeningGrid.DefaultCellStyle.BackColor = color;
            _screeningGrid.BackgroundColor = color;
        }
        #endregion

        #region Update
        /// <summary>
        /// Writes every value of the page into the strip parameters.
        /// </summary>
        public void ForceUpdate()
        {
            if (_paramsStrip == null)
            {
                return;
            }

            // Stored trimmed, although StripName returns the untrimmed box text.
            _paramsStrip.ImportParams.StripName = _nameTextBox.Text.Trim();

            ComboItem<Guid> device = _deviceComboBox.SelectedItem as ComboItem<Guid>;
            // With no device chosen, Guid.Empty is stored.
            _paramsStrip.MeasurementDeviceID = device == null ? Guid.Empty : device.ID;

            ComboItem<StripType> type = _typeComboBox.SelectedItem as ComboItem<StripType>;
            // With no type chosen, the stored type is kept unchanged, unlike the device.
            if (type != null)
            {
                _paramsStrip.TheStripType = type.ID;
            }

            _paramsStrip.ImportParams.SetStrip(ImportStripFiles);
            _paramsStrip.ImportParams.ProofControlDefinition = ProofControlDefinitionFile;

            // Runs last so the screenings are derived from the same file list just written by
            // SetStrip.
            UpdateScreenings();
        }

        private void ValueChanged(object sender, EventArgs e)
        {
            // Skips events raised while Init fills the controls, and any raised before parameters
            // exist.
            if (_initializing || _paramsStrip == null)
            {
                return;
            }

            ForceUpdate();
            // Parameters are updated first, then the grid shows the new screenings, and only then
            // are listeners told, so they see the finished state.
            ShowScreenings();
            if (ParamsChange != null)
            {
                ParamsChange(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// One-bit strips get the screening of each CMYK or spot channel from the first file of
        /// that channel; other strips have no screenings.
        /// </summary>
        private void UpdateScreenings()
        {
            string[] files = ImportStripFiles;
            List<IStripScreenInfo> screenings = null;

            // Needs at least two files that StripDefinitions counts as one-bit, and an interop to
            // open images. Otherwise screenings stays null, which hides the grid.
            if (files.Length > 1 && StripDefinitions.IsOneBitStrip(files) && _interop != null)
            {
                screenings = new List<IStripScreenInfo>();
                // Missing files are skipped without notice, so their channels simply get no row.
                foreach (string file in files.Where(File.Exists))
                {
                    string channel = StripDefinitions.Get1BitStripChannel(file);
                    if (string.IsNullOrEmpty(channel))
                    {
                        continue;
                    }

                    string channelName = StripsScreeningParametersHelper.CreateFinalChannelName(channel);
                    // Only the first file per final channel name is read; two files mapping to the
                    // same channel give one row.
                    if (screenings.Any(s => s.ChannelName == channelName))
                    {
                        continue;
                    }

                    // A new ImageCOMInfo wraps the interop for each file; a null result drops that
                    // channel.
                    ParamsStrip.StripScreenInfo info = StripsScreeningParametersHelper.ReadScreeningParameterFromFile(new ImageCOMInfo(_interop), file, _systemDefaults);
                    if (info == null)
                    {
                        continue;
                    }
                    info.ChannelName = channelName;
                    info.ChannelType = GetChannelType(channel);
                    screenings.Add(info);
                }
            }

            // The whole list is swapped at once under the lock, so a reader holding ParamsLock
            // sees either the old list or the new one, never a half-built one.
            lock (_paramsLock)
            {
                _paramsStrip.Screenings = screenings;
            }
        }

        private static ChannelType GetChannelType(string channel)
        {
            // Process colors are matched case-insensitively; any other name, e.g. an orange
            // channel, counts as Spot.
            switch (channel.ToLowerInvariant())
            {
                case "cyan":
                    return ChannelType.Cyan;
                case "magenta":
                    return ChannelType.Magenta;
                case "yellow":
                    return ChannelType.Yellow;
                case "black":
                    return ChannelType.Black;
                default:
                    return ChannelType.Spot;
            }
        }

        private void ShowScreenings()
        {
            // Cleared first so repeated calls do not pile up duplicate rows.
            _screeningGrid.Rows.Clear();
            IList<IStripScreenInfo> screenings;
            lock (_paramsLock)
            {
                screenings = _paramsStrip == null ? null : _paramsStrip.Screenings;
            }

            // Null hides the grid, while an empty list shows it with no rows.
            _screeningGrid.Visible = screenings != null;
            if (screenings == null)
            {
                return;
            }
            foreach (IStripScreenInfo screening in screenings)
            {
                // Values fill the four columns in this order: channel, angle, frequency, unit.
                _screeningGrid.Rows.Add(screening.ChannelName, screening.ScreenAngle, screening.ScreenFreq, screening.FreqUnit);
            }
        }

        private void FilesButtonClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                dlg.Filter = "Strip (*.tif;*" + StripsCtrlValidator.QUARORIO_FILE_EXTENSION + ")|*.tif;*" + StripsCtrlValidator.QUARORIO_FILE_EXTENSION + "|*.*|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Setting the text raises TextChanged and thus ValueChanged, which writes the
                    // new files and rereads screenings.
                    _filesTextBox.Text = string.Join(";", dlg.FileNames);
                }
            }
        }

        private void DefinitionButtonClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "*.*|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // As with the strip files, setting the text goes through ValueChanged into the
                    // parameters.
                    _definitionTextBox.Text = dlg.FileName;
                }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Auto-sized and anchored left, so each label sits at the left of its row whatever the row
        /// height.
        /// </summary>
        private static Label CreateLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            return label;
        }

        /// <summary>
        /// Builds a three-column layout: labels, stretching inputs and browse buttons. The
        /// screening grid spans all columns in row 5 and starts hidden and read-only. Every text
        /// box and combo is wired to ValueChanged, and the buttons to their file dialogs.
        /// </summary>
        private void InitializeComponent()
        {
            _layout = new TableLayoutPanel();
            _nameTextBox = new TextBox();
            _deviceComboBox = new ComboBox();
            _typeComboBox = new ComboBox();
            _filesTextBox = new TextBox();
            _filesButton = new Button();
            _definitionTextBox = new TextBox();
            _definitionButton = new Button();
            _screeningGrid = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)_screeningGrid).BeginInit();
            SuspendLayout();

            _layout.ColumnCount = 3;
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _layout.Dock = DockStyle.Fill;
            _layout.Name = "_layout";

            _nameTextBox.Dock = DockStyle.Fill;
            _nameTextBox.Name = "_nameTextBox";
            _nameTextBox.TextChanged += ValueChanged;

            _deviceComboBox.Dock = DockStyle.Fill;
            _deviceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _deviceComboBox.DisplayMember = "Name";
            _deviceComboBox.Name = "_deviceComboBox";
            _deviceComboBox.SelectedIndexChanged += ValueChanged;

            _typeComboBox.Dock = DockStyle.Fill;
            _typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _typeComboBox.DisplayMember = "Name";
            _typeComboBox.Name = "_typeComboBox";
            _typeComboBox.SelectedIndexChanged += ValueChanged;

            _filesTextBox.Dock = DockStyle.Fill;
            _filesTextBox.Name = "_filesTextBox";
            _filesTextBox.TextChanged += ValueChanged;

            _filesButton.Text = "...";
            _filesButton.Size = new Size(30, 23);
            _filesButton.Name = "_filesButton";
            _filesButton.Click += FilesButtonClick;

            _definitionTextBox.Dock = DockStyle.Fill;
            _definitionTextBox.Name = "_definitionTextBox";
            _definitionTextBox.TextChanged += ValueChanged;

            _definitionButton.Text = "...";
            _definitionButton.Size = new Size(30, 23);
            _definitionButton.Name = "_definitionButton";
            _definitionButton.Click += DefinitionButtonClick;

            _screeningGrid.AllowUserToAddRows = false;
            _screeningGrid.AllowUserToDeleteRows = false;
            _screeningGrid.ReadOnly = true;
            _screeningGrid.RowHeadersVisible = false;
            _screeningGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _screeningGrid.ColumnCount = 4;
            _screeningGrid.Dock = DockStyle.Fill;
            _screeningGrid.Height = 200;
            _screeningGrid.Name = "_screeningGrid";
            _screeningGrid.Visible = false;

            _layout.Controls.Add(CreateLabel(Resources.Strip_Import_StripName), 0, 0);
            _layout.Controls.Add(_nameTextBox, 1, 0);
            _layout.Controls.Add(CreateLabel(Resources.Strip_Import_Measurement_Device), 0, 1);
            _layout.Controls.Add(_deviceComboBox, 1, 1);
            _layout.Controls.Add(CreateLabel(Resources.Strip_Import_Strip_Type), 0, 2);
            _layout.Controls.Add(_typeComboBox, 1, 2);
            _layout.Controls.Add(CreateLabel(Resources.Strip_Caption_Text), 0, 3);
            _layout.Controls.Add(_filesTextBox, 1, 3);
            _layout.Controls.Add(_filesButton, 2, 3);
            _layout.Controls.Add(CreateLabel(Resources.Strip_Import_ProofControlDefinitionFile_Text), 0, 4);
            _layout.Controls.Add(_definitionTextBox, 1, 4);
            _layout.Controls.Add(_definitionButton, 2, 4);
            _layout.Controls.Add(_screeningGrid, 0, 5);
            _layout.SetColumnSpan(_screeningGrid, 3);

            Controls.Add(_layout);
            Name = "StripsCtrl";
            Size = new Size(520, 420);
            ((System.ComponentModel.ISupportInitialize)_screeningGrid).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
