/*
 * Adds, removes or updates printer media by ID and runs post-actions after advanced paper changes,
 * each reporting a MediaMgtResult.
 */
namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Success and ModifyOk are separate members, and the default value 0 is NoRoomForMoreMedia,
    /// not Success.
    /// </summary>
    public enum MediaMgtResult
    {
        NoRoomForMoreMedia,
        Failed,
        NoParentPaper,
        NoPrinterConnection,
        PaperUnknown,
        Success,
        MITInfo,
        DownloadFailed,
        Unknown,
        SpoolerFormatSwitch,
        PrintingProfileMissing,
        AddFailed,
        ModifyFailed,
        DeviceFailure,
        ModifyOk,
        NotFound
    }

    public interface IPrinterMediaMgt
    {
        MediaMgtResult AddMedia(System.Guid mediaId);
        MediaMgtResult RemoveMedia(System.Guid mediaId);
        MediaMgtResult UpdateMedia(System.Guid mediaId, string origName);
        MediaMgtResult PerformPostAdvancedPaperActions(System.Guid paperType, bool isSpoolerConnection); 
    }
}
