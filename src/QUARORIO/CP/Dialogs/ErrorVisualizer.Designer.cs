namespace QUARORIO.CP.Dialogs
{
    partial class ErrorVisualizer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorVisualizer));
            this.panelBtn = new System.Windows.Forms.Panel();
            this.quarorioNavigationButtonControl1 = new QUARORIO.Controls.QuarorioNavigationButtonControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.msgCount = new System.Windows.Forms.Label();
            this.msg = new System.Windows.Forms.Label();
            this.msgUp = new System.Windows.Forms.Button();
            this.msgDown = new System.Windows.Forms.Button();
            this.panelBtn.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBtn
            // 
            this.panelBtn.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.panelBtn.Controls.Add(this.quarorioNavigationButtonControl1);
            resources.ApplyResources(this.panelBtn, "panelBtn");
            this.panelBtn.Name = "panelBtn";
            // 
            // quarorioNavigationButtonControl1
            // 
            this.quarorioNavigationButtonControl1.ButtonText = "";
            this.quarorioNavigationButtonControl1.ButtonType = QUARORIO.Controls.QuarorioControlConstants.ButtonType.Picture;
            this.quarorioNavigationButtonControl1.Content = null;
            this.quarorioNavigationButtonControl1.EdgeColorBottom = System.Drawing.Color.FromArgb(150, 171, 191);
            this.quarorioNavigationButtonControl1.EdgeColorTop = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl1.IsActive = false;
            resources.ApplyResources(this.quarorioNavigationButtonControl1, "quarorioNavigationButtonControl1");
            this.quarorioNavigationButtonControl1.MultiLineText = false;
            this.quarorioNavigationButtonControl1.Name = "quarorioNavigationButtonControl1";
            this.quarorioNavigationButtonControl1.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl1.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl1.OpacityColorOverFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl1.OpacityColorOverSecond = System.Drawing.Color.FromArgb(218, 229, 240);
            this.quarorioNavigationButtonControl1.OpacityColorUpFirst = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl1.OpacityColorUpSecond = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationButtonControl1.OpacityWidth = 18D;
            this.quarorioNavigationButtonControl1.Picture = global::QUARORIO.CPTools.Controls.Properties.Resources.imgDots;
            this.quarorioNavigationButtonControl1.PictureCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.Center;
            this.quarorioNavigationButtonControl1.PictureLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl1.ShadowOpacColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationButtonControl1.ShadowUpperRightFill = false;
            this.quarorioNavigationButtonControl1.ShadowWidth = 6;
            this.quarorioNavigationButtonControl1.TabStop = false;
            this.quarorioNavigationButtonControl1.TextCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.Center;
            this.quarorioNavigationButtonControl1.TextColor = System.Drawing.Color.White;
            this.quarorioNavigationButtonControl1.TextFont = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationButtonControl1.TextLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl1.Tooltip = null;
            this.quarorioNavigationButtonControl1.Click += new System.EventHandler(this.btn_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.msgCount, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.msg, 3, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // msgCount
            // 
            resources.ApplyResources(this.msgCount, "msgCount");
            this.msgCount.Name = "msgCount";
            // 
            // msg
            // 
            resources.ApplyResources(this.msg, "msg");
            this.msg.Name = "msg";
            // 
            // msgUp
            // 
            this.msgUp.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.msgUp, "msgUp");
            this.msgUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(155, 159, 202);
            this.msgUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(195, 220, 222);
            this.msgUp.Name = "msgUp";
            this.msgUp.UseVisualStyleBackColor = false;
            this.msgUp.Click += new System.EventHandler(this.msgUp_Click);
            // 
            // msgDown
            // 
            this.msgDown.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.msgDown, "msgDown");
            this.msgDown.Name = "msgDown";
            this.msgDown.UseVisualStyleBackColor = false;
            this.msgDown.Click += new System.EventHandler(this.msgDown_Click);
            // 
            // ErrorVisualizer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.msgDown);
            this.Controls.Add(this.msgUp);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelBtn);
            resources.ApplyResources(this, "$this");
            this.Name = "ErrorVisualizer";
            this.panelBtn.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelBtn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label msgCount;
        private System.Windows.Forms.Label msg;
        private System.Windows.Forms.Button msgUp;
        private System.Windows.Forms.Button msgDown;
        private QUARORIO.Controls.QuarorioNavigationButtonControl quarorioNavigationButtonControl1;
    }
}
