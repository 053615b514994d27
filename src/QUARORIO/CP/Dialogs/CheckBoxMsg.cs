/*
 * Shows a modal Yes/No message box with an optional checkbox and reports which button was pressed
 * together with the checkbox state. Show fills in the texts, grows the message label and moves the
 * controls down when the text needs more height, then blocks in ShowDialog. The button handlers
 * write the answer into the static result field and close the form, and Show returns that field
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs
{
    public class CheckBoxMsg : Form
    {
        /// <summary>
        /// Static, so all instances share it; Show resets it just before ShowDialog and the click
        /// handlers overwrite it.
        /// </summary>
        public static MsgBoxResult result;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.CheckBox chkBoxSnooze;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panel2;

        public CheckBoxMsg()
        {
            InitializeComponent();
        }

        public MsgBoxResult Show(string Heading, string Message, string txtCheckBox, string txtYes, string txtNo)
        {
            
            Text = Heading;
            // The form is disposed when Show returns, so each instance serves a single call.
            using (this)
            {
                lblMessage.Text = Message;
                SizeF sizef = lblMessage.CreateGraphics().MeasureString(lblMessage.Text, lblMessage.Font, lblMessage.Width, new System.Drawing.StringFormat());
                if (sizef.Height > lblMessage.Height)
                {
                    // Example: label height 62 and measured height 90.4 round to 90, so the
                    // buttons and checkbox move down 28, the panel grows from 140 to 168 and the
                    // form height becomes 228.
                    int lblHeightChanged = System.Convert.ToInt32(sizef.Height);
                    int heightIncreased = lblHeightChanged - lblMessage.Height;
                    lblMessage.Height = lblHeightChanged;
                    btnYes.Top += heightIncreased;
                    btnNo.Top = btnYes.Top;
                    chkBoxSnooze.Top = btnYes.Top;
                    panelMain.Height = panelMain.Height + heightIncreased;
                    Height = panelMain.Height + 60;
                }
                btnYes.Text = txtYes;
                btnNo.Text = txtNo;
                chkBoxSnooze.Checked = false;
                // Checkbox text that is only whitespace hides the checkbox, which leaves a plain
                // Yes/No dialog.
                if (string.IsNullOrEmpty(txtCheckBox.Trim()))
                {
                    chkBoxSnooze.Visible = false;
                }
                else
                {
                    chkBoxSnooze.Visible = true;
                    chkBoxSnooze.Text = txtCheckBox;
                }
                // Stays the answer if the window is closed without pressing a button.
                result = MsgBoxResult.Unchecked_No;
                ShowDialog();
            }
            return result;
        }

        private void BtnYes_Click(object sender, EventArgs e)
        {
            if (chkBoxSnooze.Checked)
                result = MsgBoxResult.Checked_Yes;
            else
                result = MsgBoxResult.Unchecked_Yes;
            Close();
        }

        private void BtnNo_Click(object sender, EventArgs e)
        {
            if (chkBoxSnooze.Checked)
                result = MsgBoxResult.Checked_No;
            else
                result = MsgBoxResult.Unchecked_No;
            Close();
        }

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
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.chkBoxSnooze = new System.Windows.Forms.CheckBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            this.btnYes.BackColor = System.Drawing.Color.LightGray;
            this.btnYes.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.btnYes.Location = new System.Drawing.Point(420, 103);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 25);
            this.btnYes.TabIndex = 1;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = false;
            this.btnYes.Click += new System.EventHandler(this.BtnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.BackColor = System.Drawing.Color.LightGray;
            this.btnNo.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.btnNo.Location = new System.Drawing.Point(503, 103);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 25);
            this.btnNo.TabIndex = 0;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = false;
            this.btnNo.Click += new System.EventHandler(this.BtnNo_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.White;
            this.lblMessage.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblMessage.Location = new System.Drawing.Point(13, 13);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(565, 62);
            this.lblMessage.TabIndex = 3;
            this.lblMessage.Text = "Message";
            // 
            // chkBoxSnooze
            // 
            this.chkBoxSnooze.AutoSize = true;
            this.chkBoxSnooze.BackColor = System.Drawing.Color.White;
            this.chkBoxSnooze.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.chkBoxSnooze.Location = new System.Drawing.Point(15, 78);
            this.chkBoxSnooze.Name = "chkBoxSnooze";
            this.chkBoxSnooze.Size = new System.Drawing.Size(296, 17);
            this.chkBoxSnooze.TabIndex = 2;
            this.chkBoxSnooze.Text = "Please snooze this message until next updates.";
            this.chkBoxSnooze.UseVisualStyleBackColor = false;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.panelMain.Controls.Add(this.panel2);
            this.panelMain.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panelMain.Location = new System.Drawing.Point(12, 12);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(592, 140);
            this.panelMain.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.chkBoxSnooze);
            this.panel2.Controls.Add(this.lblMessage);
            this.panel2.Controls.Add(this.btnNo);
            this.panel2.Controls.Add(this.btnYes);
            this.panel2.Location = new System.Drawing.Point(2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(587, 135);
            this.panel2.TabIndex = 4;
            // 
            // CheckBoxMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(609, 161);
            this.Controls.Add(this.panelMain);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CheckBoxMsg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ColorProof updates";
            this.panelMain.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
