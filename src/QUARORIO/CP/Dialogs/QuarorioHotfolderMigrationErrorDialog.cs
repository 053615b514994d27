/*
 * Shows hotfolders grouped by validation error type, with a message and OK or optional Cancel.
 * After construction, the caller calls Init with a title, a message, the error-to-hotfolders map
 * and the Cancel flag. Init sizes the message area to the text and then fills the list view. OK
 * and Cancel close with the matching DialogResult. Escape also closes the form.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;

using QUARORIO.CPTypes;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.Types;

namespace QUARORIO.CP.Dialogs
{
    public class QuarorioHotfolderMigrationErrorDialog : Form
    {
        #region Fields

        private IContainer components;
        private Button buttonOK;
        private ListView listViewReferences;
        private ColumnHeader columnHeaderReferenceType;
        private Label lblInfoMessage;
        private LinkLabel llInfoMessage;
        private Button buttonCancel;

        #endregion

        #region Constructor

        public QuarorioHotfolderMigrationErrorDialog()
        {
            InitializeComponent();
            QATools.Namer.ApplyTo(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Call before showing; a second call rebuilds the list from scratch because the list
        /// filler clears it first.
        /// </summary>
        public void Init(string dialogTitle, string infoMessage,
            Dictionary<HFValidationErrorTypes, List<IHotfolder>> references, bool showCancelButton)
        {
            Text = dialogTitle;
            InitReferencedEntitiesInfoMessage(infoMessage);
            InitReferencedEntitiesListView(references);

            buttonCancel.Visible = showCancelButton;
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// The link label gets the text first so its height reflects the message. If it is taller
        /// than the plain label, the form and label both grow by the difference: label 40, link 70
        /// gives form +30 and label 70. Nothing shrinks for shorter text.
        /// </summary>
        private void InitReferencedEntitiesInfoMessage(string infoMessage)
        {
            llInfoMessage.Text = infoMessage;

            if (llInfoMessage.Height > lblInfoMessage.Height)
            {
                Height += (llInfoMessage.Height - lblInfoMessage.Height);
                lblInfoMessage.Height = llInfoMessage.Height;
            }

            lblInfoMessage.Text = infoMessage;
        }

        /// <summary>
        /// Each dictionary key becomes one group named by the label looked up for the enum member's
        /// name. Every hotfolder in that key's list adds one row with its name. A key with an empty
        /// list still gets an empty group.
        /// </summary>
        private void InitReferencedEntitiesListView(Dictionary<HFValidationErrorTypes, List<IHotfolder>> references)
        {
            listViewReferences.Groups.Clear();
            listViewReferences.Items.Clear();

            foreach (KeyValuePair<HFValidationErrorTypes, List<IHotfolder>> errorTypeReferencesPair in references)
            {
                listViewReferences.Groups.Add(new ListViewGroup(
                    QUARORIOPropertyItemCollection.GetLabelForEnum(
                        typeof (HFValidationErrorTypes), errorTypeReferencesPair.Key.ToString())));

                foreach (IHotfolder hotfolder in errorTypeReferencesPair.Value)
                {
                    listViewReferences.Items.Add(new ListViewItem(new[]
                    {
                        hotfolder.Name
                    }));

                    // Items and groups are both appended at the end, so the last item belongs to
                    // the last group added.
                    listViewReferences.Items[listViewReferences.Items.Count - 1].Group =
                        listViewReferences.Groups[listViewReferences.Groups.Count - 1];
                }
            }
        }

        #endregion Private Methods

        #region Event Handling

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

        /// <summary>
        /// KeyPreview, set in the designer, lets Escape reach this override before child controls.
        /// The key is still passed to the base handling afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion Event Handling

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuarorioHotfolderMigrationErrorDialog));
            this.buttonOK = new Button();
            this.listViewReferences = new ListView();
            this.columnHeaderReferenceType = new ColumnHeader();
            this.lblInfoMessage = new Label();
            this.llInfoMessage = new LinkLabel();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Image = CPTools.Controls.Properties.Resources.Right_Enabled;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // listViewReferences
            // 
            resources.ApplyResources(this.listViewReferences, "listViewReferences");
            this.listViewReferences.BackColor = Color.White;
            this.listViewReferences.Columns.AddRange(new ColumnHeader[] { this.columnHeaderReferenceType });
            this.listViewReferences.FullRowSelect = true;
            this.listViewReferences.GridLines = true;
            this.listViewReferences.MultiSelect = false;
            this.listViewReferences.Name = "listViewReferences";
            this.listViewReferences.UseCompatibleStateImageBehavior = false;
            this.listViewReferences.View = View.Details;
            // 
            // columnHeaderReferenceType
            // 
            resources.ApplyResources(this.columnHeaderReferenceType, "columnHeaderReferenceType");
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
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Image = CPTools.Controls.Properties.Resources.False_Enabled;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // QuarorioHotfolderMigrationErrorDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.llInfoMessage);
            this.Controls.Add(this.lblInfoMessage);
            this.Controls.Add(this.listViewReferences);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuarorioHotfolderMigrationErrorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
