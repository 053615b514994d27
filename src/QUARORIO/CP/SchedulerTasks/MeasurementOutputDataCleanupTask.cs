/*
 * Cleanup task for the measurement output folder named in the ProofControl output settings. When
 * measurement output cleanup is enabled, it deletes xml, pmv, bmp, jpg and txt files older than
 * the configured number of days, in subfolders as well.
 */
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.SchedulerTasks
{
    class MeasurementOutputDataCleanupTask : CleanupBaseTask
    {
        private IProofControlOutputSettings _outputSettings;
        /// <summary>
        /// Entries keep the leading dot because the base compares them with FileInfo.Extension.
        /// Matching ignores case, so .JPG files are deleted too.
        /// </summary>
        private string[] _extensionsToDelete = new[] { ".xml", ".pmv", ".bmp", ".jpg", ".txt" };

        public MeasurementOutputDataCleanupTask(ICPSystemDefaults systemDefaults, IProofControlOutputSettings outputSettings)
            : base(systemDefaults)
        {
            _outputSettings = outputSettings;
        }

        public override bool IsCleanupEnabled
        {
            get
            {
                return _systemDefaults.IsMeasurementOutputDataCleanupEnabled;
            }
        }

        public override int CleanupPeriod
        {
            get
            {
                return _systemDefaults.MeasurementOutputDataCleanupPeriodDays;
            }
        }

        public override string OutputDataFolder
        {
            get
            {
                // Read on each run, so a changed output path takes effect on the next run. A null
                // or empty path skips cleanup.
                return _outputSettings.ProofControlOutputPath;
            }
        }

        public override string[] ExtensionsToDelete
        {
            get
            {
                return _extensionsToDelete;
            }
        }
    }
}
