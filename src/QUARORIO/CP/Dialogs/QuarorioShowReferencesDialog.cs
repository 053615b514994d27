/*
 * Shows a modal list of entity references, grouped by list name, under a message and a
 * configurable button pair. The caller calls Init to set the title, the message, the rows and the
 * buttons, then IsInit to check that at least one row exists before calling ShowDialog through the
 * interface. OK and Cancel clicks set DialogResult and close the form, and Escape also closes it.
 * The message is first put into a link label, which is used to measure it, so the form can grow to
 * fit a tall message.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.Tools.ControlUtilties;

#endregion

namespace QUARORIO.CP.Dialogs
{
    public class QuarorioShowReferencesDialog : Form, IQuarorioShowReferencesDialog
    {
        #region Private Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ListView listViewReferences;
        private System.Windows.Forms.ColumnHeader columnHeaderReferenceType;
        private System.Windows.Forms.ColumnHeader columnHeaderReferenceName;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label lblInfoMessage;
        private System.Windows.Forms.LinkLabel llInfoMessage;
        #endregion

        #region Constructors
        public QuarorioShowReferencesDialog()
        {
            InitializeComponent();

            QATools.Namer.ApplyTo(this);
        }
        #endregion

        #region Implemented public Methods
        public void Init(string dialogTitle, string infoMessage, List<EntityReferenceList> references, MessageBoxButtons buttons)
        {
            Text = dialogTitle;

            InitReferencedEntitiesInfoMessage(infoMessage);
            InitReferencedEntitiesListView(references);

            // YesNo only renames the two buttons, so choosing Yes still returns OK and choosing No
            // returns Cancel. Any other value leaves the buttons as the designer resources set
            // them.
            switch (buttons)
            {
                case MessageBoxButtons.YesNo:
                {
                    buttonOK.Text = "Yes";
                    buttonCancel.Text = "No";
                    buttonCancel.Visible = true;
                    break;
                }
                case MessageBoxButtons.OKCancel:
                    buttonCancel.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Returns true if this dialog has references to display (and needs to be shown).
        /// </summary>
        /// <returns>Boolean indicating whether this dialog needs to be shown.</returns>
        public bool IsInit()
        {
            // This is false when Init received an empty list, or lists that hold no references,
            // because those add no rows.
            return listViewReferences.Items.Count > 0 ? true : false;
        }
        #endregion

        #region Private Methods
        private void InitReferencedEntitiesInfoMessage(string infoMessage)
        {
            llInfoMessage.Text = infoMessage;

            // The link label's height after its text is set is compared with the label's height.
            // For example, 60 against 40 adds 20 pixels to both the form and the label. The form
            // only grows here and never shrinks.
            if (llInfoMessage.Height > lblInfoMessage.Height)
            {
                Height += llInfoMessage.Height - lblInfoMessage.Height;
                lblInfoMessage.Height = llInfoMessage.Height;
            }

            lblInfoMessage.Text = infoMessage;
        }

        private void InitReferencedEntitiesListView(List<EntityReferenceList> references)
        {
            // Clearing first makes a repeated Init replace the rows instead of appending to them.
            listViewReferences.Groups.Clear();
            listViewReferences.Items.Clear();

            foreach (EntityReferenceList referenceList in references)
            {
                // A group is added even for a list with no references, which leaves that group
                // empty.
                listViewReferences.Groups.Add(new ListViewGroup(referenceList.ListName));
                foreach (EntityReference reference in referenceList.ReferenceList)
                {
                    listViewReferences.Items.Add(new ListViewItem(new[] { reference.ReferenceType, reference.ReferenceName }));
                    // Each new item goes into the group just added, which is always the last one
                    // in the collection while its list is being walked.
                    listViewReferences.Items[listViewReferences.Items.Count - 1].Group =
                        listViewReferences.Groups[listViewReferences.Groups.Count - 1];
                }
            }
        }
        #endregion

        #region Event Handlers
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes the form without setting DialogResult, and the key is still passed on
            // to the base handling.
            if (keyData == Keys.Escape)
            {
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioShowReferencesDialog));
            this.buttonOK = new System.Windows.Forms.Button();
            this.listViewReferences = new System.Windows.Forms.ListView();
            this.columnHeaderReferenceType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderReferenceName = new System.Windows.Forms.ColumnHeader();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.lblInfoMessage = new System.Windows.Forms.Label();
            this.llInfoMessage = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.Right_Enabled;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // listViewReferences
            // 
            resources.ApplyResources(this.listViewReferences, "listViewReferences");
            this.listViewReferences.BackColor = System.Drawing.Color.White;
            this.listViewReferences.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderReferenceType,
            this.columnHeaderReferenceName});
            this.listViewReferences.FullRowSelect = true;
            this.listViewReferences.GridLines = true;
            this.listViewReferences.MultiSelect = false;
            this.listViewReferences.Name = "listViewReferences";
            this.listViewReferences.UseCompatibleStateImageBehavior = false;
            this.listViewReferences.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderReferenceType
            // 
            resources.ApplyResources(this.columnHeaderReferenceType, "columnHeaderReferenceType");
            // 
            // columnHeaderReferenceName
            // 
            resources.ApplyResources(this.columnHeaderReferenceName, "columnHeaderReferenceName");
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.False_Enabled;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // lblInfoMessage
            // 
            resources.ApplyResources(this.lblInfoMessage, "lblInfoMessage");
            this.lblInfoMessage.Name = "lblInfoMessage";
            // 
            // llInfoMessage
            // 
            resources.ApplyResources(this.llInfoMessage, "llInfoMessage");
            this.llInfoMessage.Name = "llInfoMessage";
            this.llInfoMessage.TabStop = true;
            // 
            // QuarorioShowReferencesDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.llInfoMessage);
            this.Controls.Add(this.lblInfoMessage);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.listViewReferences);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuarorioShowReferencesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// The explicit interface member forwards to Form.ShowDialog, so callers that hold only the
        /// interface still get the modal result.
        /// </summary>
        DialogResult QUARORIO.CPTypes.Interfaces.Dialog.IQuarorioShowReferencesDialog.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }
    }
}
