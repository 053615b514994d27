using System;
using System.Drawing;
using System.Windows.Forms;
using Locals = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.StartupChecker
{
    /// <summary>
    /// Shown when the program was started directly instead of through its starter (the start
    /// marker of CheckStartedByQUARORIO_Exe is missing); the program ends after it is closed.
    /// </summary>
    public class StartByQUARORIO_ExeHint : Form
    {
        /// <summary>Name of the hint text in the localized resources.</summary>
        private const string HINT_TEXT_RESOURCE_NAME = "StartByQUARORIO_ExeHint";

        private Label labelHint;
        private Button buttonOk;

        public StartByQUARORIO_ExeHint()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelHint = new Label();
            this.buttonOk = new Button();
            this.SuspendLayout();
            // 
            // labelHint
            // 
            this.labelHint.Location = new Point(12, 12);
            this.labelHint.Name = "labelHint";
            this.labelHint.Size = new Size(360, 60);
            this.labelHint.Text = Locals.ResourceManager.GetString(HINT_TEXT_RESOURCE_NAME, Locals.Culture);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(297, 80);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.Text = Locals.Close;
            // 
            // StartByQUARORIO_ExeHint
            // 
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new Size(384, 115);
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StartByQUARORIO_ExeHint";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Locals.General_Title;
            this.ResumeLayout(false);
        }
    }
}
