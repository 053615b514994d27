/*
 * Extends IPaperFeed with two artificial drying flags, one of them for the wedge.
 */
namespace QUARORIO.CPTypes.Printer
{
    public interface IEx900AdvancedPaper : IPaperFeed
    {
        bool ArtificialDrying { get; set; }

        bool ArtificialDryingWedge { get; set; }
    }
}
