/*
 * A dialog that lets the user either type a proofer's IP address by hand or pick one from a list
 * that a printer search fills through the printer type pool. The constructor subscribes to the
 * pool's list-changed event and fills the combo box from the list the pool already holds. Refresh
 * starts a search and shows a wait cursor and info label. When the search completes, the event is
 * passed to the UI thread, which refills the list and restores the cursor. Validating the address
 * box disables OK when the text is not an IP address. Callers read the user's choice through the
 * exposed controls.
 */
using QUARORIO.CP.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.CPTypes.Properties;
using System;
using System.Collections;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// This class represents the editor for the proofer printer connection type. 
    /// The user has the possibility of specifying an IP address where a proofer is running 
    /// or to select a proofer within the local network
    /// </summary>
    public class ProoferConnectionEditorCtrl : Form
    {

        #region members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button mPbCancel;
        private System.Windows.Forms.Button mPbOK;
        private System.Windows.Forms.RadioButton mRbManual;
        private System.Windows.Forms.TextBox mTbAdress;
        private System.Windows.Forms.RadioButton mRbProofer;
        private System.Windows.Forms.ComboBox mCbProofer;
        private System.Windows.Forms.Button mPbRefresh;
       
        /// <summary>
        /// Taken from PrinterProoferConnection; when null, the constructor and Refresh skip every
        /// search step.
        /// </summary>
        private QUARORIO.CPTypes.System.IPrinterTypePool _printerTypePool = null;
        /// <summary>
        /// The pool's current search result, cast to TcpIpItem entries by FillProoferList; it is
        /// replaced on each refresh.
        /// </summary>
        private ArrayList mAddresses;
        private System.Windows.Forms.Label mInfoLabel;
        /// <summary>
        /// Holds the cursor from before a search so it can be restored when the search fails to
        /// start or finishes.
        /// </summary>
        private Cursor mSaveCur;

        #endregion

        #region delegates

        /// <summary>
        /// Has the same signature as OnProoferListChanged so BeginInvoke can forward the event's
        /// sender and arguments.
        /// </summary>
        public delegate void UpdateProoferList(object sender, QUARORIO.CP.Printer.PrinterSearchEventArgs e);

        #endregion

        #region ctor/dtor (including Dispose())
        
        public ProoferConnectionEditorCtrl()
        {
            this.InitializeComponent();
            
            mTbAdress.Validating += new CancelEventHandler(
                mTbAdress_Validating);
            
            mInfoLabel.Visible = false;
            mInfoLabel.Text = Resources.QuarorioInfoType_SearchForProofer;

            _printerTypePool = PrinterProoferConnection.PrinterTypePool;

            if (_printerTypePool != null)
            {
                _printerTypePool.PrinterSearchListChanged += 
                    new QUARORIO.CP.Printer.PrinterSearchListChangedEventHandler(
                    OnProoferListChanged);

                // Shows whatever the pool already found, so the combo box is not empty before the
                // first Refresh.
                _printerTypePool.GetPrinterSearchList(out mAddresses);
                FillProoferList();
            }
            // Apply QA Name
            QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #endregion

        #region Properties

        public TextBox TbAdress
        {
            get
            { return mTbAdress; }
        }

        public RadioButton RbManual
        {
            get
            { return mRbManual; }
        }

        public RadioButton RbProofer
        {
            get
            { return mRbProofer; }
        }

        public ComboBox CbProofer
        {
            get
            { return mCbProofer; }
        }
        #endregion

        private void mRbManual_CheckedChanged(object sender, EventArgs e)
        {
            mTbAdress.Enabled = true;
            mCbProofer.Enabled = false;
            mPbRefresh.Enabled = false;
        }

        private void mRbProofer_CheckedChanged(object sender, EventArgs e)
        {
            mTbAdress.Enabled = false;
            mCbProofer.Enabled = true;
            mPbRefresh.Enabled = true;
            // The check matters because CheckedChanged also fires when this button is unchecked;
            // re-enabling OK undoes a failed address validation.
            if (mRbProofer.Checked)
                mPbOK.Enabled = true;
        }

        private void mPbRefresh_Click(object sender, EventArgs e)
        {
            bool bRetVal = false;
            // We mark this as busy
            mSaveCur = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            // We show some info label
            mInfoLabel.Visible = true;

            if (_printerTypePool != null)
            {
                // The same fixed identifier is passed with every search request.
                Guid id = new Guid(
                    "81439589-2C30-4904-B39A-15F4532E81BD");
                 
                // Start the search
                bRetVal = _printerTypePool.StartPrinterSearch(id);
            }
      
            // If caller not busy anymore, we reset the message and we
            // reset the cursor
            if (!bRetVal)
            {
                // No completion event is expected when the search did not start or there is no
                // pool, so the busy state is undone here; otherwise Invoke_OnProoferListChanged
                // undoes it.
                mInfoLabel.Visible = false;
                this.Cursor = mSaveCur;
            }
        }

        private void OnProoferListChanged(object sender, 
            QUARORIO.CP.Printer.PrinterSearchEventArgs e)
        {
            // Intermediate notifications are ignored; the list is refreshed only once a search is
            // complete.
            if (!e.IsComplete)
                return;
            
            // When the result is null, neither branch runs and the update is dropped.
            bool? invokeRequired = InvokeCheck.InvokeRequiredLong(this);
            if (invokeRequired == true)
                this.BeginInvoke(
                    new UpdateProoferList(Invoke_OnProoferListChanged),
                    new object[] {sender, e});
            else if (invokeRequired == false)
                Invoke_OnProoferListChanged(sender, e);
        }

        #region Event Handler

        private void mTbAdress_Validating(object sender,
            System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Parse throws FormatException for text that is not an IPv4 or IPv6 address;
                // e.Cancel is never set, so focus can still leave the box.
                System.Net.IPAddress.Parse(mTbAdress.Text);
            } 
            catch (System.FormatException)
            {
                mPbOK.Enabled = false;
                // The shared info label now shows the error text; a later successful validation
                // restores the search text.
                mInfoLabel.Text = Resources.QuarorioResultType_WrongIPAddress;
                mInfoLabel.Visible = true;
                return;
            }
            mPbOK.Enabled = true;
            mInfoLabel.Visible = false;
            mInfoLabel.Text = Resources.QuarorioInfoType_SearchForProofer;

        }

        private void mPbOK_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void mPbCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void Invoke_OnProoferListChanged(object sender, 
            QUARORIO.CP.Printer.PrinterSearchEventArgs e)
        {
            // The list is read again from the pool; the event arguments are not used for the
            // items.
            _printerTypePool.GetPrinterSearchList(out mAddresses);
            FillProoferList();

            mInfoLabel.Visible = false;
            this.Cursor = mSaveCur;
 
        }
        #endregion
        
        #region internal
        /// <summary>
        /// Rebuilds the combo box from mAddresses and keeps the earlier selection. For example, if
        /// the selected entry was mAddresses[2] and the same object is now at index 3, index 3 is
        /// selected; if it is not found, index 0 is selected. An empty or null list leaves the box
        /// empty with no selection.
        /// </summary>
        public void FillProoferList()
        {
            int i;
            int nPos = 0;
            QUARORIO.CP.Printer.TcpIpItem addrSelect = null;
            if (mCbProofer.SelectedItem != null)
            {
                addrSelect =
                    (QUARORIO.CP.Printer.TcpIpItem)
                    ((QUARORIOPropertyItem)mCbProofer.SelectedItem).ItemValue;
            }
            mCbProofer.Items.Clear();

            if (mAddresses == null || mAddresses.Count <= 0)
                return;

            for (i = 0; i < mAddresses.Count; ++i)
            {
                QUARORIO.CP.Printer.TcpIpItem addr =
                    (QUARORIO.CP.Printer.TcpIpItem)mAddresses[i];
                QUARORIOPropertyItem item = new QUARORIOPropertyItem(addr.Display, addr);
                mCbProofer.Items.Add(item);

                // Matching is by reference, so a new list with equal but distinct objects falls
                // back to index 0.
                if (ReferenceEquals(addr, addrSelect))
                    nPos = i;
            }
            mCbProofer.SelectedIndex = nPos;
        }
        
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The proofer radio button starts checked; OK and Cancel are wired as the form's Accept
        /// and Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProoferConnectionEditorCtrl));
            this.mPbCancel = new System.Windows.Forms.Button();
            this.mPbOK = new System.Windows.Forms.Button();
            this.mRbManual = new System.Windows.Forms.RadioButton();
            this.mTbAdress = new System.Windows.Forms.TextBox();
            this.mRbProofer = new System.Windows.Forms.RadioButton();
            this.mCbProofer = new System.Windows.Forms.ComboBox();
            this.mPbRefresh = new System.Windows.Forms.Button();
            this.mInfoLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mPbCancel
            // 
            resources.ApplyResources(this.mPbCancel, "mPbCancel");
            this.mPbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mPbCancel.Name = "mPbCancel";
            this.mPbCancel.UseVisualStyleBackColor = true;
            this.mPbCancel.Click += new System.EventHandler(this.mPbCancel_Click);
            // 
            // mPbOK
            // 
            resources.ApplyResources(this.mPbOK, "mPbOK");
            this.mPbOK.Name = "mPbOK";
            this.mPbOK.UseVisualStyleBackColor = true;
            this.mPbOK.Click += new System.EventHandler(this.mPbOK_Click);
            // 
            // mRbManual
            // 
            resources.ApplyResources(this.mRbManual, "mRbManual");
            this.mRbManual.Name = "mRbManual";
            this.mRbManual.UseVisualStyleBackColor = true;
            this.mRbManual.CheckedChanged += new System.EventHandler(this.mRbManual_CheckedChanged);
            // 
            // mTbAdress
            // 
            resources.ApplyResources(this.mTbAdress, "mTbAdress");
            this.mTbAdress.Name = "mTbAdress";
            // 
            // mRbProofer
            // 
            this.mRbProofer.Checked = true;
            resources.ApplyResources(this.mRbProofer, "mRbProofer");
            this.mRbProofer.Name = "mRbProofer";
            this.mRbProofer.TabStop = true;
            this.mRbProofer.UseVisualStyleBackColor = true;
            this.mRbProofer.CheckedChanged += new System.EventHandler(this.mRbProofer_CheckedChanged);
            // 
            // mCbProofer
            // 
            resources.ApplyResources(this.mCbProofer, "mCbProofer");
            this.mCbProofer.FormattingEnabled = true;
            this.mCbProofer.Name = "mCbProofer";
            // 
            // mPbRefresh
            // 
            resources.ApplyResources(this.mPbRefresh, "mPbRefresh");
            this.mPbRefresh.Name = "mPbRefresh";
            this.mPbRefresh.UseVisualStyleBackColor = true;
            this.mPbRefresh.Click += new System.EventHandler(this.mPbRefresh_Click);
            // 
            // mInfoLabel
            // 
            resources.ApplyResources(this.mInfoLabel, "mInfoLabel");
            this.mInfoLabel.Name = "mInfoLabel";
            // 
            // ProoferConnectionEditorCtrl
            // 
            this.AcceptButton = this.mPbOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.mPbCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mInfoLabel);
            this.Controls.Add(this.mPbRefresh);
            this.Controls.Add(this.mCbProofer);
            this.Controls.Add(this.mRbProofer);
            this.Controls.Add(this.mTbAdress);
            this.Controls.Add(this.mRbManual);
            this.Controls.Add(this.mPbOK);
            this.Controls.Add(this.mPbCancel);
            this.Name = "ProoferConnectionEditorCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
