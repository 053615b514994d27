namespace QUARORIO.PrnShared.Epson.SCS
{
    using System.Collections.Generic;
    using QUARORIO.PrnShared.Api.Capabilities;
    using HTM2.Capabilities;

    /// <summary>
    /// Model for the SCS 9100; same shape as the 80600 model, differing only in the model name
    /// passed to EpPrinting.
    /// </summary>
    internal class EpModelSCS9100 : EpModelSCS
    {
        private static string ModelNameConstStr = "SCS 9100";
        /// <summary>
        /// Shared across all instances; the name given here selects this model's printing data.
        /// </summary>
        private static readonly ICapPrinting s_printingCapabilities = new EpPrinting(ModelNameConstStr);

        /// <summary>
        /// Reconfigures the shared instance with the caller's options before returning it, so
        /// callers always see the most recent option set.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var p = s_printingCapabilities as EpPrinting;
            p.SetOption(installed);

            return p;
        }
    }
}
