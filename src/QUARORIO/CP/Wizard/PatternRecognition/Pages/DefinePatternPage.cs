/*
 * Lets the user pick or type a recognition expression and test it, while the controller holds the
 * chosen expression and does the matching. Initialize must run first so the controller is set;
 * InitExamples then fills the combo box from the controller and preselects an entry. Picking an
 * entry, or leaving the box after typing, passes the expression to the controller and clears old
 * results. The Test button runs the test and draws the results as a tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Controller.Patterns;
using QUARORIO.SDK.Controls;

namespace QUARORIO.CP.Wizard.PatternRecognition.Pages
{
    /// <summary>
    /// Second step of the pattern recognition wizard: choose one of the expressions generated from
    /// the example files, or type an own one, and test it against the loaded files. The test shows
    /// each recognised job with its files, and the files the expression does not recognise.
    /// </summary>
    public class DefinePatternPage : StepPage
    {
        private IPatternController _controller;
        private readonly ComboBox _expressionComboBox = new ComboBox();
        private readonly Button _testButton = new Button();
        private readonly TreeView _resultTreeView = new TreeView();
        /// <summary>
        /// True while the combo box is refilled, so selection changes during the refill never reach
        /// the controller.
        /// </summary>
        private bool _filling;

        public DefinePatternPage()
        {
            _expressionComboBox.DropDownStyle = ComboBoxStyle.DropDown;
            _expressionComboBox.Location = new Point(12, 84);
            _expressionComboBox.Size = new Size(410, 21);
            _expressionComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Items are shown through their Name property.
            _expressionComboBox.DisplayMember = "Name";
            _expressionComboBox.SelectedIndexChanged += ExpressionComboBox_SelectedIndexChanged;
            _expressionComboBox.Leave += ExpressionComboBox_Leave;

            _testButton.Text = "Test";
            _testButton.Location = new Point(428, 83);
            _testButton.Size = new Size(90, 26);
            _testButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _testButton.Click += TestButton_Click;

            _resultTreeView.Location = new Point(12, 114);
            _resultTreeView.Size = new Size(506, 250);
            _resultTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            Controls.Add(_expressionComboBox);
            Controls.Add(_testButton);
            Controls.Add(_resultTreeView);
        }

        public void Initialize(IPatternController controller)
        {
            _controller = controller;
            _titleLabel.Text = Resources.PatternRecognitionWizard_Title;
        }

        /// <summary>
        /// Fills the expressions generated for the loaded files and chooses the first one. A custom
        /// expression kept by the controller is shown as it is.
        /// </summary>
        public void InitExamples()
        {
            // Set before Clear, which can change the selection and raise SelectedIndexChanged.
            _filling = true;
            _expressionComboBox.Items.Clear();
            foreach (IComboItem item in _controller.PatternExpressions)
            {
                _expressionComboBox.Items.Add(item);
            }
            _filling = false;
            _resultTreeView.Nodes.Clear();
            // A custom expression is only put in as text, leaving no item selected, so the Leave
            // handler treats it as typed text again.
            if (_controller.IsCustomExpression && _controller.Pattern != null)
            {
                _expressionComboBox.Text = _controller.Pattern.ReadablePattern;
            }
            else if (_expressionComboBox.Items.Count > 0)
            {
                // This runs after _filling is cleared, so it raises SelectedIndexChanged and the
                // controller gets the first expression right away.
                _expressionComboBox.SelectedIndex = 0;
            }
        }

        private void ExpressionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 comes with a cleared or typed text, which is handled on Leave instead.
            if (_filling || _expressionComboBox.SelectedIndex < 0)
            {
                return;
            }
            _controller.SetSelectedExpression((IComboItem)_expressionComboBox.SelectedItem);
            // Old results no longer belong to the newly chosen expression.
            _resultTreeView.Nodes.Clear();
        }

        /// <summary>
        /// A typed expression that is none of the generated ones becomes the custom expression.
        /// </summary>
        private void ExpressionComboBox_Leave(object sender, EventArgs e)
        {
            string text = _expressionComboBox.Text;
            // A chosen list item was already passed on by SelectedIndexChanged, and empty text is
            // ignored.
            if (_expressionComboBox.SelectedIndex >= 0 || string.IsNullOrEmpty(text))
            {
                return;
            }
            // The typed text is wrapped in a new ComboItem, passed twice together with an empty
            // Guid.
            _controller.SetSelectedExpression(new ComboItem(Guid.Empty, text, text));
            _resultTreeView.Nodes.Clear();
        }

        private void TestButton_Click(object sender, EventArgs e)
        {
            // Commits typed text first, so the test runs with what the box shows even if Leave has
            // not passed it on yet.
            ExpressionComboBox_Leave(sender, e);
            // BeginUpdate holds back redrawing until EndUpdate, so the tree is drawn once after
            // all nodes are added.
            _resultTreeView.BeginUpdate();
            _resultTreeView.Nodes.Clear();
            List<TestPatternResult> results = _controller.TestPattern();
            if (results != null)
            {
                foreach (TestPatternResult result in results)
                {
                    // Each result node shows its title with the status in brackets, red when the
                    // status is Error, and lists that result's files below it.
                    TreeNode resultNode = new TreeNode(string.Format("{0} ({1})", result.Title, result.ResultStatus));
                    if (result.ResultStatus == TestPatternResult.Status.Error)
                    {
                        resultNode.ForeColor = Color.Red;
                    }
                    foreach (string file in result.Files)
                    {
                        resultNode.Nodes.Add(file);
                    }
                    _resultTreeView.Nodes.Add(resultNode);
                }
            }
            // The controller is asked for unrecognised files even when the test returned nothing,
            // with an empty list in place of null.
            List<string> unrecognized = _controller.CheckForUnrecognizedFiles(results ?? new List<TestPatternResult>());
            if (unrecognized != null && unrecognized.Count > 0)
            {
                // Added only when at least one file is left over, and shown in red like failing
                // results.
                TreeNode unrecognizedNode = new TreeNode(Resources.PatternRecognitionWizard_UnrecognizedFiles);
                unrecognizedNode.ForeColor = Color.Red;
                foreach (string file in unrecognized)
                {
                    unrecognizedNode.Nodes.Add(file);
                }
                _resultTreeView.Nodes.Add(unrecognizedNode);
            }
            // Everything is expanded so all files are visible without clicking.
            _resultTreeView.ExpandAll();
            _resultTreeView.EndUpdate();
        }
    }
}
