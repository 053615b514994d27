namespace QUARORIO.Controls
{
    partial class QuarorioImageScreenSetListView
    {
        private System.ComponentModel.IContainer components;

        private QuarorioListView _imageSetParameterListView;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioImageScreenSetListView));
            this._imageSetParameterListView = new QuarorioListView();
            this.SuspendLayout();
            // 
            // _imageSetParameterListView
            // 
            this._imageSetParameterListView.AlternateItemBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._imageSetParameterListView.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._imageSetParameterListView.DisabledHeaderColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._imageSetParameterListView.DividerColor = System.Drawing.Color.FromArgb(243, 246, 251);
            this._imageSetParameterListView.DividerWidth = 1;
            resources.ApplyResources(this._imageSetParameterListView, "_imageSetParameterListView");
            this._imageSetParameterListView.HeaderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._imageSetParameterListView.HeaderHeight = 25;
            this._imageSetParameterListView.HeaderTextColor = System.Drawing.Color.Black;
            this._imageSetParameterListView.HighlightItemBackColor = System.Drawing.Color.Empty;
            this._imageSetParameterListView.ItemBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this._imageSetParameterListView.Name = "_imageSetParameterListView";
            this._imageSetParameterListView.ReadOnlyMode = false;
            this._imageSetParameterListView.ShowHeaderToolTips = true;
            this._imageSetParameterListView.ShowItemToolTips = false;
            // 
            // QuarorioImageScreenSetListView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._imageSetParameterListView);
            this.Name = "QuarorioImageScreenSetListView";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion
    }
}
