/*
 * Shows an imported pattern's name, description and recognition expression in read-only boxes,
 * optionally next to the existing pattern it would overwrite. The constructor builds the designer
 * controls, recolours the frame from the product palette and sets the icon. The caller must then
 * call the public Init, which stores both patterns and hands off to the private Init. That step
 * either fills the existing column and colours the imported boxes that differ, or strips the
 * existing column from the table and narrows the form; in both cases it then fills the imported
 * boxes. Expressions pass through GetPatternExpression both for display and for comparison.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.Properties;
using QUARORIO.Localized.Resources;
using QuarorioContextHelpExtension = BasicTools.Help.Extensions.QuarorioContextHelpExtension;

using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using QUARORIO.Tools.Attributes;
using QUARORIO.Dialogs;
using QUARORIO.Controls;
using BasicTools.Help;
using CPTools;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Read-only view of an imported pattern, beside the existing one when that one can be
    /// overwritten. OK only closes the dialog; nothing is written back.
    /// </summary>
    [QUARORIOContextHelp("85")]
    public class QuarorioPatternImportViewDialog : QuarorioPersistentForm
    {
        #region Fields

        /// <summary>
        /// Set only by the public Init. The private Init and VisualizeDifferences read these
        /// fields, so they are null until that call.
        /// </summary>
        private Pattern _existingPattern;
        private Pattern _importedPattern;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _buttonOK;
        private QUARORIOTabPage2 _quarorioTabPage;
        private System.Windows.Forms.Panel _panelExistingData;
        private System.Windows.Forms.Label _labelName;
        private System.Windows.Forms.TextBox _textBoxName;
        private System.Windows.Forms.Label _labelPattern;
        private System.Windows.Forms.TextBox _textBoxDescription;
        private System.Windows.Forms.Label _labelDescription;
        /// <summary>
        /// Holds the existing data in column 0 and the imported data in column 2, as placed in
        /// InitializeComponent.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMain;
        private System.Windows.Forms.Panel _panelImportedData;
        private System.Windows.Forms.TextBox _textBoxImportedDescription;
        private System.Windows.Forms.Label _labelImportedDescription;
        private System.Windows.Forms.Label _labelImportedPattern;
        private System.Windows.Forms.TextBox _textBoxImportedName;
        private System.Windows.Forms.Label _labelImportedName;
        private System.Windows.Forms.Label _labelExistingData;
        private System.Windows.Forms.Label _labelImportedData;
        private System.Windows.Forms.TextBox _textBoxImportedPatternRecognition;
        private System.Windows.Forms.TextBox _textBoxPatternRecognition;

        #endregion

        #region Constructor

        /// <summary>
        /// system must not be null; its product icon becomes the window icon.
        /// </summary>
        public QuarorioPatternImportViewDialog(ICPSystem system)
        {         
            // Must come first, because Init reads _quarorioTabPage, which InitializeComponent
            // creates.
            InitializeComponent();
            Init();
            // A null system fails here with a NullReferenceException, after the controls have
            // already been built.
            Icon = system.ProductInfo.ProductIcon;
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Called from the constructor and needs no pattern data, unlike the two Init overloads
        /// that take patterns or a compare result.
        /// </summary>
        private void Init()
        {
            // The palette colour replaces the fixed frame colour set by the designer.
            _quarorioTabPage.FrameColor = ProductPalette.Current.GetColor(ProductColors.QuarorioPage_Border);
        }

        /// <summary>
        /// importedPattern is required. existingPattern may be null, and then only the imported
        /// column is shown. compareResult is read only when existingPattern is not null.
        /// </summary>
        public void Init(Pattern existingPattern, Pattern importedPattern, IQuarorioImportCompareResult compareResult)
        {
            // Checked before any field is assigned, so a failed call leaves the dialog unchanged.
            if (importedPattern == null)
            {
                throw new ArgumentNullException("importedPattern");
            }

            _existingPattern = existingPattern;
            _importedPattern = importedPattern;

            Init(compareResult);
        }

        private void Init(IQuarorioImportCompareResult compareResult)
        {
            // The existing column is kept only if there is an existing pattern and the compare
            // result allows overwriting. Otherwise the existing column is dropped.
            if (_existingPattern != null && compareResult.OverwritePossible)
            {
                _textBoxName.Text = _existingPattern.Name;
                _textBoxDescription.Text = _existingPattern.Description;
                _textBoxPatternRecognition.Text = GetPatternExpression(_existingPattern.Expression);
                VisualizeDifferences();
            }
            else
            {
                RemoveExistingDataControls();
            }

            _textBoxImportedName.Text = _importedPattern.Name;
            _textBoxImportedDescription.Text = _importedPattern.Description;
            _textBoxImportedPatternRecognition.Text = GetPatternExpression(_importedPattern.Expression);
        }

        /// <summary>
        /// Collects the controls first and removes them afterwards, because removing from Controls
        /// while enumerating it would change the collection during the loop.
        /// </summary>
        private void RemoveExistingDataControls()
        {
            List<Control> controlsToRemove = new List<Control>();

            // Only direct children of the table are visited. Per InitializeComponent, those in
            // column 0 are _labelExistingData and _panelExistingData, and the existing text boxes
            // leave together with their panel.
            foreach (Control existingDataControl in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(existingDataControl) == 0)
                {
                    controlsToRemove.Add(existingDataControl);
                }
            }

            foreach (Control controlToRemove in controlsToRemove)
            {
                _tableLayoutPanelMain.Controls.Remove(controlToRemove);
            }

            // Drops the column style at index 1 once the column-0 controls are gone.
            _tableLayoutPanelMain.ColumnStyles.RemoveAt(1);

            // This loop only moves controls with SetColumn and removes none, so enumerating
            // Controls directly is fine here.
            foreach (Control importedDataControl in _tableLayoutPanelMain.Controls)
            {
                if (_tableLayoutPanelMain.GetColumn(importedDataControl) == 2)
                {
                    _tableLayoutPanelMain.SetColumn(importedDataControl, 0);
                }
            }

            // Set after the move, so no remaining control sits in a column beyond the new count.
            _tableLayoutPanelMain.ColumnCount = 1;
            // Only one data column remains, so the width is halved with integer division, e.g. 891
            // becomes 445.
            Size = new System.Drawing.Size(Size.Width / 2, this.Size.Height);
        }

        /// <summary>
        /// Only the imported boxes are coloured. Name and description use exact, case-sensitive
        /// string comparison. Expressions are compared after GetPatternExpression, so a difference
        /// only in the wrapper or in the escaping of &lt; and &gt; is not highlighted.
        /// </summary>
        private void VisualizeDifferences()
        {
            // String != compares by value. Two nulls count as equal, while null against an empty
            // string counts as a difference and is highlighted.
            if (_existingPattern.Name != _importedPattern.Name)
            {
                _textBoxImportedName.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;
            }

            if (_existingPattern.Description != _importedPattern.Description)
            {
                _textBoxImportedDescription.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;
            }

            // Both expressions must be non-null, because GetPatternExpression throws on null.
            if (this.GetPatternExpression(_existingPattern.Expression) !=
                GetPatternExpression(_importedPattern.Expression))
            {
                _textBoxImportedPatternRecognition.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Only closes the form. _buttonOK is also the form's AcceptButton, so pressing Enter takes
        /// this path too.
        /// </summary>
        void _buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Removes the expression wrapper and unescapes &lt; and &gt;, e.g.
        /// "&lt;expression&gt;a&amp;lt;b&lt;/expression&gt;" becomes "a&lt;b". Other entities stay
        /// as they are. A null expression throws at Contains.
        /// </summary>
        private string GetPatternExpression(string expression)
        {
            // Strings are immutable, so each Replace yields a new string and the caller's value is
            // untouched.
            string encodedString = expression;

            Dictionary<string, string> replacements = new Dictionary<string, string>();
            // When the pairs are applied in the order added, the wrapper is removed before
            // unescaping, so escaped wrapper text survives: "&lt;expression&gt;x" becomes
            // "<expression>x", not "x".
            replacements.Add("<expression>", string.Empty);
            replacements.Add("</expression>", string.Empty);
            replacements.Add("&lt;", "<");
            replacements.Add("&gt;", ">");

            foreach (KeyValuePair<string, string> charactersToReplace in replacements)
            {
                // Besides skipping a needless Replace, this is the call that throws on a null
                // expression.
                if (encodedString.Contains(charactersToReplace.Key))
                {
                    encodedString = encodedString.Replace(charactersToReplace.Key, charactersToReplace.Value);
                }
            }

            return encodedString;
        }

        #endregion

        #region overrides
        /// <summary>
        /// F1 opens context help for this form and returns true so the key is not passed on. All
        /// other keys get the default handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool r = false;

            // ProcessCmdKey is offered the key from the focused control upward, so F1 reaches here
            // from any box in the dialog unless a child handles it first.
            if (keyData == Keys.F1)
            {
                QuarorioContextHelpExtension.ShowContextHelp(QuarorioRipHelp.Instance, null, this);
                r = true;
            }
            else
            {
                r = base.ProcessCmdKey(ref msg, keyData);
            }

            return r;
        }

        #endregion

        #region overrides
        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit Dispose, not from a finalizer.
            // base.Dispose runs in both cases.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Texts, positions and sizes come from the form's resources through ApplyResources, and
        /// layout stays suspended until every control is configured. All text boxes are read-only
        /// with a white background, which lets the highlight colour from VisualizeDifferences stand
        /// out. FormWidth of 891 matches the example width in RemoveExistingDataControls, though
        /// that method halves the current Size.Width.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioPatternImportViewDialog));
            this._buttonOK = new System.Windows.Forms.Button();
            this._quarorioTabPage = new QUARORIOTabPage2();
            this._tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this._labelImportedData = new System.Windows.Forms.Label();
            this._labelExistingData = new System.Windows.Forms.Label();
            this._panelImportedData = new System.Windows.Forms.Panel();
            this._textBoxImportedPatternRecognition = new System.Windows.Forms.TextBox();
            this._textBoxImportedDescription = new System.Windows.Forms.TextBox();
            this._labelImportedDescription = new System.Windows.Forms.Label();
            this._labelImportedPattern = new System.Windows.Forms.Label();
            this._textBoxImportedName = new System.Windows.Forms.TextBox();
            this._labelImportedName = new System.Windows.Forms.Label();
            this._panelExistingData = new System.Windows.Forms.Panel();
            this._textBoxPatternRecognition = new System.Windows.Forms.TextBox();
            this._textBoxDescription = new System.Windows.Forms.TextBox();
            this._labelDescription = new System.Windows.Forms.Label();
            this._labelPattern = new System.Windows.Forms.Label();
            this._textBoxName = new System.Windows.Forms.TextBox();
            this._labelName = new System.Windows.Forms.Label();
            this._quarorioTabPage.SuspendLayout();
            this._tableLayoutPanelMain.SuspendLayout();
            this._panelImportedData.SuspendLayout();
            this._panelExistingData.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // _quarorioTabPage
            // 
            resources.ApplyResources(this._quarorioTabPage, "_quarorioTabPage");
            this._quarorioTabPage.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this._quarorioTabPage.Controls.Add(this._tableLayoutPanelMain);
            this._quarorioTabPage.FrameColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._quarorioTabPage.FrameMargin = 5;
            this._quarorioTabPage.FuncPanel = null;
            this._quarorioTabPage.Name = "_quarorioTabPage";
            this._quarorioTabPage.PageMargin = 5;
            // 
            // _tableLayoutPanelMain
            // 
            resources.ApplyResources(this._tableLayoutPanelMain, "_tableLayoutPanelMain");
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedData, 2, 0);
            this._tableLayoutPanelMain.Controls.Add(this._labelExistingData, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._panelImportedData, 2, 1);
            this._tableLayoutPanelMain.Controls.Add(this._panelExistingData, 0, 1);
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
            // _panelImportedData
            // 
            this._panelImportedData.BackColor = System.Drawing.Color.White;
            this._panelImportedData.Controls.Add(this._textBoxImportedPatternRecognition);
            this._panelImportedData.Controls.Add(this._textBoxImportedDescription);
            this._panelImportedData.Controls.Add(this._labelImportedDescription);
            this._panelImportedData.Controls.Add(this._labelImportedPattern);
            this._panelImportedData.Controls.Add(this._textBoxImportedName);
            this._panelImportedData.Controls.Add(this._labelImportedName);
            resources.ApplyResources(this._panelImportedData, "_panelImportedData");
            this._panelImportedData.Name = "_panelImportedData";
            // 
            // _textBoxImportedPatternRecognition
            // 
            resources.ApplyResources(this._textBoxImportedPatternRecognition, "_textBoxImportedPatternRecognition");
            this._textBoxImportedPatternRecognition.BackColor = System.Drawing.Color.White;
            this._textBoxImportedPatternRecognition.ForeColor = System.Drawing.Color.Black;
            this._textBoxImportedPatternRecognition.Name = "_textBoxImportedPatternRecognition";
            this._textBoxImportedPatternRecognition.ReadOnly = true;
            // 
            // _textBoxImportedDescription
            // 
            resources.ApplyResources(this._textBoxImportedDescription, "_textBoxImportedDescription");
            this._textBoxImportedDescription.BackColor = System.Drawing.Color.White;
            this._textBoxImportedDescription.ForeColor = System.Drawing.Color.Black;
            this._textBoxImportedDescription.Name = "_textBoxImportedDescription";
            this._textBoxImportedDescription.ReadOnly = true;
            // 
            // _labelImportedDescription
            // 
            resources.ApplyResources(this._labelImportedDescription, "_labelImportedDescription");
            this._labelImportedDescription.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._labelImportedDescription.Name = "_labelImportedDescription";
            // 
            // _labelImportedPattern
            // 
            resources.ApplyResources(this._labelImportedPattern, "_labelImportedPattern");
            this._labelImportedPattern.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._labelImportedPattern.Name = "_labelImportedPattern";
            // 
            // _textBoxImportedName
            // 
            resources.ApplyResources(this._textBoxImportedName, "_textBoxImportedName");
            this._textBoxImportedName.BackColor = System.Drawing.Color.White;
            this._textBoxImportedName.ForeColor = System.Drawing.Color.Black;
            this._textBoxImportedName.Name = "_textBoxImportedName";
            this._textBoxImportedName.ReadOnly = true;
            // 
            // _labelImportedName
            // 
            resources.ApplyResources(this._labelImportedName, "_labelImportedName");
            this._labelImportedName.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._labelImportedName.Name = "_labelImportedName";
            // 
            // _panelExistingData
            // 
            this._panelExistingData.BackColor = System.Drawing.Color.White;
            this._panelExistingData.Controls.Add(this._textBoxPatternRecognition);
            this._panelExistingData.Controls.Add(this._textBoxDescription);
            this._panelExistingData.Controls.Add(this._labelDescription);
            this._panelExistingData.Controls.Add(this._labelPattern);
            this._panelExistingData.Controls.Add(this._textBoxName);
            this._panelExistingData.Controls.Add(this._labelName);
            resources.ApplyResources(this._panelExistingData, "_panelExistingData");
            this._panelExistingData.Name = "_panelExistingData";
            // 
            // _textBoxPatternRecognition
            // 
            resources.ApplyResources(this._textBoxPatternRecognition, "_textBoxPatternRecognition");
            this._textBoxPatternRecognition.BackColor = System.Drawing.Color.White;
            this._textBoxPatternRecognition.ForeColor = System.Drawing.Color.Black;
            this._textBoxPatternRecognition.Name = "_textBoxPatternRecognition";
            this._textBoxPatternRecognition.ReadOnly = true;
            // 
            // _textBoxDescription
            // 
            resources.ApplyResources(this._textBoxDescription, "_textBoxDescription");
            this._textBoxDescription.BackColor = System.Drawing.Color.White;
            this._textBoxDescription.ForeColor = System.Drawing.Color.Black;
            this._textBoxDescription.Name = "_textBoxDescription";
            this._textBoxDescription.ReadOnly = true;
            // 
            // _labelDescription
            // 
            resources.ApplyResources(this._labelDescription, "_labelDescription");
            this._labelDescription.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._labelDescription.Name = "_labelDescription";
            // 
            // _labelPattern
            // 
            resources.ApplyResources(this._labelPattern, "_labelPattern");
            this._labelPattern.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._labelPattern.Name = "_labelPattern";
            // 
            // _textBoxName
            // 
            resources.ApplyResources(this._textBoxName, "_textBoxName");
            this._textBoxName.BackColor = System.Drawing.Color.White;
            this._textBoxName.ForeColor = System.Drawing.Color.Black;
            this._textBoxName.Name = "_textBoxName";
            this._textBoxName.ReadOnly = true;
            // 
            // _labelName
            // 
            resources.ApplyResources(this._labelName, "_labelName");
            this._labelName.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._labelName.Name = "_labelName";
            // 
            // QuarorioPatternImportViewDialog
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._quarorioTabPage);
            this.Controls.Add(this._buttonOK);
            this.FormHeight = 465;
            this.FormWidth = 891;
            this.LeftPos = 15;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuarorioPatternImportViewDialog";
            this.ShowInTaskbar = false;
            this.TopPos = 15;
            this._quarorioTabPage.ResumeLayout(false);
            this._tableLayoutPanelMain.ResumeLayout(false);
            this._panelImportedData.ResumeLayout(false);
            this._panelImportedData.PerformLayout();
            this._panelExistingData.ResumeLayout(false);
            this._panelExistingData.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
