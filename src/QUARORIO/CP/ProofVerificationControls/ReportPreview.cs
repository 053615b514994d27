/*
 * A window whose browser fills the space above a bottom button bar. It loads the file when the
 * form loads and prints through the browser's own print dialog. Close and Esc both close it with
 * DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.ProofVerificationControls
{
    /// <summary>
    /// Shows the HTML preview of a proof verification report and lets the user print it. The
    /// caller deletes the preview file after the window is closed.
    /// </summary>
    public class ReportPreview : Form
    {
        private readonly string _previewFile;
        private WebBrowser _browser;
        private Button _printButton;
        private Button _closeButton;
        private Panel _buttonPanel;

        public ReportPreview(ICPSystem cpSystem, string previewFile)
        {
            _previewFile = previewFile;
            InitializeComponent();
            Text = cpSystem.ProductInfo.ProductCaption;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // new Uri needs an absolute path; a relative one throws UriFormatException here.
            _browser.Navigate(new Uri(_previewFile));
        }

        private void PrintButtonClick(object sender, EventArgs e)
        {
            _browser.ShowPrintDialog();
        }

        private void InitializeComponent()
        {
            _browser = new WebBrowser();
            _buttonPanel = new Panel();
            _printButton = new Button();
            _closeButton = new Button();
            SuspendLayout();

            _browser.Dock = DockStyle.Fill;
            _browser.AllowWebBrowserDrop = false;
            _browser.IsWebBrowserContextMenuEnabled = false;
            _browser.Name = "_browser";

            _printButton.Text = "Print...";
            _printButton.Size = new Size(75, 23);
            _printButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _printButton.Location = new Point(614, 8);
            _printButton.Name = "_printButton";
            _printButton.Click += PrintButtonClick;

            _closeButton.Text = "Close";
            _closeButton.DialogResult = DialogResult.Cancel;
            _closeButton.Size = new Size(75, 23);
            _closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _closeButton.Location = new Point(695, 8);
            _closeButton.Name = "_closeButton";

            _buttonPanel.Dock = DockStyle.Bottom;
            _buttonPanel.Height = 40;
            _buttonPanel.Controls.Add(_printButton);
            _buttonPanel.Controls.Add(_closeButton);
            _buttonPanel.Name = "_buttonPanel";

            CancelButton = _closeButton;
            ClientSize = new Size(782, 640);
            Controls.Add(_browser);
            Controls.Add(_buttonPanel);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ReportPreview";
            ResumeLayout(false);
        }
    }
}
