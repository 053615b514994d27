/*
 * Dialog for adding or editing one strip definition. The constructor builds the controls, applies
 * palette colors and a title, then InitDialog places a StripsCtrl in panelMain and wires it to a
 * StripsCtrlValidator and a DbDialogsErrorObserver. Validator messages and import results both
 * flow into UpdateWarningDisplay, which syncs the observer, enables or disables saving and
 * recolors the message row. Three save entry points and three cancel entry points (toolbar button,
 * menu item, click handler) call OkButtonAction or CancelButtonAction. On save, UpdateStrip
 * imports the files when adding, checks path and name, writes strip XML to the database and
 * rebuilds the strip cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using QUARORIO.Controls;
using System.Drawing;
using System.Collections;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Dialogs;
using QUARORIO.CPTypes;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Properties;
using QUARORIO.Db;

namespace QUARORIO.CP.Strip
{
    public class StripsDialog : QuarorioPersistentForm
    {
        #region Fields
        private const string TIF_FILE_EXTENSION = ".tif";
        /// <summary>
        /// Appended to single-file output paths in UpdateStripInDb.
        /// </summary>
        private const string QUARORIO_FILE_EXTENSION = ".quarorio";
        private StripsCtrl _stripsCtrl = null;
        private ParamsStrip _paramsStrip  = null;
        private ICPSystem _cpSystem;
        private StripsCtrlValidator _stripsCtrlValidator;
        /// <summary>
        /// True while the form is grown by 230 pixels for the screening area. It starts false, so
        /// the validator built in InitDialog always receives false for its screening flag.
        /// </summary>
        private Boolean _screeningParametersVisible;
        /// <summary>
        /// Painted behind the message row by tableLayoutPanel_CellPaint and switched by
        /// UpdateWarningDisplay. Its initial value is the same color used when errors are present.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(0xFF, 0xD6, 0xB1);
        /// <summary>
        /// Holds the currently displayed messages. It is created in InitDialog, so it is null until
        /// then.
        /// </summary>
        private DbDialogsErrorObserver _errorObserver;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem workflowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
        private System.Windows.Forms.Panel panelCenter;
        private System.Windows.Forms.Panel panelBorder;
        private System.Windows.Forms.Panel panelMain;
        private  ManualJobManagerErrorVisualizer _errorVisualizer;
        private System.Windows.Forms.ToolStrip toolStrip;
        private QuarorioToolStripButton saveToolStripButton;
        private QuarorioToolStripButton cancelToolStripButton;
        private QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QuarorioToolStripButton helpToolStripButton;
        #endregion Fields

        #region Methods

        /// <summary>
        /// A null selectedStrip means a new strip is being added: the title is the add-strip text,
        /// and InitDialog substitutes a fresh ParamsStrip. InitializeComponent must run first,
        /// because the following lines set colors on the controls it creates.
        /// </summary>
        public StripsDialog(ICPSystem cpSystem, ParamsStrip selectedStrip)
	    {
            this._cpSystem = cpSystem;
            this._paramsStrip = selectedStrip;
            InitializeComponent();

            this.panelBorder.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ManualJobManagerBackground);
            this.toolStrip.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ManualJobManagerToolStripBackground);
            this.workflowToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TextForeground);
            this.helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TextForeground);

            this.Icon = cpSystem.ProductInfo.ProductIcon;
      		
            if (selectedStrip == null)
            {
                this.Text = Localized.Resources.Properties.Resources.Dialogs_AddStrip_Title;
            }
            else
            {
                this.Text = Localized.Resources.Properties.Resources.ConfigurationOfFormat(selectedStrip.ImportParams.StripName);
            }
            
            InitDialog();
        }

        /// <summary>
        /// If the strip is already marked Imported, the method returns without setting DialogResult
        /// or closing.
        /// </summary>
        private void OkButtonAction()
        {
            try
            {
                if (_paramsStrip.ImportParams.Imported == true)
                {
                    return;
                }

                // In add mode the user is asked before importing. If they answer No, the block is
                // skipped and the dialog still closes with OK. In edit mode there is no question
                // and the strip is updated directly.
                if (!_paramsStrip.IsEditMode && MessageBox.Show(Localized.Resources.Properties.Resources.Dialogs_Strip_Import_Question_Import
                                            ,Localized.Resources.Properties.Resources.Dialogs_Strip_Import_Caption
                                            ,MessageBoxButtons.YesNo
                                            ,MessageBoxIcon.Question
                                            ,MessageBoxDefaultButton.Button1) == DialogResult.Yes || _paramsStrip.IsEditMode == true)
                {
                    // The control is refreshed before UpdateStrip reads _paramsStrip for import
                    // and storage.
                    this._stripsCtrl.ForceUpdate();
                    this.UpdateStrip();
                    // UpdateWarningDisplay fills the observer. Any entry left in it, of any type,
                    // keeps the dialog open without setting OK.
                    if (_errorObserver.GetNumberOfErrors() != 0)
                    {
                        return;
                    }
                }
                
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Logs with the method label and rethrows, so the caller still sees the exception.
                Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "OkButtonClick", ex.Message);
                throw;
            }
        }

        private void CancelButtonAction()
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "CancelButtonClick", ex.Message);
                throw;
            }
        }

        private void InitDialog()
        {
            // Cancel is the default, so every close other than a completed save reports Cancel.
            this.DialogResult = DialogResult.Cancel;

            _errorVisualizer.TabStop = true;
            _errorVisualizer.Visible = true;
            if (this._paramsStrip == null)
            {
                this._paramsStrip = new ParamsStrip();
            }
            // A strip without screenings tells the validator not to cover the screening area.
            Boolean okToShowScreeningArea = true;
            if (this._paramsStrip.Screenings == null )
            {
                okToShowScreeningArea = false;
            }
            this._paramsStrip.UserDefined = true;
            this._stripsCtrl = new StripsCtrl();
            this._stripsCtrl.ParamsChange += new EventHandler<EventArgs>(this._stripsCtrl_OnParamsChange);
            this._stripsCtrl.Dock = DockStyle.Fill;
            this._stripsCtrl.TabIndex = 1;
            this.panelMain.Controls.Add(_stripsCtrl);
            // Init must run before the validator is built, because the validator is given this
            // control.
            this._stripsCtrl.Init(this._paramsStrip, this._cpSystem.Interop, this._cpSystem.SystemDefaults, this._cpSystem.SystemPools.MeasurementDevicePool, this._cpSystem.SystemPools.StripPool, this._cpSystem.ProductInfo);
            // The observer must exist before the visualizer is initialized with it and before any
            // messages arrive.
            this._errorObserver = new DbDialogsErrorObserver();
            _errorVisualizer.Init(_errorObserver);

            this._stripsCtrlValidator = new StripsCtrlValidator(this._stripsCtrl, _screeningParametersVisible && okToShowScreeningArea);
            this._stripsCtrlValidator.MessagesChanged += new StripsCtrlValidator.MessagesChangedDelegate(_stripsCtrlValidator_MessagesChanged);
            this._paramsStrip.ImportParams.OnImportStripResult += new ParamsStrip.ImportStrip.ImportStripResultEvent(_params_OnImportStripResult);
            // Runs last, after MessagesChanged is subscribed, so the initial messages reach the
            // display.
            this._stripsCtrlValidator.Validate();
        }

        /// <summary>
        /// Called whenever the control's parameters change. When the one-bit state of the selected
        /// files differs from the flag, the form grows or shrinks by 230 pixels and the flag flips.
        /// Example: the flag is false and the new files are one-bit, so Height and then MinimumSize
        /// each rise by 230. When shrinking, MinimumSize is lowered first because a form clamps
        /// Height to its minimum.
        /// </summary>
        void _stripsCtrl_OnParamsChange(object sender, EventArgs eventArgs)
        {
            if (_screeningParametersVisible != StripDefinitions.IsOneBitStrip(this._paramsStrip.ImportParams.AllFilePathNames))
            {
                if (this._screeningParametersVisible)
                {
                    this.MinimumSize = new Size(this.MinimumSize.Width, this.MinimumSize.Height - 230);
                    this.Height = this.Height - 230;
                    
                }
                else
                {
                    this.Height = this.Height + 230;
                    this.MinimumSize = new Size(this.MinimumSize.Width, this.MinimumSize.Height + 230);
                    
                }
                _screeningParametersVisible = !_screeningParametersVisible;
            }
        }

        void _stripsCtrlValidator_MessagesChanged(IList<IWarningDescription> theMessages)
        {
            UpdateWarningDisplay(theMessages);
        }

        /// <summary>
        /// Maps an import result to at most one warning. Any other result, including srOK, passes
        /// an empty list, which removes every current entry, validator messages included.
        /// </summary>
        void _params_OnImportStripResult(object sender, ParamsStrip.ImportStrip.ImportStripResultArgs e)
        {
            IList<IWarningDescription> theMessages = new List<IWarningDescription>();
            
            if (e.sucess == ParamsStrip.ImportStrip.ImportResult.srSameName)
            {
                theMessages.Add(_stripsCtrlValidator.SameNameWarning);
            }
            else if (e.sucess == ParamsStrip.ImportStrip.ImportResult.NoInput)
            {
                theMessages.Add(_stripsCtrlValidator.NoImportWarning);
            }

            UpdateWarningDisplay(theMessages);
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            OkButtonAction();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            CancelButtonAction();
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            OkButtonAction();
        }

        private void cancelToolStripButton_Click(object sender, EventArgs e)
        {
            CancelButtonAction();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OkButtonAction();
        }

        private void cancelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CancelButtonAction();
        }

        /// <summary>
        /// Shows the same context help topic as the menu item and F1.
        /// </summary>
        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, "71");
        }

        private void showHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, "71");
        }

        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Cell (0, 2) holds _errorVisualizer, whose BackColor is Transparent, so this fill
            // shows as the row's status color.
            if (e.Column == 0 && e.Row == 2)
            {
                using (SolidBrush brush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }

        /// <summary>
        /// Replaces the observer's contents with theMessages, using the list's Contains and Remove
        /// equality. Example: the observer holds A and B, and the messages are B and C. A is
        /// removed, B is kept and dropped from the pending copy, and C is added, leaving B and C.
        /// Both lists are copies, so the observer can be changed while looping. Nothing happens
        /// while _paramsStrip is null.
        /// </summary>
        private void UpdateWarningDisplay(IList<IWarningDescription> theMessages)
        {
            if (this._paramsStrip != null)
            {
                IList<IWarningDescription> theUpdatedWarnings = new List<IWarningDescription>(theMessages);

                List<IWarningDescription> theErrors = new List<IWarningDescription>(_errorObserver.GetAllErrors());

                foreach (IWarningDescription warn in theErrors)
                {
                    if (!theUpdatedWarnings.Contains(warn))
                    {
                        _errorObserver.RemoveError(warn);
                    }
                    else
                    {
                        theUpdatedWarnings.Remove(warn);
                    }
                }

                foreach (IWarningDescription warn in theUpdatedWarnings)
                {
                    _errorObserver.AddError(warn);
                }

                // Fired once after all additions and removals, not once per change.
                _errorObserver.ErrorListChangedFireUp();

                List<IWarningDescription> theAllErrors = _errorObserver.GetAllErrors();

                // true if all messages are of type warning.
                Boolean isOkToSave = true;
                // true if there is at least one informational message
                Boolean isInformationAvailable = false;
                
                // Saving is allowed unless some message is an Error. The loop stops at the first
                // Error, so Information seen after it is not counted, which has no effect because
                // the error color wins.
                if (theAllErrors != null && theAllErrors.Count > 0)
                {
                    foreach (IWarningDescription theCurrent in theAllErrors)
                    {
                        if (theCurrent.Type == WarningType.Error)
                        {
                            isOkToSave = false;
                            break;
                        }
                        else if (theCurrent.Type == WarningType.Information)
                        {
                            isInformationAvailable = true;
                        }
                    }
                }

                this.saveToolStripButton.Enabled = isOkToSave;
                this.saveToolStripMenuItem.Enabled = isOkToSave;
                // The message area takes part in tab order only while errors block saving.
                _errorVisualizer.TabStop = !isOkToSave;

                // Three colors: informational messages get LemonChiffon, warnings only or no
                // messages get the second color, and errors get the initial field color.
                if (isOkToSave)
                {
                    if (isInformationAvailable)
                    {
                        this._errorVisualizerBackColor = Color.LemonChiffon;
                    }
                    else
                    {
                        this._errorVisualizerBackColor = Color.FromArgb(0xBB, 0xFF, 0xB8);
                    }
                }
                else
                {
                    this._errorVisualizerBackColor = Color.FromArgb(0xFF, 0xD6, 0xB1);
                }

                // Forces a repaint so CellPaint uses the new color at once.
                tableLayoutPanel1.Refresh();
            }
        }

        /// <summary>
        /// In edit mode the import is skipped and the result starts at srOK. Each later step runs
        /// only while the result is still srOK. Only a full success stores the strip, sets Imported
        /// and rebuilds the cache. Imported then makes any further OkButtonAction return early.
        /// </summary>
        private void UpdateStrip()
        {
            ParamsStrip.ImportStrip.ImportResult theResult = ParamsStrip.ImportStrip.ImportResult.srOK;

            if (this._paramsStrip.IsEditMode == false)
            {
                Cursor defactiveCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // The wait cursor is shown only around the import call and restored after it.
                theResult = QUARORIO.CPTypes.Strip.StripImporter.Import(_paramsStrip, _cpSystem.Interop.HFTools);
                this.Cursor = defactiveCursor;

                // Reports the import result to ImportParams. ImportCheck's result is reported the
                // same way.
                _paramsStrip.ImportParams.StripResult(theResult);
            }

            if (theResult == ParamsStrip.ImportStrip.ImportResult.srOK)
            {
                theResult = ImportCheck();
                _paramsStrip.ImportParams.StripResult(theResult);
            }

            if (theResult == ParamsStrip.ImportStrip.ImportResult.srOK)
            {
                UpdateStripInDb();

                _paramsStrip.ImportParams.Imported = true;

                this._cpSystem.SystemPools.StripPool.MakeStripCache();
            }
        }

        /// <summary>
        /// Builds the strip XML from _paramsStrip and hands it to the database in one SetStrips
        /// call.
        /// </summary>
        private void UpdateStripInDb()
        {
            // first, set the output path (if applicable)
            string theOutputPath = _paramsStrip.ImportParams.OutputFilePathName;
            string theStripName = _paramsStrip.ImportParams.StripName.Trim();

            // A relative output path is placed under the strip folder. Example: "MyStrip" becomes
            // GetStripPath() combined with "MyStrip", before the extension step below.
            if (!Path.IsPathRooted(theOutputPath))
            {
                theOutputPath = Path.Combine(StripDefinitions.GetStripPath(), theOutputPath);
            }

            // The extension is added only for a single input file. Example: "MyStrip" becomes
            // "MyStrip.quarorio". The check is case-sensitive, so a path ending in ".QUARORIO"
            // gets the extension again. Multi-file outputs keep the path as given.
            if (!theOutputPath.EndsWith(QUARORIO_FILE_EXTENSION)
                && (_paramsStrip.ImportParams.AllFilePathNames.Length == 1))
            {
                theOutputPath += QUARORIO_FILE_EXTENSION;
            }

            // Uses the same one-bit test that drives the screening-area resize.
            string theStripCategory = (StripDefinitions.IsOneBitStrip(_paramsStrip.ImportParams.AllFilePathNames) ? Localized.Resources.Properties.Resources.DotProof : Localized.Resources.Properties.Resources.Cont);
            string theStripXML = StripDefinitions.GetStripXML(_paramsStrip.StripID.ToString(), theStripName, 
                _paramsStrip.ImportParams.ProofControlDefinition, 
                theOutputPath, 
                _paramsStrip.TheStripType.ToString(),
                _paramsStrip.MeasurementDeviceID.ToString(),
                _paramsStrip.UserDefined.ToString(),
                string.Empty,
                theStripCategory,
                _paramsStrip.Screenings);


            // The database receives the whole strip definition as one XML string.
            _cpSystem.SystemDB.DBCommon.SetStrips(theStripXML);
        }

        /// <summary>
        /// Checks the file path first, then the strip name, so when both are empty the result is
        /// srNoStrip. A name of only spaces passes here, because the length is checked before any
        /// trimming.
        /// </summary>
        private ParamsStrip.ImportStrip.ImportResult ImportCheck()
        {
            if (_paramsStrip.ImportParams.FilePathName == null || _paramsStrip.ImportParams.FilePathName.Length <= 0)
            {
                return ParamsStrip.ImportStrip.ImportResult.srNoStrip;
            }
            else if (_paramsStrip.ImportParams.StripName == null || _paramsStrip.ImportParams.StripName.Length <= 0)
            {
                return ParamsStrip.ImportStrip.ImportResult.srNoName;
            }
            else
            {
                return ParamsStrip.ImportStrip.ImportResult.srOK;
            }
        }

        /// <summary>
        /// Removes the extra 230 pixels before base closing runs, so the form always closes at its
        /// size without the screening area.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this._screeningParametersVisible)
            {
                this.MinimumSize = new Size(this.MinimumSize.Width, this.MinimumSize.Height - 230);
                this.Height = this.Height - 230;
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Empties the observer and re-enables both save controls. It does not change the status
        /// color or refresh the panel.
        /// </summary>
        protected void ClearWarnings()
        {
            this._errorObserver.CleanUp();
            this.saveToolStripButton.Enabled = true;
            this.saveToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Returning true for F1 stops further key handling. Escape closes the form but still
        /// passes the key to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, "71");
                return true;
            }
            if (keyData == Keys.Escape)
            {
                this.Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The table holds the menu in row 0, the toolbar in row 1, the message visualizer in row 2
        /// and the content in row 3. panelMain sits inside panelBorder, which sits inside
        /// panelCenter, and it receives the StripsCtrl in InitDialog. The colors for panelBorder
        /// and toolStrip set here are overwritten by the palette in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripsDialog));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelCenter = new System.Windows.Forms.Panel();
            this.panelBorder = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this._errorVisualizer = new QUARORIO.CP.Dialogs.ManualJobManagerErrorVisualizer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.workflowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelCenter.SuspendLayout();
            this.panelBorder.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelCenter, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this._errorVisualizer, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // panelCenter
            // 
            this.panelCenter.BackColor = System.Drawing.Color.White;
            this.panelCenter.Controls.Add(this.panelBorder);
            resources.ApplyResources(this.panelCenter, "panelCenter");
            this.panelCenter.ForeColor = System.Drawing.Color.Black;
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.TabStop = true;
            // 
            // panelBorder
            // 
            resources.ApplyResources(this.panelBorder, "panelBorder");
            this.panelBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.panelBorder.Controls.Add(this.panelMain);
            this.panelBorder.Name = "panelBorder";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.Name = "panelMain";
            // 
            // _errorVisualizer
            // 
            resources.ApplyResources(this._errorVisualizer, "_errorVisualizer");
            this._errorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this._errorVisualizer.DefaultReadyMessage = "Ready.";
            this._errorVisualizer.ForeColor = System.Drawing.SystemColors.ControlText;
            this._errorVisualizer.Name = "_errorVisualizer";
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.cancelToolStripButton,
            this.quarorioToolStripButtonSeparator1,
            this.helpToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.saveToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_cancel_job;
            this.cancelToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Click += new System.EventHandler(this.cancelToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator1
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator1, "quarorioToolStripButtonSeparator1");
            this.quarorioToolStripButtonSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";
            // 
            // helpToolStripButton
            // 
            resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
            this.helpToolStripButton.AutoToolTip = false;
            this.helpToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.helpToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_show_help;
            this.helpToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.workflowToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // workflowToolStripMenuItem
            // 
            this.workflowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem});
            this.workflowToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.workflowToolStripMenuItem.Name = "workflowToolStripMenuItem";
            this.workflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.workflowToolStripMenuItem, "workflowToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(this.cancelToolStripMenuItem, "cancelToolStripMenuItem");
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this.cancelToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHelpToolStripMenuItem});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // showHelpToolStripMenuItem
            // 
            this.showHelpToolStripMenuItem.Name = "showHelpToolStripMenuItem";
            resources.ApplyResources(this.showHelpToolStripMenuItem, "showHelpToolStripMenuItem");
            this.showHelpToolStripMenuItem.Click += new System.EventHandler(this.showHelpToolStripMenuItem_Click);
            // 
            // StripsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.ForeColor = System.Drawing.Color.Transparent;
            this.Name = "StripsDialog";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelCenter.ResumeLayout(false);
            this.panelBorder.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
