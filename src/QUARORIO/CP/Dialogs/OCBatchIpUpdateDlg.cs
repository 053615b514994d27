/*
 * Lets the user swap one IP address for another inside the database connection strings stored on
 * every MXN standard detail. When the dialog is built with a system, it reads a saved server value
 * from the info table and uses it as the starting text of both address boxes. When an address box
 * gets focus, a single IpAddressEditingControl is laid over it. Each key-up in that control copies
 * its text back and enables Exchange only when both addresses parse and differ. On Exchange, each
 * detail's MXN XML is rewritten, counted and, after a Yes answer, saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Preview;

using QUARORIO.Controls.PropertyControls.Grid;
using Keys = System.Windows.Forms.Keys;
using ProductInfo = QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// The dialog works only through the ICPSystem constructor; without _cpSystem the Exchange
    /// handler cannot reach the database.
    /// </summary>
    public class OCBatchIpUpdateDlg : Form
    {
       #region Fields

       private ICPSystem _cpSystem;
       private IContainer components;
       private Panel pnlBottom;
       private Label lblMessage;
       private Panel panelOuter;
       private Panel panel1;
       private Panel panelInner;
       private TextBox txtOldIpAddress;
       private Label lblOldIpAddress;
       private TextBox txtNewIpAddress;
       private Label lblNewIpAddress;
       private Button btnExchange;
       private Button btnClose;
       /// <summary>
       /// One overlay serves both address boxes, so only one of them can be edited at a time.
       /// </summary>
       private IpAddressEditingControl txtIpAddress;
       private Label lblErrorMessage;
       /// <summary>
       /// Holds the Name of the text box the overlay covers, or empty when no edit is active; both
       /// focus handlers and both overlay handlers share it.
       /// </summary>
       private string _editTextBox = string.Empty;
       /// <summary>
       /// Starting text for both boxes; the constructor can replace it with the stored server
       /// address before InitComponents reads it.
       /// </summary>
       private readonly string _defaultIpAddress = "0.0.0.0";
       private readonly string _IPPattern = @"^(25[0-5]|2[0-4][0-9]|[0-1]?[0-9]{1,2})(\.(25[0-5]|2[0-4][0-9]|[0-1]?[0-9]{1,2})){3}$";
        #endregion

       #region Constructors

       public OCBatchIpUpdateDlg()
        {
            // Creates every control, so it must run before anything below touches a text box or
            // button.
            InitializeComponent();

            // set the style
            DataGridViewCellStyle st = new DataGridViewCellStyle
                                           {
                                               BackColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.DistintcGray),
                                               SelectionBackColor = Color.FromArgb(222, 232, 241),
                                               SelectionForeColor = Color.Black
                                           };
        }

        /// <summary>
        /// Initialize the components by setting the default values
        /// </summary>
        private void InitComponents()
        {
            // initialize the textboxes
            txtOldIpAddress.Text = txtNewIpAddress.Text = _defaultIpAddress;

            // validate 
            var isOldIpValid = ValudateIpAddress(txtOldIpAddress.Text);
            var isNewIpValid = ValudateIpAddress(txtNewIpAddress.Text);

            // mark invalid addresses
            if (!isOldIpValid)
            {
                txtOldIpAddress.ForeColor = txtNewIpAddress.ForeColor = Color.Red;
            }

            if (!isNewIpValid)
            {
                txtOldIpAddress.ForeColor = txtNewIpAddress.ForeColor = Color.Red;
            }

            btnExchange.Enabled = isOldIpValid && isNewIpValid && (txtOldIpAddress.Text != txtNewIpAddress.Text);

            // initialize the ip address control
            txtIpAddress.Visible = false;

            // initialize the error message label
            lblErrorMessage.Text = string.Empty;
        }

        /// <summary>
        /// Handles the got focused event when the
        /// old ip address has got the focus for editing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtOldIpAddress_GotFocus(object sender, EventArgs e)
        {
            // Starts an edit only when none is active, so the focus that moves to the overlay
            // cannot start a second one.
            if (string.IsNullOrEmpty(_editTextBox))
            {
                TextBox textBox = sender as TextBox;
                _editTextBox = textBox.Name;
                if (textBox != null)
                {
                    // Hands the edit to the overlay; the matching LostFocus handler restores the
                    // text box.
                    SetEditMode(this.txtIpAddress, textBox);
                }
            }
        }

        /// <summary>
        /// Handles the got focused event when the
        /// new ip address has got the focus for editing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtNewIpAddress_GotFocus(object sender, EventArgs e)
        {
            // Same guard as for the old address box; the two handlers differ only in the control
            // they are attached to.
            if (string.IsNullOrEmpty(_editTextBox))
            {
                TextBox textBox = sender as TextBox;
                _editTextBox = textBox.Name;
                if (textBox != null)
                {
                    SetEditMode(this.txtIpAddress, textBox);
                }
            }
        }

        /// <summary>
        /// Place the ip address control over the textbox for editing
        /// </summary>
        /// <param name="ipAddressEditingControl"></param>
        /// <param name="textBox"></param>
        private void SetEditMode(IpAddressEditingControl ipAddressEditingControl, TextBox textBox)
        {
            // Copies position, size, look and text so the overlay appears to be the text box
            // itself.
            ipAddressEditingControl.Location = textBox.Location;
            ipAddressEditingControl.Size = textBox.Size;
            ipAddressEditingControl.Text = textBox.Text;
            ipAddressEditingControl.Font = textBox.Font;
            ipAddressEditingControl.ForeColor = textBox.ForeColor;
            ipAddressEditingControl.BackColor = textBox.BackColor;
            ipAddressEditingControl.BorderStyle = textBox.BorderStyle;
            // Taking the text box's TabIndex keeps tabbing in the same order while the overlay
            // replaces it.
            ipAddressEditingControl.TabIndex = textBox.TabIndex;
            // The text box is hidden before the overlay takes focus; otherwise the two would show
            // one on top of the other.
            textBox.Visible = false;

            ipAddressEditingControl.Visible = true;
            ipAddressEditingControl.Focus();
        }

        /// <summary>
        /// Handles the lost focus event for the ip address textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IpAddressControl_LostFocus(object sender, EventArgs e)
        {
            // The search recurses because the address boxes sit inside panelInner rather than
            // directly on the form.
            TextBox textBox = this.Controls.Find(_editTextBox, true).FirstOrDefault() as TextBox;
            if (textBox != null)
            {
                textBox.Visible = true;
                this.txtIpAddress.Visible = false;
                // Writes the edited text back before it is validated, so the red or black colour
                // matches the final value.
                textBox.Text = this.txtIpAddress.Text;
                if (ValudateIpAddress(textBox.Text))
                {
                    textBox.ForeColor = Color.Black;
                }
                else
                {
                    textBox.ForeColor = Color.Red;
                }
            }
            // Clearing the name ends the edit, so the next GotFocus on either box can place the
            // overlay again.
            _editTextBox = string.Empty;
        }

        /// <summary>
        /// Handles the validated event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IpAddressControl_Validate(object sender, EventArgs e)
        {
            // Runs on every key-up in the overlay, so the button state and message follow each
            // keystroke.
            TextBox textBox = this.Controls.Find(_editTextBox, true).FirstOrDefault() as TextBox;
            if (textBox != null)
            {
                textBox.Text = txtIpAddress.Text;
                var ipAddressValid = ValudateIpAddress(txtIpAddress.Text);
                // Only the overlay is coloured here; the covered text box gets its colour when the
                // overlay loses focus.
                this.txtIpAddress.ForeColor = ipAddressValid ? Color.Black : Color.Red;

                // validate the user input
                if ((txtOldIpAddress.Text != txtNewIpAddress.Text) && ValudateIpAddress(txtOldIpAddress.Text) && ValudateIpAddress(txtNewIpAddress.Text))
                {
                    btnExchange.Enabled = true;
                    lblErrorMessage.Text = string.Empty;

                    // enable the exchange button
                    btnExchange.Enabled = true;
                }
                else
                {
                    btnExchange.Enabled = true;
                    lblErrorMessage.Text = Resources.IpBatch_CheckInputs;
                    btnExchange.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Validates the ip address
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        private bool ValudateIpAddress(string ipAddress)
        {
            // Unlike the constructor's regex check, this accepts any text that IPAddress.TryParse
            // parses, such as an IPv6 address.
            bool result = true;
            IPAddress address;

            result &= IPAddress.TryParse(ipAddress, out address);
            return result;
        }
        
        
        /// <summary>
        /// Constructor
        /// </summary>
       /// <param name="cpSystem"></param>
        public OCBatchIpUpdateDlg(ICPSystem cpSystem)
            : this()
        {
            _cpSystem = cpSystem;
            // Uses _cpSystem right away, so a null system fails here.
            Icon = _cpSystem.ProductInfo.ProductIcon;
            Init();

            // check whether there is a value in db
            string storedValue;
            // Looks up the saved server under the section and key given, and uses the value only
            // when the read succeeds.
            IQuarorioResult result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "SyncOpenColorServer", out storedValue);
            if(result.Succeeded)
            {
                 // The name localhost is turned into its loopback address so that it can pass the
                 // dotted-quad check below.
                 string ipValue = storedValue == "localhost" ? "127.0.0.1" : storedValue;
                                    // validate the ip address
                                    
                                    IPAddress address;
                                    // Both checks must pass: the regex rejects short forms that
                                    // TryParse would accept, such as "1".
                                    if(Regex.IsMatch(ipValue, _IPPattern) && IPAddress.TryParse(ipValue, out address))
                                    {
                                        _defaultIpAddress = ipValue;
                                    }
            }



            // initialize the components
            InitComponents();
        }

       #endregion

       #region Methods
        private void Init()
        {
        }
        #endregion

        #region Event handlers
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnExchange_Click(object sender, EventArgs e)
        {
            IPAddress oldIp;
            bool isValidOldIp = IPAddress.TryParse(txtOldIpAddress.Text, out oldIp);

            IPAddress newIp;
            bool isValidNewIp = IPAddress.TryParse(txtNewIpAddress.Text, out newIp);

            // Comparing parsed addresses rather than text treats two spellings of one address as
            // equal.
            if (isValidNewIp && isValidOldIp && !oldIp.Equals(newIp))
            {
                int exchangeCount = 0;
                IDbCommon dbCommon = _cpSystem.SystemDB.DBCommon;
                if (dbCommon == null)
                {
                    // Without a database handle the click ends with no message.
                    return;
                }

                // Only standards flagged as MXN standards are searched; their details carry the
                // MXN XML that holds a connection.
                var matchingIpStandards = dbCommon.GetStandards().Where(i => i.IsMxnStandard);
                List<StandardDetail> modifiedStandards = new List<StandardDetail>();

                foreach (QUARORIO.CP.Standard.Standard standard in matchingIpStandards)
                {
                    foreach (StandardDetail detail in standard.GetDetails())
                    {
                        MxnStandardProperties mxn = new MxnStandardProperties();
                        mxn.SetXml(detail.MXN);
                        // Passes the parsed addresses' own string form rather than the typed text.
                        string connection = ReplaceIpAddressInConnection(mxn.DatabaseConnection, oldIp.ToString(), newIp.ToString());
                        // Only details whose connection text changed are queued, so the count in
                        // the prompt is the number of details to update.
                        if (connection != mxn.DatabaseConnection)
                        {
                            mxn.DatabaseConnection = connection;
                            detail.MXN = mxn.GetXml();
                            modifiedStandards.Add(detail);
                        }
                    }
                }

                if (modifiedStandards.Count > 0)
                {
                    // Nothing is written to the database unless the user answers Yes.
                    if (MessageBox.Show(string.Format(Resources.IpBatch_Info, modifiedStandards.Count, oldIp.ToString(), newIp.ToString()), string.Empty, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        foreach (StandardDetail detail in modifiedStandards)
                        {
                            // Counts only details that SetStandardDetail reports as saved, so the
                            // success message may show fewer than the prompt.
                            if (_cpSystem.SystemDB.DBGUI.SetStandardDetail(detail, false))
                            {
                                exchangeCount += 1;
                            }
                        }

                        lblErrorMessage.Text = string.Format(Resources.IpBatch_Succ_Updated, exchangeCount);
                    }
                }
                else
                {
                    // Reached when no detail's connection contained the old address.
                    lblErrorMessage.Text = Resources.IpBatch_Updated;
                }
            }
            else
            {
                lblErrorMessage.Text = Resources.IpBatch_CheckInputs;
            }
        }

        public string ReplaceIpAddressInConnection(string connection, string oldIpAddress, string newIpAddress)
        {
            // A missing connection holds no address to exchange.
            if (connection == null)
            {
                return connection;
            }

            // Only a connection that is an absolute URI has a host to compare with localhost. Any
            // other text, such as "192.168.1.5:8080" or an empty one, is searched as it is.
            Uri result;
            string host = Uri.TryCreate(connection, UriKind.Absolute, out result) ? result.Host.ToLowerInvariant().Trim() : string.Empty;

            Regex localHost = new Regex(@"^(localhost)$", RegexOptions.IgnoreCase);
            if (oldIpAddress == "127.0.0.1" && localHost.IsMatch(host))
            {
                oldIpAddress = "localhost";
            }

            string IpPattern = @"\b" + Regex.Escape(oldIpAddress) + @"\b";
            // IgnoreCase lets "localhost" match any casing of the host name.
            connection = Regex.Replace(connection, IpPattern, newIpAddress, RegexOptions.IgnoreCase);

            return connection;
        }
        #endregion

        #region Override methods
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Passes every key straight to the base form, with no shortcut of its own.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Wires the overlay's LostFocus and KeyUp to the edit handlers and each text box's
        /// GotFocus to its focus handler; btnClose closes the dialog through its DialogResult of
        /// Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OCBatchIpUpdateDlg));
            this.pnlBottom = new Panel();
            this.btnExchange = new Button();
            this.btnClose = new Button();
            this.lblMessage = new Label();
            this.panelOuter = new Panel();
            this.panel1 = new Panel();
            this.panelInner = new Panel();
            this.lblErrorMessage = new Label();
            this.txtNewIpAddress = new TextBox();
            this.lblNewIpAddress = new Label();
            this.txtOldIpAddress = new TextBox();
            this.lblOldIpAddress = new Label();
            this.txtIpAddress = new IpAddressEditingControl();
            this.pnlBottom.SuspendLayout();
            this.panelOuter.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnExchange);
            this.pnlBottom.Controls.Add(this.btnClose);
            this.pnlBottom.Controls.Add(this.lblMessage);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // btnExchange
            // 
            resources.ApplyResources(this.btnExchange, "btnExchange");
            this.btnExchange.Name = "btnExchange";
            this.btnExchange.UseVisualStyleBackColor = true;
            this.btnExchange.Click += new EventHandler(this.btnExchange_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.Name = "lblMessage";
            // 
            // panelOuter
            // 
            this.panelOuter.Controls.Add(this.panel1);
            resources.ApplyResources(this.panelOuter, "panelOuter");
            this.panelOuter.Name = "panelOuter";
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(175, 199, 222);
            this.panel1.Controls.Add(this.panelInner);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panelInner
            // 
            this.panelInner.BackColor = Color.White;
            this.panelInner.Controls.Add(this.lblErrorMessage);
            this.panelInner.Controls.Add(this.txtNewIpAddress);
            this.panelInner.Controls.Add(this.lblNewIpAddress);
            this.panelInner.Controls.Add(this.txtOldIpAddress);
            this.panelInner.Controls.Add(this.lblOldIpAddress);
            this.panelInner.Controls.Add(this.txtIpAddress);
            resources.ApplyResources(this.panelInner, "panelInner");
            this.panelInner.Name = "panelInner";
            // 
            // lblErrorMessage
            // 
            resources.ApplyResources(this.lblErrorMessage, "lblErrorMessage");
            this.lblErrorMessage.BackColor = Color.Transparent;
            this.lblErrorMessage.ForeColor = Color.Red;
            this.lblErrorMessage.Name = "lblErrorMessage";
            // 
            // txtNewIpAddress
            // 
            resources.ApplyResources(this.txtNewIpAddress, "txtNewIpAddress");
            this.txtNewIpAddress.Name = "txtNewIpAddress";
            this.txtNewIpAddress.GotFocus += new EventHandler(this.TxtNewIpAddress_GotFocus);
            // 
            // lblNewIpAddress
            // 
            resources.ApplyResources(this.lblNewIpAddress, "lblNewIpAddress");
            this.lblNewIpAddress.BackColor = Color.White;
            this.lblNewIpAddress.ForeColor = Color.FromArgb(0, 70, 185);
            this.lblNewIpAddress.Name = "lblNewIpAddress";
            // 
            // txtOldIpAddress
            // 
            resources.ApplyResources(this.txtOldIpAddress, "txtOldIpAddress");
            this.txtOldIpAddress.Name = "txtOldIpAddress";
            this.txtOldIpAddress.GotFocus += new EventHandler(this.TxtOldIpAddress_GotFocus);
            // 
            // lblOldIpAddress
            // 
            resources.ApplyResources(this.lblOldIpAddress, "lblOldIpAddress");
            this.lblOldIpAddress.BackColor = Color.White;
            this.lblOldIpAddress.ForeColor = Color.FromArgb(0, 70, 185);
            this.lblOldIpAddress.Name = "lblOldIpAddress";
            // 
            // txtIpAddress
            // 
            this.txtIpAddress.Cursor = Cursors.IBeam;
            this.txtIpAddress.EditingControlDataGridView = null;
            this.txtIpAddress.EditingControlFormattedValue = "...";
            this.txtIpAddress.EditingControlRowIndex = 0;
            this.txtIpAddress.EditingControlValueChanged = false;
            resources.ApplyResources(this.txtIpAddress, "txtIpAddress");
            this.txtIpAddress.Name = "txtIpAddress";
            this.txtIpAddress.Value = null;
            this.txtIpAddress.LostFocus += new EventHandler(this.IpAddressControl_LostFocus);
            this.txtIpAddress.KeyUp += new KeyEventHandler(this.IpAddressControl_Validate);
            // 
            // OCBatchIpUpdateDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.panelOuter);
            this.Controls.Add(this.pnlBottom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OCBatchIpUpdateDlg";
            this.ShowInTaskbar = false;
            this.pnlBottom.ResumeLayout(false);
            this.panelOuter.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelInner.ResumeLayout(false);
            this.panelInner.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
