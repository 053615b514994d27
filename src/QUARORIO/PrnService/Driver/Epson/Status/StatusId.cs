/*
 * Byte-sized identifiers for Epson status information blocks; the values are not contiguous.
 */
namespace QUARORIO.PrnService.Driver.Epson.Status
{
    enum StatusId : byte
    {
        Status = 1,
        Error = 2,
        Warning = 4,
        PaperPath = 6,
        CleaningTimeInformation = 12,
        InkRemainInformation = 13,
        InkCartridgeAndInkInformation = 15,
        CancelCode = 19,
        JobNameInformation = 25,
        SerialNumberInformation = 31,
        HidInformation = 32,
        RemainingPaperCounterInformation = 33,
        InkSelectInformation = 39,
        PrinterDeviceInformation2 = 40,
        MediaWidthInformation = 44,
        MediaTypeInformation = 45,
        HeaterTemperature = 46,
        /// <summary>
        /// PaperSettingInformation is the only identifier here that the HP StatusId enum does not
        /// have.
        /// </summary>
        PaperSettingInformation = 63,
        MaintenancePartsInformation = 67
    }
}
