using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// Base class for all PropertyGrid edit controls
    /// </summary>
    public class BaseEditControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        public BaseEditControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The value contained by the control
        /// </summary>
        [Browsable(false)]
        public virtual object Value
        {
            // The base holds no value: reads always give null and writes are dropped, so each
            // editor must override both accessors.
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reference to the Label control used for the row name in the PropertyGrid Row
        /// </summary>
        [Browsable(false)]
        public virtual Label RowName
        {
            // The base has no row label and always returns null unless a subclass overrides this.
            get
            {
                return null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "BaseEditControl";
            this.Size = new System.Drawing.Size(232, 150);
            this.ResumeLayout(false);
        }
    }
}
