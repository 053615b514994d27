using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland.CpAction;
using System;
using QUARORIO.Printers.Roland.Versa;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.Printers.Roland.VersaUV
{
    class RolandLEJAdvancedPaper : RolandAdvancedPaper
    {
        public RolandLEJAdvancedPaper() : base(Guid.Empty) { }

        public RolandLEJAdvancedPaper(Guid paperType) : base(paperType) { }

        public RolandLEJAdvancedPaper(Guid paperType, IcpAdvancedPaper orig) : base(paperType, orig) { }

        public RolandLEJAdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig) : base(paperType, orig) { }

        /// <summary>
        /// Hides the base head height: this paper always reports Nosense (unknown) and ignores assignments,
        /// though access through the base type still reaches the base property.
        /// </summary>
        public new RolandHeadHeight PrintHeadHeight
        {
            get { return RolandHeadHeight.Nosense; }
            set { }
        }

    }
}
