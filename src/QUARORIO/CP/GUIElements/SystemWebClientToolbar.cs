using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.CPWebClient.Definitions;
using QUARORIO.CPWebClient.EventArguments;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Toolbar with a single connect/disconnect button. The command that a click sends is chosen by
    /// the last connection state that was processed, not by the button's text.
    /// </summary>
    public class SystemWebClientToolbar : UserControl
    {
        //Instance Variables

            //GUI
            #region Instance Variables
        private QUARORIO.Controls.QUARORIOTabButton btnConnect;
        /// <summary>
        /// Action ids passed to MenuControl.ExecuteCommand. After each handled state change,
        /// _actionId holds one of these two values.
        /// </summary>
        const string _webClientConnectingConstStr = "QUARORIO.CPWebClient.Connect";
        const string _webClientDisconnectingConstStr = "QUARORIO.CPWebClient.Disconnect";
        private const string _webClientConnectingTabButtonConstStr = "btnConnect";
        private System.ComponentModel.IContainer components = null;
        private QUARORIO.Controls.QuarorioButtonGroup btnGroupConnectDisconnect;
        #endregion Instance Variables

            //Non - GUI
        #region Non-GUI Instance Variables
        private ICPSystem _cpSystem;
        private QUARORIO.CPWebClient.Definitions.ConnectionState _state;
        private delegate void ProcessStateChangedDelegate(ConnectionState state);
        /// <summary>
        /// The id of the action that should be executed after the button click event.
        /// </summary>
        private string _actionId;
        #endregion Non-GUI Instance Variables
        //Public Functions
        #region Public Function
        /// <summary>
        /// Initializes a new instance of the SystemWebClientToolbar class with the specified connected system.
        /// </summary>
        /// <param name="cpSystem">The system to be used when connecting to the device.</param>
        public SystemWebClientToolbar(ICPSystem cpSystem)
        {
            InitializeComponent();
            this._cpSystem = cpSystem;
            // Stays empty until ProcessStateChanged runs, so the action id is always set by a
            // connection state.
            this._actionId = string.Empty;
            CreateButtons();
            // The initial state is applied on Load, when the window handle exists. State events
            // raised before then are dropped by the IsHandleCreated check, so Load picks up the
            // current state.
            Load += SystemWebClientToolbar_Load;
            QUARORIO.CP.AppForm.WebClientInstance.ConnectionStateChanged += WebClient_ConnectionStateChanged;
        }

        #endregion Public Functions

        //Event Handlers
        #region Non-GUI Event Handlers
        /// <summary>
        /// Sets the button text depending on the web client state.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">A non-null EventArgs that contains the event data.</param>
        void SystemWebClientToolbar_Load(object sender, EventArgs e)
        {
            ProcessStateChanged(QUARORIO.CP.AppForm.WebClientInstance.ConnectionState);
        }
        #endregion Non-GUI Event Handlers

            //Non - GUI
        #region Instance Methods
        /// <summary>
        /// Creates the tab buttons that are displayed in the toolbar. 
        /// </summary>
        private void CreateButtons()
        {
            // The id given here belongs to the button. OnToolBarButtonClick ignores it and sends
            // _actionId instead.
            btnConnect = new QUARORIO.Controls.QUARORIOTabButton((Image)QUARORIO.CP.Properties.Resources.Connect_ConnectionImage, 
                QUARORIO.CP.Properties.Resources.WebClient_Connect,
                OnToolBarButtonClick,
                _webClientConnectingConstStr);
            this.btnConnect.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnConnect.Text = QUARORIO.CP.Properties.Resources.WebClient_Connect;
            this.btnConnect.IsImageTextLeftAligned = true;
            this.btnConnect.Alignment = TabAlignment.Top;
            this.btnConnect.Checked = false;
            this.btnConnect.Location = new System.Drawing.Point(0, 0);
            this.btnConnect.Margin = new System.Windows.Forms.Padding(0);
            this.btnConnect.Name = _webClientConnectingTabButtonConstStr;
            this.btnConnect.Size = new System.Drawing.Size(98, 25);
            this.btnConnect.TabIndex = 0;

            btnGroupConnectDisconnect.AddButton(btnConnect);
            btnGroupConnectDisconnect.Enabled = true;
        }

        /// <summary>
        /// Executes the action associated with the button clicked.
        /// </summary>
        /// <param name="sender">The buttom that was clicked.</param>
        /// <param name="descr">The text displayed on the button.</param>
        /// <param name="id">The id of the button.</param>
        private void OnToolBarButtonClick(object sender, string descr, string id)
        {
            // Stays disabled until the next state change re-enables the group, so repeated clicks
            // cannot send a second command while the first is pending.
            btnGroupConnectDisconnect.Enabled = false;

            if (QUARORIO.CP.AppForm.MenuControl != null)
            {
                // this.Name identifies the sender. The action depends on the last processed state.
                QUARORIO.CP.AppForm.MenuControl.ExecuteCommand(this.Name, this._actionId);
            }
        }

        /// <summary>
        /// Adjusts the button text and action depending on the state.
        /// </summary>
        /// <param name="state">The state of the system web client.</param>
        private void ProcessStateChanged(ConnectionState state)
        {
            // The event can arrive on a worker thread. BeginInvoke posts the call to the UI thread
            // without blocking the thread that raised it.
            if (InvokeRequired)
            {
                BeginInvoke(new ProcessStateChangedDelegate(ProcessStateChanged), state);
                return;
            }

            this._state = state;
            btnGroupConnectDisconnect.Enabled = true;

            switch (state)
            {
                case ConnectionState.Connected:
                    SetButtonSizeAndText(QUARORIO.CP.Properties.Resources.WebClient_Disconnect);
                    _actionId = _webClientDisconnectingConstStr;
                    break;

                case ConnectionState.ConnectionError:
                    SetButtonSizeAndText(QUARORIO.CP.Properties.Resources.WebClient_Connect);
                    _actionId = _webClientConnectingConstStr;
                    break;

                case ConnectionState.Disabled:
                    SetButtonSizeAndText(QUARORIO.CP.Properties.Resources.WebClient_Connect);
                    _actionId = _webClientConnectingConstStr;
                    break;

                case ConnectionState.Disconnected:
                    SetButtonSizeAndText(QUARORIO.CP.Properties.Resources.WebClient_Connect);
                    _actionId = _webClientConnectingConstStr;
                    break;

                // Any other state disables the button and keeps the text and action id from the
                // previous state.
                default:
                    btnGroupConnectDisconnect.Enabled = false;
                    break;
            }

            // Repaints now rather than waiting for the next paint cycle.
            btnConnect.Refresh();
            btnGroupConnectDisconnect.Refresh();
        }

        /// <summary>
        /// Sets the text in the button and their size depending on the text widt. 
        /// </summary>
        /// <param name="buttonText">The new text to be placed in the button.</param>
        private void SetButtonSizeAndText(string buttonText)
        {
            Graphics g = this.CreateGraphics();
            SizeF ss = g.MeasureString(buttonText, btnConnect.Font);

            // Adds 36 pixels for the image and padding, and never goes below the designer width of
            // 98. Example: a width of 80.6 gives 80 + 36 = 116; a width of 40 gives 76, so 98 is
            // used.
            int buttonLength = (int)ss.Width + 36;
            int width = (buttonLength > 98) ? buttonLength : 98;
            btnConnect.Text = buttonText;
            btnConnect.Size = new System.Drawing.Size(width, btnConnect.Height);

            // Two pixels wider than the button, matching the group's right padding of 2 (the
            // designer sizes are 100 and 98).
            btnGroupConnectDisconnect.Size = new System.Drawing.Size(width + 2, btnGroupConnectDisconnect.Height);
        }

        #endregion Instance Methods
            //GUI
        #region GUI Event Handlers
        /// <summary>
        /// Adjusts the button displayed depending on the web client state.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">A non-null EventArgs that contains the event data.</param>
        private void WebClient_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // BeginInvoke needs a window handle. Events that arrive before it is created are
            // skipped, and Load applies the current state.
            if (IsHandleCreated)
            {
                ProcessStateChanged(e.ConnectionState);
            }
        }
        #endregion GUI Event Handlers
        //Non - Relevant

        #region Non Relevant
        /// <summary>
        /// Activates the Connect - Disconnect button.
        /// </summary>
        public void RefreshToolBar()
        {
            // Always shows the Connect text, whatever the state, and leaves _actionId unchanged.
            SetButtonSizeAndText(QUARORIO.CP.Properties.Resources.WebClient_Connect);
            btnGroupConnectDisconnect.Enabled = true;
        }
        #endregion Non Relevant

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnGroupConnectDisconnect = new QUARORIO.Controls.QuarorioButtonGroup();
            this.SuspendLayout();
            // 
            // btnGroupConnectDisconnect
            // 
            this.btnGroupConnectDisconnect.AutoSize = true;
            this.btnGroupConnectDisconnect.FrameColor = System.Drawing.Color.FromArgb(136, 155, 172);
            this.btnGroupConnectDisconnect.InnerShadowColor = System.Drawing.Color.FromArgb(124, 140, 156);
            this.btnGroupConnectDisconnect.Location = new System.Drawing.Point(0, 0);
            this.btnGroupConnectDisconnect.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.btnGroupConnectDisconnect.Name = "btnGroupConnectDisconnect";
            this.btnGroupConnectDisconnect.OuterShadowColor = System.Drawing.Color.FromArgb(224, 233, 242);
            this.btnGroupConnectDisconnect.Padding = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.btnGroupConnectDisconnect.Size = new System.Drawing.Size(100, 27);
            this.btnGroupConnectDisconnect.TabIndex = 4;
            this.btnGroupConnectDisconnect.TabStop = false;
            // 
            // SystemWebClientToolbar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.Controls.Add(this.btnGroupConnectDisconnect);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "SystemWebClientToolbar";
            this.Size = new System.Drawing.Size(356, 29);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Component Designer generated code
    }
}
