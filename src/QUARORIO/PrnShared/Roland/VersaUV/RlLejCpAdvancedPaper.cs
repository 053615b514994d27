/*
 * Advanced paper settings for LEJ printers, copied from a given paper.
 */
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Roland.CpAction;

namespace QUARORIO.PrnShared.Roland.VersaUV
{
    public class RlLejCpAdvancedPaper : RlCpAdvancedPaper
    {
        public RlLejCpAdvancedPaper() { }
        public RlLejCpAdvancedPaper(QUARORIO.PrnShared.Api.CpAction.IAdvancedPaperWithParent paper)
            : base(paper)
        {
            CopyFrom(paper);
        }

        /// <summary>
        /// Hides the base property rather than overriding it: writes are dropped, and code holding
        /// a base-typed reference still reads the base value.
        /// </summary>
        public new RolandHeadHeight PrintHeadHeight
        {
            get { return RolandHeadHeight.Nosense; }
            set { }
        }
    }
}
