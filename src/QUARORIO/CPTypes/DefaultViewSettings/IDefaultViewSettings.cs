namespace QUARORIO.CPTypes.DefaultViewSettings
{
    /// <summary>
    /// Signature of EnableCalibrationRestoreChanged. It carries the new enabled flag.
    /// </summary>
    public delegate void EnableCalibrationRestoreChangedEvent( bool isEnabled );

    /// <summary>
    /// UpdateViewSettings takes the preview quality as a string, not as the ImagePreviewQuality
    /// enum. It also lists oneBitManualMirror before oneBitManualInvert, the reverse of the
    /// property order. Its many adjacent bool parameters compile in any order, so match them by
    /// name. EnableCalibrationRestore is not among those parameters; its changes are reported
    /// through EnableCalibrationRestoreChanged.
    /// </summary>
    public interface IDefaultViewSettings
    {
        /// <summary>
        /// Notify the preferences if archiv & restore button is enabled and the setting will need to be saved
        /// </summary>
        event EnableCalibrationRestoreChangedEvent EnableCalibrationRestoreChanged;

        /// <summary>
        /// App config property to use Spot Colors from PDF by default if not set on Cloud side
        /// </summary>
        bool DefaultSpotColorSettingsFromPDf { get; set; }

        /// <summary>
        /// Archive & Restore button next to screenset ID in the monitor dialog
        /// </summary>
        bool EnableCalibrationRestore { get; set; }

        /// <summary>
        /// Soft Proof on CP will be enabled or disabled depending on this setting
        /// </summary>
        bool EnableSoftProof { get; set; }

        /// <summary>
        /// True if Job List group will be expanded when the monitor dialog is opened
        /// </summary>
        bool ExpandAllEntriesInJobList { get; set; }

        /// <summary>
        /// True if History group will be expanded when the monitor dialog is opened
        /// </summary>
        bool ExpandAllEntriesInHistoryList { get; set; }

        /// <summary>
        /// High, prefered speed or low image quality
        /// </summary>
        ImagePreviewQuality ImagePreviewQuality { get; set; }

        /// <summary>
        /// True if the one-bit image previewed is manually inverted
        /// Requires application restart to take effect
        /// </summary>
        bool ManualOneBitInvert { get; set; }

        /// <summary>
        /// True if the one-bit image previewed is manually mirrored
        /// Requires application restart to take effect
        /// </summary>
        bool ManualOneBitMirror { get; set; }

        /// <summary>
        /// The landing page that opens after the user login on CP
        /// </summary>
        string ManualLandingPage { get; set; }

        /// <summary>
        /// The channel mapping rule that will be pre-selected when opening the channel mapping dialog
        /// </summary>
        string ManualChannelMapping { get; set; }

        /// <summary>
        /// True if the auto cali wizard will be closed after a success calibration
        /// </summary>
        bool CloseAutoCaliWizardOnSuccess { get; set; }
  
        /// <summary>
        /// Saves all view settings to the application database
        /// </summary>
        bool UpdateViewSettings(bool enableSoftProof, bool expandAllEntriesInJobList, bool expandAllEntriesInHistoryList, string imagePreviewQuality, bool closeAutoCaliWizardOnSuccess, bool oneBitManualMirror, bool oneBitManualInvert, string manualLandingPage, string manualChannelMapping, bool defaultSpotColorSettingsFromPDf);

        /// <summary>
        /// returns the numeric value of the image preview quality value
        /// </summary>
        /// <returns></returns>                
        int GetValueForImagePreviewQuality();

        /// <summary>
        /// This overload converts the given quality instead of the current property value.
        /// </summary>
        int GetValueForImagePreviewQuality(ImagePreviewQuality imagePreviewQuality);
    }
}
