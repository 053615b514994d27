/*
 * Shows imported control strip parameters read-only, optionally beside the existing parameters,
 * and highlights a screening difference. The constructor stores the services that both strip
 * controls need, and the Load handler initialises the controls. If no existing strip is given, the
 * Load handler collapses the layout to the imported column. It enlarges the form when either strip
 * is a one-bit strip. VisualizeDifferences compares only the screenings of the two strips.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Interfaces.Strip;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.ExportImportGUI.ControlStrips
{
    public class QuarorioControlStripsImportViewDialog : Form
    {
        private ParamsStrip _existingParamsStrip;
        private ParamsStrip _importedParamsStrip;
        private IInterop _interop;
        private ICPSystemDefaults _systemDefaults;
        private IMeasurementDevicePool _measurementDevicePool;
        private IStripPool _stripPool;
        private IProductInfo _productInfo;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _tableLayoutPanelMain;
        private Label _labelExistingData;
        private Label _labelImportedData;
        private Button _buttonOK;
        private QUARORIO.CP.Strip.StripsCtrl _existingStripsCtrl;
        private QUARORIO.CP.Strip.StripsCtrl _importedStripsCtrl;
        private Panel panelBorder;

        /// <summary>
        /// InitializeComponent runs first here, and the services are kept for the Load handler,
        /// which does the actual Init calls.
        /// </summary>
        public QuarorioControlStripsImportViewDialog(ParamsStrip existingControlStripParams, ParamsStrip importedControlStripParams, IInterop interop,
            ICPSystemDefaults systemDefaults, IMeasurementDevicePool measurementDevicePool, IStripPool stripPool, IProductInfo productInfo)
        {
            InitializeComponent();

            _existingParamsStrip = existingControlStripParams;
            _importedParamsStrip = importedControlStripParams;
            _interop = interop;
            _systemDefaults = systemDefaults;
            _measurementDevicePool = measurementDevicePool;
            _stripPool = stripPool;
            _productInfo = productInfo;

            Icon = _productInfo.ProductIcon;
        }

        /// <summary>
        /// With no imported strip, the handler returns before any Init call, leaving both strip
        /// controls uninitialised and the layout unchanged.
        /// </summary>
        private void QuarorioControlStripsImportViewDialog_Load(object sender, EventArgs e)
        {
            if (_importedParamsStrip == null)
            {
                return;
            }

            _importedStripsCtrl.Init(_importedParamsStrip, _interop, _systemDefaults, _measurementDevicePool, _stripPool, _productInfo);
            _importedStripsCtrl.DisableAllControls();

            if (_existingParamsStrip != null)
            {
                _existingStripsCtrl.Init(_existingParamsStrip, _interop, _systemDefaults, _measurementDevicePool, _stripPool, _productInfo);
                _existingStripsCtrl.DisableAllControls();
                VisualizeDifferences();
            }
            else
            {
                RemoveExistingDataControls();
            }

            // The form grows by 230 pixels if either the imported or the existing strip is a
            // one-bit strip. The minimum height is raised by the same amount so the extra height
            // cannot be resized away.
            if (StripDefinitions.IsOneBitStrip(_importedParamsStrip.ImportParams.AllFilePathNames) ||
                (_existingParamsStrip != null && StripDefinitions.IsOneBitStrip(_existingParamsStrip.ImportParams.AllFilePathNames)))
            {
                this.Height += 230;
                this.MinimumSize = new System.Drawing.Size(this.MinimumSize.Width, this.MinimumSize.Height + 230);

                // Moves the window up by the added height so its bottom edge stays in place.
                this.Top -= 230;

                // ClientRectangle always starts at (0,0), so this check keeps the top edge from
                // going above 0 after the upward move.
                if (this.Location.Y < this.ClientRectangle.Location.Y)
                    this.Top = this.ClientRectangle.Location.Y;
            }
        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Here the designer uses only two columns, existing in 0 and imported in 1. Column 0
        /// controls are gathered first and then removed, so Controls is not changed while it is
        /// being enumerated.
        /// </summary>
        private void RemoveExistingDataControls()
        {
            List<Control> controlsToRemove = new List<Control>();
            foreach (Control control in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(control) == 0)
                {
                    controlsToRemove.Add(control);
                }
            }

            foreach (Control control in controlsToRemove)
            {
                _tableLayoutPanelMain.Controls.Remove(control);
            }

            _tableLayoutPanelMain.ColumnStyles.RemoveAt(1);

            foreach (Control control in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(control) == 1)
                {
                    _tableLayoutPanelMain.SetColumn(control, 0);
                }
            }

            _tableLayoutPanelMain.ColumnCount = 1;

            // The new minimum is half the current width at the current height, and the form is set
            // to exactly that. For example, 1000x700 becomes 500x700, and the minimum becomes the
            // same.
            this.MinimumSize = new Size(Size.Width / 2, Size.Height);
            Size = this.MinimumSize;
        }

        /// <summary>
        /// Except gives the distinct screenings of the imported strip that have no equal in the
        /// existing strip, using the elements' default equality. If there is at least one, the
        /// imported screening control is highlighted. If either list is null, nothing is
        /// highlighted.
        /// </summary>
        private void VisualizeDifferences()
        {
            if (_importedParamsStrip.Screenings != null &&
                _existingParamsStrip.Screenings != null &&
                _importedParamsStrip.Screenings.Except(_existingParamsStrip.Screenings).Any())
            {
                _importedStripsCtrl.HighlightScreeningControl(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioControlStripsImportViewDialog));
            this._tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._labelImportedData = new System.Windows.Forms.Label();
            this._labelExistingData = new System.Windows.Forms.Label();
            this._existingStripsCtrl = new QUARORIO.CP.Strip.StripsCtrl();
            this._importedStripsCtrl = new QUARORIO.CP.Strip.StripsCtrl();
            this._buttonOK = new System.Windows.Forms.Button();
            this.panelBorder = new System.Windows.Forms.Panel();
            this._tableLayoutPanelMain.SuspendLayout();
            this.panelBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelMain
            // 
            this._tableLayoutPanelMain.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._tableLayoutPanelMain, "_tableLayoutPanelMain");
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedData, 1, 0);
            this._tableLayoutPanelMain.Controls.Add(this._labelExistingData, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._existingStripsCtrl, 0, 1);
            this._tableLayoutPanelMain.Controls.Add(this._importedStripsCtrl, 1, 1);
            this._tableLayoutPanelMain.Name = "_tableLayoutPanelMain";
            // 
            // _labelImportedData
            // 
            resources.ApplyResources(this._labelImportedData, "_labelImportedData");
            this._labelImportedData.Name = "_labelImportedData";
            // 
            // _labelExistingData
            // 
            resources.ApplyResources(this._labelExistingData, "_labelExistingData");
            this._labelExistingData.Name = "_labelExistingData";
            // 
            // _existingStripsCtrl
            // 
            this._existingStripsCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._existingStripsCtrl, "_existingStripsCtrl");
            this._existingStripsCtrl.Name = "_existingStripsCtrl";
            this._existingStripsCtrl.ParamsStrip = null;
            // 
            // _importedStripsCtrl
            // 
            this._importedStripsCtrl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._importedStripsCtrl, "_importedStripsCtrl");
            this._importedStripsCtrl.Name = "_importedStripsCtrl";
            this._importedStripsCtrl.ParamsStrip = null;
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // panelBorder
            // 
            resources.ApplyResources(this.panelBorder, "panelBorder");
            this.panelBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(199)))), ((int)(((byte)(222)))));
            this.panelBorder.Controls.Add(this._tableLayoutPanelMain);
            this.panelBorder.Name = "panelBorder";
            // 
            // QuarorioControlStripsImportViewDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelBorder);
            this.Controls.Add(this._buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuarorioControlStripsImportViewDialog";
            this.Load += new System.EventHandler(this.QuarorioControlStripsImportViewDialog_Load);
            this._tableLayoutPanelMain.ResumeLayout(false);
            this._tableLayoutPanelMain.PerformLayout();
            this.panelBorder.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
