/*
 * System-wide defaults: logging, measurement units, RIP and ICC defaults, job and temp cleanup,
 * update center and open color sync, proof report, history and measurement data cleanup, and
 * app.config access. Many settings are both read/write properties and values inside grouped Update
 * methods that take related values together and return a bool. Init receives the ICPSystem.
 * OnAutomaticallyInstallUpdates and OCBatchIpUpdateEditInvoked are the events callers can
 * subscribe to.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CPTypes.ICCDefaults;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.Types;
using System;
using System.Configuration;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.System
{
    public interface ICPSystemDefaults
    {
        string GetOSandSP();
        /// <summary>
        /// customFile is passed by ref, so the method can change the caller's string as well as
        /// return one; GetLabelTemplateAbsolutePath works the same way.
        /// </summary>
        string GetDefaultsFromFile(string typeString, ref string customFile);
        AnchorStyles GetLabelPosFromDefault();

        /// <summary>
        /// Hands the config object back as a plain object, so callers must cast it to the type they
        /// expect.
        /// </summary>
        bool GetAppConfigObject(string typeString, out object configObject);
        void CleanUp();

        /// <summary>
        /// Covers length, resolution and screen units only; DefaultAreaUnit is not set here.
        /// </summary>
        bool UpdateDefaultUnits(LengthUnit lengthUnit, ResolutionUnit resolutionUnit, ScreenSizeUnit screenSizeUnit);

        bool UpdateProductivity(bool isAutoReassignPrinterOn, bool isHoldOnDuplicateOn);

        bool UpdateHistoryCenterSettings(int historyCenterCleanupPeriodWeeks);

        bool UpdateImagePlacement(double distanceX, double distanceY, double imageMovementStep);

        /// <summary>
        /// Ten values in one call: the update center folder and FTP fields, open color sync server
        /// and keywords, enhanced profiling, the two automatic flags and the selected days.
        /// StartAt, RepeatWeekInterval and the date fields are not among them.
        /// </summary>
        bool UpdateColorProofUpdateCenter(string fileUpdateSourceFolder, string ftpAddress, string ftpUsername, string ftpPassword,
                                        string syncOpenColorServer, string syncOpenColorKeywords, bool syncUseEnhancedProfiling,
            bool automaticallySearchUpdates, bool automaticallyInstallUpdate, SelectedDaysInWeek selectedDays);

        bool UpdateUserStatistics(bool sendUserStatistics);
        bool UpdateMeasurementOutputDataFolderSettings(bool isCleanupEnabled, int cleanupPeriod);

        bool UpdateProofReportSettings(bool activateProofReport, string outputFormat);
        /// <summary>
        /// Takes the time unit beside the time value, matching the CleanupTimeValue and
        /// CleanupTimeUnit pair of properties.
        /// </summary>
        bool UpdateDefaultCleanUpSettings(JobCleanupMode cleanupMode, int cleanupCount, int cleanupTime, DayTimeUnit dayTimeUnit);
        bool UpdateIccEngine(ICCEngine iccEngine);
        bool UpdateScalingMethod(ScaleOption scaleOption);

        string GetLabelTemplateAbsolutePath(string typeString, ref string customfile);

        string LoadHotfolderReferenceXml();

        #region App.Config

        Configuration Config { get; set; }

        /// <summary>
        /// The two overloads differ only in the type of the out parameter, string or bool, so the
        /// variable passed decides which one runs.
        /// </summary>
        bool GetConfigAppSetting(string key, out string value);

        bool GetConfigAppSetting(string key, out bool value);

        #endregion

        #region Properties

        EntriesMethod LoggerEntriesMethod { get; set; }

        string LoggerFilePath { get; set; }

        int LoggerMaxNumberOfEntries { get; set; }

        int LoggerTime { get; set; }

        TimeUnits LoggerTimeUnits { get; set; }

        bool LoggerEnableBackup { get; set; }
                
        LengthUnit DefaultUnit { get; set; }

        /// <summary>
        /// Only has a getter, while the other unit properties here can also be set.
        /// </summary>
        AreaUnit DefaultAreaUnit { get; }

        ResolutionUnit DefaultResolutionUnit { get; set; }

        ScreenSizeUnit DefaultScreenUnit { get; set; }

        IRipProperties RipProperties { get; set; }

        ScaleOption ScaleType { get; set; }        

        IICCDefaults ICCDefaults { get; set; }

        /// <summary>
        /// Only has a getter; callers cannot change this limit through this interface.
        /// </summary>
        int MaxImagesInJob { get; }

        JobCleanupMode JobCleanupMode { get; set; }

        int CleanupCountValue { get; set; }

        int CleanupTimeValue { get; set; }

        int TempCleanupValue { get; set; }

        bool IsTempCleanupEnabled { get; set; }

        bool IsAnalyticsEnabled { get; set; }

        bool IsUpdateEnabled { get; set; }

        DayTimeUnit CleanupTimeUnit { get; set; }

        string DefaultGamutFile { get; set; }

        /// <summary>
        /// Only has a getter, like DefaultRepositoryPath below.
        /// </summary>
        string OpenColorProfilesReservedFolderPath { get; }

        bool IsAutoReassignPrinterOn { get; set; }

        bool IsHoldOnDuplicateOn { get; set; }

        string DefaultRepositoryPath { get; }

        #region ColorProofUpdateCenter 

        string ColorProofUpdateCenterFileUpdateSourceFolder { get; set; }

        bool ColorProofUpdateCenterAutomaticallyInstallUpdates { get; set; }

        SelectedDaysInWeek ColorProofUpdateCenterSelectedDays { get; set; }

        string StartAt { get; set; }
        DateTime ColorProofUpdateCenterLastExecuteDate { get; set; }

        int RepeatWeekInterval { get; set; }

        DateTime ColorProofUpdateCenterStartSchedulerDate { get; set; }

        bool ColorProofUpdateCenterAutomaticallySearchUpdates { get; set; }

        string SyncOpenColorServer { get; set; }

        string SyncOpenColorKeywords { get; set; }

        bool SyncUseEnhancedProfilingGlobal { get; set; }

        bool IsEnhancedProfilingAllowed { get; set; }

        string ColorProofUpdateCenterFTPAddress { get; set; }

        string ColorProofUpdateCenterFTPUsername { get; set; }

        string ColorProofUpdateCenterFTPPassword { get; set; }

        bool ActivateProofReport { get; set; }

        int HistoryCenterCleanupPeriodWeeks { get; set; }

        string OutputFormat { get; set; }

        bool IsMeasurementOutputDataCleanupEnabled { get; set; }

        int MeasurementOutputDataCleanupPeriodDays { get; set; }

        /// <summary>
        /// Declared inside the ColorProofUpdateCenter region but takes the whole ICPSystem.
        /// </summary>
        void Init(ICPSystem cpSystem);

        /// <summary>
        /// The event args type is fully qualified to the property controls namespace.
        /// </summary>
        event EventHandler<QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs> OnAutomaticallyInstallUpdates;

        event EventHandler<EventArgs> OCBatchIpUpdateEditInvoked;
        #endregion

        bool SendUserStatistics { get; set; }

        bool ShowWarningsAboutNetworkQualityToUser { get; set; }

        #endregion
    }
}
