/*
 * Names two printer status errors, an empty ink cartridge and media out, which are numbered 0 and
 * 1.
 */
namespace QUARORIO.CP.Emailing
{
    public enum PrinterStatusErrorType
    {
        PrinterInStatusInkCartridgeEmpty,
        PrinterInStatusMediaOut
    }
}
