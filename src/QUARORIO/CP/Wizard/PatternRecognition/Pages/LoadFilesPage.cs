/*
 * Collects the pattern's name and its example files, with the tree itself as the store of the
 * loaded files: each top-level node is a combination, its children keep the full paths in their
 * Tag, and GetCombinations reads them back from there. Initialize must run first; it sets the
 * controller and shows the controller's name. Every edit of the name is written to the controller
 * and validated at once, and every add or remove of files ends with ValidateLoadedFiles, told
 * whether the tree is now empty. Combination numbers stay 1, 2, 3 in tree order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.Interfaces.Controller.Patterns;
using QUARORIO.SDK.Controls;

namespace QUARORIO.CP.Wizard.PatternRecognition.Pages
{
    /// <summary>
    /// First step of the pattern recognition wizard: the pattern's name and the example files.
    /// Files are loaded as combinations (the files of one job, e.g. its separations); each
    /// combination is a node of the tree with its files below it. Renaming validates the name and
    /// raises PatternNameChanged; every change of the files is validated by the controller.
    /// </summary>
    public class LoadFilesPage : StepPage
    {
        private IPatternController _controller;
        private readonly Label _nameLabel = new Label();
        private readonly TextBox _nameTextBox = new TextBox();
        private readonly TreeView _filesTreeView = new TreeView();
        private readonly Button _addButton = new Button();
        private readonly Button _removeButton = new Button();

        /// <summary>
        /// Raised after each name change has been written to the controller and validated.
        /// </summary>
        public event EventHandler<PatternNameChangeEventArgs> PatternNameChanged;

        public LoadFilesPage()
        {
            _nameLabel.Text = "Name:";
            _nameLabel.AutoSize = true;
            _nameLabel.Location = new Point(12, 86);

            _nameTextBox.Location = new Point(80, 83);
            _nameTextBox.Size = new Size(438, 20);
            _nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _nameTextBox.TextChanged += NameTextBox_TextChanged;

            _filesTreeView.Location = new Point(12, 112);
            _filesTreeView.Size = new Size(410, 250);
            _filesTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Keeps the selected node marked while the focus is on the buttons, so the user can
            // see what Remove will take.
            _filesTreeView.HideSelection = false;
            // Remove is enabled only while a node is selected.
            _filesTreeView.AfterSelect += (sender, e) => _removeButton.Enabled = _filesTreeView.SelectedNode != null;

            _addButton.Text = "Add...";
            _addButton.Location = new Point(428, 112);
            _addButton.Size = new Size(90, 26);
            _addButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _addButton.Click += AddButton_Click;

            _removeButton.Text = "Remove";
            _removeButton.Location = new Point(428, 142);
            _removeButton.Size = new Size(90, 26);
            _removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _removeButton.Enabled = false;
            _removeButton.Click += RemoveButton_Click;

            Controls.Add(_nameLabel);
            Controls.Add(_nameTextBox);
            Controls.Add(_filesTreeView);
            Controls.Add(_addButton);
            Controls.Add(_removeButton);
        }

        public void Initialize(IPatternController controller)
        {
            _controller = controller;
            _titleLabel.Text = Resources.PatternRecognitionWizard_Title;
            // Setting the text raises TextChanged when it differs, so here too the name is
            // validated and PatternNameChanged is raised.
            _nameTextBox.Text = _controller.PatternName;
        }

        /// <summary>
        /// Adds one combination of files as a node; clearTree empties the tree first.
        /// </summary>
        public void PopulateTreeView(string[] files, bool clearTree)
        {
            if (clearTree)
            {
                // The tree is emptied even when no files are given.
                _filesTreeView.Nodes.Clear();
            }
            if (files == null || files.Length == 0)
            {
                return;
            }
            // Numbered after the combinations already in the tree: with two present, the new one
            // is number 3.
            TreeNode combinationNode = new TreeNode(string.Format("{0} {1}", Resources.PatternRecognitionWizard_Combination, _filesTreeView.Nodes.Count + 1));
            foreach (string file in files)
            {
                // The node shows the file name only; the full path stays in Tag for
                // GetCombinations and in the tooltip.
                TreeNode fileNode = new TreeNode(Path.GetFileName(file));
                fileNode.Tag = file;
                fileNode.ToolTipText = file;
                combinationNode.Nodes.Add(fileNode);
            }
            _filesTreeView.Nodes.Add(combinationNode);
            combinationNode.Expand();
        }

        /// <summary>
        /// The combinations as shown in the tree, each as the full paths of its files.
        /// </summary>
        public List<List<string>> GetCombinations()
        {
            List<List<string>> combinations = new List<List<string>>();
            foreach (TreeNode combinationNode in _filesTreeView.Nodes)
            {
                List<string> files = new List<string>();
                foreach (TreeNode fileNode in combinationNode.Nodes)
                {
                    files.Add((string)fileNode.Tag);
                }
                // A combination without files is left out.
                if (files.Count > 0)
                {
                    combinations.Add(files);
                }
            }
            return combinations;
        }

        private void NameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Text changes before Initialize, while there is no controller yet, are ignored.
            if (_controller == null)
            {
                return;
            }
            _controller.PatternName = _nameTextBox.Text;
            _controller.ValidatePatternName();
            if (PatternNameChanged != null)
            {
                PatternNameChanged(this, new PatternNameChangeEventArgs { PatternName = _nameTextBox.Text });
            }
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // All files chosen in one go form a single combination.
                dialog.Multiselect = true;
                dialog.InitialDirectory = _controller.DefaultTestFolder;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    // Cancelling adds nothing and skips validation.
                    return;
                }
                PopulateTreeView(dialog.FileNames, false);
            }
            // true tells the controller that no files are loaded.
            _controller.ValidateLoadedFiles(_filesTreeView.Nodes.Count == 0);
        }

        /// <summary>
        /// Removes the selected file, or the whole combination when a combination is selected; a
        /// combination left without files goes too. The remaining combinations are renumbered.
        /// </summary>
        private void RemoveButton_Click(object sender, EventArgs e)
        {
            TreeNode selected = _filesTreeView.SelectedNode;
            if (selected == null)
            {
                return;
            }
            TreeNode parent = selected.Parent;
            // A top-level node has no parent and goes with all its files; a file's combination
            // goes too when it held the last file.
            selected.Remove();
            if (parent != null && parent.Nodes.Count == 0)
            {
                parent.Remove();
            }
            // Renumbers from 1 in tree order, so removing combination 2 of 3 turns the old 3 into
            // 2.
            for (int i = 0; i < _filesTreeView.Nodes.Count; i++)
            {
                _filesTreeView.Nodes[i].Text = string.Format("{0} {1}", Resources.PatternRecognitionWizard_Combination, i + 1);
            }
            // After a removal the tree may select another node, so the button follows the current
            // selection.
            _removeButton.Enabled = _filesTreeView.SelectedNode != null;
            _controller.ValidateLoadedFiles(_filesTreeView.Nodes.Count == 0);
        }
    }
}
