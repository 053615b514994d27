namespace QUARORIO.SDK.WizardFramework
{
    /// <summary>
    /// What a wizard button means on one step. The wizard form reads it when the step changes and
    /// sets up its Back, Next and Cancel buttons from it; None is the value of an unset context.
    /// </summary>
    public enum WizardButtonContext
    {
        None = 0,
        Next,
        NextEnabled,
        Previous,
        Cancel,
        Close,
        CloseSilent,
        Finish,
        AllowFinish,
        AllowNextStep,
        ConfirmNextStep,
        CustomName,
        Upload,
        Disabled,
        Hide,
        Hidden,
        Invisible
    }
}
