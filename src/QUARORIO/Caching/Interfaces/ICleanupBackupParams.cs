/*
 * Describes the settings for deleting a file after a set time, optionally copying it first to a
 * backup folder with a name prefix and suffix, and later deleting from that backup folder after
 * its own time. Every member is tagged with the CleanupBackup validation use case. Each integer
 * timing member also carries a BundlerLatencyPeriod attribute.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    public interface ICleanupBackupParams
    {
        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        bool DeleteFile { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        int DeleteFileTime { get; set; }

        /// <summary>
        /// DeleteFileTimeMin and DeleteFileTimeMax sit beside DeleteFileTime, but nothing in the
        /// interface enforces Min &lt;= DeleteFileTime &lt;= Max.
        /// </summary>
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        int DeleteFileTimeMin { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        int DeleteFileTimeMax { get; set; }

        /// <summary>
        /// Unit for the three DeleteFileTime values. The backup-folder times use their own unit,
        /// BackupDeleteFileTimeUnit.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        TimeUnit DeleteFileTimeUnit { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        bool DoBackup { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        string DestinationFolder { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        string BackupSuffix { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        string BackupPrefix { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        bool Overwrite { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        bool DeleteFromBackupFolder { get; set; }

        /// <summary>
        /// Backup-folder counterpart of the DeleteFileTime group. It holds a value, a minimum and a
        /// maximum, none of them range-checked here.
        /// </summary>
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        int BackupDeleteFileTime { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        int BackupDeleteFileTimeMin { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        int BackupDeleteFileTimeMax { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
        TimeUnit BackupDeleteFileTimeUnit { get; set; }
    }
}
