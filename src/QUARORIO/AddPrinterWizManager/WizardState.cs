namespace QUARORIO.AddPrinterWizManager
{
    /// <summary>
    /// A wizard step that keeps its Next and Previous button settings.
    /// </summary>
    public class WizardState : IWizardState
    {
        public NavigationEventArgs ForwardNavSettings { get; set; }

        public NavigationEventArgs BackwardNavSettings { get; set; }
    }
}
