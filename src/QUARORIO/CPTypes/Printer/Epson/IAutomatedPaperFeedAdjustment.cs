/*
 * Reports whether automatic paper feed adjustment is supported and checks whether a named
 * calibration is valid.
 */
namespace QUARORIO.CPTypes.Printer.Epson
{
    public interface IAutomatedPaperFeedAdjustment
    {
        bool SupportAutoPaperFeedAdjustment();

        bool IsValidCali(string caliName, bool is8c);
    }
}
