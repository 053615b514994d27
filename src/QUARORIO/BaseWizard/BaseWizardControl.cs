using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.BaseWizard
{
    /// <summary>
    /// Common look of the wizard controls: the colours of the steps (the active one stands out),
    /// of the status area, and the fonts of the texts.
    /// </summary>
    public class BaseWizardControl : UserControl
    {
        private Color _activeStepBGC = SystemColors.Highlight;
        private Color _activeStepFGC = SystemColors.HighlightText;
        private Color _stepBGC = SystemColors.Control;
        private Color _stepFGC = SystemColors.ControlText;
        private Color _statusBGC = SystemColors.Control;
        private Font _boldFont;
        private Font _statusFont;
        private Font _boldStatusFont;

        public Color ActiveStepBGC
        {
            get { return _activeStepBGC; }
            set { _activeStepBGC = value; OnStyleChanged(); }
        }

        public Color ActiveStepFGC
        {
            get { return _activeStepFGC; }
            set { _activeStepFGC = value; OnStyleChanged(); }
        }

        public Color StepBGC
        {
            get { return _stepBGC; }
            set { _stepBGC = value; OnStyleChanged(); }
        }

        public Color StepFGC
        {
            get { return _stepFGC; }
            set { _stepFGC = value; OnStyleChanged(); }
        }

        public Color StatusBGC
        {
            get { return _statusBGC; }
            set { _statusBGC = value; OnStyleChanged(); }
        }

        public Font BoldFont
        {
            get { return _boldFont ?? new Font(Font, FontStyle.Bold); }
            set { _boldFont = value; OnStyleChanged(); }
        }

        public Font StatusFont
        {
            get { return _statusFont ?? Font; }
            set { _statusFont = value; OnStyleChanged(); }
        }

        public Font BoldStatusFont
        {
            get { return _boldStatusFont ?? new Font(StatusFont, FontStyle.Bold); }
            set { _boldStatusFont = value; OnStyleChanged(); }
        }

        /// <summary>
        /// Applies a changed colour or font to the parts of the control.
        /// </summary>
        protected virtual void OnStyleChanged()
        {
            Invalidate(true);
        }
    }
}
