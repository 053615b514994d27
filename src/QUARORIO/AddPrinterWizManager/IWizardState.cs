namespace QUARORIO.AddPrinterWizManager
{
    /// <summary>
    /// A step of a wizard: it carries the settings of the wizard's Next and Previous buttons.
    /// </summary>
    public interface IWizardState
    {
        NavigationEventArgs ForwardNavSettings { get; set; }

        NavigationEventArgs BackwardNavSettings { get; set; }
    }
}
