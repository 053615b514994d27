/*
 * Edits one pattern held by an IPatternController: the name box and pattern combo push their text
 * into the controller as it changes, and each pattern change re-runs the controller's test against
 * the chosen test files and rebuilds the result tree. The controller's error observer raises
 * ErrorListChanged, which enables OK only while no errors are recorded. Test files are added
 * through a reused OpenFileDialog and removed from the tree and the controller together. OK saves
 * through the controller and closes, and closing any other way leaves the result at Cancel.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Dialogs.Common;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.Controller.Patterns;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Dialogs;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Tools.Attributes;

#endregion

namespace QUARORIO.CP.Dialogs.PatternDialog
{
    [QUARORIOContextHelp("85")]
    public partial class EditPatternDialog : QuarorioPersistentForm
    {
        // ========================================================================
        // Constants
        // ========================================================================

        #region Constants

        private const string PATTERN_FILE_EXTENSION = ".pattern";
        /// <summary>
        /// Appended to a localized description, so the leading " |" splits the filter into its
        /// display text and its extension list, as the description|patterns format requires.
        /// </summary>
        private const string ALLIMAGES_FILE_FILTER = " |*.ct;*.ch;*.nct;*.nch;*.tif;*.tifs;*.tff;*.tiff;*.p;*.exc;*.hc;*.fp;*.lw;*.lh;*.nlw;*.nlh;*.sep;*.aif;*.lhd;*.ddc;*.jpg;*.assg;*.eoj;*.ict;*.ilw;*.ihc;*.ifp;*.eps;*.jtf;*.cyn;*.blk;*.mag;*.yel;*.s01;*.s02;*.s03;*.s04;*.quarorio;*.len";

        #endregion

        //========================================================================
        // Private Fields
        //========================================================================
        #region Private Fields

        private IPatternController _controller;
        /// <summary>
        /// Created on first use and kept, so InitialDirectory is read from the controller only when
        /// the dialog is first built.
        /// </summary>
        private OpenFileDialog _openTestFilesDialog;

        #endregion

        // ========================================================================
        // Constructors
        // ========================================================================
        #region Constructors

        public EditPatternDialog(IPatternController controller)
        {
            // Must run first because Init and the controller assignment below work on the
            // designer-created controls.
            InitializeComponent();

            // Init reads the controller, so it has to be set before Init is called.
            _controller = controller;

            Init();
        }

        #endregion

        // ========================================================================
        // Private Methods
        // ========================================================================
        #region Private Methods

        private void Init()
        {
            // Palette colours replace the fixed colours set in the designer.
            _infoPanel.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.PaleBlue);
            mBluePanel.FrameColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.LightBlue);
            mErrorVisualizer.ProductColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.LightBlue);
            mNameTestBox.BackColor = Color.White;
            mNameTestBox.ForeColor = Color.Black;
            mTestPanel.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.LightBlue);
            Icon = _controller.ProductIcon;
            // Starts as Cancel, so only OkButtonClick changes the result the caller sees.
            DialogResult = DialogResult.Cancel;
            // Subscribed before the texts are set below, so errors raised while the initial
            // pattern is applied already update the OK button.
            this._controller.PatternErrorObserver.ErrorListChanged += PatternErrorObserver_ErrorListChanged;
            _patternMenuButton.PatternSelected += PatternSelected;
            this.mErrorVisualizer.Init(this._controller.PatternErrorObserver);
            this.mPatternSeparatorComboBox.Items.AddRange(_controller.PatternExpressions.ToArray());
            mTestResultsTreeView.ImageList = mTestTreeViewImageList;
            // Remove stays off until files are added or a tree node is selected.
            mRemoveButton.Enabled = mRemoveButton.TabStop = false;
            // Assigning these texts fires the TextChanged handlers when the value differs, so the
            // controller gets the trimmed name back and the test tree is built once on opening.
            mNameTestBox.Text = _controller.PatternName;
            mPatternSeparatorComboBox.Text = _controller.Pattern.ReadablePattern;
        }

        /// <summary>
        /// Updates the info panel ist entries based on the combobox.
        /// Adds information of the variables in the pattern.
        /// </summary>
        private void UpdateInfoPanel()
        {
            // The text is rebuilt from empty on every call, so stale lines never remain.
            _lblInfo.Text = string.Empty;            

            // A pattern with "<*>" also contains "*", so the else keeps it to one line; a pattern
            // holding both "<*>" and a bare "*" shows only the "<*>" line.
            if(mPatternSeparatorComboBox.Text.Contains("<*>"))
                    _lblInfo.Text += "<*> = " + QUARORIO.CPTools.Controls.Properties.Resources.PatternRecognitionWizard_VariableStringAnyCharacterAllFilesDescription + "\n";
            else if (mPatternSeparatorComboBox.Text.Contains("*"))
                _lblInfo.Text += "* = " + QUARORIO.CPTools.Controls.Properties.Resources.PatternRecognitionWizard_VariableStringVariableLengthDescription + "\n";

            if (mPatternSeparatorComboBox.Text.Contains("<title>"))
                _lblInfo.Text += "<title> = " + QUARORIO.CPTools.Controls.Properties.Resources.PatternRecognitionWizard_VariableStringAnyCharacterAllFilesDescription + "\n";

            //Title with fixed length
            var titleRegex = new System.Text.RegularExpressions.Regex(@"(<title:)(\d+)(>)");
            // Only the first match is described; "<title:8>" gives Groups[2] = "8" and a line
            // starting "<title:8> = " with 8 put into the format string.
            var titleMatch = titleRegex.Match(mPatternSeparatorComboBox.Text);

            if (titleMatch.Success && titleMatch.Groups.Count > 1)
            {
                var fixedLength = titleMatch.Groups[2].Value;
                _lblInfo.Text += "<title:" + fixedLength + "> = " +
                                 String.Format(QUARORIO.CPTools.Controls.Properties.Resources.PatternRecognitionWizard_VariableStringFixedLengthAllFilesDescription, fixedLength) +
                                 "\n";
            }

            var regexWildcardFixedLength = new System.Text.RegularExpressions.Regex(@"\<(\?+)\>");
            // For "<???>" group 1 is "???", so the described fixed length is 3.
            titleMatch = regexWildcardFixedLength.Match(mPatternSeparatorComboBox.Text);

            if (titleMatch.Success && titleMatch.Groups.Count > 1)
            {
                var fixedLength = titleMatch.Groups[1].Value.Length;
                _lblInfo.Text += "<?> = " +
                                 String.Format(QUARORIO.CPTools.Controls.Properties.Resources.PatternRecognitionWizard_VariableStringFixedLengthAllFilesDescription, fixedLength) +
                                 "\n";
            }

            // Matches a run of '?' preceded by a character other than '<' or '?', or a run at the
            // very start, so bracketed wildcards like "<??>" are not counted again here; "ab??c"
            // yields "??" with length 2.
            var regexWildcardFixedLengthSuffix = new System.Text.RegularExpressions.Regex(@"[^<\?]+(\?+)|^(\?+)");
            titleMatch = regexWildcardFixedLengthSuffix.Match(mPatternSeparatorComboBox.Text);

            if (titleMatch.Success && titleMatch.Groups.Count > 1)
            {
                // The pattern always has two groups, so which one matched decides the length:
                // group 1 for a run after other text, group 2 for a leading run such as "??x".
                var wildcardGroup = titleMatch.Groups[1].Success ? titleMatch.Groups[1] : titleMatch.Groups[2];
                var fixedLength = wildcardGroup.Value.Length;
                _lblInfo.Text += "? = " + String.Format(QUARORIO.CPTools.Controls.Properties.Resources.PatternRecognitionWizard_VariableStringFixedLengthDescription, fixedLength) + "\n";
            }
            
        }

        /// <summary>
        /// Enables or disables the "Ok" button depending on the number of errors stored in <see cref="PatternErrorObserver"/>.
        /// </summary>
        private void UpdateErrorUI()
        {
            // OK is enabled only with zero errors, and the error visualizer takes a tab stop only
            // while errors exist.
            if (_controller.PatternErrorObserver.GetNumberOfErrors() == 0)
            {
                mOkButton.Enabled = true;
                mErrorVisualizer.TabStop = false;
            }
            else
            {
                mOkButton.Enabled = false;
                mErrorVisualizer.TabStop = true;
            }
        }

        /// <summary>
        /// Checks the pattern against the loaded Test files.
        /// Prints the results in the <see cref="mTestResultsTreeView"/> 
        /// </summary>
        private void PopulateTestResultTree()
        {
            // The controller re-tests on every call and the tree is cleared, so any selection in
            // the tree is lost.
            var results = _controller.TestPattern();

            mTestResultsTreeView.Nodes.Clear();

            foreach (var item in results)
            {
                TreeNode resultGroupNode;

                // Successful groups get image index 2 and all others index 1; file nodes below use
                // index 0.
                if (item.ResultStatus == TestPatternResult.Status.Success)
                    resultGroupNode = new TreeNode(item.Title, 2, 2);
                else
                    resultGroupNode = new TreeNode(item.Title, 1, 1);

                foreach (var file in item.Files)
                {
                    var fileNode = new TreeNode(file, 0, 0);
                    resultGroupNode.Nodes.Add(fileNode);
                }

                mTestResultsTreeView.Nodes.Add(resultGroupNode);
            }

            // Add files that could not be recognized
            var filesNotRecognized = _controller.CheckForUnrecognizedFiles(results);
            if (filesNotRecognized != null && filesNotRecognized.Count > 0)
            {
                var rootNode = mTestResultsTreeView.Nodes.Add("unrecognizedFiles", QUARORIO.CPTools.Controls.Properties.Resources.PatternRecognitionWizard_UnrecognizedFiles, 2, 2);
                foreach (var file in filesNotRecognized)
                {
                    rootNode.Nodes.Add(new TreeNode(file));
                }
            }
        }

        #endregion


        // ========================================================================
        // Button / Event Handlers
        // ========================================================================
        #region Button / Event Handlers

        private void CancelButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // The result is set to OK before saving, and Close runs whether or not the save
            // succeeded; a failure is only reported in the message box.
            DialogResult = DialogResult.OK;

            var result = _controller.SavePattern();

            if (!result.Succeeded)
            {
                MessageBox.Show(result.UserMessage, _controller.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            Close();
        }

        private void SelectFilesButtonClick(object sender, EventArgs e)
        {
            if (_openTestFilesDialog == null)
            {
                _openTestFilesDialog = new OpenFileDialog()
                {
                    CheckFileExists = true,
                    CheckPathExists = true,
                    Filter = Localized.Resources.Properties.Resources.AllImageFormatsFilterDescription + ALLIMAGES_FILE_FILTER,
                    FilterIndex = 0,
                    InitialDirectory = _controller.DefaultTestFolder,
                    Multiselect = true,
                    ShowHelp = true,
                    SupportMultiDottedExtensions = true,
                    Title = Localized.Resources.Properties.Resources.SelectPatternTestFiles,
                    ValidateNames = true
                };
            }

            if (_openTestFilesDialog.ShowDialog(this) == DialogResult.OK)
            {
                // SafeFileNames holds the names without their folder paths; on success the tree is
                // rebuilt and Remove becomes usable.
                var result = _controller.AddCombination(_openTestFilesDialog.SafeFileNames);

                if (!result.Succeeded)
                {
                    MessageBox.Show(this, result.UserMessage, @"Error", MessageBoxButtons.OK);
                }
                else
                {
                    PopulateTestResultTree();
                    mRemoveButton.Enabled = mRemoveButton.TabStop = true;
                }
            }
        }

        private void PatternErrorObserver_ErrorListChanged(object sender, EventArgs e)
        {
            // The observer may raise the event off the UI thread, so the call is re-posted with
            // BeginInvoke before touching controls.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(PatternErrorObserver_ErrorListChanged), new object[] { sender, e });
            }
            else
            {
                UpdateErrorUI();
            }
        }

        private void PatternErrorObserverErrorListChanged(object sender, EventArgs e)
        {
            bool? invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);

            // When the check returns null the refresh waits for HandleCreated, handled once by
            // AddPatternDialogHandleCreated.
            if (invokeRequired == null)
            {
                HandleCreated += AddPatternDialogHandleCreated;
            }
            else if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(PatternErrorObserverErrorListChanged), new object[] { sender, e });
            }
            else // this is the UI thread
            {
                UpdateErrorUI();
            }
        }

        private void PatternSelected(object sender, PatternSelectEventArgs e)
        {
            // Appending the expression changes Text, so the TextChanged handler also runs and
            // refreshes the controller and test tree.
            mPatternSeparatorComboBox.Text += e.Expression;
            UpdateInfoPanel();
        }

        private void RemoveButtonClick(object sender, EventArgs e)
        {
            List<string> files = new List<string>();
            TreeNode selectedNode = mTestResultsTreeView.SelectedNode;
            if (selectedNode == null)
                return;

            // A root node stands for a whole group: all its file names are collected and the group
            // is removed.
            if (selectedNode.Parent == null)
            {
                foreach (TreeNode fileNode in selectedNode.Nodes)
                {
                    files.Add(fileNode.Text);
                }
                mTestResultsTreeView.Nodes.Remove(selectedNode);
            }
            else
            {
                files.Add(selectedNode.Text);
                // Removing the last file of a group removes the group node as well, so no empty
                // groups stay in the tree.
                if (selectedNode.Parent.Nodes.Count == 1)
                {
                    mTestResultsTreeView.Nodes.Remove(selectedNode.Parent);
                }
                else
                {
                    mTestResultsTreeView.Nodes.Remove(selectedNode);
                }
            }

            // The controller is told the same file names that were removed from the tree, keeping
            // both in step.
            _controller.RemoveFiles(files);

            // Remove stays enabled only if the tree still has a selected node after the removal.
            mRemoveButton.Enabled = (mTestResultsTreeView.SelectedNode != null);
            mTestResultsTreeView.Focus();
        }

        private void NameTestBoxTextChanged(object sender, EventArgs e)
        { 
            // The controller gets the trimmed name while the box keeps exactly what was typed.
            _controller.PatternName = mNameTestBox.Text.Trim();
        }

        private void mPatternSeparatorComboBox_TextChanged(object sender, EventArgs e)
        {
            // A list item is passed as it is; typed text is wrapped in a ComboItem with Guid.Empty
            // and the text as both values.
            if (mPatternSeparatorComboBox.SelectedItem is ComboItem)
            {
                _controller.SetSelectedExpression(mPatternSeparatorComboBox.SelectedItem as ComboItem);
            }
            else
            {
                _controller.SetSelectedExpression(new ComboItem(Guid.Empty, mPatternSeparatorComboBox.Text, mPatternSeparatorComboBox.Text));
            }
            // Runs on every text change, so each keystroke re-tests the pattern against the loaded
            // files.
            UpdateInfoPanel();
            PopulateTestResultTree();
        }

        private void AddPatternDialogHandleCreated(object sender, EventArgs e)
        {
            // Unsubscribes itself so the deferred refresh happens once.
            HandleCreated -= AddPatternDialogHandleCreated;
            UpdateErrorUI();
        }

        private void mTestResultsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only enables; disabling is left to RemoveButtonClick.
            if (e.Node != null)
            {
                mRemoveButton.Enabled = true;
            }
        }
        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool retVal = false;

            // F1 is consumed here to show this form's context help; every other key goes to the
            // base handling.
            if ((keyData == Keys.F1))
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                retVal = true;
            }
            else
            {
                retVal = base.ProcessCmdKey(ref msg, keyData);
            }

            return retVal;
        }
    }
}
