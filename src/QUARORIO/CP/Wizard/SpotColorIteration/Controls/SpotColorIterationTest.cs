using System.Text;
using System.Windows.Forms;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Controls
{
    /// <summary>
    /// Test panel of the spot colour iteration wizard: shows what the iteration controller holds
    /// for the current spot colour (printer, media, print settings, chart and the number of spot
    /// colours of each kind), so a test run can be checked before it is started.
    /// </summary>
    public class SpotColorIterationTest : UserControl
    {
        private readonly TextBox _stateTextBox = new TextBox();

        public SpotColorIterationTest()
        {
            _stateTextBox.Dock = DockStyle.Fill;
            _stateTextBox.Multiline = true;
            _stateTextBox.ReadOnly = true;
            _stateTextBox.ScrollBars = ScrollBars.Vertical;
            Controls.Add(_stateTextBox);
        }

        public void Init(ISpotColorIterationController controller)
        {
            StringBuilder state = new StringBuilder();
            state.AppendLine("Spot color: " + controller.SpotColorName);
            state.AppendLine("Printer: " + (controller.SelectedPrinterItem != null ? controller.SelectedPrinterItem.Name : string.Empty));
            state.AppendLine("Loaded media: " + controller.LoadedMedia);
            state.AppendLine("Print settings: " + (controller.SelectedCaliContainerBindingItem != null ? controller.SelectedCaliContainerBindingItem.Name : string.Empty));
            state.AppendLine("Chart: " + (controller.SelectedChartItem != null ? controller.SelectedChartItem.Name : string.Empty));
            state.AppendLine("Gamut file available: " + controller.IsGamutFileAvailable);
            state.AppendLine("Spot colors: " + controller.AllSpotColorItemsNumber);
            state.AppendLine("Full tone: " + controller.FullToneItemsNumber);
            state.AppendLine("Gradient: " + controller.GradientItemsNumber);
            state.AppendLine("Not supported: " + controller.NotSupportedItemsNumber);
            state.AppendLine("Selected: " + controller.SelectedSpotColorNumber);
            _stateTextBox.Text = state.ToString();
        }
    }
}
