using System;
using System.Windows.Forms;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Printer;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CP.Wizard.SpotColorIteration.Persistence;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.SDK.Controls;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    public partial class SelectPrinterPage : StepPage
    {

        #region Fields

        private ISpotColorIterationController _controller;
        private SpotColorIterationPersistenceData _persistenceData;
       
        #endregion

        public EventHandler PrintSettingsChanged;

        #region Constructors

        public SelectPrinterPage()
        {
            InitializeComponent();
            _headerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.BackColor);
            // With flat buttons the gradient end matches the back colour, so the header shows as
            // one solid colour.
            if (ProductPalette.Current.UseFlatButtons) _headerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.BackColor);
            _printerInfoPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.EvenRow);
            _chkDummyMode.Visible = false;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Set this before Initialise, because saved choices are only read during Initialise.
        /// </summary>
        public SpotColorIterationPersistenceData PersistenceData
        {
            set { _persistenceData = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The controller must not be null. Every control is filled from it straight away.
        /// </summary>
        public void Initialise(ISpotColorIterationController controller )
        {
            _controller = controller;

            _titleLabel.Text = Resources.SelectPrinterPage_Title;
            _descriptionLabel.Text = Resources.SelectPrinterPage_Description;
            _infoLabel.Text = Resources.SelectPrinterPage_Info;
            _selectPrinterLabel.Text = Resources.SelectPrinterPage_SelectPrinter;
            _loadedMediaTypeLabel.Text = Resources.SelectPrinterPage_LoadedMedia;
            _selectPrintSettingsLabel.Text = Resources.SelectPrinterPage_SelectPrintSettings;
            _printSettingsInfoLabel.Text = Resources.SelectPrinterPage_PrintSettingsInfo;

            // set picture
            _pictureLabel.Image = Resources.wizard_icon;

            InitControls();
        }

        /// <summary>
        /// Handlers stay detached while the lists are filled and restored, so programmatic
        /// selections don't write back to the controller or raise PrintSettingsChanged twice.
        /// </summary>
        private void InitControls()
        {
            // unwire event handler
            _printersComboBox.SelectedIndexChanged -= _printersComboBox_SelectedIndexChanged;
            _printSettingsComboBox.SelectedIndexChanged -= _printSettingsComboBox_SelectedIndexChanged;

            // fill printers combo box
            _printersComboBox.Items.Clear();
            _printersComboBox.Items.AddRange(_controller.InstalledPrinters.ToArray());
            _printersComboBox.SelectedItem = _controller.SelectedPrinterItem;

            // This must run after the printers list is filled and before FillCaliComboBox. That
            // way the restored controller selections are what the settings list and info panel
            // show.
            CheckPersistence();
            // The designer checks this box by default, so a false value raises CheckedChanged and
            // writes the same value back to the controller.
            _chkDummyMode.Checked = _controller.IsDummyAvailable;
            // fill cali container bindings
            FillCaliComboBox();
            // update printer status
            UpdateInfoPanel();
            // Check if the gamut file is missing
            CheckGamutFile();
            // rewire event handler
            _printersComboBox.SelectedIndexChanged += _printersComboBox_SelectedIndexChanged;
            _printSettingsComboBox.SelectedIndexChanged += _printSettingsComboBox_SelectedIndexChanged;

            // Initiate Images for some Controls
            _infoImagePictureBox.Image = Resources.CP05_icon_i_Information_Enabled;
            _errorPictureBox.Image = Resources.imgError;

        }

        /// <summary>
        /// PrintSettingsChanged is raised on every check, whether the gamut file is present or not,
        /// including once during initialisation.
        /// </summary>
        private void CheckGamutFile()
        {
            if (!_controller.IsGamutFileAvailable)
            {
                _errorPictureBox.Visible = true;
                _lblGamutFileMissing.Text = Resources.GamutFileInNotAvailableForChoosenCalibrationSetSelectPRinterPageErrorMsg;
            }
            else
            {
                _errorPictureBox.Visible = false;
                _lblGamutFileMissing.Text = string.Empty;
            }
            if (PrintSettingsChanged != null)
            {
                PrintSettingsChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Restores the saved printer and print settings by matching GUID against combo item IDs.
        /// Missing persistence data, an empty value or no matching item leaves the current
        /// selection unchanged.
        /// </summary>
        private void CheckPersistence()
        {
            if (_persistenceData != null)
            {
                var dict = _persistenceData.IterationWizardPersistenceData;
                if (dict != null)
                {
                    //Printer
                    if (!string.IsNullOrEmpty(dict["Printer"]))
                    {
                        // A stored value that is not a GUID string throws FormatException here.
                        var printerId = new Guid(dict["Printer"]);
                        foreach (ComboItem item in _printersComboBox.Items)
                        {
                            if (printerId == item.ID)
                            {
                                _printersComboBox.SelectedItem = item;
                                _controller.SelectedPrinterItem = item;
                                break;
                            }
                        }
                    }

                    //Print Settings
                    if (!string.IsNullOrEmpty(dict["PrintSettings"]))
                    {
                        var printSettingsId = new Guid(dict["PrintSettings"]);
                        // This searches the controller's bindings for the selected printer. FillCaliComboBox
                        // rebuilds the list afterwards and reselects the controller's
                        // SelectedCaliContainerBindingItem set below.
                        foreach (ComboItem item in _controller.CaliContainerBindings)
                        {
                            if (printSettingsId == item.ID)
                            {
                                _printSettingsComboBox.SelectedItem = item;
                                _controller.SelectedCaliContainerBindingItem = item;
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void FillCaliComboBox()
        {
            _printSettingsComboBox.Items.Clear();
            _printSettingsComboBox.Items.AddRange(_controller.CaliContainerBindings.ToArray());
            _printSettingsComboBox.SelectedItem = _controller.SelectedCaliContainerBindingItem;
            // With no print settings for the printer, the list is disabled and stays empty.
            _printSettingsComboBox.Enabled = _printSettingsComboBox.Items.Count > 0;
        }

        private void UpdateInfoPanel()
        {
            _loadedMediaLabel.Text = _controller.LoadedMedia;
            _printerStatusLabel.Text = _controller.CurrentPrintStatus.ToString();
            PrinterBase printer = _controller.SelectedPrinterItem.Tag as PrinterBase;

            _printerStatusLabel.Text =
                PrinterUtil.GetPrinterUIStateEx(_controller.CPSystem, printer);

            _jobsInQueueLabel.Text =
                string.Format(
                    QUARORIO.Localized.Resources.Properties.Resources.GUIElements_OutputDetailsGeneral_JobsInQueue,
                    _controller.CurrentPrinterJobCount);
        }
        #endregion

        #region Event handlers
        private void _printersComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _controller.SelectedPrinterItem = (ComboItem)_printersComboBox.SelectedItem;
            // update printer status
            UpdateInfoPanel();
            // fill cali container bindings
            FillCaliComboBox();
        }

        private void _printSettingsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _controller.SelectedCaliContainerBindingItem = (ComboItem)_printSettingsComboBox.SelectedItem;
            CheckGamutFile();
        }

        private void _chkDummyMode_CheckedChanged(object sender, EventArgs e)
        {
            _controller.IsDummyAvailable = _chkDummyMode.Checked;
        }


        #endregion

    }
}
