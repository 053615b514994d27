/*
 * Adds no members of its own; all four constructors forward directly to
 * RolandAdvancedPaperWithHeatingProperties, so every setting and rule comes from that base.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Printers.Roland.Versa;

namespace QUARORIO.Printers.Roland.VersaUV
{
    class RolandLGAdvancedPaper : RolandAdvancedPaperWithHeatingProperties
    {
        /// <summary>
        /// The parameterless form passes Guid.Empty as the paper type.
        /// </summary>
        public RolandLGAdvancedPaper()
            : base(System.Guid.Empty)
        {
        }

        public RolandLGAdvancedPaper(Guid paperType)
            : base(paperType)
        {
        }

        public RolandLGAdvancedPaper(Guid paperType, IcpAdvancedPaper orig)
            : base(paperType, orig)
        {
        }

        public RolandLGAdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig)
            : base(paperType, orig)
        {
        }
    }
}
