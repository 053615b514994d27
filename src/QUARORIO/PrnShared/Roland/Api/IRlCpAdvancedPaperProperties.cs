/*
 * Read-write Roland paper settings for feed, vacuum and head height, which differ from the
 * get-only Mutoh paper properties. Each of feed adjustment and vacuum has a bool property of
 * matching name.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Roland.Api
{
    public interface IRlCpAdvancedPaperProperties: IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {
        double PaperFeedAdjustment { get; set; }
        int PaperFeedSpeed { get; set; }
        int Vacuum { get; set; }
        /// <summary>
        /// The property is typed with the CpAction RolandHeadHeight, where Nosense is 0.
        /// </summary>
        Roland.CpAction.RolandHeadHeight PrintHeadHeight { get; set; }
        bool PaperFeedAdjustmentActive { get; set; }
        bool VacuumActive { get; set; }
    }
}
