/*
 * Collects the parameters for adding a strip and pushes the full set to a StripsControllerTD after
 * every edit. Init must run before the form is shown: it stores the controller, creates the error
 * observer, fills the combo boxes and the template folder, and only then subscribes the change
 * handlers. UpdateValidation replaces the observer's warnings with a given list, then enables or
 * disables saving and picks the colour painted behind the error visualizer in row 2 of
 * tableLayoutPanel. Save asks the controller to install the strip and reports the outcome in a
 * message box, while Cancel only sets DialogResult.
 */
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Strips.StripsTD;
using QUARORIO.CP.Strip.StripsTD;
using QUARORIO.CP.Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Controls;
using QUARORIO.Dialogs;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Strip.StripTD
{
    public partial class StripsDialogTD : QuarorioPersistentForm, IStripsDialogTD
    {
        /// <summary>
        /// Set only by Init; UpdateController, which also runs from the Load event, and btnOK_Click
        /// dereference it, so Init has to be called before the form is shown.
        /// </summary>
        private StripsControllerTD _controller;
        private DbDialogsErrorObserver _errorObserver;

        /// <summary>
        /// Starts with the same orange used when saving is blocked, is replaced by each
        /// UpdateErrorVisualiser call, and is read by tableLayoutPanel_CellPaint.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);

        /// <summary>
        /// Property names used as DisplayMember and ValueMember, so every item list the controller
        /// returns must expose Name and ID properties.
        /// </summary>
        private const string NAME_STR = "Name";
        private const string KEY_STR = "ID";

        #region Construction

        public StripsDialogTD()
        {
            InitializeComponent();

            // Palette colours replace the colours set in InitializeComponent for the border, menu
            // text and toolbar.
            panelBorder.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TabSelectedBackground);
            addQUARORIOStripToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ControlDefaultDominantText);
            toolStrip.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DialogControlBackground);
        }

        #endregion
       
        #region IStripsDialogTD implementation

        public void Init(StripsControllerTD controller)
        {
            _controller = controller;

            //initialisation must be done before dialog is shown.
            _errorObserver = new DbDialogsErrorObserver();

            addQUARORIOStripErrorVisualizer.Init(_errorObserver);

           

            // The combo boxes are filled before any handler is attached, so setting DataSource and
            // SelectedIndex here does not call UpdateController while other controls are still
            // unset.
            InitStripTypeComboBox();

            InitMeasurementDeviceComboBox();

            InitManufacturersComboBox();

            InitTplDestinationFolder();

                   
            //now we add event hadlers, to be fired up...
            textBoxName.TextChanged += textBoxName_TextChanged;
            openDirBoxImportFolder.FolderNameChanged += openDirBoxImportFolder_FolderNameChanged;

            comboBoxDevice.SelectedIndexChanged += comboBoxDevice_SelectedIndexChanged;
            comboBoxType.SelectedIndexChanged += comboBoxType_SelectedIndexChanged;
            comboBoxManufacturers.SelectedIndexChanged += comboBoxManufacturers_SelectedIndexChanged;

            textBoxChardDataEntryName.TextChanged += textBoxChardDataEntryName_TextChanged;
            textBoxManufacturer.TextChanged += textBoxManufacturer_TextChanged;

            radioButtonNewManufacturer.CheckedChanged += radioButtonNewManufacturer_CheckedChanged;
            radioButtonManufacturer.CheckedChanged += radioButtonManufacturer_CheckedChanged;

            openDirBoxTPLDestination.FolderNameChanged += openDirBoxTPLDestination_FolderNameChanged;

            // The observer is still empty here, so the dialog starts with saving enabled and the
            // green background.
            UpdateErrorVisualiser();

            _errorObserver.ErrorListChangedFireUp();
        }

        /// <summary>
        /// Syncs the observer to the given list: entries found in both stay, missing ones are
        /// removed, and only new ones are added; for existing {A,B} and new {B,C}, A is removed, B
        /// is kept and C is added. Matching relies on the warnings' Equals.
        /// </summary>
        public void UpdateValidation(IList<IWarningDescription> errors)
        {
            //eliminate not existing errors

            IList<IWarningDescription> newErrors = new List<IWarningDescription>(errors); //cpy - new errors

            // The loop walks a copy, so RemoveError changing the observer's list cannot disturb
            // the enumeration.
            List<IWarningDescription> existingErrors = new List<IWarningDescription>(_errorObserver.GetAllErrors()); //existing

            foreach (IWarningDescription err in existingErrors) 
            {
                if (!newErrors.Contains(err))
                    _errorObserver.RemoveError(err);
                else
                    newErrors.Remove(err);
            }

            foreach (IWarningDescription err in newErrors) 
            {
                _errorObserver.AddError(err);
            }

            UpdateErrorVisualiser();

            _errorObserver.ErrorListChangedFireUp();

        }

        /// <summary>
        /// Hides the whole chart data panel, including the manufacturer and template folder
        /// controls, but UpdateController still reads their values.
        /// </summary>
        public void ShowHideChardDataEntry(bool isVisible)
        {
            panelChartData.Visible = isVisible;
        }
         
        #endregion

        private void InitTplDestinationFolder()
        {
            // The templates folder is both the browse dialog's start folder and the initial value.
            openDirBoxTPLDestination.dialogStart = _controller.GetTemplatesFolder();
            openDirBoxTPLDestination.folderName = _controller.GetTemplatesFolder();
        }

        private void InitStripTypeComboBox()
        {
            comboBoxType.DataSource = _controller.GetStripTypeItems();
            comboBoxType.DisplayMember = NAME_STR;
            comboBoxType.ValueMember = KEY_STR;
            // SelectedIndex 0 needs at least one item; on an empty list WinForms throws
            // ArgumentOutOfRangeException.
            comboBoxType.SelectedIndex = 0;
        }

        private void InitMeasurementDeviceComboBox()
        {
            comboBoxDevice.DataSource = _controller.GetMeasurementDeviceItems();
            comboBoxDevice.DisplayMember = NAME_STR;
            comboBoxDevice.ValueMember = KEY_STR;
            comboBoxDevice.SelectedIndex = 0;
        }

        private void InitManufacturersComboBox()
        {
            comboBoxManufacturers.DataSource = _controller.GetManufacturers();
            comboBoxManufacturers.DisplayMember = NAME_STR;
            comboBoxManufacturers.ValueMember = KEY_STR;
            comboBoxManufacturers.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the whole parameter object from every control on each change, so the controller
        /// always receives a complete set.
        /// </summary>
        private void UpdateController()
        {
            ViewStripParamsTD vsp = new ViewStripParamsTD();

            vsp.StripName = textBoxName.Text;
            vsp.ImportFolder = openDirBoxImportFolder.folderName;
            // The device ID value must be a string that the Guid constructor accepts, or this
            // throws FormatException.
            vsp.MeasurementDeviceId = new Guid(comboBoxDevice.SelectedValue.ToString()); 
            // Enum.Parse accepts either the member name or its numeric value as text.
            vsp.StripType = (StripType)Enum.Parse(typeof(StripType), comboBoxType.SelectedValue.ToString());

            // The existing-manufacturer radio picks the combo box value, which is cast to string,
            // otherwise the free text box is used.
            vsp.Manufacturer = (radioButtonManufacturer.Checked) ? (string)comboBoxManufacturers.SelectedValue : textBoxManufacturer.Text;
            vsp.ChartEntryName = textBoxChardDataEntryName.Text;

            vsp.TplFileDestination = openDirBoxTPLDestination.folderName;

            _controller.Update(vsp); //update immediately        
        }

        /// <summary>
        /// Save is blocked by the first Error, and the loop stops there. [] gives green, [Warning]
        /// gives LemonChiffon, and [Warning, Error] gives orange with save disabled.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            List<IWarningDescription> errors = _errorObserver.GetAllErrors();

            bool canSave = true;

            // We show yellow in case Warning
            bool isWarning = false;

            if (errors != null)
            {
                foreach (IWarningDescription warning in errors)
                {
                    if (warning.Type == CPTypes.WarningType.Error)
                    {
                        canSave = false;
                        break;
                    }
                    if (warning.Type == CPTypes.WarningType.Warning)
                    {
                        isWarning = true;
                    }
                }
            }

            saveToolStripButton.Enabled = canSave;
            saveToolStripMenuItem.Enabled = canSave;

            // The visualizer only joins the tab order while errors block saving.
            addQUARORIOStripErrorVisualizer.TabStop = !canSave;

            _errorVisualizerBackColor = canSave ?
                                        isWarning ? Color.LemonChiffon : Color.FromArgb(187, 255, 184) :
                                        Color.FromArgb(255, 214, 177);

            // Repainting makes tableLayoutPanel_CellPaint fill row 2 with the newly chosen colour.
            tableLayoutPanel.Refresh();
        }
      

        #region Events

        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateController();
        }

        private void comboBoxDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateController();
        }

        private void comboBoxManufacturers_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateController();
        }


        private void openDirBoxImportFolder_FolderNameChanged(object sender, EventArgs e)
        {
            UpdateController();
        }

        private void textBoxManufacturer_TextChanged(object sender, EventArgs e)
        {
            UpdateController();
        }

        private void openDirBoxTPLDestination_FolderNameChanged(object sender, EventArgs e)
        {
            UpdateController();
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            UpdateController();
        }

        private void textBoxChardDataEntryName_TextChanged(object sender, EventArgs e)
        {
            UpdateController();
        }

        /// <summary>
        /// Switching radios raises CheckedChanged on both buttons, so UpdateController runs twice
        /// per switch; each handler enables only its own input.
        /// </summary>
        private void radioButtonManufacturer_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxManufacturers.Enabled = radioButtonManufacturer.Checked;
            UpdateController();
        }

        private void radioButtonNewManufacturer_CheckedChanged(object sender, EventArgs e)
        {
            textBoxManufacturer.Enabled = radioButtonNewManufacturer.Checked;
            UpdateController();
        }

        #endregion

        #region Top Panel bottons

        /// <summary>
        /// Setting DialogResult on a modal form closes it.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel; //nothing more to do!
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            

            // The result is set before InstallStrip runs, so the form closes with OK whichever
            // message is shown.
            DialogResult = DialogResult.OK;

            if (_controller.InstallStrip())
                MessageBox.Show("Internal Message: Adding strip successful. All data are copied to the output folder. A manual modification of ChartData.xml may be necessary. Please check this. Database changes and Check-Ins must be done separately."); 
            else
                MessageBox.Show("Internal Message: Adding strip not successful. All changes are rolled back. Please check log files."); 
        }

        #endregion

        private void StripsDialogTD_Load(object sender, EventArgs e)
        {
            // Sends the first full parameter set, since no change handler fired during Init.
            UpdateController(); 
        }

        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Row 2 of column 0 holds the error visualizer, whose BackColor is Transparent, so
            // this fill shows through as its status colour.
            if (e.Column == 0 && e.Row == 2)
            {
                using (SolidBrush brush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }
    }
}
