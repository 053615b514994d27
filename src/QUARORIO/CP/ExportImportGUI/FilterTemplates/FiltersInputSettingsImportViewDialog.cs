/*
 * A modal dialog that shows a filter template's settings during import. When a stored template
 * exists and the compare result allows import, it shows the stored and imported templates side by
 * side and highlights where the imported one differs. Otherwise it shows only the imported
 * template in one column. The constructor keeps its three inputs, builds the designer layout, lets
 * Init place and fill the view controls, and only then applies highlighting. OK closes the dialog
 * with DialogResult.OK, and F1 opens context help.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.FilterTemplates
{
    public class FiltersInputSettingsImportViewDialog : Form
    {
        #region Fields

        private IContainer components = null;
        private Panel _bottomPanel;
        private Panel _leftPanel;
        private Button _OKButton;
        private TableLayoutPanel _nestingTableLayoutPanel;
        private Panel _rightPanel;
        private Label _importedDataLabel;
        private Label _existingDataLabel;

        private FiltersInputSettingsImportViewControl _filterControlLeft;
        private FiltersInputSettingsImportViewControl _filterControlRight;
        private IQuarorioImportCompareResult _quarorioImportCompareResult;
        private IFilterTemplate _filter;
        private IFilterTemplate _filterFromDb;
        #endregion

        #region Ctors.

        /// <summary>
        /// compareResult must not be null, because ImportPossible is read from it in this
        /// constructor and in Init.
        /// </summary>
        public FiltersInputSettingsImportViewDialog(IFilterTemplate filterFromDb, IFilterTemplate filter, IQuarorioImportCompareResult compareResult)
        {
            _filter = filter;
            _filterFromDb = filterFromDb;
            _quarorioImportCompareResult = compareResult;

            _filterControlLeft = new FiltersInputSettingsImportViewControl();
            _filterControlRight = new FiltersInputSettingsImportViewControl();


            // InitializeComponent must run before Init, since Init adds the view controls to
            // panels that are created here.
            InitializeComponent();
            Init();

            if (_quarorioImportCompareResult.ImportPossible)
            {
                // Highlighting runs after Init, so both controls already hold their data and the
                // right control already has its LeftControl link.
                _filterControlRight.HighLighDifferences(_filterFromDb, _filter, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            
            QATools.Namer.ApplyTo(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes each direct child of the form; Dispose calls this.
        /// </summary>
        private void CleanUp()
        {
            foreach (Control control in this.Controls)
            {
                control.Dispose();
            }
        }

        private void Init()
        {
            _filterControlLeft.Dock = DockStyle.Fill;
            _filterControlRight.Dock = DockStyle.Fill;

            // Two-column mode needs a stored template to compare against and an importable result.
            if (_filterFromDb != null && _quarorioImportCompareResult.ImportPossible  && _quarorioImportCompareResult != null)
            {
                _leftPanel.Controls.Add(_filterControlLeft);
                _rightPanel.Controls.Add(_filterControlRight);

                _filterControlLeft.FillControlFromEntity(_filterFromDb);
                _filterControlRight.FillControlFromEntity(_filter);

                // Gives the right control a reference to the left control showing the stored
                // template.
                _filterControlRight.LeftControl = _filterControlLeft;

                this.Width = 1000;
                this.Height = 700;
                this.MinimumSize = new Size(1000, 700);
                this.FormBorderStyle = FormBorderStyle.Fixed3D;
            }
            else
            {
                // Single-column mode shrinks the table to one cell, shows only the imported
                // filter, blanks both headings and narrows the form from 1000 to 610 pixels.
                _leftPanel.Controls.Add(_filterControlLeft);
                _nestingTableLayoutPanel.RowCount = 1;
                _nestingTableLayoutPanel.ColumnCount = 1;
                _filterControlLeft.FillControlFromEntity(_filter);
                _nestingTableLayoutPanel.Controls.Add(_filterControlLeft, 0, 0);

                _importedDataLabel.Text = "";
                _existingDataLabel.Text = "";
                this.Width = 610;
                this.Height = 700;
                this.MinimumSize = new Size(610, 700);
                this.FormBorderStyle = FormBorderStyle.Fixed3D;
            }
            
        }
        #endregion

        #region Event Handlers

        private void _OKButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// F1 is handled here and returns true so no other handler sees it; every other key goes to
        /// the base class.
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

        protected override void Dispose(bool disposing)
        {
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

        #endregion

        #region Code written by the designer

        /// <summary>
        /// The layout puts the headings in row 0 and the panels in row 1, with existing data in
        /// column 0 and imported data in column 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FiltersInputSettingsImportViewDialog));
            this._bottomPanel = new System.Windows.Forms.Panel();
            this._OKButton = new System.Windows.Forms.Button();
            this._leftPanel = new System.Windows.Forms.Panel();
            this._nestingTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._rightPanel = new System.Windows.Forms.Panel();
            this._importedDataLabel = new System.Windows.Forms.Label();
            this._existingDataLabel = new System.Windows.Forms.Label();
            this._bottomPanel.SuspendLayout();
            this._nestingTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _bottomPanel
            // 
            this._bottomPanel.Controls.Add(this._OKButton);
            resources.ApplyResources(this._bottomPanel, "_bottomPanel");
            this._bottomPanel.Name = "_bottomPanel";
            // 
            // _OKButton
            // 
            resources.ApplyResources(this._OKButton, "_OKButton");
            this._OKButton.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._OKButton.Name = "_OKButton";
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _leftPanel
            // 
            resources.ApplyResources(this._leftPanel, "_leftPanel");
            this._leftPanel.Name = "_leftPanel";
            // 
            // _nestingTableLayoutPanel
            // 
            resources.ApplyResources(this._nestingTableLayoutPanel, "_nestingTableLayoutPanel");
            this._nestingTableLayoutPanel.Controls.Add(this._leftPanel, 0, 1);
            this._nestingTableLayoutPanel.Controls.Add(this._rightPanel, 1, 1);
            this._nestingTableLayoutPanel.Controls.Add(this._importedDataLabel, 1, 0);
            this._nestingTableLayoutPanel.Controls.Add(this._existingDataLabel, 0, 0);
            this._nestingTableLayoutPanel.Name = "_nestingTableLayoutPanel";
            // 
            // _rightPanel
            // 
            resources.ApplyResources(this._rightPanel, "_rightPanel");
            this._rightPanel.Name = "_rightPanel";
            // 
            // _importedDataLabel
            // 
            resources.ApplyResources(this._importedDataLabel, "_importedDataLabel");
            this._importedDataLabel.ForeColor = System.Drawing.Color.Black;
            this._importedDataLabel.Name = "_importedDataLabel";
            // 
            // _existingDataLabel
            // 
            resources.ApplyResources(this._existingDataLabel, "_existingDataLabel");
            this._existingDataLabel.ForeColor = System.Drawing.Color.Black;
            this._existingDataLabel.Name = "_existingDataLabel";
            // 
            // FiltersInputSettingsImportViewDialog
            // 
            this.AcceptButton = this._OKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._nestingTableLayoutPanel);
            this.Controls.Add(this._bottomPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FiltersInputSettingsImportViewDialog";
            this.ShowInTaskbar = false;
            this._bottomPanel.ResumeLayout(false);
            this._nestingTableLayoutPanel.ResumeLayout(false);
            this._nestingTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
