/*
 * Paints the steps of a wizard as a vertical list of fixed 40-pixel rows. The row held in
 * SelectedStep is drawn with the active colours and bold font of the style control. Adding or
 * removing steps and changing the selection both invalidate the control, so the list repaints
 * itself.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.BaseWizard
{
    /// <summary>
    /// The list of the steps of a wizard, one under the other; the selected (current) step is
    /// drawn in the active colours of the main page.
    /// </summary>
    public class WizardStepCtrl : Control
    {
        private const int STEP_HEIGHT = 40;
        private readonly BaseWizardControl _style;
        private readonly ObservableCollection<WizardStep> _steps = new ObservableCollection<WizardStep>();
        private WizardStep _selectedStep;

        public WizardStepCtrl(BaseWizardControl style)
        {
            _style = style;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            _steps.CollectionChanged += (s, e) => Invalidate();
        }

        /// <summary>
        /// The steps are returned as a Collection so callers can add and remove them; the
        /// underlying ObservableCollection still raises the repaint.
        /// </summary>
        public Collection<WizardStep> Steps
        {
            get { return _steps; }
        }

        public WizardStep SelectedStep
        {
            get { return _selectedStep; }
            set { _selectedStep = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(_style.StepBGC);
            for (int i = 0; i < _steps.Count; i++)
            {
                WizardStep step = _steps[i];
                // Row i starts at i times 40: the third step, index 2, covers y 80 to 120.
                Rectangle area = new Rectangle(0, i * STEP_HEIGHT, Width, STEP_HEIGHT);
                // A SelectedStep that is null or not in the list highlights no row.
                bool active = step == _selectedStep;
                if (active)
                {
                    using (SolidBrush brush = new SolidBrush(_style.ActiveStepBGC))
                        e.Graphics.FillRectangle(brush, area);
                }

                int textLeft = 4;
                if (step.Picture != null)
                {
                    // A picture is drawn 32 pixels square with a 4-pixel margin, which moves the
                    // start of the text from 4 to 40.
                    int size = STEP_HEIGHT - 8;
                    e.Graphics.DrawImage(step.Picture, new Rectangle(4, area.Y + 4, size, size));
                    textLeft += size + 4;
                }
                TextRenderer.DrawText(e.Graphics, step.Title, active ? _style.BoldFont : _style.Font,
                    new Rectangle(textLeft, area.Y, Width - textLeft, STEP_HEIGHT),
                    active ? _style.ActiveStepFGC : _style.StepFGC,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
        }
    }
}
