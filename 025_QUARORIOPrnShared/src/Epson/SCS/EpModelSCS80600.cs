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
        /// One printing-capability object is shared by every instance of this model, since the
        /// field is static.
        /// </summary>
        private static readonly ICapPrinting s_printingCapabilities = new EpPrinting(ModelNameConstStr);

        /// <summary>
        /// The installed options are pushed into the shared object on every call, so the latest
        /// caller's options win for all users of this model.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var p = s_printingCapabilities as EpPrinting;
            p.SetOption(installed);

            return p;
        }
    }
}
