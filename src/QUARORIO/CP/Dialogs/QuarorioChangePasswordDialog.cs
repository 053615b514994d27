/*
 * Runs a form where the admin password is changed: the old password, a new one and its
 * confirmation are typed, and the new value goes to an IAdminPasswordController. The constructor
 * reads the current password from the controller once, and Init then uses it to decide whether the
 * old-password box can be used. Each edit of the new or confirm box stores a trimmed copy of its
 * text and calls UpdateWarningUI, which enables or disables OK and sets the inline warning. OK or
 * Enter runs TryChangePasswordAndClose, which goes through ChangePassword and CheckNewPassword,
 * shows a message box on any rejection and closes the form only when SetNewPassword was called.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes.Interfaces.AdminPassword;
using QUARORIO.Dialogs;
using QUARORIO.Controls;
using QUARORIO.Tools.ControlUtilties;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

using QUARORIO.Localized.Resources.Properties;
#endregion

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Admin password dialog. The new password is saved only if the old one matches the
    /// controller's current password, or no current password exists, and the new one is entered the
    /// same way twice.
    /// </summary>
    public class QuarorioChangePasswordDialog : QuarorioPersistentForm
    {
        #region Private Consts
        /// <summary>
        /// Font family that Init applies to the whole form.
        /// </summary>
        const string VERDANA_FONT = "Verdana";
        #endregion

        #region Private Fields
        private readonly IAdminPasswordController _controller; 
        /// <summary>
        /// The controller's password as read in the constructor. It is not read again, so a change
        /// made elsewhere while the form is open is not seen.
        /// </summary>
        string _adminPassword;
        /// <summary>
        /// Raw text of the old-password box, untrimmed. It stays null until that box is edited.
        /// </summary>
        string _oldPassword;
        /// <summary>
        /// Trimmed texts of the new and confirm boxes, refreshed on every edit. Both stay null
        /// until their box is edited.
        /// </summary>
        string _newPassword;
        string _confirmPassword;
        /// <summary>
        /// Created once in Init. UpdateWarningUI adds and removes these exact instances, so they
        /// must not be replaced by new objects.
        /// </summary>
        QuarorioWarningDescription _passwordEmptyWarning;
        QuarorioWarningDescription _passwordConfirmMismatchWarning;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox _OldPasswordTextBox;
        private System.Windows.Forms.TextBox _NewPasswordTextBox;
        private System.Windows.Forms.TextBox _ConfirmTextBox;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label _OldPasswordLabel;
        private System.Windows.Forms.Label _NewPasswordLabel;
        private System.Windows.Forms.Label _ConfirmPasswordLabel;
        private System.Windows.Forms.Panel _OuterPanel;
        private System.Windows.Forms.Panel _InnerPanel;
        private System.Windows.Forms.Panel pnlBottom;
        private QUARORIO.Controls.QuarorioWarningControl warningControl;
        private System.Windows.Forms.Panel _TopPanel;
        #endregion

        #region Constructors
        public QuarorioChangePasswordDialog(IAdminPasswordController controller)
        {
            InitializeComponent();
            // Replaces the designer's fixed frame color on the outer panel and the warning button
            // with the product palette color.
            _OuterPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.DialogFrame);
            warningControl.WarningButtonColor = ProductPalette.Current.GetColor(ProductColors.DialogFrame);
            _controller = controller;
            // Init reads _adminPassword, so the password must be loaded first. In the designer it
            // stays null, and null does not match the string.Empty test that disables the
            // old-password box.
            if (!DesignMode)
            {
                LoadExistingPassword();
            }
            Init();

            QATools.Namer.ApplyTo(this);
        }
        #endregion

        #region Overriden Methods
        [System.Security.Permissions.SecurityPermission(
                      System.Security.Permissions.SecurityAction.LinkDemand,
                      UnmanagedCode = true)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter moves focus old → new → confirm, and tries the change from confirm or OK. When
            // Cancel has focus, Enter does nothing here. Every key except an Enter that tries the
            // change still reaches base.ProcessCmdKey.
            if (keyData == Keys.Return)
            {
                if (!btnCancel.Focused)
                {
                    if (_OldPasswordTextBox.Focused)
                    {
                        _NewPasswordTextBox.Focus();
                    }
                    else if (_NewPasswordTextBox.Focused)
                    {
                        _ConfirmTextBox.Focus();
                    }
                    else if (_ConfirmTextBox.Focused || btnOk.Focused)
                    {
                        // This path also runs while btnOk is disabled. That is why
                        // CheckNewPassword repeats the empty and mismatch checks instead of
                        // relying on OK's state. Returning true marks the key as handled.
                        TryChangePasswordAndClose();
                        return true;
                    }
                }
            }
            else if (keyData == Keys.Escape)
            {
                // Escape closes the form here and then still falls through to base.ProcessCmdKey.
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Private Method
        void Init()
        {
            // The size is 11 pixels, not 11 points, because GraphicsUnit.Pixel is passed.
            Font = new Font(VERDANA_FONT, 11, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            Text = Resources.Dialogs_QuarorioChangePasswordDialog_Caption;

            // Reapplies white on black after InitializeComponent. The disabled branch below then
            // greys the old-password box with SystemColors.Control.
            _OldPasswordTextBox.BackColor = Color.White;
            _OldPasswordTextBox.ForeColor = Color.Black;
            _NewPasswordTextBox.BackColor = Color.White;
            _NewPasswordTextBox.ForeColor = Color.Black;
            _ConfirmTextBox.BackColor = Color.White;
            _ConfirmTextBox.ForeColor = Color.Black;

            _OldPasswordLabel.Text = Resources.Dialogs_QuarorioChangePasswordDialog_OldPassword_label;
            _NewPasswordLabel.Text = Resources.Dialogs_QuarorioChangePasswordDialog_NewPassword_label;
            _ConfirmPasswordLabel.Text = Resources.Dialogs_QuarorioChangePasswordDialog_ConfirmPassword_label;

            // OK stays disabled until UpdateWarningUI sees a non-empty new password equal to the
            // confirmation.
            btnOk.Enabled = false;

            // Only an exact empty string disables the box. ChangePassword uses IsNullOrEmpty, so a
            // null or empty current password skips the old-password check.
            if (_adminPassword == string.Empty)
            {
                _OldPasswordTextBox.Enabled = false;
                _OldPasswordTextBox.BackColor = SystemColors.Control;
            }
            else
            {
                _OldPasswordTextBox.Enabled = true;
            }

            // This runs before the two warnings exist. UpdateWarningUI is called only from the new
            // and confirm text handlers, so no warning appears until one of those boxes is edited.
            warningControl.UpdateDescriptions();
            _passwordEmptyWarning = new QuarorioWarningDescription();
            _passwordEmptyWarning.Description = Resources.Dialogs_QuarorioChangePasswordDialog_EmptyNewOrConfirmPassword;
            _passwordEmptyWarning.TooltipText = Resources.Dialogs_QuarorioChangePasswordDialog_EmptyNewOrConfirmPassword;
            _passwordEmptyWarning.Type = WarningType.Information;

            _passwordConfirmMismatchWarning = new QuarorioWarningDescription();
            _passwordConfirmMismatchWarning.Description = Resources.Dialogs_QuarorioChangePasswordDialog_InvalidNewAndConfirmPassword;
            _passwordConfirmMismatchWarning.TooltipText = Resources.Dialogs_QuarorioChangePasswordDialog_InvalidNewAndConfirmPassword;
            _passwordConfirmMismatchWarning.Type = WarningType.Information;
        }

        void LoadExistingPassword()
        {
            // This value is the reference that ChangePassword compares the typed old password
            // against.
            _adminPassword = _controller.GetCurrentPassword();
        }
        
        /// <summary>
        /// Returns true only when a new password was handed to the controller. On any failure a
        /// message is shown and false is returned.
        /// </summary>
        bool ChangePassword()
        {
            bool ret = false;

            if (!String.IsNullOrEmpty(_adminPassword))
            {
                // The old password is compared as typed, without trimming. If the box was never
                // edited, _oldPassword is null and this counts as a mismatch.
                if (_adminPassword.Equals(_oldPassword))
                {
                    // Example: the current password is "abc", "abc" is typed as the old one, and
                    // new and confirm are both "x". SetNewPassword("x") runs and true is returned.
                    // If "ABC" is typed instead, the invalid-old message is shown, false is
                    // returned and the new values are not checked.
                    ret = CheckNewPassword();
                }
                else
                {
                    MessageBox.Show(Resources.Dialogs_QuarorioChangePasswordDialog_InvalidOldPassword, Resources.Dialogs_QuarorioEnterPasswordDialog_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {//if no password protection exists
                ret = CheckNewPassword();
            }

            return ret;
        }

        /// <summary>
        /// Both trimmed values must be non-empty and equal, compared ordinally and
        /// case-sensitively. For example, " key" and "key " both become "key" and match.
        /// </summary>
        bool CheckNewPassword()
        {
            bool passwordSet = true;

            if (!(String.IsNullOrEmpty(_newPassword)) && !(String.IsNullOrEmpty(_confirmPassword)))
            {
                if (_newPassword.Equals(_confirmPassword))
                {
                    // The trimmed value is what gets stored. _adminPassword is not updated, so the
                    // form's own copy stays at the old value.
                    _controller.SetNewPassword(_newPassword);
                }
                else
                {
                    MessageBox.Show(Resources.Dialogs_QuarorioChangePasswordDialog_InvalidNewAndConfirmPassword, Resources.Dialogs_QuarorioEnterPasswordDialog_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    passwordSet = false;
                }
            }
            else
            {
                // Example: new is "pw" and confirm is "  ". The confirmation trims to "", so this
                // message is shown and false is returned.
                MessageBox.Show(Resources.Dialogs_QuarorioChangePasswordDialog_EmptyNewOrConfirmPassword, Resources.Dialogs_QuarorioEnterPasswordDialog_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                passwordSet = false;
            }

            return passwordSet;
        }

        /// <summary>
        /// Both warnings are removed first, so each appears at most once and at most one is shown.
        /// An empty new password gives the empty warning. A non-empty new password with an empty
        /// confirmation gives the mismatch warning.
        /// </summary>
        void UpdateWarningUI()
        {
            warningControl.WarningDescriptions.Remove(_passwordEmptyWarning);
            warningControl.WarningDescriptions.Remove(_passwordConfirmMismatchWarning);

            if (String.IsNullOrEmpty(_newPassword))
            {
                btnOk.Enabled = false;
                warningControl.WarningDescriptions.Add(_passwordEmptyWarning);
            }
            else
            {
                // Example: new is "pw" and the confirm box was never edited. Equals(null) is
                // false, so the mismatch warning shows. When confirm becomes "pw", OK is enabled
                // and no warning remains.
                if (!_newPassword.Equals(_confirmPassword))
                {
                    btnOk.Enabled = false;
                    warningControl.WarningDescriptions.Add(_passwordConfirmMismatchWarning);
                }
                else
                {
                    btnOk.Enabled = true;
                }
            }

            warningControl.UpdateDescriptions();
        }

        /// <summary>
        /// On failure the dialog stays open so the entries can be corrected.
        /// </summary>
        void TryChangePasswordAndClose()
        {
            if (ChangePassword())
            {
                // Close is called without setting DialogResult, so the controller is the only
                // place that reflects whether the password changed.
                Close();
            }
        }
        #endregion
        
        #region Event Handlers
        private void btnOk_Click(object sender, EventArgs e)
        {
            TryChangePasswordAndClose();
        }

        private void _OldPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            // Not trimmed, unlike the new and confirm boxes. If the current password is "abc",
            // typing "abc " is a mismatch.
            _oldPassword = _OldPasswordTextBox.Text;
        }

        private void _NewPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            // Leading and trailing spaces are not part of the password. "  pw " is stored as "pw".
            _newPassword = _NewPasswordTextBox.Text.Trim();
            UpdateWarningUI();
        }

        private void _ConfirmTextBox_TextChanged(object sender, EventArgs e)
        {
            _confirmPassword = _ConfirmTextBox.Text.Trim();
            UpdateWarningUI();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout. All three boxes mask their input with UseSystemPasswordChar. Each
        /// TextChanged handler is attached after ApplyResources, so text loaded from resources does
        /// not reach the handlers. Enter and Escape map to OK and Cancel, and the constructor later
        /// replaces the fixed frame colors set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioChangePasswordDialog));
            this._OldPasswordTextBox = new System.Windows.Forms.TextBox();
            this._NewPasswordTextBox = new System.Windows.Forms.TextBox();
            this._ConfirmTextBox = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this._OldPasswordLabel = new System.Windows.Forms.Label();
            this._NewPasswordLabel = new System.Windows.Forms.Label();
            this._ConfirmPasswordLabel = new System.Windows.Forms.Label();
            this._OuterPanel = new System.Windows.Forms.Panel();
            this._InnerPanel = new System.Windows.Forms.Panel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.warningControl = new QUARORIO.Controls.QuarorioWarningControl();
            this._TopPanel = new System.Windows.Forms.Panel();
            this._OuterPanel.SuspendLayout();
            this._InnerPanel.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this._TopPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _OldPasswordTextBox
            // 
            resources.ApplyResources(this._OldPasswordTextBox, "_OldPasswordTextBox");
            this._OldPasswordTextBox.BackColor = System.Drawing.Color.White;
            this._OldPasswordTextBox.ForeColor = System.Drawing.Color.Black;
            this._OldPasswordTextBox.Name = "_OldPasswordTextBox";
            this._OldPasswordTextBox.UseSystemPasswordChar = true;
            this._OldPasswordTextBox.TextChanged += new System.EventHandler(this._OldPasswordTextBox_TextChanged);
            // 
            // _NewPasswordTextBox
            // 
            resources.ApplyResources(this._NewPasswordTextBox, "_NewPasswordTextBox");
            this._NewPasswordTextBox.BackColor = System.Drawing.Color.White;
            this._NewPasswordTextBox.ForeColor = System.Drawing.Color.Black;
            this._NewPasswordTextBox.Name = "_NewPasswordTextBox";
            this._NewPasswordTextBox.UseSystemPasswordChar = true;
            this._NewPasswordTextBox.TextChanged += new System.EventHandler(this._NewPasswordTextBox_TextChanged);
            // 
            // _ConfirmTextBox
            // 
            resources.ApplyResources(this._ConfirmTextBox, "_ConfirmTextBox");
            this._ConfirmTextBox.BackColor = System.Drawing.Color.White;
            this._ConfirmTextBox.ForeColor = System.Drawing.Color.Black;
            this._ConfirmTextBox.Name = "_ConfirmTextBox";
            this._ConfirmTextBox.UseSystemPasswordChar = true;
            this._ConfirmTextBox.TextChanged += new System.EventHandler(this._ConfirmTextBox_TextChanged);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.Right_Enabled;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.False_Enabled;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // _OldPasswordLabel
            // 
            resources.ApplyResources(this._OldPasswordLabel, "_OldPasswordLabel");
            this._OldPasswordLabel.AutoEllipsis = true;
            this._OldPasswordLabel.ForeColor = System.Drawing.Color.Black;
            this._OldPasswordLabel.Name = "_OldPasswordLabel";
            // 
            // _NewPasswordLabel
            // 
            resources.ApplyResources(this._NewPasswordLabel, "_NewPasswordLabel");
            this._NewPasswordLabel.AutoEllipsis = true;
            this._NewPasswordLabel.ForeColor = System.Drawing.Color.Black;
            this._NewPasswordLabel.Name = "_NewPasswordLabel";
            // 
            // _ConfirmPasswordLabel
            // 
            resources.ApplyResources(this._ConfirmPasswordLabel, "_ConfirmPasswordLabel");
            this._ConfirmPasswordLabel.AutoEllipsis = true;
            this._ConfirmPasswordLabel.ForeColor = System.Drawing.Color.Black;
            this._ConfirmPasswordLabel.Name = "_ConfirmPasswordLabel";
            // 
            // _OuterPanel
            // 
            resources.ApplyResources(this._OuterPanel, "_OuterPanel");
            this._OuterPanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._OuterPanel.Controls.Add(this._InnerPanel);
            this._OuterPanel.Name = "_OuterPanel";
            // 
            // _InnerPanel
            // 
            resources.ApplyResources(this._InnerPanel, "_InnerPanel");
            this._InnerPanel.BackColor = System.Drawing.Color.White;
            this._InnerPanel.Controls.Add(this._OldPasswordLabel);
            this._InnerPanel.Controls.Add(this._ConfirmPasswordLabel);
            this._InnerPanel.Controls.Add(this._OldPasswordTextBox);
            this._InnerPanel.Controls.Add(this._ConfirmTextBox);
            this._InnerPanel.Controls.Add(this._NewPasswordLabel);
            this._InnerPanel.Controls.Add(this._NewPasswordTextBox);
            this._InnerPanel.Name = "_InnerPanel";
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.White;
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.warningControl);
            this.pnlBottom.Controls.Add(this.btnOk);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // warningControl
            // 
            resources.ApplyResources(this.warningControl, "warningControl");
            ((System.Windows.Forms.Control)this.warningControl).BackColor = System.Drawing.Color.Transparent;
            this.warningControl.ButtonAreaWidth = 0;
            this.warningControl.ButtonColor = System.Drawing.SystemColors.ButtonFace;
            ((System.Windows.Forms.Control)this.warningControl).ForeColor = System.Drawing.Color.Black;
            this.warningControl.LeftAreaColor = System.Drawing.Color.Transparent;
            this.warningControl.MessageTextColor = System.Drawing.Color.Black;
            ((System.Windows.Forms.Control)this.warningControl).Name = "warningControl";
            this.warningControl.ShowButton = false;
            this.warningControl.UpDownButtonsIndent = 0;
            this.warningControl.WarningButtonColor = System.Drawing.Color.FromArgb(181, 203, 224);
            // 
            // _TopPanel
            // 
            this._TopPanel.Controls.Add(this._OuterPanel);
            resources.ApplyResources(this._TopPanel, "_TopPanel");
            this._TopPanel.Name = "_TopPanel";
            // 
            // QuarorioChangePasswordDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this._TopPanel);
            this.Controls.Add(this.pnlBottom);
            this.MaximizeBox = false;
            this.Name = "QuarorioChangePasswordDialog";
            this.ShowIcon = false;
            this._OuterPanel.ResumeLayout(false);
            this._InnerPanel.ResumeLayout(false);
            this._InnerPanel.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this._TopPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
