/*
 * Wizard step page that hosts the spot color iteration test control; Initialise keeps the given
 * controller and hands it to that control's Init.
 */
using System.Windows.Forms;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    public partial class SpotColorWizardTestPage : SDK.Controls.StepPage
    {
        private ISpotColorIterationController _controller;

        public SpotColorWizardTestPage()
        {
            InitializeComponent();
        }

        public void Initialise(ISpotColorIterationController controller)
        {
            _controller = controller;
            test.Init(controller);
        }
    }
}
