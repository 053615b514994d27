namespace QUARORIO.CP.JobImageDlg
{
    partial class MainSettingsControl
    {
        private System.ComponentModel.IContainer components = null;
        private QUARORIO.Controls.QuarorioNavigationBarControl quarorioNavigationBarControl1;
        private QUARORIO.Controls.QuarorioNavigationToolbarControl quarorioNavigationToolbarControl2;
        private QUARORIO.Controls.QuarorioNavigationButtonControl quarorioNavigationButtonControl7;
        private QUARORIO.Controls.QuarorioNavigationButtonControl quarorioNavigationButtonControl6;
        private QUARORIO.Controls.QuarorioNavigationButtonControl quarorioNavigationButtonControl5;
        private QUARORIO.Controls.QuarorioNavigationToolbarControl quarorioNavigationToolbarControl1;
        private QUARORIO.Controls.QuarorioNavigationButtonControl quarorioNavigationButtonControl4;
        private QUARORIO.Controls.QuarorioNavigationButtonControl quarorioNavigationButtonControl3;
        private QUARORIO.Controls.QuarorioNavigationButtonControl quarorioNavigationButtonControl2;
        private QUARORIO.Controls.QuarorioNavigationButtonControl quarorioNavigationButtonControl1;
        private System.Windows.Forms.Label labelLeft;
        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl;
        private NaviPathControl naviPathControl;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainSettingsControl));
            this.labelLeft = new System.Windows.Forms.Label();
            this.naviPathControl = new NaviPathControl();
            this.quarorioTabControl = new QUARORIO.Controls.QuarorioTabControl();
            this.quarorioNavigationBarControl1 = new QUARORIO.Controls.QuarorioNavigationBarControl();
            this.quarorioNavigationToolbarControl2 = new QUARORIO.Controls.QuarorioNavigationToolbarControl();
            this.quarorioNavigationButtonControl7 = new QUARORIO.Controls.QuarorioNavigationButtonControl();
            this.quarorioNavigationButtonControl6 = new QUARORIO.Controls.QuarorioNavigationButtonControl();
            this.quarorioNavigationButtonControl5 = new QUARORIO.Controls.QuarorioNavigationButtonControl();
            this.quarorioNavigationToolbarControl1 = new QUARORIO.Controls.QuarorioNavigationToolbarControl();
            this.quarorioNavigationButtonControl4 = new QUARORIO.Controls.QuarorioNavigationButtonControl();
            this.quarorioNavigationButtonControl3 = new QUARORIO.Controls.QuarorioNavigationButtonControl();
            this.quarorioNavigationButtonControl2 = new QUARORIO.Controls.QuarorioNavigationButtonControl();
            this.quarorioNavigationButtonControl1 = new QUARORIO.Controls.QuarorioNavigationButtonControl();
            this.quarorioNavigationBarControl1.SuspendLayout();
            this.quarorioNavigationToolbarControl2.SuspendLayout();
            this.quarorioNavigationToolbarControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelLeft
            // 
            this.labelLeft.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            resources.ApplyResources(this.labelLeft, "labelLeft");
            this.labelLeft.Name = "labelLeft";
            // 
            // naviPathControl
            // 
            resources.ApplyResources(this.naviPathControl, "naviPathControl");
            this.naviPathControl.BackColor = System.Drawing.Color.Transparent;
            this.naviPathControl.ForeColor = System.Drawing.Color.FromArgb(0, 70, 186);
            this.naviPathControl.Name = "naviPathControl";
            this.naviPathControl.TabStop = false;
            // 
            // quarorioTabControl
            // 
            resources.ApplyResources(this.quarorioTabControl, "quarorioTabControl");
            this.quarorioTabControl.BackColor = System.Drawing.Color.Transparent;
            this.quarorioTabControl.BorderColor = System.Drawing.Color.FromArgb(174, 198, 222);
            this.quarorioTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.quarorioTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.quarorioTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.quarorioTabControl.HeaderItemHeight = 34;
            this.quarorioTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.quarorioTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(0, 70, 186);
            this.quarorioTabControl.HeaderTextFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioTabControl.Name = "quarorioTabControl";
            // 
            // quarorioNavigationBarControl1
            // 
            this.quarorioNavigationBarControl1.Controls.Add(this.quarorioNavigationToolbarControl2);
            this.quarorioNavigationBarControl1.Controls.Add(this.quarorioNavigationToolbarControl1);
            this.quarorioNavigationBarControl1.DistanceMiddle = 0;
            this.quarorioNavigationBarControl1.DistanceTop = 0;
            resources.ApplyResources(this.quarorioNavigationBarControl1, "quarorioNavigationBarControl1");
            this.quarorioNavigationBarControl1.Name = "quarorioNavigationBarControl1";
            this.quarorioNavigationBarControl1.TabStop = false;
            this.quarorioNavigationBarControl1.ToolbarWidth = 90;
            // 
            // quarorioNavigationToolbarControl2
            // 
            this.quarorioNavigationToolbarControl2.BackActiveColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationToolbarControl2.BackIdleColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationToolbarControl2.ButtonListBottom = 33;
            this.quarorioNavigationToolbarControl2.ButtonListLeft = 12;
            this.quarorioNavigationToolbarControl2.ButtonListRight = 15;
            this.quarorioNavigationToolbarControl2.ButtonListTop = 65;
            this.quarorioNavigationToolbarControl2.ContextScopeLeftColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationToolbarControl2.ContextScopeRightColor = System.Drawing.Color.White;
            this.quarorioNavigationToolbarControl2.Controls.Add(this.quarorioNavigationButtonControl7);
            this.quarorioNavigationToolbarControl2.Controls.Add(this.quarorioNavigationButtonControl6);
            this.quarorioNavigationToolbarControl2.Controls.Add(this.quarorioNavigationButtonControl5);
            resources.ApplyResources(this.quarorioNavigationToolbarControl2, "quarorioNavigationToolbarControl2");
            this.quarorioNavigationToolbarControl2.IsActive = true;
            this.quarorioNavigationToolbarControl2.Name = "quarorioNavigationToolbarControl2";
            this.quarorioNavigationToolbarControl2.OuterFrame = false;
            this.quarorioNavigationToolbarControl2.OuterFrameActiveColor = System.Drawing.Color.FromArgb(137, 156, 173);
            this.quarorioNavigationToolbarControl2.OuterFrameIdleColor = System.Drawing.Color.FromArgb(137, 156, 173);
            this.quarorioNavigationToolbarControl2.ShadowGroup = true;
            this.quarorioNavigationToolbarControl2.ShadowWidth = 6;
            this.quarorioNavigationToolbarControl2.ShowContextScope = false;
            this.quarorioNavigationToolbarControl2.StickButtons = false;
            this.quarorioNavigationToolbarControl2.TabEffect = false;
            this.quarorioNavigationToolbarControl2.TabEffectColor = System.Drawing.Color.White;
            this.quarorioNavigationToolbarControl2.Title = "Job";
            this.quarorioNavigationToolbarControl2.TitleActiveColor = System.Drawing.Color.FromArgb(0, 70, 186);
            this.quarorioNavigationToolbarControl2.TitleActiveFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationToolbarControl2.TitleDistTop = 38;
            this.quarorioNavigationToolbarControl2.TitleIdleColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationToolbarControl2.TitleIdleFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            // 
            // quarorioNavigationButtonControl7
            // 
            this.quarorioNavigationButtonControl7.ButtonText = null;
            this.quarorioNavigationButtonControl7.ButtonType = QUARORIO.Controls.QuarorioControlConstants.ButtonType.Normal;
            this.quarorioNavigationButtonControl7.Content = null;
            this.quarorioNavigationButtonControl7.EdgeColorBottom = System.Drawing.Color.FromArgb(150, 171, 191);
            this.quarorioNavigationButtonControl7.EdgeColorTop = System.Drawing.Color.FromArgb(255, 255, 255);
            resources.ApplyResources(this.quarorioNavigationButtonControl7, "quarorioNavigationButtonControl7");
            this.quarorioNavigationButtonControl7.IsActive = true;
            this.quarorioNavigationButtonControl7.MultiLineText = false;
            this.quarorioNavigationButtonControl7.Name = "quarorioNavigationButtonControl7";
            this.quarorioNavigationButtonControl7.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl7.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl7.OpacityColorOverFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl7.OpacityColorOverSecond = System.Drawing.Color.FromArgb(218, 229, 240);
            this.quarorioNavigationButtonControl7.OpacityColorUpFirst = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl7.OpacityColorUpSecond = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationButtonControl7.OpacityWidth = 18D;
            this.quarorioNavigationButtonControl7.Picture = QUARORIO.CP.Properties.Resources.tab_JobSettings;
            this.quarorioNavigationButtonControl7.PictureCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl7.PictureLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl7.ShadowOpacColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationButtonControl7.ShadowUpperRightFill = false;
            this.quarorioNavigationButtonControl7.ShadowWidth = 0;
            this.quarorioNavigationButtonControl7.TabStop = false;
            this.quarorioNavigationButtonControl7.Tag = "Settings";
            this.quarorioNavigationButtonControl7.TextActiveColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl7.TextActiveFont = null;
            this.quarorioNavigationButtonControl7.TextCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.Center;
            this.quarorioNavigationButtonControl7.TextColor = System.Drawing.Color.Red;
            this.quarorioNavigationButtonControl7.TextFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationButtonControl7.TextLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl7.TextOverColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl7.TextOverFont = null;
            this.quarorioNavigationButtonControl7.TextUpColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl7.TextUpFont = null;
            this.quarorioNavigationButtonControl7.Tooltip = "Job Settings";
            this.quarorioNavigationButtonControl7.Click += new System.EventHandler(this.JobButton_Click);
            // 
            // quarorioNavigationButtonControl6
            // 
            this.quarorioNavigationButtonControl6.ButtonText = null;
            this.quarorioNavigationButtonControl6.ButtonType = QUARORIO.Controls.QuarorioControlConstants.ButtonType.Normal;
            this.quarorioNavigationButtonControl6.Content = null;
            this.quarorioNavigationButtonControl6.EdgeColorBottom = System.Drawing.Color.FromArgb(150, 171, 191);
            this.quarorioNavigationButtonControl6.EdgeColorTop = System.Drawing.Color.FromArgb(255, 255, 255);
            resources.ApplyResources(this.quarorioNavigationButtonControl6, "quarorioNavigationButtonControl6");
            this.quarorioNavigationButtonControl6.IsActive = false;
            this.quarorioNavigationButtonControl6.MultiLineText = false;
            this.quarorioNavigationButtonControl6.Name = "quarorioNavigationButtonControl6";
            this.quarorioNavigationButtonControl6.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl6.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl6.OpacityColorOverFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl6.OpacityColorOverSecond = System.Drawing.Color.FromArgb(218, 229, 240);
            this.quarorioNavigationButtonControl6.OpacityColorUpFirst = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl6.OpacityColorUpSecond = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationButtonControl6.OpacityWidth = 18D;
            this.quarorioNavigationButtonControl6.Picture = QUARORIO.CP.Properties.Resources._0296_070330_Job_LableStripMarker;
            this.quarorioNavigationButtonControl6.PictureCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl6.PictureLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl6.ShadowOpacColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationButtonControl6.ShadowUpperRightFill = false;
            this.quarorioNavigationButtonControl6.ShadowWidth = 0;
            this.quarorioNavigationButtonControl6.TabStop = false;
            this.quarorioNavigationButtonControl6.Tag = "Label/Strip";
            this.quarorioNavigationButtonControl6.TextActiveColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl6.TextActiveFont = null;
            this.quarorioNavigationButtonControl6.TextCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl6.TextColor = System.Drawing.Color.Red;
            this.quarorioNavigationButtonControl6.TextFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationButtonControl6.TextLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl6.TextOverColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl6.TextOverFont = null;
            this.quarorioNavigationButtonControl6.TextUpColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl6.TextUpFont = null;
            this.quarorioNavigationButtonControl6.Tooltip = "Label/Strip";
            this.quarorioNavigationButtonControl6.Click += new System.EventHandler(this.JobButton_Click);
            // 
            // quarorioNavigationButtonControl5
            // 
            this.quarorioNavigationButtonControl5.ButtonText = null;
            this.quarorioNavigationButtonControl5.ButtonType = QUARORIO.Controls.QuarorioControlConstants.ButtonType.Normal;
            this.quarorioNavigationButtonControl5.Content = null;
            this.quarorioNavigationButtonControl5.EdgeColorBottom = System.Drawing.Color.FromArgb(150, 171, 191);
            this.quarorioNavigationButtonControl5.EdgeColorTop = System.Drawing.Color.FromArgb(255, 255, 255);
            resources.ApplyResources(this.quarorioNavigationButtonControl5, "quarorioNavigationButtonControl5");
            this.quarorioNavigationButtonControl5.IsActive = false;
            this.quarorioNavigationButtonControl5.MultiLineText = false;
            this.quarorioNavigationButtonControl5.Name = "quarorioNavigationButtonControl5";
            this.quarorioNavigationButtonControl5.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl5.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl5.OpacityColorOverFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl5.OpacityColorOverSecond = System.Drawing.Color.FromArgb(218, 229, 240);
            this.quarorioNavigationButtonControl5.OpacityColorUpFirst = System.Drawing.Color.White;
            this.quarorioNavigationButtonControl5.OpacityColorUpSecond = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationButtonControl5.OpacityWidth = 18D;
            this.quarorioNavigationButtonControl5.Picture = QUARORIO.CP.Properties.Resources._0296_070402_Job_Drucker;
            this.quarorioNavigationButtonControl5.PictureCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl5.PictureLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl5.ShadowOpacColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationButtonControl5.ShadowUpperRightFill = false;
            this.quarorioNavigationButtonControl5.ShadowWidth = 0;
            this.quarorioNavigationButtonControl5.TabStop = false;
            this.quarorioNavigationButtonControl5.Tag = "Printer Settings";
            this.quarorioNavigationButtonControl5.TextActiveColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl5.TextActiveFont = null;
            this.quarorioNavigationButtonControl5.TextCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl5.TextColor = System.Drawing.Color.Red;
            this.quarorioNavigationButtonControl5.TextFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationButtonControl5.TextLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl5.TextOverColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl5.TextOverFont = null;
            this.quarorioNavigationButtonControl5.TextUpColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl5.TextUpFont = null;
            this.quarorioNavigationButtonControl5.Tooltip = "Job Printer Settings";
            this.quarorioNavigationButtonControl5.Click += new System.EventHandler(this.JobButton_Click);
            // 
            // quarorioNavigationToolbarControl1
            // 
            this.quarorioNavigationToolbarControl1.BackActiveColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationToolbarControl1.BackIdleColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationToolbarControl1.ButtonListBottom = 34;
            this.quarorioNavigationToolbarControl1.ButtonListLeft = 12;
            this.quarorioNavigationToolbarControl1.ButtonListRight = 15;
            this.quarorioNavigationToolbarControl1.ButtonListTop = 40;
            this.quarorioNavigationToolbarControl1.ContextScopeLeftColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationToolbarControl1.ContextScopeRightColor = System.Drawing.Color.White;
            this.quarorioNavigationToolbarControl1.Controls.Add(this.quarorioNavigationButtonControl4);
            this.quarorioNavigationToolbarControl1.Controls.Add(this.quarorioNavigationButtonControl3);
            this.quarorioNavigationToolbarControl1.Controls.Add(this.quarorioNavigationButtonControl2);
            this.quarorioNavigationToolbarControl1.Controls.Add(this.quarorioNavigationButtonControl1);
            resources.ApplyResources(this.quarorioNavigationToolbarControl1, "quarorioNavigationToolbarControl1");
            this.quarorioNavigationToolbarControl1.IsActive = false;
            this.quarorioNavigationToolbarControl1.Name = "quarorioNavigationToolbarControl1";
            this.quarorioNavigationToolbarControl1.OuterFrame = false;
            this.quarorioNavigationToolbarControl1.OuterFrameActiveColor = System.Drawing.Color.FromArgb(137, 156, 173);
            this.quarorioNavigationToolbarControl1.OuterFrameIdleColor = System.Drawing.Color.FromArgb(137, 156, 173);
            this.quarorioNavigationToolbarControl1.ShadowGroup = true;
            this.quarorioNavigationToolbarControl1.ShadowWidth = 6;
            this.quarorioNavigationToolbarControl1.ShowContextScope = false;
            this.quarorioNavigationToolbarControl1.StickButtons = false;
            this.quarorioNavigationToolbarControl1.TabEffect = false;
            this.quarorioNavigationToolbarControl1.TabEffectColor = System.Drawing.Color.White;
            this.quarorioNavigationToolbarControl1.TabStop = false;
            this.quarorioNavigationToolbarControl1.Title = "Image";
            this.quarorioNavigationToolbarControl1.TitleActiveColor = System.Drawing.Color.FromArgb(0, 70, 186);
            this.quarorioNavigationToolbarControl1.TitleActiveFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationToolbarControl1.TitleDistTop = 13;
            this.quarorioNavigationToolbarControl1.TitleIdleColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationToolbarControl1.TitleIdleFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            // 
            // quarorioNavigationButtonControl4
            // 
            this.quarorioNavigationButtonControl4.ButtonText = null;
            this.quarorioNavigationButtonControl4.ButtonType = QUARORIO.Controls.QuarorioControlConstants.ButtonType.Normal;
            this.quarorioNavigationButtonControl4.Content = null;
            this.quarorioNavigationButtonControl4.EdgeColorBottom = System.Drawing.Color.FromArgb(150, 171, 191);
            this.quarorioNavigationButtonControl4.EdgeColorTop = System.Drawing.Color.FromArgb(255, 255, 255);
            resources.ApplyResources(this.quarorioNavigationButtonControl4, "quarorioNavigationButtonControl4");
            this.quarorioNavigationButtonControl4.IsActive = false;
            this.quarorioNavigationButtonControl4.MultiLineText = false;
            this.quarorioNavigationButtonControl4.Name = "quarorioNavigationButtonControl4";
            this.quarorioNavigationButtonControl4.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl4.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl4.OpacityColorOverFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl4.OpacityColorOverSecond = System.Drawing.Color.FromArgb(218, 229, 240);
            this.quarorioNavigationButtonControl4.OpacityColorUpFirst = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl4.OpacityColorUpSecond = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationButtonControl4.OpacityWidth = 18D;
            this.quarorioNavigationButtonControl4.Picture = QUARORIO.CP.Properties.Resources.tab_Image_Datei;
            this.quarorioNavigationButtonControl4.PictureCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl4.PictureLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl4.ShadowOpacColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationButtonControl4.ShadowUpperRightFill = false;
            this.quarorioNavigationButtonControl4.ShadowWidth = 0;
            this.quarorioNavigationButtonControl4.TabStop = false;
            this.quarorioNavigationButtonControl4.Tag = "File";
            this.quarorioNavigationButtonControl4.TextActiveColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl4.TextActiveFont = null;
            this.quarorioNavigationButtonControl4.TextCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl4.TextColor = System.Drawing.Color.Red;
            this.quarorioNavigationButtonControl4.TextFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationButtonControl4.TextLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl4.TextOverColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl4.TextOverFont = null;
            this.quarorioNavigationButtonControl4.TextUpColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl4.TextUpFont = null;
            this.quarorioNavigationButtonControl4.Tooltip = "Image File Settings";
            this.quarorioNavigationButtonControl4.Click += new System.EventHandler(this.ImgButton_Click);
            // 
            // quarorioNavigationButtonControl3
            // 
            this.quarorioNavigationButtonControl3.ButtonText = null;
            this.quarorioNavigationButtonControl3.ButtonType = QUARORIO.Controls.QuarorioControlConstants.ButtonType.Normal;
            this.quarorioNavigationButtonControl3.Content = null;
            this.quarorioNavigationButtonControl3.EdgeColorBottom = System.Drawing.Color.FromArgb(150, 171, 191);
            this.quarorioNavigationButtonControl3.EdgeColorTop = System.Drawing.Color.FromArgb(255, 255, 255);
            resources.ApplyResources(this.quarorioNavigationButtonControl3, "quarorioNavigationButtonControl3");
            this.quarorioNavigationButtonControl3.IsActive = false;
            this.quarorioNavigationButtonControl3.MultiLineText = false;
            this.quarorioNavigationButtonControl3.Name = "quarorioNavigationButtonControl3";
            this.quarorioNavigationButtonControl3.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl3.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl3.OpacityColorOverFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl3.OpacityColorOverSecond = System.Drawing.Color.FromArgb(218, 229, 240);
            this.quarorioNavigationButtonControl3.OpacityColorUpFirst = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl3.OpacityColorUpSecond = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationButtonControl3.OpacityWidth = 18D;
            this.quarorioNavigationButtonControl3.Picture = QUARORIO.CP.Properties.Resources.tab_Image_ColorManagement;
            this.quarorioNavigationButtonControl3.PictureCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl3.PictureLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl3.ShadowOpacColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationButtonControl3.ShadowUpperRightFill = false;
            this.quarorioNavigationButtonControl3.ShadowWidth = 0;
            this.quarorioNavigationButtonControl3.TabStop = false;
            this.quarorioNavigationButtonControl3.Tag = "Color Management";
            this.quarorioNavigationButtonControl3.TextActiveColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl3.TextActiveFont = null;
            this.quarorioNavigationButtonControl3.TextCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl3.TextColor = System.Drawing.Color.Red;
            this.quarorioNavigationButtonControl3.TextFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationButtonControl3.TextLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl3.TextOverColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl3.TextOverFont = null;
            this.quarorioNavigationButtonControl3.TextUpColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl3.TextUpFont = null;
            this.quarorioNavigationButtonControl3.Tooltip = "Color Management";
            this.quarorioNavigationButtonControl3.Click += new System.EventHandler(this.ImgButton_Click);
            // 
            // quarorioNavigationButtonControl2
            // 
            this.quarorioNavigationButtonControl2.ButtonText = null;
            this.quarorioNavigationButtonControl2.ButtonType = QUARORIO.Controls.QuarorioControlConstants.ButtonType.Normal;
            this.quarorioNavigationButtonControl2.Content = null;
            this.quarorioNavigationButtonControl2.EdgeColorBottom = System.Drawing.Color.FromArgb(150, 171, 191);
            this.quarorioNavigationButtonControl2.EdgeColorTop = System.Drawing.Color.FromArgb(255, 255, 255);
            resources.ApplyResources(this.quarorioNavigationButtonControl2, "quarorioNavigationButtonControl2");
            this.quarorioNavigationButtonControl2.IsActive = false;
            this.quarorioNavigationButtonControl2.MultiLineText = false;
            this.quarorioNavigationButtonControl2.Name = "quarorioNavigationButtonControl2";
            this.quarorioNavigationButtonControl2.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl2.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl2.OpacityColorOverFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl2.OpacityColorOverSecond = System.Drawing.Color.FromArgb(218, 229, 240);
            this.quarorioNavigationButtonControl2.OpacityColorUpFirst = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl2.OpacityColorUpSecond = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationButtonControl2.OpacityWidth = 18D;
            this.quarorioNavigationButtonControl2.Picture = QUARORIO.CP.Properties.Resources._0296_070330_Image_Labels;
            this.quarorioNavigationButtonControl2.PictureCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl2.PictureLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl2.ShadowOpacColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationButtonControl2.ShadowUpperRightFill = false;
            this.quarorioNavigationButtonControl2.ShadowWidth = 0;
            this.quarorioNavigationButtonControl2.TabStop = false;
            this.quarorioNavigationButtonControl2.Tag = "Labels/Strips/Marks";
            this.quarorioNavigationButtonControl2.TextActiveColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl2.TextActiveFont = null;
            this.quarorioNavigationButtonControl2.TextCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl2.TextColor = System.Drawing.Color.Red;
            this.quarorioNavigationButtonControl2.TextFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationButtonControl2.TextLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl2.TextOverColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl2.TextOverFont = null;
            this.quarorioNavigationButtonControl2.TextUpColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl2.TextUpFont = null;
            this.quarorioNavigationButtonControl2.Tooltip = "Image Labels/Strips/Marks";
            this.quarorioNavigationButtonControl2.Click += new System.EventHandler(this.ImgButton_Click);
            // 
            // quarorioNavigationButtonControl1
            // 
            this.quarorioNavigationButtonControl1.ButtonText = null;
            this.quarorioNavigationButtonControl1.ButtonType = QUARORIO.Controls.QuarorioControlConstants.ButtonType.Normal;
            this.quarorioNavigationButtonControl1.Content = null;
            this.quarorioNavigationButtonControl1.EdgeColorBottom = System.Drawing.Color.FromArgb(150, 171, 191);
            this.quarorioNavigationButtonControl1.EdgeColorTop = System.Drawing.Color.FromArgb(255, 255, 255);
            resources.ApplyResources(this.quarorioNavigationButtonControl1, "quarorioNavigationButtonControl1");
            this.quarorioNavigationButtonControl1.IsActive = false;
            this.quarorioNavigationButtonControl1.MultiLineText = false;
            this.quarorioNavigationButtonControl1.Name = "quarorioNavigationButtonControl1";
            this.quarorioNavigationButtonControl1.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl1.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl1.OpacityColorOverFirst = System.Drawing.Color.FromArgb(209, 206, 209);
            this.quarorioNavigationButtonControl1.OpacityColorOverSecond = System.Drawing.Color.FromArgb(218, 229, 240);
            this.quarorioNavigationButtonControl1.OpacityColorUpFirst = System.Drawing.Color.FromArgb(255, 255, 255);
            this.quarorioNavigationButtonControl1.OpacityColorUpSecond = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioNavigationButtonControl1.OpacityWidth = 18D;
            this.quarorioNavigationButtonControl1.Picture = QUARORIO.CP.Properties.Resources.tab_Image_CleanUpBackUp;
            this.quarorioNavigationButtonControl1.PictureCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl1.PictureLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl1.ShadowOpacColor = System.Drawing.Color.FromArgb(127, 144, 161);
            this.quarorioNavigationButtonControl1.ShadowUpperRightFill = false;
            this.quarorioNavigationButtonControl1.ShadowWidth = 0;
            this.quarorioNavigationButtonControl1.TabStop = false;
            this.quarorioNavigationButtonControl1.Tag = "Cleanup/Backup";
            this.quarorioNavigationButtonControl1.TextActiveColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl1.TextActiveFont = null;
            this.quarorioNavigationButtonControl1.TextCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.None;
            this.quarorioNavigationButtonControl1.TextColor = System.Drawing.Color.Red;
            this.quarorioNavigationButtonControl1.TextFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.quarorioNavigationButtonControl1.TextLocation = new System.Drawing.Point(0, 0);
            this.quarorioNavigationButtonControl1.TextOverColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl1.TextOverFont = null;
            this.quarorioNavigationButtonControl1.TextUpColor = System.Drawing.Color.Empty;
            this.quarorioNavigationButtonControl1.TextUpFont = null;
            this.quarorioNavigationButtonControl1.Tooltip = "Image Cleanup/Backup";
            this.quarorioNavigationButtonControl1.Click += new System.EventHandler(this.ImgButton_Click);
            // 
            // MainSettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.naviPathControl);
            this.Controls.Add(this.quarorioTabControl);
            this.Controls.Add(this.quarorioNavigationBarControl1);
            this.Controls.Add(this.labelLeft);
            resources.ApplyResources(this, "$this");
            this.Name = "MainSettingsControl";
            this.quarorioNavigationBarControl1.ResumeLayout(false);
            this.quarorioNavigationToolbarControl2.ResumeLayout(false);
            this.quarorioNavigationToolbarControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
