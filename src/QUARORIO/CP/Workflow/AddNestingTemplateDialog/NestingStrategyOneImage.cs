/*
 * A WinForms user control that edits a one-image nesting strategy object. UpdateData binds a
 * strategy and copies its orientation and centering flag into a rotation check box, a two-entry
 * orientation combo and a center check box. The event handlers then write user edits back into
 * that same bound object. The _inRefresh flag makes the handlers ignore the change events that
 * UpdateData itself raises. OneImageRotationComboItem pairs a localized display name with an
 * orientation value, and its ToString supplies the combo text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.Nesting;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes;
using System.Diagnostics;

namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    public partial class NestingStrategyOneImage : UserControl
    {
        #region Fields

        /// <summary>
        /// The strategy that the handlers write into. It stays null until the first UpdateData, and
        /// while it is null each handler skips its write.
        /// </summary>
        private INestingStrategyOneImage _nestingStrategyOneImage = null;
        /// <summary>
        /// Starts true, so any change events raised during construction are not written anywhere.
        /// UpdateData sets it to false when it finishes.
        /// </summary>
        private bool _inRefresh = true;

        #endregion

        #region ctor

        public NestingStrategyOneImage()
        {
            this.InitializeComponent();
            this.InitializeComponentCustom();
        }
        #endregion
        #region Public Properties
        public Color CenterImageBackColor
        {
            get
            {
                return this._centerImageCheckBox.BackColor;
            }
            set
            {
                this._centerImageCheckBox.BackColor = value;
            }
        }
        public Color RotationEnabledBackColor
        {
            get
            {
                return this._rotationCheckBox.BackColor;
            }
            set
            {
                this._rotationCheckBox.BackColor = value;
            }
        }
        public Color RotationMethodBackColor
        {
            get
            {
                return this._rotationMethodComboBox.BackColor;
            }
            set
            {
                this._rotationMethodComboBox.BackColor = value;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when the template's Strategy implements INestingStrategyOneImage,
        /// meaning this control can edit it.
        /// </summary>
        public bool IsAppropriate(INestingTemplate nestingTemplate)
        {
            if( nestingTemplate.Strategy is INestingStrategyOneImage )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Binds the strategy and mirrors it into the controls. Every Checked or SelectedItem
        /// assignment below raises an event, and _inRefresh keeps those events from writing back.
        /// </summary>
        public void UpdateData(INestingStrategyOneImage nestingStrategyOneImage)
        {
            _inRefresh = true;
            try
            {
                _nestingStrategyOneImage = nestingStrategyOneImage;

                // Only Portrait and Landscape items exist, so an AlreadyLandscape strategy matches
                // none of them. In that case the combo keeps its previous selection.
                foreach (object rotationItem in _rotationMethodComboBox.Items)
                {
                    if ((rotationItem as OneImageRotationComboItem).Orientation == nestingStrategyOneImage.ImageOrientation)
                    {
                        this._rotationMethodComboBox.SelectedItem = rotationItem;
                        break;
                    }
                }

                this._centerImageCheckBox.Checked = nestingStrategyOneImage.CenterImage;

                // AlreadyLandscape means no rotation, so the check box is cleared; any other
                // orientation sets it.
                if (nestingStrategyOneImage.ImageOrientation == OneImageOrientation.AlreadyLandscape)
                {
                    this._rotationCheckBox.Checked = false;
                }
                else
                {
                    this._rotationCheckBox.Checked = true;
                }

                // The rotation handler also updates Enabled, but it only runs when Checked
                // actually changes. This line covers the case where Checked keeps its value.
                _rotationMethodComboBox.Enabled = nestingStrategyOneImage.ImageOrientation == OneImageOrientation.AlreadyLandscape ? false : true;
            }
            catch (Exception ex)
            {
                // A failure is only traced. _inRefresh is still reset below, so later user edits
                // are written back.
                Trace.WriteLine(ex.Message);
            }
            _inRefresh = false;
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Item order matters: index 0 is Portrait, which the rotation handler picks when nothing
        /// is selected.
        /// </summary>
        private void InitializeComponentCustom()
        {
            this._rotationMethodComboBox.Items.Add(
                new OneImageRotationComboItem(QUARORIO.Localized.Resources.Properties.Resources.Portrait
                    , OneImageOrientation.oioPortrait));

            this._rotationMethodComboBox.Items.Add(
                new OneImageRotationComboItem(QUARORIO.Localized.Resources.Properties.Resources.Landscape
                , OneImageOrientation.oioLandscape));
        }

        #endregion

        #region Event Handling

        private void _rotationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Sits before the guard, so the combo's enabled state follows the check box even while
            // UpdateData is running.
            _rotationMethodComboBox.Enabled = _rotationCheckBox.Checked;

            if (_inRefresh || _nestingStrategyOneImage == null) return;

            if (_nestingStrategyOneImage != null)
            {
                if (_rotationCheckBox.Checked)
                {
                    if (_rotationMethodComboBox.SelectedItem == null)
                    {
                        // Assigning index 0 raises SelectedIndexChanged, which already stores
                        // Portrait. The next statement writes the same value again.
                        _rotationMethodComboBox.SelectedIndex = 0;
                    }
                    _nestingStrategyOneImage.ImageOrientation =
                           ((OneImageRotationComboItem)_rotationMethodComboBox.SelectedItem).Orientation;
                }
                else
                {
                    // Unchecking rotation stores AlreadyLandscape. The combo keeps its selection,
                    // so checking again restores that orientation.
                    _nestingStrategyOneImage.ImageOrientation = OneImageOrientation.AlreadyLandscape;
                }
            }
        }

        private void _centerImageCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyOneImage == null) return;

            this._nestingStrategyOneImage.CenterImage = this._centerImageCheckBox.Checked;
        }

        /// <summary>
        /// Writes the chosen item's orientation straight into the bound strategy. It does this even
        /// while the rotation check box is unchecked, as long as no refresh is running.
        /// </summary>
        private void _rotationMethodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_inRefresh || _nestingStrategyOneImage == null) return;

            this._nestingStrategyOneImage.ImageOrientation =
                       ((OneImageRotationComboItem)_rotationMethodComboBox.SelectedItem).Orientation;
        }
        #endregion
    }

    #region Auxiliary Class
    class OneImageRotationComboItem
    {
        #region Fields
        private string _name = string.Empty;
        private OneImageOrientation _orientation;
        #endregion

        #region Public Properties

        public string Name
        {
            set { this._name = value; }
            get { return this._name; }
        }

        public OneImageOrientation Orientation
        {
            set { this._orientation = value; }
            get { return this._orientation; }
        }
        #endregion

        #region Constructors

        public OneImageRotationComboItem(string strName, OneImageOrientation orientation)
        {
            this._name = strName;
            this._orientation = orientation;
        }
        #endregion
        #region Object Overrides

        public override string ToString()
        {
            return _name;
        }
        #endregion
    }
    #endregion
}
