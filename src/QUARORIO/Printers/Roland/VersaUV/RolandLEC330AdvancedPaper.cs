/*
 * Paper type for the LEC-330 that adds nothing to RolandAdvancedPaper; each constructor forwards
 * to the matching base constructor, and the parameterless one passes Guid.Empty as the paper type.
 */
namespace QUARORIO.Printers.Roland.VersaUV
{
    using System;
    using QUARORIO.Printers.Roland.Versa;
    using QUARORIO.PrnShared.Api.CpAction;

    class RolandLEC330AdvancedPaper : RolandAdvancedPaper
    {
        public RolandLEC330AdvancedPaper()
            : base(Guid.Empty)
        {
        }

        public RolandLEC330AdvancedPaper(Guid paperType)
            : base(paperType)
        {
        }

        public RolandLEC330AdvancedPaper(Guid paperType, IcpAdvancedPaper orig)
            : base(paperType, orig)
        {
        }

        public RolandLEC330AdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig)
            : base(paperType, orig)
        {
        }
    }
}
