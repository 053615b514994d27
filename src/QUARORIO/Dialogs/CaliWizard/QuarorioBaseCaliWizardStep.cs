/*
 * A wizard step base that exposes its controller as ICaliWizard instead of the base controller
 * type.
 */
using System.ComponentModel;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement;


namespace QUARORIO.Dialogs.CaliWizard
{
    public class QuarorioBaseCaliWizardStep : BaseCaliWizardStep
    {
        private IContainer components;

        public QuarorioBaseCaliWizardStep()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hidden from the designer. The getter casts the stored controller, so it throws
        /// InvalidCastException if that object is not an ICaliWizard.
        /// </summary>
        [Browsable(false)]
        public ICaliWizard CaliWizard
        {
            get { return (ICaliWizard)base.CaliWizard; }
            set { base.CaliWizard = value; }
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
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
