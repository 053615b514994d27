using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Text box for a folder path with a browse button that opens the folder browser. With
    /// <see cref="validateName"/> set, a path that is no existing folder is shown in red and
    /// <see cref="FolderNameValid"/> is false. Every change of the path raises
    /// <see cref="FolderNameChanged"/>.
    /// </summary>
    public class OpenDirBox : UserControl
    {
        /// <summary>
        /// Handler of <see cref="FolderNameChanged"/>.
        /// </summary>
        public delegate void FolderNameChangedEvent(object sender, EventArgs e);

        /// <summary>
        /// Raised when the folder path changed, typed in or chosen in the folder browser.
        /// </summary>
        public event FolderNameChangedEvent FolderNameChanged;

        private readonly TextBox _textBox;
        private readonly Button _browseButton;
        private string _dialogStart = string.Empty;
        private string _dialogDescription = string.Empty;
        private bool _validateName;
        private bool _onlyDialog;
        private bool _readOnly;
        private Color _validForeColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenDirBox"/> class.
        /// </summary>
        public OpenDirBox()
        {
            _browseButton = new Button();
            _browseButton.Text = "...";
            _browseButton.Dock = DockStyle.Right;
            _browseButton.Width = 28;
            _browseButton.UseVisualStyleBackColor = true;
            _browseButton.Click += new EventHandler(BrowseButtonClick);

            _textBox = new TextBox();
            _textBox.Dock = DockStyle.Fill;
            _textBox.TextChanged += new EventHandler(TextBoxTextChanged);
            _validForeColor = _textBox.ForeColor;

            Controls.Add(_textBox);
            Controls.Add(_browseButton);
            Size = new Size(200, _textBox.PreferredHeight);
        }

        /// <summary>
        /// Gets or sets the folder path.
        /// </summary>
        [DefaultValue("")]
        public string folderName
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the folder the folder browser starts in when no valid path is entered.
        /// </summary>
        [DefaultValue("")]
        public string dialogStart
        {
            get { return _dialogStart; }
            set { _dialogStart = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the text shown above the tree of the folder browser.
        /// </summary>
        [DefaultValue("")]
        public string dialogDescription
        {
            get { return _dialogDescription; }
            set { _dialogDescription = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets whether the path must be an existing folder.
        /// </summary>
        [DefaultValue(false)]
        public bool validateName
        {
            get { return _validateName; }
            set
            {
                _validateName = value;
                ShowValidity();
            }
        }

        /// <summary>
        /// Gets or sets whether the path can be chosen in the folder browser only, not typed in.
        /// </summary>
        [DefaultValue(false)]
        public bool onlyDialog
        {
            get { return _onlyDialog; }
            set
            {
                _onlyDialog = value;
                _textBox.ReadOnly = _readOnly || _onlyDialog;
            }
        }

        /// <summary>
        /// Gets or sets whether the path cannot be changed at all.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                _textBox.ReadOnly = _readOnly || _onlyDialog;
                _browseButton.Enabled = !_readOnly;
            }
        }

        /// <summary>
        /// Gets whether the path is valid: an existing folder where <see cref="validateName"/> is
        /// set, any path otherwise.
        /// </summary>
        [Browsable(false)]
        public bool FolderNameValid
        {
            get
            {
                if (!_validateName)
                    return true;
                string path = _textBox.Text.Trim();
                return path.Length > 0 && path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Directory.Exists(path);
            }
        }

        private void ShowValidity()
        {
            _textBox.ForeColor = FolderNameValid ? _validForeColor : Color.Red;
        }

        private void TextBoxTextChanged(object sender, EventArgs e)
        {
            ShowValidity();
            if (FolderNameChanged != null)
                FolderNameChanged(this, EventArgs.Empty);
        }

        private void BrowseButtonClick(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = _dialogDescription;
                string current = _textBox.Text.Trim();
                if (current.Length > 0 && current.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Directory.Exists(current))
                    dialog.SelectedPath = current;
                else if (_dialogStart.Length > 0)
                    dialog.SelectedPath = _dialogStart;

                if (dialog.ShowDialog(this) == DialogResult.OK)
                    folderName = dialog.SelectedPath;
            }
        }
    }
}
