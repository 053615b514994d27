/*
 * Edits the general fields of a calibration container (name, version, printer ICC profile and
 * comment) and can show an imported container's values beside them. Init takes the container,
 * system and access level from the dialog controller, fills the left column, and either fills the
 * right column read-only and marks differing fields, or deletes the column that has no data. Every
 * edit is written straight back into the container and announced through ParamsChanged, as are
 * change events the container raises itself. Init must run before any text changes, because the
 * handlers write into the container without a null check.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs.Interfaces;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Util.Interfaces;
using BasicTools.Help;
using BasicTools.Files;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;


namespace QUARORIO.CP.Dialogs.CaliContainers
{
    [QUARORIOContextHelp("65")]
    public partial class QuarorioCaliContainerGeneralCtrl : UserControl
    {
        /// <summary>
        /// The container being edited; the change handlers write into it. When it is null and an
        /// import exists, the existing-data column is removed.
        /// </summary>
        private CaliContainer _caliContainer = null;
        /// <summary>
        /// Shown only for comparison; all of its controls are disabled in Init.
        /// </summary>
        private CaliContainer _importedCaliContainer = null;
        private bool _isNewCaliContainer = true;
        private bool _readOnly;
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        /// <summary>
        /// The palette colours replace the fixed colours set by InitializeComponent, so they must
        /// be set after it.
        /// </summary>
        public QuarorioCaliContainerGeneralCtrl()
        {
            InitializeComponent();

            quarorioTabControl.BorderColor = ProductPalette.Current.GetColor(ProductColors.ControlTabBorderColor);
            quarorioTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.ControlTabHeaderColor);
            quarorioTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.ControlTabHeaderDisabledColor);
        }

        ~QuarorioCaliContainerGeneralCtrl()
        {
            CleanUp();
        }

        /// <summary>
        /// Setting this does not move the change-event subscription made in Init, which stays on
        /// the container Init received.
        /// </summary>
        public CaliContainer CaliContainer
        {
            get { return _caliContainer; }
            set { _caliContainer = value; }
        }

        /// <summary>
        /// These getters read the controls, not the container, so they return untrimmed text:
        /// typing " A " gives CaliName " A " while the container's Name is "A".
        /// </summary>
        public string Description
        {
            get { return _richTextBoxComment.Text; }
        }

        public string CaliName
        {
            get { return _textBoxName.Text; }
        }

        public string Version
        {
            get { return _textBoxVersion.Text; }
        }

        public string PrinterIcc
        {
            get { return _openFilePrinterIccProfile.fileName; }
        }

        public void Init(ICaliContainerDialog controller, CaliContainer importedCaliContainer, bool isNewCaliContainer)
        {
            _caliContainer = controller.Container;
            _importedCaliContainer = importedCaliContainer;
            _cpSystem = controller.CPSystem;
            // Only the ReadOnly access level disables editing; any other level leaves the left
            // column editable.
            _readOnly = controller.DialogAccessLvl == QUARORIO.CPTypes.Enums.DialogAccessLevel.ReadOnly;
            _isNewCaliContainer = isNewCaliContainer;

            if (_caliContainer != null)
            {
                _textBoxName.Enabled = !_readOnly;
                _richTextBoxComment.Enabled = !_readOnly;
                _textBoxVersion.Enabled = !_readOnly;
                _openFilePrinterIccProfile.Enabled = !_readOnly;

                _textBoxName.BackColor = Color.White;
                _textBoxName.ForeColor = Color.Black;
                _textBoxVersion.BackColor = Color.White;
                _textBoxVersion.ForeColor = Color.Black;

                // Setting Text fires the designer-wired TextChanged handlers, so each assignment
                // writes the value back into the container and raises ParamsChanged during Init.
                // For example, a stored version " 2 " comes back as "2".
                _richTextBoxComment.Text = _caliContainer.Description;
                _textBoxVersion.Text = _caliContainer.Version;
                _openFilePrinterIccProfile.fileName = _caliContainer.PrinterICC;
                _openFilePrinterIccProfile.dialogFilter = Resources.Dialogs_Standard_ICCFilter;
                
                // path is filled by ref from the configured default ICC profile folder. It only
                // sets where the file dialog opens and does not change the stored profile.
                String path = string.Empty;
                PathType pathType = PathType.CellPilot;
                _cpSystem.PathTranslator.TranslateToAbsolutePath(QUARORIO.CP.Properties.Settings.Default.Default_ICC_Profiles_path, ref path, ref pathType);
                _openFilePrinterIccProfile.DefaultPathForOpenFileDlg = path;
                _textBoxName.Text = _caliContainer.Name;
                // Subscribed after the fields are filled. CleanUp removes the subscription.
                _caliContainer.CaliContainerChangedEvent += _caliContainer_CaliContainerChangedEvent;
            }

            // An import makes both columns read-only, whatever the access level.
            if (_importedCaliContainer != null)
            {
                _textBoxImportedName.BackColor = Color.White;
                _textBoxImportedName.ForeColor = Color.Black;
                _textBoxImportedVersion.BackColor = Color.White;
                _textBoxImportedVersion.ForeColor = Color.Black;

                _richTextBoxImportedComment.Text = _importedCaliContainer.Description;
                _textBoxImportedVersion.Text = _importedCaliContainer.Version;
                _openFileImportedPrinterIccProfile.fileName = _importedCaliContainer.PrinterICC;
                _textBoxImportedName.Text = _importedCaliContainer.Name;

                _richTextBoxImportedComment.Enabled = false;
                _textBoxImportedVersion.Enabled = false;
                _openFileImportedPrinterIccProfile.Enabled = false;
                _textBoxImportedName.Enabled = false;

                _textBoxName.Enabled = false;
                _richTextBoxComment.Enabled = false;
                _textBoxVersion.Enabled = false;
                _openFilePrinterIccProfile.Enabled = false;

                // With both containers the layout stays and differences are marked. With only the
                // import, its column moves into column 0.
                if (_caliContainer != null)
                {
                    VisualizeDifferences();
                }
                else
                {
                    RemoveExistingDataControls();
                }
            }
            else
            {
                RemoveImportedDataControls();
            }
        }

        private void _caliContainer_CaliContainerChangedEvent(object sender, EventArgs e)
        {
            OnParamsChanged(sender);
        }

        public event EventHandler ParamsChanged;

        /// <summary>
        /// Passes on the sender of the original change, either a control or the container.
        /// </summary>
        private void OnParamsChanged(object sender)
        {
            if (ParamsChanged != null)
            {
                ParamsChanged(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Runs on every keystroke, storing the trimmed name and notifying listeners each time.
        /// </summary>
        private void tbName_TextChanged(object sender, EventArgs e)
        {
            _caliContainer.Name = _textBoxName.Text.Trim();
            OnParamsChanged(sender);
        }

        private void tbVersion_TextChanged(object sender, EventArgs e)
        {
            _caliContainer.Version = _textBoxVersion.Text.Trim();
            OnParamsChanged(sender);
        }

        private void tbPrinterIccProfile_FileNameChanged(object sender, EventArgs e)
        {
            _caliContainer.PrinterICC = _openFilePrinterIccProfile.fileName;
            OnParamsChanged(sender);
        }

        /// <summary>
        /// Unlike the name and version, the comment is stored untrimmed.
        /// </summary>
        private void tbComment_TextChanged(object sender, EventArgs e)
        {
            _caliContainer.Description = _richTextBoxComment.Text;
            OnParamsChanged(sender);
        }

        #region private methods

        private void RemoveExistingDataControls()
        {
            // Controls are collected first, because removing them while the Controls collection is
            // being enumerated would throw.
            List<Control> removeLst = new List<Control>();

            foreach (Control c in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(c) == 0)
                {
                    removeLst.Add(c);
                }
            }

            foreach (Control c in removeLst)
            {
                _tableLayoutPanelMain.Controls.Remove(c);
            }

            // The designer lays the panel out as existing data in column 0, a separator column 1
            // and imported data in column 2. After column 0's controls go, dropping style index 1
            // leaves two styles for the remaining columns.
            // Under Mono the panel gets no styles from its resources.
            if (_tableLayoutPanelMain.ColumnStyles.Count > 1)
                _tableLayoutPanelMain.ColumnStyles.RemoveAt(1);

            // The imported controls move from column 2 into the single remaining column, keeping
            // their rows.
            foreach (Control c in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(c) == 2)
                {
                    _tableLayoutPanelMain.SetColumn(c, 0);
                }
            }

            _tableLayoutPanelMain.ColumnCount = 1;
        }

        /// <summary>
        /// Drops the imported column, then shifts every row up by one and deletes the row-0 header.
        /// For example, the name label goes from row 1 to row 0 and the name box from row 2 to row
        /// 1.
        /// </summary>
        private void RemoveImportedDataControls()
        {
            List<Control> removeLst = new List<Control>();

            foreach (Control c in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(c) == 2)
                {
                    removeLst.Add(c);
                }
            }

            foreach (Control c in removeLst)
            {
                _tableLayoutPanelMain.Controls.Remove(c);
            }

            _tableLayoutPanelMain.ColumnCount = 1;

            Control firstRowedControl = null;

            foreach (Control c in _tableLayoutPanelMain.Controls)
            {
                // After column 2 is gone, only _labelExistingData sits in row 0, so it is the
                // control recorded for removal.
                if (_tableLayoutPanelMain.GetRow(c) > 0)
                {
                    _tableLayoutPanelMain.SetRow(c, _tableLayoutPanelMain.GetRow(c) - 1);
                }
                else
                {
                    firstRowedControl = c;
                }
            }

            if (firstRowedControl != null)
            {
                _tableLayoutPanelMain.Controls.Remove(firstRowedControl);
                // Under Mono the panel gets no styles from its resources.
                if (_tableLayoutPanelMain.RowStyles.Count > 0)
                    _tableLayoutPanelMain.RowStyles.RemoveAt(0);
                _tableLayoutPanelMain.RowCount -= 1;
            }
        }

        /// <summary>
        /// Only the imported-side controls are tinted. The texts compared are the ones Init has
        /// just loaded.
        /// </summary>
        private void VisualizeDifferences()
        {
            if (_textBoxName.Text != _textBoxImportedName.Text)
            {
                _textBoxImportedName.BackColor = Color.LightYellow;
            }

            if (_textBoxVersion.Text != _textBoxImportedVersion.Text)
            {
                _textBoxImportedVersion.BackColor = Color.LightYellow;
            }

            if (_richTextBoxComment.Text != _richTextBoxImportedComment.Text)
            {
                _richTextBoxImportedComment.BackColor = Color.LightYellow;
            }

            // The profile paths are compared with ImportFilesComparer rather than plain string
            // equality.
            if (!ImportFilesComparer.AreEqual(_openFilePrinterIccProfile.fileName, _openFileImportedPrinterIccProfile.fileName))
            {
                _openFileImportedPrinterIccProfile.BackColor = Color.LightYellow;
            }
        }

        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks F1 as handled, so it is not passed on to parent controls.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Called from both Dispose and the finalizer. Removing a handler that was never added
        /// leaves the event unchanged, so a second call does nothing.
        /// </summary>
        private void CleanUp()
        {
            if (_caliContainer != null)
            {
                _caliContainer.CaliContainerChangedEvent -= _caliContainer_CaliContainerChangedEvent;
            }
        }


        protected override void Dispose(bool disposing)
        {
            // The container unsubscribe and the designer components are released only on an
            // explicit Dispose.
            if (disposing)
            {
                CleanUp();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

    }
}
