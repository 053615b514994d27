/*
 * Lets the user pick a spot colour database file and one spot colour set inside it. Each change of
 * the path text, whether typed, browsed or set through InputPath, relists the sets through the
 * controller and raises InputPathChanged. The chosen set name is kept in a field apart from the
 * list box, so it survives the list being refilled. It is cleared only when the newly listed
 * database does not contain it. Until InitControl supplies a controller, the list stays empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CP.Controller;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Import page of the spot colour dialog: the spot colour database (.db3) to import from and
    /// the spot colour set chosen in it. Another database lists its sets anew and raises
    /// InputPathChanged.
    /// </summary>
    public class QuarorioMainSpotColorImport : QuarorioBaseSpotColorControl, IImportSpotColor
    {
        private ISpotColorDialogController _controller;
        private readonly Label _pathLabel = new Label();
        private readonly TextBox _pathTextBox = new TextBox();
        private readonly Button _browseButton = new Button();
        private readonly ListBox _spotColorSetListBox = new ListBox();
        /// <summary>
        /// The set name the user picked. An empty string means none, and the name can be held even
        /// while the list box has no selection.
        /// </summary>
        private string _selectedSpotColor = string.Empty;

        public event EventHandler InputPathChanged;

        public QuarorioMainSpotColorImport()
        {
            _pathLabel.Text = "Spot color database:";
            _pathLabel.Bounds = new Rectangle(16, 20, 400, 18);
            _pathTextBox.Bounds = new Rectangle(16, 40, 370, 20);
            _pathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _pathTextBox.TextChanged += PathTextBox_TextChanged;
            _browseButton.Text = "...";
            _browseButton.Bounds = new Rectangle(392, 39, 28, 22);
            _browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _browseButton.Click += BrowseButton_Click;
            _spotColorSetListBox.Bounds = new Rectangle(16, 72, 404, 200);
            _spotColorSetListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _spotColorSetListBox.SelectedIndexChanged += SpotColorSetListBox_SelectedIndexChanged;
            Controls.Add(_pathLabel);
            Controls.Add(_pathTextBox);
            Controls.Add(_browseButton);
            Controls.Add(_spotColorSetListBox);
        }

        public void InitControl(ISpotColorDialogController controller)
        {
            _controller = controller;
            FillSpotColorSets();
        }

        public string InputPath
        {
            get { return _pathTextBox.Text; }
            // A null value is stored as empty. The assignment fires TextChanged, which relists the
            // sets and raises InputPathChanged.
            set { _pathTextBox.Text = value ?? string.Empty; }
        }

        public string SelectedSpotColor
        {
            get { return _selectedSpotColor; }
            set
            {
                _selectedSpotColor = value ?? string.Empty;
                // IndexOf gives -1 for a name that is not listed, which clears the list box
                // selection but still keeps the name in the field.
                _spotColorSetListBox.SelectedIndex = _spotColorSetListBox.Items.IndexOf(_selectedSpotColor);
            }
        }

        /// <summary>
        /// Lists the sets of the database at InputPath; the chosen set stays chosen while the new
        /// database has it.
        /// </summary>
        private void FillSpotColorSets()
        {
            _spotColorSetListBox.Items.Clear();
            // Sets are listed only for an existing file that the controller accepts as a db3 path,
            // and a null list from the controller leaves the box empty.
            string path = _pathTextBox.Text.Trim();
            if (_controller != null && File.Exists(path) && _controller.IsDb3Path(path))
            {
                List<string> sets = _controller.GetNameForSpotColorSet(path);
                if (sets != null)
                {
                    foreach (string set in sets)
                    {
                        _spotColorSetListBox.Items.Add(set);
                    }
                }
            }
            // If the chosen set is missing from the new list, the choice is dropped. For example,
            // with "A" chosen and a database that lists only "B" and "C", the index is -1, the
            // field becomes empty and nothing is selected.
            int index = _spotColorSetListBox.Items.IndexOf(_selectedSpotColor);
            if (index < 0)
            {
                _selectedSpotColor = string.Empty;
            }
            _spotColorSetListBox.SelectedIndex = index;
        }

        private void PathTextBox_TextChanged(object sender, EventArgs e)
        {
            FillSpotColorSets();
            if (InputPathChanged != null)
            {
                InputPathChanged(this, EventArgs.Empty);
            }
        }

        private void SpotColorSetListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items.Clear fires this event with index -1. Ignoring that case keeps the chosen name
            // during a refill, so FillSpotColorSets can select it again.
            if (_spotColorSetListBox.SelectedIndex >= 0)
            {
                _selectedSpotColor = (string)_spotColorSetListBox.SelectedItem;
            }
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Spot color database (*.db3)|*.db3";
                // Starts in the folder of the current file when that file exists, otherwise in the
                // controller's default spot colour folder. The folder is used only if it exists.
                string folder = File.Exists(InputPath) ? Path.GetDirectoryName(InputPath) : _controller != null ? _controller.DefaultSpotColorPath : null;
                if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                {
                    dialog.InitialDirectory = folder;
                }
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Assigning the property, rather than only reading the file name, runs the
                    // same refill and event as typing the path.
                    InputPath = dialog.FileName;
                }
            }
        }
    }
}
