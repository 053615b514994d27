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

        #endregion

        #region Methods

        /// <summary>
        /// Writes the installed options into a new instance each call, so each caller
        /// receives capabilities for its own options.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            MutohPrinting printing = new MutohPrinting(ModelNameConstStr);
            printing.SetOption(installed);
            return printing;
        }
        #endregion

        #region Constructors

        #endregion
    }
}
