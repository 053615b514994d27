using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Mutoh;
using QUARORIO.PrnShared.Mutoh.Capabilities;

namespace QUARORIO.PrnShared.Mutoh
{
    internal class VJModel_628MP : MutohModel
    {
        #region Fields

        static private string ModelNameConstStr = "VJ-628MP";

        /// <summary>
        /// One instance shared by every caller of this model.
        /// </summary>
        static readonly ICapPrinting s_printingCapabilities = new MutohPrinting(ModelNameConstStr);

        #endregion

        #region Methods

        /// <summary>
        /// Writes the installed options into the shared instance each call, so concurrent callers
        /// with different options can overwrite each other.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            ((MutohPrinting)s_printingCapabilities).SetOption(installed);
            return s_printingCapabilities;
        }
        #endregion

        #region Constructors

        #endregion
    }
}
