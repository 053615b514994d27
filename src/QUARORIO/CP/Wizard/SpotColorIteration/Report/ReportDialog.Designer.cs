using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Report
{
    partial class ReportDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private System.Windows.Forms.WebBrowser _webBrowser;
        private MenuStrip menuStrip1;
        private QuarorioToolStripMenuItem printToolStripMenuItem;
        private QuarorioToolStripMenuItem printReportToolStripMenuItem;
        private QuarorioToolStripMenuItem printPreviewToolStripMenuItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( ReportDialog ) );
            this._webBrowser = new System.Windows.Forms.WebBrowser();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.printToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.printReportToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _webBrowser
            // 
            this._webBrowser.AllowNavigation = false;
            this._webBrowser.AllowWebBrowserDrop = false;
            resources.ApplyResources( this._webBrowser, "_webBrowser" );
            this._webBrowser.IsWebBrowserContextMenuEnabled = false;
            this._webBrowser.Name = "_webBrowser";
            this._webBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // menuStrip1
            // 
            resources.ApplyResources( this.menuStrip1, "menuStrip1" );
            this.menuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[]
                {
                    this.printToolStripMenuItem
                } );
            this.menuStrip1.Name = "menuStrip1";
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[]
                {
                    this.printReportToolStripMenuItem,
                    this.printPreviewToolStripMenuItem
                } );
            resources.ApplyResources( this.printToolStripMenuItem, "printToolStripMenuItem" );
            this.printToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.CP_MENU_TEXT);
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Padding = new System.Windows.Forms.Padding( 0, 2, 0, 2 );
            // 
            // printReportToolStripMenuItem
            // 
            resources.ApplyResources( this.printReportToolStripMenuItem, "printReportToolStripMenuItem" );
            this.printReportToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.CP_MENU_TEXT);
            this.printReportToolStripMenuItem.Name = "printReportToolStripMenuItem";
            this.printReportToolStripMenuItem.Padding = new System.Windows.Forms.Padding( 0, 2, 0, 2 );
            this.printReportToolStripMenuItem.Click += new System.EventHandler( this.printReportToolStripMenuItem_Click );
            // 
            // printPreviewToolStripMenuItem
            // 
            resources.ApplyResources( this.printPreviewToolStripMenuItem, "printPreviewToolStripMenuItem" );
            this.printPreviewToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.CP_MENU_TEXT);
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Padding = new System.Windows.Forms.Padding( 0, 2, 0, 2 );
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler( this.printPreviewToolStripMenuItem_Click );
            // 
            // ReportDialog
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add( this._webBrowser );
            this.Controls.Add( this.menuStrip1 );
            this.Name = "ReportDialog";
            this.menuStrip1.ResumeLayout( false );
            this.menuStrip1.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }
    }
}
