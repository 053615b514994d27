namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// How the progress of a state is shown.
    /// </summary>
    public enum ProgressHint
    {
        /// <summary>
        /// InVisible hides the progress bar; MarqueeStyle is used when no percentage is known.
        /// </summary>
        InVisible,
        RegularStyle,
        MarqueeStyle
    }
}
