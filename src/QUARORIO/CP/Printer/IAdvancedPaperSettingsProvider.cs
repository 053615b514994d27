using QUARORIO.CPTypes.Printer;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Contract for any class instance that will provide the calling loop access to an exposed IAdvancedPaper.
    /// </summary>
    public interface IAdvancedPaperSettingsProvider
    {
        /// <summary>
        /// Gets or sets the advanced settings.
        /// </summary>
        IAdvancedPaper AdvancedSettings { get; set; }
    }
}
