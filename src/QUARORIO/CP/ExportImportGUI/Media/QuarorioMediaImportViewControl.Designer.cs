namespace QUARORIO.CP.ExportImportGUI.Media
{
    partial class QuarorioMediaImportViewControl
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioMediaImportViewControl));
            this._quarorioTabControlMain = new QUARORIO.Controls.QuarorioTabControl();
            this._labelMediaName = new System.Windows.Forms.Label();
            this._textBoxMediaName = new System.Windows.Forms.TextBox();
            this._tableLayoutPanelMediaLists = new System.Windows.Forms.TableLayoutPanel();
            this._labelAvilablePrinters = new System.Windows.Forms.Label();
            this._listPrinters = new QUARORIO.CP.SystemSettings.QuarorioPaperListView();
            this._columnPrinterName = new System.Windows.Forms.ColumnHeader();
            this._labelSupportedMediaSizes = new System.Windows.Forms.Label();
            this._listMediaSizes = new QUARORIO.CP.SystemSettings.QuarorioPaperListView();
            this._columnSizeName = new System.Windows.Forms.ColumnHeader();
            this._tableLayoutPanelMediaLists.SuspendLayout();
            this.SuspendLayout();
            // 
            // _quarorioTabControlMain
            // 
            resources.ApplyResources(this._quarorioTabControlMain, "_quarorioTabControlMain");
            this._quarorioTabControlMain.BackColor = System.Drawing.Color.Transparent;
            this._quarorioTabControlMain.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._quarorioTabControlMain.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._quarorioTabControlMain.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this._quarorioTabControlMain.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._quarorioTabControlMain.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this._quarorioTabControlMain.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this._quarorioTabControlMain.HeaderItemHeight = 34;
            this._quarorioTabControlMain.HeaderSelectedColor = System.Drawing.Color.White;
            this._quarorioTabControlMain.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._quarorioTabControlMain.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this._quarorioTabControlMain.Name = "_quarorioTabControlMain";
            this._quarorioTabControlMain.TabStop = false;
            // 
            // _labelMediaName
            // 
            resources.ApplyResources(this._labelMediaName, "_labelMediaName");
            this._labelMediaName.Name = "_labelMediaName";
            // 
            // _textBoxMediaName
            // 
            resources.ApplyResources(this._textBoxMediaName, "_textBoxMediaName");
            this._textBoxMediaName.Name = "_textBoxMediaName";
            // 
            // _tableLayoutPanelMediaLists
            // 
            resources.ApplyResources(this._tableLayoutPanelMediaLists, "_tableLayoutPanelMediaLists");
            this._tableLayoutPanelMediaLists.Controls.Add(this._labelAvilablePrinters, 1, 0);
            this._tableLayoutPanelMediaLists.Controls.Add(this._listPrinters, 1, 1);
            this._tableLayoutPanelMediaLists.Controls.Add(this._labelSupportedMediaSizes, 0, 0);
            this._tableLayoutPanelMediaLists.Controls.Add(this._listMediaSizes, 0, 1);
            this._tableLayoutPanelMediaLists.Name = "_tableLayoutPanelMediaLists";
            // 
            // _labelAvilablePrinters
            // 
            resources.ApplyResources(this._labelAvilablePrinters, "_labelAvilablePrinters");
            this._labelAvilablePrinters.Name = "_labelAvilablePrinters";
            // 
            // _listPrinters
            // 
            this._listPrinters.CheckBoxes = true;
            this._listPrinters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnPrinterName});
            this._listPrinters.Creating = false;
            resources.ApplyResources(this._listPrinters, "_listPrinters");
            this._listPrinters.FullRowSelect = true;
            this._listPrinters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._listPrinters.MultiSelect = false;
            this._listPrinters.Name = "_listPrinters";
            this._listPrinters.ReadOnly = true;
            this._listPrinters.UseCompatibleStateImageBehavior = false;
            this._listPrinters.View = System.Windows.Forms.View.Details;
            // 
            // _labelSupportedMediaSizes
            // 
            resources.ApplyResources(this._labelSupportedMediaSizes, "_labelSupportedMediaSizes");
            this._labelSupportedMediaSizes.Name = "_labelSupportedMediaSizes";
            // 
            // _listMediaSizes
            // 
            this._listMediaSizes.CheckBoxes = true;
            this._listMediaSizes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnSizeName});
            this._listMediaSizes.Creating = false;
            resources.ApplyResources(this._listMediaSizes, "_listMediaSizes");
            this._listMediaSizes.FullRowSelect = true;
            this._listMediaSizes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._listMediaSizes.Name = "_listMediaSizes";
            this._listMediaSizes.ReadOnly = true;
            this._listMediaSizes.UseCompatibleStateImageBehavior = false;
            this._listMediaSizes.View = System.Windows.Forms.View.Details;
            // 
            // QuarorioMediaImportViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._tableLayoutPanelMediaLists);
            this.Controls.Add(this._labelMediaName);
            this.Controls.Add(this._textBoxMediaName);
            this.Controls.Add(this._quarorioTabControlMain);
            resources.ApplyResources(this, "$this");
            this.Name = "QuarorioMediaImportViewControl";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.OnLayout);
            this._tableLayoutPanelMediaLists.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private QUARORIO.Controls.QuarorioTabControl _quarorioTabControlMain;
        private System.Windows.Forms.Label _labelMediaName;
        private System.Windows.Forms.TextBox _textBoxMediaName;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMediaLists;
        private System.Windows.Forms.Label _labelAvilablePrinters;
        private QUARORIO.CP.SystemSettings.QuarorioPaperListView _listPrinters;
        private System.Windows.Forms.ColumnHeader _columnPrinterName;
        private System.Windows.Forms.Label _labelSupportedMediaSizes;
        private QUARORIO.CP.SystemSettings.QuarorioPaperListView _listMediaSizes;
        private System.Windows.Forms.ColumnHeader _columnSizeName;
    }
}
