/*
 * Adds an active drying flag to the feed mode and feed value inherited from IPaperFeed.
 */
namespace QUARORIO.CPTypes.Printer
{
    public interface IEx300AdvancedPaper : IPaperFeed
    {
        bool ActiveDryingEnabled { get; set; }
    }
}
