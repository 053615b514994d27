using System.Windows.Forms;

namespace QUARORIO.SDK.Controls
{
    /// <summary>
    /// Base of the wizard pages. The wizard form calls UpdateUI each time the page becomes the
    /// current step; pages override it to refresh their content and call the base to repaint.
    /// </summary>
    public class WizardBasePage : UserControl
    {
        public WizardBasePage()
        {
            BackColor = System.Drawing.Color.White;
        }

        public virtual void UpdateUI()
        {
            Invalidate(true);
        }
    }
}
