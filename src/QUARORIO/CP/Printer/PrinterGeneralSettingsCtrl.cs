/*
 * Hosts a printer-model combo box and a grouped property editor for one printer's general
 * settings, both fed from the IPrinterDialogController given to the constructor. FillPropertyGrid
 * builds a property page and splits its groups into editable and read-only ones using the
 * controller's flags. Each edit in the editor is raised as ConfigurationChanged and may open a
 * dialog for a new paper size or type; the page is then rebuilt. A click on the printer label sets
 * a one-shot flag that unlocks the printer settings groups for the next build only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.SystemSettings;
using QUARORIO.Dialogs;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using PropertyValueChangedEventArgs = QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs;

namespace QUARORIO.CP.Printer
{
    [QUARORIOContextHelp("46")]
    public partial class PrinterGeneralSettingsCtrl : QuarorioPersistentUserControl
    {
        #region Fields

        /// <summary>
        /// One-shot unlock set by a label click. The next FillPropertyGrid treats HardwareEx and
        /// Settings as editable and then clears it, so the rebuild after any later edit returns
        /// them to the controller's flag.
        /// </summary>
        private bool _secureChange;
        /// <summary>
        /// IDs of paper types created through AddNewPaperType. An ID is added as soon as the paper
        /// dialog returns OK, even if the advanced media dialog is later cancelled.
        /// </summary>
        private List<Guid> _addedPapers;
        private IPrinterDialogController _controller;
        #endregion

        #region Properties

        /// <summary>
        /// Null while no model is selected, for example after FillPrinterModelCombo with an empty
        /// current name, because casting a null SelectedItem to string gives null.
        /// </summary>
        public string PrinterModelComboValue
        {
            get
            {
                return (string)mPrinterModelComboBox.SelectedItem;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Settings", NodeName = "DescriptionSplitterPosition")]
        public int DescriptionSplitterPosition
        {
            get
            {
                return mConfigPropertyEditor.DescriptionSplitterPosition;
            }
            set
            {
                mConfigPropertyEditor.DescriptionSplitterPosition = value;
            }
        }

        public List<Guid> AddedPapers
        {
            get
            {
                return _addedPapers;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// ConfigurationChanged is raised for every editor edit with that event's sender and args,
        /// before any paper dialog opens. PrinterModelChanged is raised for every index change of
        /// the model combo.
        /// </summary>
        public event EventHandler ConfigurationChanged;
        public event EventHandler PrinterModelChanged;

        #endregion

        #region Constructors
        /// <summary>
        /// The colors and 10 px name and value fonts set here override the designer values. The
        /// controller is kept for all later calls, but nothing is shown until FillPropertyGrid
        /// runs.
        /// </summary>
        public PrinterGeneralSettingsCtrl(IPrinterDialogController controller)
        {
            InitializeComponent();
            mSelectPrinterLabel.Text = Resources.Printer_PrinterGeneralSettings_PrinterLabel_Text;
            mBluePanel.FrameColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CarbonGrey);
            mConfigPropertyEditor.AlternatingRowBackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Gunmetal);
            mConfigPropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CarbonGrey);
            mConfigPropertyEditor.FilterNumberTypes = true;
            mConfigPropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Gunmetal);
            mConfigPropertyEditor.PropertyNameFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
            mConfigPropertyEditor.PropertyValueFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
            mConfigPropertyEditor.FixedDescriptionText = Resources.PropertyEditor_DescriptionText;

            _controller = controller;
            _addedPapers = new List<Guid>();
            mConfigPropertyEditor.DescriptionSplitterPosition = mConfigPropertyEditor.Size.Height;
        }


        #endregion

        #region Methods

        /// <summary>
        /// Empties the editor and leaves the change handler detached, so no edits are forwarded
        /// until FillPropertyGrid attaches it again.
        /// </summary>
        public void ClearPropertyGrid()
        {
            mConfigPropertyEditor.OnPropertyValueChangedDescriptive -= ConfigPropertyEditorOnPropertyValueChanged;
            mConfigPropertyEditor.PropertyObject = null;
        }

        /// <summary>
        /// Shows the printer's general settings. Each part (name and comment, connection, paper,
        /// printer settings, print to file) is editable as far as the controller allows it and is
        /// shown read-only otherwise; print to file only where file out simulation is available.
        /// After a click on the printer label the printer settings are editable in any case.
        /// </summary>
        public void FillPropertyGrid()
        {
            // Without a printer the editor keeps its current page, and _secureChange is not
            // cleared either.
            if (_controller.Printer == null)
            {
                return;
            }

            // Each flag sends all of its groups to one list. For example, with
            // IsGeneralSettingsMediaEnabled false, Hardware goes to readOnlys while Basic may
            // still be editable.
            List<string> editables = new List<string>();
            List<string> readOnlys = new List<string>();
            AddGroups(_controller.IsGeneralSettingsBasicEnabled, editables, readOnlys, "Basic");
            AddGroups(_controller.IsGeneralSettingsConnectionEnabled, editables, readOnlys, "ConnectionType", "Connection", "SnmpDetails");
            AddGroups(_controller.IsGeneralSettingsMediaEnabled, editables, readOnlys, "Hardware");
            AddGroups(_controller.IsGeneralSettingsPrinterSettingsEnabled || _secureChange, editables, readOnlys, "HardwareEx", "Settings");
            // When file out simulation is unavailable, PrintToFile and PrintToFileEx go into
            // neither list.
            if (_controller.FileOutSimulationAvailable())
            {
                AddGroups(_controller.IsGeneralSettingsPrintToFileEnabled, editables, readOnlys, "PrintToFile", "PrintToFileEx");
            }
            _secureChange = false;

            QUARORIOPropertyPage page = new QUARORIOPropertyPage(new object[] { _controller.Printer },
                Localized.Resources.ResourceTypes.GetPrinterPropertiesRessourceType(),
                new[] { "Basic", "Connection", "Paper", "Printer Settings", "Print to file" }, false,
                editables.ToArray(), readOnlys.ToArray());

            // Detached while loading, so values set by the load do not come back as edits.
            mConfigPropertyEditor.OnPropertyValueChangedDescriptive -= ConfigPropertyEditorOnPropertyValueChanged;
            mConfigPropertyEditor.PropertyObject = page;
            mConfigPropertyEditor.OnPropertyValueChangedDescriptive += ConfigPropertyEditorOnPropertyValueChanged;
        }

        private static void AddGroups(bool editable, List<string> editables, List<string> readOnlys, params string[] groups)
        {
            (editable ? editables : readOnlys).AddRange(groups);
        }

        /// <summary>
        /// Only an OK result adds the new size and selects it. On cancel, PaperSizeID keeps the old
        /// ID that the change handler restored before calling this.
        /// </summary>
        private void AddNewPaperSize()
        {
            IMediaSizeDialogController addSizeController = _controller.GetMediaSizeDialogController();
            AddRemovePaperSizesDialog addPaperDlg = new AddRemovePaperSizesDialog();
            addPaperDlg.Init(addSizeController);

            if (addPaperDlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            addSizeController.UpdateMediaSizes(addPaperDlg.NewSize);
            _controller.PaperSizeID = addPaperDlg.NewSize;
        }

        private void AddNewPaperType()
        {
            // The ID is created before the dialog so the paper properties are entered under it.
            // After OK it is recorded in _addedPapers and finally made the current PaperTypeID.
            Guid newID = Guid.NewGuid();

            var paperTypeDialog = new PaperPropertiesDialog(_controller.GetPaperProperties(), newID, String.Empty, 0, false, Resources.Dialogs_Papers_NewPaper, _controller.PrinterTypeID);

            if (_controller.IsMediaManagementSupported)
            {
                paperTypeDialog.ShowAdvancedProp = true;
            }
            if (paperTypeDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            _addedPapers.Add(newID);

            if (_controller.IsMediaManagementSupported)
            {
                IAdvancedMediaDialogController advController = _controller.GetAdvancedMediaDialogController(newID);
                var mediaPropertiesDialog = new AdvancedMediaProperties();
                mediaPropertiesDialog.Init(advController);
                // Cancelling here keeps the new paper; the user only gets an information note to
                // check the advanced settings.
                if (mediaPropertiesDialog.ShowDialog(this) == DialogResult.Cancel)
                {
                    MessageBox.Show(Resources.Dialogs_Papers_CheckAdvancedSettings, _controller.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            _controller.PaperTypeID = newID;
        }

        /// <summary>
        /// Rebuilds the model list from the printer pool. An empty name lists types by ActiveStates
        /// and leaves nothing selected. A given name uses AllSelected, selects that name and
        /// disables the combo, so the model cannot be changed.
        /// </summary>
        public void FillPrinterModelCombo(string iCurrentModelName)
        {
            mPrinterModelComboBox.Items.Clear();

            string[] items;

            if (String.IsNullOrEmpty(iCurrentModelName))
                items = ((CPTypes.System.IPrinterPaperPools)_controller.Pools).PrinterPool.GetAllActivatedPrinterTypeNames(CPTypes.System.PrinterTypeFilter.ActiveStates);
            else
                items = ((CPTypes.System.IPrinterPaperPools)_controller.Pools).PrinterPool.GetAllActivatedPrinterTypeNames(CPTypes.System.PrinterTypeFilter.AllSelected);

            if (_controller.IsActivationDlgParent)
            {
                items = new string[1];
                items[0] = iCurrentModelName;
            }
                
            // With no names at all the combo stays cleared, and its enabled state is left as it
            // was.
            if (items != null && items.Length > 0)
            {
                mPrinterModelComboBox.Items.AddRange(items);
                if (!String.IsNullOrEmpty(iCurrentModelName))
                {
                    mPrinterModelComboBox.Enabled = false;
                    // Selecting in code can raise SelectedIndexChanged, and so
                    // PrinterModelChanged, during the fill.
                    mPrinterModelComboBox.SelectedItem = iCurrentModelName;
                }
                else
                    mPrinterModelComboBox.SelectedIndex = -1;
            }
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Every edit is forwarded first, then the special values below open dialogs, and finally
        /// the page is rebuilt. FillPropertyGrid detaches this handler while loading, so the
        /// rebuild does not call it again.
        /// </summary>
        private void ConfigPropertyEditorOnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (ConfigurationChanged != null)
            {
                ConfigurationChanged(sender, e);
            }

            // Choosing NewMediaSizeEntryID opens the add-size dialog instead of being kept. The
            // old size is restored first: if the user picks it while size A is set and then
            // cancels, A stays selected.
            if ((e.PropertyName == "PaperSize") && (e.NewValue is Guid) && ((Guid)e.NewValue == PrinterBase.MediaConfiguration.NewMediaSizeEntryID))
            {
                _controller.PaperSizeID = (Guid)e.OldValue;
                AddNewPaperSize();
            }

            // For PaperType, Guid.Empty plays the same role and opens the new-paper dialog after
            // the old type is restored.
            if (e.PropertyName == "PaperType" && (e.NewValue is Guid) && ((Guid)e.NewValue == Guid.Empty))
            {
                _controller.PaperTypeID = (Guid)e.OldValue;
                AddNewPaperType();
            }

            //Re-check the proper size used by the Imposition_Proofer spooler
            if (e.PropertyName == "Spooler")
            {
                _controller.UpdateImpositionProoferMediaSize();
            }

            FillPropertyGrid();
        }

        private void PrinterModelComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (PrinterModelChanged != null)
            {
                PrinterModelChanged(sender, e);
            }
        }

        private void mSelectPrinterLabel_Click(object sender, EventArgs e)
        {
            _secureChange = true;
            FillPropertyGrid();
        }

        /// <summary>
        /// F1 opens context help for this control and is reported as handled; all other keys go to
        /// the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
