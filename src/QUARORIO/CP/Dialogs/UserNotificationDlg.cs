/*
 * Builds a checked list from the given entity IDs, using only those the standard pool resolves and
 * checking each one at first. When OK is pressed, the checked entries are activated one by one,
 * and the whole batch is wrapped in the activation started and ended notifications.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.CP.Standard;

#endregion

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Shown at start after an update: lists the standard details that the update installed
    /// (still deactivated). OK activates the checked ones; any other close leaves them as they are.
    /// </summary>
    public class UserNotificationDlg : Form
    {
        #region Private Fields
        private readonly CPSystem _system;
        /// <summary>
        /// Kept in the same order as the list box items, so a checked index from the list box
        /// selects the matching detail here.
        /// </summary>
        private readonly List<StandardDetail> _details = new List<StandardDetail>();
        private System.Windows.Forms.Label lblInfoMessage;
        private System.Windows.Forms.CheckedListBox checkedListBoxDetails;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        #region Constructors
        public UserNotificationDlg(CPSystem system, List<Guid> newEntities)
        {
            _system = system;
            InitializeComponent();

            Text = _system.ProductInfo.ProductCaption;
            foreach (Guid id in newEntities)
            {
                // An ID that the standard pool does not resolve is skipped, so it appears in
                // neither the list nor _details, and the two stay aligned.
                StandardDetail detail = _system.SystemPools.StdPool.GetDetail(id);
                if (detail == null)
                    continue;

                _details.Add(detail);
                checkedListBoxDetails.Items.Add(detail.ParentName + " (" + detail.Version + ")", true);
            }
        }
        #endregion

        #region Private Methods
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The finally block makes sure the ended notification follows the started one, even
            // when an activation throws.
            _system.EntityUpdate.Activation.SendActivationStartedNotification();
            try
            {
                foreach (int index in checkedListBoxDetails.CheckedIndices)
                {
                    _system.EntityUpdate.Activation.Activate(_details[index]);
                }
            }
            finally
            {
                _system.EntityUpdate.Activation.SendActivationEndedNotification();
            }
        }

        private void InitializeComponent()
        {
            this.lblInfoMessage = new System.Windows.Forms.Label();
            this.checkedListBoxDetails = new System.Windows.Forms.CheckedListBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfoMessage
            // 
            this.lblInfoMessage.Location = new System.Drawing.Point(12, 9);
            this.lblInfoMessage.Name = "lblInfoMessage";
            this.lblInfoMessage.Size = new System.Drawing.Size(410, 30);
            this.lblInfoMessage.Text = "The update installed new standards. Select the ones to activate.";
            // 
            // checkedListBoxDetails
            // 
            this.checkedListBoxDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBoxDetails.CheckOnClick = true;
            this.checkedListBoxDetails.Location = new System.Drawing.Point(12, 42);
            this.checkedListBoxDetails.Name = "checkedListBoxDetails";
            this.checkedListBoxDetails.Size = new System.Drawing.Size(410, 184);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(266, 236);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(347, 236);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // UserNotificationDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(434, 271);
            this.Controls.Add(this.lblInfoMessage);
            this.Controls.Add(this.checkedListBoxDetails);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserNotificationDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
