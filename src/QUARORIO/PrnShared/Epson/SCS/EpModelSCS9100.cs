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
        /// Configures a new instance with the caller's options before returning it, so callers
        /// do not see each other's option sets.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var p = new EpPrinting(ModelNameConstStr);
            p.SetOption(installed);

            return p;
        }
    }
}
