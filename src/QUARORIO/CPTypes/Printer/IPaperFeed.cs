/*
 * Holds a paper feed adjustment mode and a double feed value, both settable.
 */
namespace QUARORIO.CPTypes.Printer
{
    public interface IPaperFeed
    {
        PaperFeedAdjustmentMode PaperFeedAdjustmentMode { get; set; }

        double PaperFeed { get; set; }
    }
}
