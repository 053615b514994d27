/*
 * Runs the dialog as a fixed chain. Selecting a device fills the template list with that device's
 * contone strips, selecting a template rebuilds the RIP channels, and each edit raises
 * ParamsChange. The DotProofStripValidator, given this dialog, reports warnings back, and any
 * error-type warning disables Add. Add then builds the screened files from the chosen source,
 * imports them through ParamsStrip, stores the strip XML in the database and reloads the strip
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Controls;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Strips;
using QUARORIO.CP.Tools.Strips;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.Strip;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Util.Interfaces;
using Label = System.Windows.Forms.Label;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Strip
{
    /// <summary>
    /// Creates a dot proof control strip from a contone strip of the chosen measurement device.
    /// The screened channels come either from the internal RIP, with the screening entered here,
    /// or from screened files the user made elsewhere, each assigned to a channel. The new strip
    /// is imported like a one-bit strip and stored as user defined.
    /// </summary>
    public class CustomDotProofStripDialog : Form
    {
        /// <summary>
        /// Where the screened channels come from.
        /// </summary>
        public enum ScreeningSource
        {
            RIP,
            External
        }

        /// <summary>
        /// The order of these names fixes the default channel order, the index into the angle
        /// table, the colours cycled onto imported files and the choices in the colour column.
        /// CreateScreenInfo maps each name to its ChannelType.
        /// </summary>
        private static readonly string[] ChannelNames = { "cyan", "magenta", "yellow", "black" };

        #region Fields
        private readonly ICPSystem _cpSystem;
        private readonly ParamsStrip _paramsStrip = new ParamsStrip();
        private readonly RipProperties _ripProperties = new RipProperties();
        /// <summary>
        /// Both dictionaries use the Guid made at import as their key and must hold the same keys.
        /// ShowExternalImages and AddButtonClick index _imageToColorMap with every key of
        /// _externalImages and would throw KeyNotFoundException on a missing one.
        /// </summary>
        private readonly Dictionary<Guid, SourceImageDescription> _externalImages = new Dictionary<Guid, SourceImageDescription>();
        private readonly Dictionary<Guid, string> _imageToColorMap = new Dictionary<Guid, string>();
        private readonly DotProofStripValidator _validator;
        /// <summary>
        /// True while the constructor fills the device list, so the device handler skips those
        /// changes.
        /// </summary>
        private bool _filling;

        private TextBox _nameTextBox;
        private ComboBox _deviceComboBox;
        private ComboBox _templateComboBox;
        private Button _exportButton;
        private RadioButton _internalRadioButton;
        private RadioButton _externalRadioButton;
        private DataGridView _ripGrid;
        private Button _importButton;
        private DataGridView _externalGrid;
        private ListBox _warningsListBox;
        private Button _addButton;
        private Button _cancelButton;
        #endregion

        /// <summary>
        /// Raised after a value of the dialog changed.
        /// </summary>
        public event EventHandler ParamsChange;

        public CustomDotProofStripDialog(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            InitializeComponent();
            Text = Resources.Dialogs_Strip_Import_Caption;

            _paramsStrip.UserDefined = true;
            // The validator is created before the device selection below raises the first
            // ParamsChange.
            _validator = new DotProofStripValidator(this);
            _validator.ValidatorWarningMessagesChanged += ValidatorWarningMessagesChanged;

            _filling = true;
            // Devices are sorted by name, so the index 0 selected below is the first name in that
            // order.
            foreach (MeasurementDeviceInfo device in _cpSystem.SystemPools.MeasurementDevicePool.GetAllMeasurementDevices().Values.OrderBy(d => d.Name))
            {
                _deviceComboBox.Items.Add(new ComboItem<Guid>(device.ID, device.Name));
            }
            _filling = false;
            // Setting index 0 runs the device handler and, from there, the template handler.
            // Without devices, OnParamsChange is called directly so listeners still get one
            // change. Export then keeps its default enabled state and relies on the null check in
            // its click handler.
            if (_deviceComboBox.Items.Count > 0)
            {
                _deviceComboBox.SelectedIndex = 0;
            }
            else
            {
                OnParamsChange();
            }
        }

        #region Properties
        /// <summary>
        /// Returns the raw text; the stored name is the trimmed copy in ImportParams.
        /// </summary>
        public string StripName
        {
            get { return _nameTextBox.Text; }
        }

        public ParamsStrip ParamsStrip
        {
            get { return _paramsStrip; }
        }

        public IStripPool StripPool
        {
            get { return _cpSystem.SystemPools.StripPool; }
        }

        public ScreeningSource ScreeningChoice
        {
            // External only when its radio button is checked; every other state counts as RIP.
            get { return _externalRadioButton.Checked ? ScreeningSource.External : ScreeningSource.RIP; }
        }

        /// <summary>
        /// The screening the internal RIP uses, one channel per process colour.
        /// </summary>
        public RipProperties StripRipProperties
        {
            get { return _ripProperties; }
        }

        /// <summary>
        /// The screened files given for the external screening.
        /// </summary>
        public Dictionary<Guid, SourceImageDescription> ExternalRipImageDescriptions
        {
            get { return _externalImages; }
        }

        /// <summary>
        /// Zero when the chosen device has no contone strips.
        /// </summary>
        public int ContoneStripsCountForSelectedDevice
        {
            get { return _templateComboBox.Items.Count; }
        }

        public Guid GetSelectedContoneStripID()
        {
            ComboItem<Guid> item = _templateComboBox.SelectedItem as ComboItem<Guid>;
            // Returns Guid.Empty when nothing is selected; callers check the strip info they look
            // up with it for null.
            return item == null ? Guid.Empty : item.ID;
        }
        #endregion

        #region Values
        private void OnParamsChange()
        {
            if (ParamsChange != null)
            {
                ParamsChange(this, EventArgs.Empty);
            }
        }

        private void NameTextBoxTextChanged(object sender, EventArgs e)
        {
            // The name is trimmed here and again in AddButtonClick, so leading or trailing spaces
            // never reach the stored name.
            _paramsStrip.ImportParams.StripName = _nameTextBox.Text.Trim();
            OnParamsChange();
        }

        /// <summary>
        /// The templates are the contone strips of the chosen device.
        /// </summary>
        private void DeviceComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_filling)
            {
                return;
            }

            ComboItem<Guid> device = _deviceComboBox.SelectedItem as ComboItem<Guid>;
            // Without a device the ID is Guid.Empty, and only strips whose MeasDevID is empty
            // would match below.
            _paramsStrip.MeasurementDeviceID = device == null ? Guid.Empty : device.ID;

            _templateComboBox.Items.Clear();
            foreach (GUIControlingElement element in StripPool.GetStrips())
            {
                StripCacheItem strip = StripPool.GetStripInfo(element.id);
                // One-bit strips are skipped, so only contone strips of this device become
                // templates.
                if (strip != null && !strip.IsOneBit && strip.MeasDevID == _paramsStrip.MeasurementDeviceID)
                {
                    _templateComboBox.Items.Add(new ComboItem<Guid>(strip.ID, strip.Name));
                }
            }
            if (_templateComboBox.Items.Count > 0)
            {
                _templateComboBox.SelectedIndex = 0;
            }
            else
            {
                // With no template there is no index to select, so the template handler is called
                // directly to disable Export and reset the RIP channels.
                TemplateComboBoxSelectedIndexChanged(sender, e);
            }
        }

        /// <summary>
        /// The new strip takes type and ProofControl definition of the template; the RIP gets one
        /// channel per channel of the template.
        /// </summary>
        private void TemplateComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            StripCacheItem template = StripPool.GetStripInfo(GetSelectedContoneStripID());
            _exportButton.Enabled = template != null;
            // When no template is chosen, the strip type and ProofControl definition keep the
            // values of the previous template.
            if (template != null)
            {
                _paramsStrip.TheStripType = template.Type;
                _paramsStrip.ImportParams.ProofControlDefinition = template.ProofControlDefinitionFilePathName;
            }

            // The channels are rebuilt on every template change, so angles or frequencies edited
            // in the grid are replaced by the defaults.
            _ripProperties.RipChannels.Clear();
            // The channel count is the template's channel count clamped to 1..4, or 4 without a
            // template. For example, 6 channels give min(6, 4) = 4 (cyan to black), and 0 channels
            // give max(1, 0) = 1 (cyan only).
            int channelCount = template == null ? ChannelNames.Length : Math.Max(1, Math.Min(template.ChannelCount, ChannelNames.Length));
            // Angles are taken by channel index: cyan 15, magenta 75, yellow 0, black 45.
            double[] angles = { 15, 75, 0, 45 };
            for (int i = 0; i < channelCount; i++)
            {
                ScreenSetChannel channel = new ScreenSetChannel();
                channel.ChannelName = ChannelNames[i];
                channel.SetScreenAngles(angles[i], angles[i]);
                // The default frequency of 150 lpi is converted into the system's default screen
                // unit, and Unit is set to that same unit so value and unit agree.
                channel.ScreenFrequency = UnitConverter.Convert(150.0, ScreenSizeUnit.lpi, _cpSystem.SystemDefaults.DefaultScreenUnit);
                channel.Unit = _cpSystem.SystemDefaults.DefaultScreenUnit;
                _ripProperties.AddRipScreenSetChannel(channel);
            }
            ShowRipChannels();
            OnParamsChange();
        }

        private void ShowRipChannels()
        {
            _ripGrid.Rows.Clear();
            foreach (IScreenSetChannel channel in _ripProperties.RipChannels)
            {
                // Cells go in as name, angle, frequency; RipGridCellEndEdit relies on column 1
                // being the angle and column 2 the frequency.
                _ripGrid.Rows.Add(channel.ChannelName, channel.ScreenAngle, channel.ScreenFrequency);
            }
        }

        private void RipGridCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _ripProperties.RipChannels.Count)
            {
                return;
            }
            IScreenSetChannel channel = _ripProperties.RipChannels[e.RowIndex];
            double value;
            // TryParse uses the current culture. Input that does not parse leaves the channel
            // unchanged, and the write-back below restores the cell, so typing abc into an angle
            // cell shows the old angle again.
            if (double.TryParse(Convert.ToString(_ripGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value), out value))
            {
                if (e.ColumnIndex == 1)
                {
                    channel.ScreenAngle = value;
                }
                else if (e.ColumnIndex == 2 && channel is ScreenSetChannel)
                {
                    ((ScreenSetChannel)channel).ScreenFrequency = value;
                }
            }
            // Writes the stored values back to both editable cells so the grid always shows what
            // the channel holds.
            _ripGrid.Rows[e.RowIndex].Cells[1].Value = channel.ScreenAngle;
            _ripGrid.Rows[e.RowIndex].Cells[2].Value = channel.ScreenFrequency;
            OnParamsChange();
        }

        private void ScreeningCheckedChanged(object sender, EventArgs e)
        {
            // Switching fires CheckedChanged on both radio buttons, one unchecking and one
            // checking, so this runs and raises ParamsChange twice per switch.
            _ripGrid.Enabled = _internalRadioButton.Checked;
            _importButton.Enabled = _externalRadioButton.Checked;
            _externalGrid.Enabled = _externalRadioButton.Checked;
            OnParamsChange();
        }

        /// <summary>
        /// Reads the screening of the chosen files; each file is assigned to the channel that its
        /// position suggests, which the user can change.
        /// </summary>
        private void ImportButtonClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = Resources.DPStripDialog_InputFilesDialogTitle;
                dlg.Multiselect = true;
                // Cancelling keeps the files imported earlier.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                Cursor = Cursors.WaitCursor;
                try
                {
                    // Previous imports are dropped only once files were chosen. If the helper
                    // throws, both dictionaries stay empty, and the exception leaves the method
                    // after the cursor is reset.
                    _externalImages.Clear();
                    _imageToColorMap.Clear();
                    List<SourceImageDescription> images = new DotProofStripCreationHelper(_cpSystem).ImportStripScreenigFiles(dlg.FileNames);
                    for (int i = 0; i < images.Count; i++)
                    {
                        Guid id = Guid.NewGuid();
                        _externalImages.Add(id, images[i]);
                        // Assigns a default colour by position, cycling every four files: five
                        // files get cyan, magenta, yellow, black, cyan.
                        _imageToColorMap.Add(id, ChannelNames[i % ChannelNames.Length]);
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            ShowExternalImages();
            OnParamsChange();
        }

        private void ShowExternalImages()
        {
            _externalGrid.Rows.Clear();
            foreach (KeyValuePair<Guid, SourceImageDescription> image in _externalImages)
            {
                // Shows the first file's name, or nothing when the description lists no file.
                string file = image.Value.FileInfoList.Count > 0 ? Path.GetFileName(image.Value.FileInfoList[0].FilePathName) : string.Empty;
                int row = _externalGrid.Rows.Add(file, image.Value.RasterAngle, image.Value.RasterSize, _imageToColorMap[image.Key]);
                // The Tag carries the Guid so colour edits find their image. It is set after Add,
                // so any change event raised while a row is being added stops at the Tag check.
                _externalGrid.Rows[row].Tag = image.Key;
            }
        }

        private void ExternalGridCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Only edits of the colour column (index 3) on a tagged row count.
            if (e.RowIndex < 0 || e.ColumnIndex != 3 || !(_externalGrid.Rows[e.RowIndex].Tag is Guid))
            {
                return;
            }
            // Convert.ToString turns a null cell value into an empty string, which
            // CreateScreenInfo treats as Spot.
            _imageToColorMap[(Guid)_externalGrid.Rows[e.RowIndex].Tag] = Convert.ToString(_externalGrid.Rows[e.RowIndex].Cells[3].Value);
            OnParamsChange();
        }

        private void ValidatorWarningMessagesChanged(object sender, DotProofValidationMessagesChangedEventArgs e)
        {
            _warningsListBox.Items.Clear();
            foreach (QuarorioWarningDescription warning in e.WarningsList)
            {
                _warningsListBox.Items.Add(warning.Description);
            }
            // Warnings of other types are listed, but only an Error-type warning disables Add.
            _addButton.Enabled = !e.WarningsList.Any(w => w.Type == WarningType.Error);
        }
        #endregion

        #region Commands
        /// <summary>
        /// Saves the PDF of the template so that the user can screen it elsewhere.
        /// </summary>
        private void ExportButtonClick(object sender, EventArgs e)
        {
            StripCacheItem template = StripPool.GetStripInfo(GetSelectedContoneStripID());
            if (template == null)
            {
                return;
            }

            string pdfPath = string.Empty;
            PathType pathType = PathType.Absolute;
            // The template's PDF path may be stored as relative; it is translated to an absolute
            // path before export.
            _cpSystem.PathTranslator.TranslateToAbsolutePath(template.FilePathNamePDF, ref pdfPath, ref pathType);

            DialogResult dialogResult = DialogResult.OK;
            bool exported = new DotProofStripCreationHelper(_cpSystem).ExportStripPdfFile(pdfPath, ref dialogResult);
            // The helper can change dialogResult through the ref, and any result other than OK
            // shows no message.
            if (dialogResult == DialogResult.OK)
            {
                MessageBox.Show(this, exported ? Resources.DPStripDialog_MB_ExportSuccess : Resources.DPStripDialog_MB_ExportFail,
                    _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, exported ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Makes the screened channel files, imports them as new strip and stores it.
        /// </summary>
        private void AddButtonClick(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Stays false unless every step succeeds. An exception leaves the method after the
            // finally block, so no message is shown and the dialog stays open.
            bool created = false;
            try
            {
                DotProofStripCreationHelper creationHelper = new DotProofStripCreationHelper(_cpSystem);
                string[] files;
                List<IStripScreenInfo> screenings = new List<IStripScreenInfo>();
                if (ScreeningChoice == ScreeningSource.RIP)
                {
                    // The internal RIP screens the template with the current channel settings;
                    // screenings are listed in channel order.
                    files = new RipPdfStripHelper(_cpSystem).RipPDFStrip(GetSelectedContoneStripID(), _ripProperties).ToArray();
                    foreach (IScreenSetChannel channel in _ripProperties.RipChannels)
                    {
                        screenings.Add(CreateScreenInfo(channel.ChannelName, channel.ScreenAngle, channel.ScreenFrequency, channel.Unit));
                    }
                }
                else
                {
                    // File names that come back empty are dropped, while the screenings below
                    // still get one entry per image, so the two lists can differ in length.
                    files = creationHelper.PrepareInputTempFiles(_externalImages, _imageToColorMap).Where(f => !string.IsNullOrEmpty(f)).ToArray();
                    foreach (KeyValuePair<Guid, SourceImageDescription> image in _externalImages)
                    {
                        screenings.Add(CreateScreenInfo(_imageToColorMap[image.Key], image.Value.RasterAngle, image.Value.RasterSize, image.Value.RasterSizeUnit));
                    }
                }

                // With no files nothing is imported and created stays false, so the failure
                // message is shown.
                if (files.Length > 0)
                {
                    _paramsStrip.ImportParams.StripName = _nameTextBox.Text.Trim();
                    _paramsStrip.ImportParams.SetStrip(files);
                    _paramsStrip.Screenings = screenings;

                    // Only srOK goes on; any other import result leaves created false.
                    if (StripImporter.Import(_paramsStrip, _cpSystem.Interop.HFTools) == ParamsStrip.ImportStrip.ImportResult.srOK)
                    {
                        string outputPath = _paramsStrip.ImportParams.OutputFilePathName;
                        string stripXml = StripDefinitions.GetStripXML(_paramsStrip.StripID.ToString(), _paramsStrip.ImportParams.StripName,
                            _paramsStrip.ImportParams.ProofControlDefinition, outputPath, _paramsStrip.TheStripType.ToString(),
                            _paramsStrip.MeasurementDeviceID.ToString(), _paramsStrip.UserDefined.ToString(), string.Empty,
                            Resources.DotProof, _paramsStrip.Screenings);
                        created = _cpSystem.SystemDB.DBCommon.SetStrips(stripXml);

                        // External screening also needs the descreening info written. If that
                        // fails, created turns false even though the strip XML was already stored.
                        if (created && ScreeningChoice == ScreeningSource.External)
                        {
                            created = creationHelper.WriteStripDescreeningInfo(_paramsStrip.StripID, _externalImages, _imageToColorMap).Succeeded;
                        }
                        // The strip cache is rebuilt after any successful import, whether or not
                        // storing succeeded.
                        StripPool.MakeStripCache();
                    }
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            MessageBox.Show(this, created ? Resources.DPStripDialog_MB_CreationSuccess : Resources.DPStripDialog_MB_CreationFailed,
                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, created ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            // On failure the dialog stays open with its values, so the user can try again.
            if (created)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private static IStripScreenInfo CreateScreenInfo(string channel, double angle, double frequency, ScreenSizeUnit unit)
        {
            ParamsStrip.StripScreenInfo info = new ParamsStrip.StripScreenInfo();
            // The final name comes from the helper, while the switch below looks at the name as
            // given.
            info.ChannelName = StripsScreeningParametersHelper.CreateFinalChannelName(channel);
            info.ScreenAngle = angle;
            info.ScreenFreq = frequency;
            info.FreqUnit = unit;
            info.ScreenType = ScreenState.Screened;
            // Matching ignores case. A null name becomes empty and falls to Spot, as does any name
            // other than the four in ChannelNames, so Black gives ChannelType.Black and orange
            // gives Spot.
            switch ((channel ?? string.Empty).ToLowerInvariant())
            {
                case "cyan": info.ChannelType = ChannelType.Cyan; break;
                case "magenta": info.ChannelType = ChannelType.Magenta; break;
                case "yellow": info.ChannelType = ChannelType.Yellow; break;
                case "black": info.ChannelType = ChannelType.Black; break;
                default: info.ChannelType = ChannelType.Spot; break;
            }
            return info;
        }
        #endregion

        #region Layout
        private static Label CreateLabel(string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            // Places the label at the left margin, 3 pixels lower than the field on the same row.
            label.Location = new Point(12, top + 3);
            label.Size = new Size(140, 20);
            return label;
        }

        /// <summary>
        /// The internal radio button is checked before its handler is attached, so building the
        /// form raises no ParamsChange. The handlers attached here are the ones the Values region
        /// relies on.
        /// </summary>
        private void InitializeComponent()
        {
            _nameTextBox = new TextBox();
            _deviceComboBox = new ComboBox();
            _templateComboBox = new ComboBox();
            _exportButton = new Button();
            _internalRadioButton = new RadioButton();
            _externalRadioButton = new RadioButton();
            _ripGrid = new DataGridView();
            _importButton = new Button();
            _externalGrid = new DataGridView();
            _warningsListBox = new ListBox();
            _addButton = new Button();
            _cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)_ripGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_externalGrid).BeginInit();
            SuspendLayout();

            _nameTextBox.Location = new Point(160, 12);
            _nameTextBox.Size = new Size(300, 20);
            _nameTextBox.Name = "_nameTextBox";
            _nameTextBox.TextChanged += NameTextBoxTextChanged;

            _deviceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _deviceComboBox.DisplayMember = "Name";
            _deviceComboBox.Location = new Point(160, 40);
            _deviceComboBox.Size = new Size(300, 21);
            _deviceComboBox.Name = "_deviceComboBox";
            _deviceComboBox.SelectedIndexChanged += DeviceComboBoxSelectedIndexChanged;

            _templateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _templateComboBox.DisplayMember = "Name";
            _templateComboBox.Location = new Point(160, 68);
            _templateComboBox.Size = new Size(300, 21);
            _templateComboBox.Name = "_templateComboBox";
            _templateComboBox.SelectedIndexChanged += TemplateComboBoxSelectedIndexChanged;

            _exportButton.Text = Resources.DPStripDialog_ExportContoneStrip;
            _exportButton.Location = new Point(470, 67);
            _exportButton.Size = new Size(150, 23);
            _exportButton.Name = "_exportButton";
            _exportButton.Click += ExportButtonClick;

            _internalRadioButton.Text = Resources.DPStripDialog_QUARORIO_Internal_Screening;
            _internalRadioButton.Location = new Point(12, 100);
            _internalRadioButton.Size = new Size(300, 20);
            _internalRadioButton.Checked = true;
            _internalRadioButton.Name = "_internalRadioButton";
            _internalRadioButton.CheckedChanged += ScreeningCheckedChanged;

            _ripGrid.AllowUserToAddRows = false;
            _ripGrid.AllowUserToDeleteRows = false;
            _ripGrid.RowHeadersVisible = false;
            _ripGrid.ColumnCount = 3;
            _ripGrid.Columns[0].ReadOnly = true;
            _ripGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _ripGrid.Location = new Point(30, 124);
            _ripGrid.Size = new Size(590, 110);
            _ripGrid.Name = "_ripGrid";
            _ripGrid.CellEndEdit += RipGridCellEndEdit;

            _externalRadioButton.Text = Resources.DPStripDialog_QUARORIO_Exteranl_Screening;
            _externalRadioButton.Location = new Point(12, 242);
            _externalRadioButton.Size = new Size(300, 20);
            _externalRadioButton.Name = "_externalRadioButton";
            _externalRadioButton.CheckedChanged += ScreeningCheckedChanged;

            _importButton.Text = Resources.DPStripDialog_ImportFiles;
            _importButton.Location = new Point(470, 240);
            _importButton.Size = new Size(150, 23);
            _importButton.Enabled = false;
            _importButton.Name = "_importButton";
            _importButton.Click += ImportButtonClick;

            DataGridViewComboBoxColumn colorColumn = new DataGridViewComboBoxColumn();
            colorColumn.Items.AddRange(ChannelNames);
            _externalGrid.AllowUserToAddRows = false;
            _externalGrid.AllowUserToDeleteRows = false;
            _externalGrid.RowHeadersVisible = false;
            _externalGrid.Columns.Add(new DataGridViewTextBoxColumn { ReadOnly = true });
            _externalGrid.Columns.Add(new DataGridViewTextBoxColumn { ReadOnly = true });
            _externalGrid.Columns.Add(new DataGridViewTextBoxColumn { ReadOnly = true });
            _externalGrid.Columns.Add(colorColumn);
            _externalGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _externalGrid.Location = new Point(30, 268);
            _externalGrid.Size = new Size(590, 110);
            _externalGrid.Enabled = false;
            _externalGrid.Name = "_externalGrid";
            _externalGrid.CellValueChanged += ExternalGridCellValueChanged;

            _warningsListBox.Location = new Point(12, 388);
            _warningsListBox.Size = new Size(608, 60);
            _warningsListBox.Name = "_warningsListBox";

            _addButton.Text = Resources.DPStripDialog_BtnAddToSystem;
            _addButton.Location = new Point(414, 458);
            _addButton.Size = new Size(125, 23);
            _addButton.Name = "_addButton";
            _addButton.Click += AddButtonClick;

            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(545, 458);
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Name = "_cancelButton";

            CancelButton = _cancelButton;
            ClientSize = new Size(632, 493);
            Controls.Add(CreateLabel(Resources.DPStripDialog_StripName, 12));
            Controls.Add(_nameTextBox);
            Controls.Add(CreateLabel(Resources.Strip_Import_Measurement_Device, 40));
            Controls.Add(_deviceComboBox);
            Controls.Add(CreateLabel(Resources.DPStripDialog_StripTemplate, 68));
            Controls.Add(_templateComboBox);
            Controls.Add(_exportButton);
            Controls.Add(_internalRadioButton);
            Controls.Add(_ripGrid);
            Controls.Add(_externalRadioButton);
            Controls.Add(_importButton);
            Controls.Add(_externalGrid);
            Controls.Add(_warningsListBox);
            Controls.Add(_addButton);
            Controls.Add(_cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "CustomDotProofStripDialog";
            ((System.ComponentModel.ISupportInitialize)_ripGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)_externalGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
