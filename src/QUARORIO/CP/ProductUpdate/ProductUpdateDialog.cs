/*
 * Shows a modal, always-on-top WinForms prompt that asks whether to install a product update and
 * reports the choice as a MsgBoxResult that pairs the button pressed with the checkbox state.
 * ShowProductUpdateDialog picks a what's-new URL and resource strings and passes them to Show.
 * Show fills the controls, enlarges the layout for long messages, resets the tracking info and
 * blocks in ShowDialog. The button handlers write result and the tracking action before closing,
 * and Show returns result once the window is gone.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.ProductInfo;

using BasicTools.Help;

namespace QUARORIO.CP.ProductUpdate
{
    public class ProductUpdateDialog : Form
    {
        /// <summary>
        /// Holds the caller's tracking object when one is passed, so the action and link flag set
        /// here are visible to the caller after Show returns.
        /// </summary>
        private AutoPatchTrackInfo _trackInfo = null;
        /// <summary>
        /// Show resets this to Unchecked_No, and closing the window without a button keeps that
        /// value.
        /// </summary>
        MsgBoxResult result;

        private IContainer components = null;
        private Button btnNotNow;
        private Button btnInstall;
        private Label lblMessage;
        private CheckBox chkBoxSnooze;
        private Panel panelMain;
        private Panel panel2;
        private Label lblQuestion;
        private LinkLabel linkWhatsnew;

        public static MsgBoxResult ShowProductUpdateDialog(ProductUpdateData data, bool showCheckBox, AutoPatchTrackInfo trackInfo = null)
        {
            string link = QuarorioRipHelp.Instance.WhatsNewUrl;
            if (data != null)
            {
                // Picks the German or English URL from the update data, and falls back to the
                // general URL when that entry is null or empty.
                link = QuarorioRipHelp.Instance.IsGerman ? data.WhatsNewURL_DE : data.WhatsNewURL_EN;
                if (string.IsNullOrEmpty(link))
                {
                    link = QuarorioRipHelp.Instance.WhatsNewUrl;
                }
            }
            // Passing empty checkbox text makes Show hide the checkbox.
            return new ProductUpdateDialog().Show(Resources.UpdateDialog_NewVersionInstallation_Title,
                Resources.UpdateDialog_NewVersionInstallation_Question_MB,
                Resources.UpdateDialog_NewVersionInstallation_WhatIsNew_GL,
                link,
                Resources.UpdateDialog_NewVersionInstallation_Info_MB,
                showCheckBox ? Resources.UpdateDialog_CheckboxText_DontShow : string.Empty,
                Resources.UpdateDialog_NewVersionInstallation_Install_Btn,
                Resources.UpdateDialog_NewVersionInstallation_NotNow_Btn,
                trackInfo);
        }

        public ProductUpdateDialog()
        {
            InitializeComponent();
            this.panelMain.BackColor = ProductPalette.Current.GetColor(ProductColors.DialogBackground);
            TopMost = true;
            ShowInTaskbar = true;
        }

        public MsgBoxResult Show(string Heading, string txtQuestion, string txtLink, string urlLink, string Message, string txtCheckBox,
                                 string txtInstall, string txtNotNow, AutoPatchTrackInfo trackInfo = null)
        {
            // The using block disposes the form after ShowDialog returns, so each instance serves
            // only one Show call.
            using (this)
            {
                //set text of elements
                this.Text = Heading;
                this.lblQuestion.Text = txtQuestion;
                // The text is wrapped in parentheses, so the link starts at index 1 and spans
                // txtLink's length: "What is new?" becomes "(What is new?)" with a link over
                // characters 1 to 12, replacing the designer's LinkArea.
                linkWhatsnew.Text = string.Format("({0})", txtLink);
                linkWhatsnew.Links.Clear();
                linkWhatsnew.Links.Add(1, txtLink.Length, urlLink);
                lblMessage.Text = Message;
                // Measures the wrapped height of the message at the label's fixed width.
                SizeF textSize = lblMessage.CreateGraphics().MeasureString(lblMessage.Text, lblMessage.Font, lblMessage.Width, new StringFormat());

                // For example, a measured height of 58 against 33 gives a difference of 25. The
                // buttons and checkbox move down 25, the panel grows by 25, and the form becomes
                // the panel height plus 60.
                if (textSize.Height > lblMessage.Height)
                {
                    int newHeight = Convert.ToInt32(textSize.Height);
                    int difference = newHeight - lblMessage.Height;
                    lblMessage.Height = newHeight;
                    this.btnNotNow.Top += difference;
                    this.btnInstall.Top = btnNotNow.Top;
                    this.chkBoxSnooze.Top = btnNotNow.Top;
                    panelMain.Height = panelMain.Height + difference;
                    this.Height = panelMain.Height + 60;
                }

                this.btnInstall.Text = txtInstall;
                this.btnNotNow.Text = txtNotNow;

                chkBoxSnooze.Checked = false;
                if (string.IsNullOrWhiteSpace(txtCheckBox))
                    chkBoxSnooze.Visible = false;
                else
                {
                    chkBoxSnooze.Visible = true;
                    chkBoxSnooze.Text = txtCheckBox;
                }
                // Defaults to LATER with no link click, and these values stay if the user closes
                // the window without a button.
                _trackInfo = trackInfo ?? new AutoPatchTrackInfo();
                _trackInfo.NotifierUserAction = NotifierUserAction.LATER;
                _trackInfo.IsMoreInfoLinkClicked = false;
                result = MsgBoxResult.Unchecked_No;
                this.ShowDialog();
                return this.result;
            }
        }

        private void BtnInstall_Click(object sender, EventArgs e)
        {
            _trackInfo.NotifierUserAction = NotifierUserAction.INSTALL;
            // Install with the box checked gives Checked_Yes, otherwise Unchecked_Yes.
            result = chkBoxSnooze.Checked ? MsgBoxResult.Checked_Yes : MsgBoxResult.Unchecked_Yes;
            this.Close();
        }

        private void BtnNotnow_Click(object sender, EventArgs e)
        {
            // A checked box turns Not now into SKIP and Checked_No. Otherwise it is LATER and
            // Unchecked_No, the same as Show's defaults.
            if (chkBoxSnooze.Checked)
            {
                _trackInfo.NotifierUserAction = NotifierUserAction.SKIP;
                result = MsgBoxResult.Checked_No;
            }
            else
            {
                _trackInfo.NotifierUserAction = NotifierUserAction.LATER;
                result = MsgBoxResult.Unchecked_No;
            }
            this.Close();
        }

        private void linkWhatsNew_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _trackInfo.IsMoreInfoLinkClicked = true;
            e.Link.Visited = true;
            string target = e.Link.LinkData as string;
            // Opens the URL stored as LinkData in Show through the shell.
            Process.Start(target);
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
            this.btnNotNow = new Button();
            this.btnInstall = new Button();
            this.lblMessage = new Label();
            this.chkBoxSnooze = new CheckBox();
            this.panelMain = new Panel();
            this.panel2 = new Panel();
            this.linkWhatsnew = new LinkLabel();
            this.lblQuestion = new Label();
            this.panelMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNotNow
            // 
            this.btnNotNow.BackColor = Color.LightGray;
            this.btnNotNow.Font = new Font("Verdana", 8.25F);
            this.btnNotNow.Location = new Point(362, 103);
            this.btnNotNow.Name = "btnNotNow";
            this.btnNotNow.Size = new Size(105, 24);
            this.btnNotNow.TabIndex = 1;
            this.btnNotNow.Text = "Not now";
            this.btnNotNow.UseVisualStyleBackColor = false;
            this.btnNotNow.Click += new EventHandler(this.BtnNotnow_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.BackColor = Color.LightGray;
            this.btnInstall.Font = new Font("Verdana", 8.25F);
            this.btnInstall.Location = new Point(473, 103);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new Size(105, 24);
            this.btnInstall.TabIndex = 0;
            this.btnInstall.Text = "Install";
            this.btnInstall.UseVisualStyleBackColor = false;
            this.btnInstall.Click += new EventHandler(this.BtnInstall_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = Color.White;
            this.lblMessage.Font = new Font("Verdana", 8.25F);
            this.lblMessage.Location = new Point(12, 42);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(566, 33);
            this.lblMessage.TabIndex = 3;
            this.lblMessage.Text = "Information";
            // 
            // chkBoxSnooze
            // 
            this.chkBoxSnooze.AutoSize = true;
            this.chkBoxSnooze.BackColor = Color.White;
            this.chkBoxSnooze.Font = new Font("Verdana", 8.25F);
            this.chkBoxSnooze.Location = new Point(15, 108);
            this.chkBoxSnooze.Name = "chkBoxSnooze";
            this.chkBoxSnooze.Size = new Size(97, 17);
            this.chkBoxSnooze.TabIndex = 2;
            this.chkBoxSnooze.Text = "Do not show";
            this.chkBoxSnooze.UseVisualStyleBackColor = false;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = Color.FromArgb(181, 203, 224);
            this.panelMain.Controls.Add(this.panel2);
            this.panelMain.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.panelMain.Location = new Point(12, 12);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(592, 140);
            this.panelMain.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.BackColor = Color.White;
            this.panel2.Controls.Add(this.linkWhatsnew);
            this.panel2.Controls.Add(this.lblQuestion);
            this.panel2.Controls.Add(this.chkBoxSnooze);
            this.panel2.Controls.Add(this.lblMessage);
            this.panel2.Controls.Add(this.btnInstall);
            this.panel2.Controls.Add(this.btnNotNow);
            this.panel2.Location = new Point(2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(587, 135);
            this.panel2.TabIndex = 4;
            // 
            // linkWhatsnew
            // 
            this.linkWhatsnew.ActiveLinkColor = Color.Blue;
            this.linkWhatsnew.AutoSize = true;
            this.linkWhatsnew.Font = new Font("Verdana", 8.25F);
            this.linkWhatsnew.LinkArea = new LinkArea(1, 11);
            this.linkWhatsnew.LinkColor = Color.Black;
            this.linkWhatsnew.Location = new Point(266, 17);
            this.linkWhatsnew.Name = "linkWhatsnew";
            this.linkWhatsnew.Size = new Size(80, 18);
            this.linkWhatsnew.TabIndex = 5;
            this.linkWhatsnew.TabStop = true;
            this.linkWhatsnew.Text = "What is new?";
            this.linkWhatsnew.UseCompatibleTextRendering = true;
            this.linkWhatsnew.VisitedLinkColor = Color.Black;
            this.linkWhatsnew.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkWhatsNew_LinkClicked);
            // 
            // lblQuestion
            // 
            this.lblQuestion.AutoSize = true;
            this.lblQuestion.Font = new Font("Verdana", 8.25F);
            this.lblQuestion.Location = new Point(12, 17);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new Size(248, 13);
            this.lblQuestion.TabIndex = 4;
            this.lblQuestion.Text = "Would you like to install the latest update?";
            // 
            // ProductUpdateDialog
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = Color.White;
            this.ClientSize = new Size(609, 161);
            this.Controls.Add(this.panelMain);
            this.Font = new Font("Verdana", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "MinorUpdateDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "New Update Available";
            this.panelMain.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
