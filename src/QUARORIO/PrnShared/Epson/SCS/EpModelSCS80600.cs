namespace QUARORIO.PrnShared.Epson.SCS
{
    using System.Collections.Generic;
    using QUARORIO.PrnShared.Api.Capabilities;
    using HTM2.Capabilities;

    /// <summary>
    /// Model for the SCS 80600; only printing capabilities are overridden here, the rest comes from
    /// EpModelSCS.
    /// </summary>
    internal class EpModelSCS80600 : EpModelSCS
    {
        private static string ModelNameConstStr = "SCS 80600";

        /// <summary>
        /// The installed options are set on a new object on every call, so each caller keeps its
        /// own options.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var p = new EpPrinting(ModelNameConstStr);
            p.SetOption(installed);

            return p;
        }
    }
}
