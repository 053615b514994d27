/*
 * Edits a printer paper's advanced settings through the controller that Init binds; Init must run
 * before the form is shown. The OK click saves before the form closes, and OnFormClosed then reads
 * the final DialogResult to decide whether to reset.
 */
using System;
using System.Windows.Forms;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.SystemSettings
{
    /// <summary>
    /// The advanced (printer specific) settings of a paper: the printer paper in a property
    /// editor. OK saves them (a failed save is reported and keeps the dialog open), Cancel resets
    /// them; the controller is closed either way.
    /// </summary>
    public class AdvancedMediaProperties : Form
    {
        private IAdvancedMediaDialogController _controller;
        private PropertyEditor _propertyEditor;
        private Button _okButton;
        private Button _cancelButton;

        public AdvancedMediaProperties()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the controller's printer paper to the editor; read-only settings lock its rows.
        /// </summary>
        public void Init(IAdvancedMediaDialogController controller)
        {
            _controller = controller;
            Icon = controller.ProductIcon;
            Text = string.Format("{0} - {1}", controller.PrinterTypeName, controller.OrigName);
            _propertyEditor.PropertyRowsReadOnly = controller.IsAdvancedSettingsReadonly;
            _propertyEditor.PropertyObject = controller.PrinterPaper;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            MediaMgtResult result = _controller.SaveAdvancedMediaSettings();
            // Success and ModifyOk both count as saved; any other result is shown by its enum
            // name.
            if (result != MediaMgtResult.Success && result != MediaMgtResult.ModifyOk)
            {
                MessageBox.Show(this, result.ToString(), _controller.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Cancels the close that the OK button's DialogResult would otherwise trigger.
                DialogResult = DialogResult.None;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Any close other than OK resets the settings, including closing through the window's
            // close box.
            if (DialogResult != DialogResult.OK)
            {
                _controller.ResetAdvancedPaperSettings();
            }
            // Runs after the reset, so the reset still has an open controller.
            _controller.Close();
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            _propertyEditor = new PropertyEditor();
            _okButton = new Button();
            _cancelButton = new Button();
            SuspendLayout();

            _propertyEditor.Location = new System.Drawing.Point(0, 0);
            _propertyEditor.Size = new System.Drawing.Size(460, 400);
            _propertyEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _propertyEditor.Name = "_propertyEditor";

            _okButton.Text = "OK";
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Location = new System.Drawing.Point(292, 410);
            _okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _okButton.Click += OkButton_Click;
            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(373, 410);
            _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(460, 445);
            Controls.Add(_propertyEditor);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "AdvancedMediaProperties";
            ResumeLayout(false);
        }
    }
}
