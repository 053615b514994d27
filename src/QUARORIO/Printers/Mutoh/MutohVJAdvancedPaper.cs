/*
 * Mutoh paper type that adds nothing to AdapterAdvancedPaper; each constructor forwards to the
 * matching base constructor, and the parameterless one passes Guid.Empty as the paper type.
 */
namespace QUARORIO.Printers.Mutoh
{
    using System;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.Printers.Adapter;

    internal class MutohVJAdvancedPaper : AdapterAdvancedPaper
    {
        public MutohVJAdvancedPaper()
            : base(Guid.Empty)
        {
        }

        public MutohVJAdvancedPaper(Guid paperType)
            : base(paperType)
        {
        }

        public MutohVJAdvancedPaper(Guid paperType, IcpAdvancedPaper orig)
            : base(paperType, orig)
        {
        }

        public MutohVJAdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig)
            : base(paperType, orig)
        {
        }
    }
}
