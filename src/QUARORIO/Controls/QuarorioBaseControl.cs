/*
 * Gives a UserControl with auto-scaling turned off and a designer container disposed with it; it
 * adds no children or behaviour of its own.
 */
namespace QUARORIO.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using QUARORIO.Tools;

    public class QuarorioBaseControl : UserControl
    {
        #region Constructor.

        public QuarorioBaseControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The components container is disposed only when disposing is true.
        /// </summary>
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
            this.SuspendLayout();
            // 
            // QuarorioBaseControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "QuarorioBaseControl";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
