/*
 * Edits the OpenColor server address and search keywords of a proof standard, and writes both into
 * the controller's MxnStandardModel as they are typed. Init fills the combo box with the recent
 * connections and the current values under _filling, so these assignments do not count as edits.
 * It then works out ConnectionStringIsEmpty and shows the model's connection status. Every change
 * of the server text also calls UpdateMcpDatabaseConnectionString. Connect, when a server is
 * given, calls UpdateMcpDatabaseConnectionProperties and then shows the status that results.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Standard;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Database connection page of an OpenColor proof standard: the OpenColor server to connect to
    /// (typed, or one of the last used ones) and the keywords the projects are searched with.
    /// Connect asks the controller to connect and to load the server's projects; the page then
    /// shows whether the connection stands. ConnectionStringIsEmpty tells the dialog that no
    /// server is given.
    /// </summary>
    public class QuarorioStandardDataBaseConnectionCtrl : UserControl
    {
        private IStandardDialogController _controller;
        private readonly Label _connectionLabel = new Label();
        private readonly ComboBox _connectionComboBox = new ComboBox();
        private readonly Label _keywordsLabel = new Label();
        private readonly TextBox _keywordsTextBox = new TextBox();
        private readonly Button _connectButton = new Button();
        private readonly Label _statusLabel = new Label();
        private bool _filling;

        public QuarorioStandardDataBaseConnectionCtrl()
        {
            _connectionLabel.Text = "Server:";
            _connectionLabel.Bounds = new Rectangle(16, 20, 100, 20);
            _connectionComboBox.Bounds = new Rectangle(120, 17, 260, 21);
            _connectionComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _connectionComboBox.TextChanged += ConnectionComboBox_TextChanged;
            _connectButton.Text = "Connect";
            _connectButton.Bounds = new Rectangle(386, 16, 90, 24);
            _connectButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _connectButton.Click += ConnectButton_Click;
            _keywordsLabel.Text = "Keywords:";
            _keywordsLabel.Bounds = new Rectangle(16, 52, 100, 20);
            _keywordsTextBox.Bounds = new Rectangle(120, 49, 260, 20);
            _keywordsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _keywordsTextBox.TextChanged += KeywordsTextBox_TextChanged;
            _statusLabel.Bounds = new Rectangle(120, 80, 356, 20);
            _statusLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(_connectionLabel);
            Controls.Add(_connectionComboBox);
            Controls.Add(_connectButton);
            Controls.Add(_keywordsLabel);
            Controls.Add(_keywordsTextBox);
            Controls.Add(_statusLabel);
        }

        /// <summary>
        /// Set by Init and on each edit of the server text; it is true when the trimmed text is
        /// empty and false before Init.
        /// </summary>
        public bool ConnectionStringIsEmpty { get; set; }

        public void Init(IStandardDialogController controller)
        {
            _controller = controller;
            MxnStandardPropertiesModel model = _controller.MxnStandardModel;
            _filling = true;
            _connectionComboBox.Items.Clear();
            // The list is added from its last entry to its first, so connections A, B, C show in
            // the drop-down as C, B, A.
            for (int i = model.DatabaseConnectionsList.Count - 1; i >= 0; i--)
            {
                _connectionComboBox.Items.Add(model.DatabaseConnectionsList[i]);
            }
            // The combo box is editable, so the current connection shows even when it is not one
            // of the recent entries.
            _connectionComboBox.Text = model.DatabaseConnection;
            _keywordsTextBox.Text = model.Keywords;
            _filling = false;
            ConnectionStringIsEmpty = string.IsNullOrEmpty(model.DatabaseConnection);
            ShowStatus();
        }

        private void ShowStatus()
        {
            // The status enum is shown as its ToString text.
            _statusLabel.Text = _controller.MxnStandardModel.McpConnectionStatus.ToString();
        }

        private void ConnectionComboBox_TextChanged(object sender, EventArgs e)
        {
            if (_filling || _controller == null)
            {
                return;
            }
            // Trimming means "  server  " is stored as "server", and text of spaces alone counts
            // as empty.
            _controller.MxnStandardModel.DatabaseConnection = _connectionComboBox.Text.Trim();
            ConnectionStringIsEmpty = string.IsNullOrEmpty(_controller.MxnStandardModel.DatabaseConnection);
            // This runs on every keystroke, not only when Connect is pressed.
            _controller.UpdateMcpDatabaseConnectionString();
        }

        private void KeywordsTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!_filling && _controller != null)
            {
                _controller.MxnStandardModel.Keywords = _keywordsTextBox.Text;
            }
        }

        private void ConnectButton_Click(object sender, EventArgs e)
        {
            // With no server given, the button does nothing and the status stays as it was.
            if (ConnectionStringIsEmpty)
            {
                return;
            }
            // The wait cursor shows while the controller call runs on the UI thread; the call
            // blocks until the controller returns.
            Cursor.Current = Cursors.WaitCursor;
            _controller.UpdateMcpDatabaseConnectionProperties();
            Cursor.Current = Cursors.Default;
            ShowStatus();
        }
    }
}
