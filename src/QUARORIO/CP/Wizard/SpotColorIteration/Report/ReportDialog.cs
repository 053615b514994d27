using System;
using System.Windows.Forms;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Report
{
    /// <summary>
    /// Dialog for the current report view.
    /// </summary>
    public partial class ReportDialog : Form
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReportDialog() {
            this.InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// Initialises the webbrowser with the desired path.
        /// </summary>
        /// <param name="htmlFilePath"> Path to the html file.</param>
        public void Initialise( string htmlFilePath ) {
            // Disabling navigation in the designer still lets this first load through; later link
            // clicks inside the report are cancelled.
            _webBrowser.Navigate( htmlFilePath );
        }

        /// <summary>
        /// handles printing of current page.
        /// </summary>
        private void printReportToolStripMenuItem_Click( object sender, EventArgs e ) {
            // Prints whatever the browser has loaded, so Initialise must run first.
            _webBrowser.ShowPrintDialog();           
        }

        /// <summary>
        /// handles print preview of current page
        /// </summary>
        private void printPreviewToolStripMenuItem_Click( object sender, EventArgs e ) {
            // Previews the same loaded document that printing sends.
            _webBrowser.ShowPrintPreviewDialog();
        }


        #endregion
    }
}
