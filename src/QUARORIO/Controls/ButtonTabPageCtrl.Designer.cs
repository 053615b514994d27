namespace QUARORIO.Controls
{
    partial class ButtonTabPageCtrl
    {
        private System.ComponentModel.IContainer components = null;
        private QuarorioNavigationButtonControl _quarorioNavigationButtonControl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._quarorioNavigationButtonControl = new QuarorioNavigationButtonControl();
            this.SuspendLayout();
            // 
            // _quarorioNavigationButtonControl
            // 
            this._quarorioNavigationButtonControl.ButtonText = null;
            this._quarorioNavigationButtonControl.ButtonType = QuarorioControlConstants.ButtonType.Radio;
            this._quarorioNavigationButtonControl.Content = null;
            this._quarorioNavigationButtonControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._quarorioNavigationButtonControl.EdgeColorBottom = System.Drawing.Color.FromArgb(150, 171, 191);
            this._quarorioNavigationButtonControl.EdgeColorTop = System.Drawing.Color.FromArgb(255, 255, 255);
            this._quarorioNavigationButtonControl.IsActive = false;
            this._quarorioNavigationButtonControl.Location = new System.Drawing.Point(0, 0);
            this._quarorioNavigationButtonControl.MultiLineText = false;
            this._quarorioNavigationButtonControl.Name = "_quarorioNavigationButtonControl";
            this._quarorioNavigationButtonControl.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this._quarorioNavigationButtonControl.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(255, 255, 255);
            this._quarorioNavigationButtonControl.OpacityColorOverFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this._quarorioNavigationButtonControl.OpacityColorOverSecond = System.Drawing.Color.FromArgb(218, 229, 240);
            this._quarorioNavigationButtonControl.OpacityColorUpFirst = System.Drawing.Color.FromArgb(255, 255, 255);
            this._quarorioNavigationButtonControl.OpacityColorUpSecond = System.Drawing.Color.FromArgb(181, 203, 224);
            this._quarorioNavigationButtonControl.OpacityWidth = 18D;
            this._quarorioNavigationButtonControl.Picture = null;
            this._quarorioNavigationButtonControl.PictureCentering = QuarorioControlConstants.Centering.Center;
            this._quarorioNavigationButtonControl.PictureLocation = new System.Drawing.Point(0, 0);
            this._quarorioNavigationButtonControl.ShadowOpacColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this._quarorioNavigationButtonControl.ShadowUpperRightFill = false;
            this._quarorioNavigationButtonControl.ShadowWidth = 2;
            this._quarorioNavigationButtonControl.Size = new System.Drawing.Size(157, 55);
            this._quarorioNavigationButtonControl.TabIndex = 0;
            this._quarorioNavigationButtonControl.TextActiveColor = QuarorioControlConstants.ButtonsActiveFontColor;
            this._quarorioNavigationButtonControl.TextActiveFont = QuarorioControlConstants.CreateNavigationActiveButtonFont();
            this._quarorioNavigationButtonControl.TextCentering = QuarorioControlConstants.Centering.Vertical;
            this._quarorioNavigationButtonControl.TextColor = System.Drawing.Color.Black;
            this._quarorioNavigationButtonControl.TextFont = QuarorioControlConstants.CreateNavigationButtonFont();
            this._quarorioNavigationButtonControl.TextLocation = new System.Drawing.Point(0, 0);
            this._quarorioNavigationButtonControl.TextOverColor = System.Drawing.Color.Black;
            this._quarorioNavigationButtonControl.TextOverFont = QuarorioControlConstants.CreateNavigationButtonFont();
            this._quarorioNavigationButtonControl.TextUpColor = System.Drawing.Color.Black;
            this._quarorioNavigationButtonControl.TextUpFont = QuarorioControlConstants.CreateNavigationButtonFont();
            this._quarorioNavigationButtonControl.Tooltip = null;
            // 
            // ButtonTabPageCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._quarorioNavigationButtonControl);
            this.Name = "ButtonTabPageCtrl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
