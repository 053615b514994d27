/*
 * Edits the name, version and description of the controller's spot colour on one page. Init lists
 * every spot colour in the controller's pool as a name choice and loads the current values. The
 * _filling flag keeps those programmatic assignments from being written back. After that, each
 * text change is trimmed and written straight away: the name and description to the spot colour,
 * and the version to its detail. The methods that enable and disable editing change only the
 * controls, not the data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// General page of the spot colour dialog: the spot colour's name (typed, or one of the spot
    /// colours already installed), the version of its detail and its description. Name, version
    /// and description are written to the controller's spot colour as they are typed; the dialog
    /// validates them when the spot colour reports the change.
    /// </summary>
    public class QuarorioSpotColorGeneralCtrl : QuarorioBaseSpotColorControl
    {
        private ISpotColorDialogController _controller;
        private readonly Label _nameLabel = new Label();
        private readonly ComboBox _nameComboBox = new ComboBox();
        private readonly Label _versionLabel = new Label();
        private readonly TextBox _versionTextBox = new TextBox();
        private readonly Label _descriptionLabel = new Label();
        private readonly TextBox _descriptionTextBox = new TextBox();
        /// <summary>
        /// Set only while Init loads the controls. While it is set, the TextChanged handlers skip
        /// writing back, so loading never changes the spot colour.
        /// </summary>
        private bool _filling;

        public QuarorioSpotColorGeneralCtrl()
        {
            _nameComboBox.Name = "_nameComboBox";
            _versionTextBox.Name = "_versionTextBox";
            _descriptionTextBox.Name = "_descriptionTextBox";
            _nameLabel.Text = "Name:";
            _nameLabel.Bounds = new Rectangle(16, 20, 100, 20);
            _nameComboBox.Bounds = new Rectangle(120, 17, 300, 21);
            _nameComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _nameComboBox.DropDownStyle = ComboBoxStyle.DropDown;
            _nameComboBox.TextChanged += NameComboBox_TextChanged;

            _versionLabel.Text = "Version:";
            _versionLabel.Bounds = new Rectangle(16, 52, 100, 20);
            _versionTextBox.Bounds = new Rectangle(120, 49, 120, 20);
            _versionTextBox.TextChanged += VersionTextBox_TextChanged;

            _descriptionLabel.Text = "Description:";
            _descriptionLabel.Bounds = new Rectangle(16, 84, 100, 20);
            _descriptionTextBox.Bounds = new Rectangle(120, 81, 300, 80);
            _descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _descriptionTextBox.Multiline = true;
            _descriptionTextBox.TextChanged += DescriptionTextBox_TextChanged;

            Controls.Add(_nameLabel);
            Controls.Add(_nameComboBox);
            Controls.Add(_versionLabel);
            Controls.Add(_versionTextBox);
            Controls.Add(_descriptionLabel);
            Controls.Add(_descriptionTextBox);
        }

        /// <summary>
        /// Lists the installed spot colours as name choices and shows the edited spot colour.
        /// </summary>
        public void Init(ISpotColorDialogController controller)
        {
            _controller = controller;
            _filling = true;
            _nameComboBox.Items.Clear();
            // The box is a DropDown, so the user may pick an existing spot colour's name or type a
            // new one. Each item carries the name and ID.
            foreach (SpotColor spotColor in _controller.Pools.SpotColorPool.Get())
            {
                _nameComboBox.Items.Add(new NamedComboItem(spotColor.Name, spotColor.ID));
            }
            // With a null spot colour or detail, the matching fields keep whatever text they
            // already held.
            if (_controller.SpotColor != null)
            {
                _nameComboBox.Text = _controller.SpotColor.Name;
                _descriptionTextBox.Text = _controller.SpotColor.Description;
            }
            if (_controller.SpotColorDetail != null)
            {
                _versionTextBox.Text = _controller.SpotColorDetail.Version;
            }
            _filling = false;
        }

        /// <summary>
        /// Gives callers direct access to the combo box, so they can read its items and selection.
        /// </summary>
        public ComboBox Names
        {
            get { return _nameComboBox; }
        }

        public string Version
        {
            get { return _versionTextBox.Text; }
        }

        public string Description
        {
            get { return _descriptionTextBox.Text; }
            set { _descriptionTextBox.Text = value; }
        }

        /// <summary>
        /// Proposes a name made from the imported spot colour set, as long as no name was given.
        /// </summary>
        public void SetName(string name)
        {
            // A name is proposed only if it is non-empty and the box is blank after trimming. For
            // example, "Gold" stays as it is, while "  " is replaced. Setting the text fires
            // TextChanged, which writes the name to the spot colour.
            if (!string.IsNullOrEmpty(name) && string.IsNullOrEmpty(_nameComboBox.Text.Trim()))
            {
                _nameComboBox.Text = name;
            }
        }

        public void EnableNameEditing()
        {
            _nameComboBox.Enabled = true;
        }

        public void DisableNameEditing()
        {
            // Disabling the combo also blocks picking from its list, while the description is only
            // made read-only and can still be selected.
            _nameComboBox.Enabled = false;
        }

        public void EnableDescriptionEditing()
        {
            _descriptionTextBox.ReadOnly = false;
        }

        public void DisableDescriptionEditing()
        {
            _descriptionTextBox.ReadOnly = true;
        }

        private void NameComboBox_TextChanged(object sender, EventArgs e)
        {
            if (!_filling && _controller != null && _controller.SpotColor != null)
            {
                // Each keystroke writes the trimmed text, so "Gold " is stored as "Gold". A
                // missing spot colour is skipped.
                _controller.SpotColor.Name = _nameComboBox.Text.Trim();
            }
        }

        private void VersionTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!_filling && _controller != null && _controller.SpotColorDetail != null)
            {
                // The version is stored on the detail, not on the spot colour. With no detail, the
                // typed text is not stored.
                _controller.SpotColorDetail.Version = _versionTextBox.Text.Trim();
            }
        }

        private void DescriptionTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!_filling && _controller != null && _controller.SpotColor != null)
            {
                // Trimming also removes trailing line breaks from the multiline box.
                _controller.SpotColor.Description = _descriptionTextBox.Text.Trim();
            }
        }
    }
}
