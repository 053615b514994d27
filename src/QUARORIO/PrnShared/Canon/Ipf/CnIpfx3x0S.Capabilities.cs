/*
 * Printing capabilities for the iPF x300S models. An abstract base fixes the minimum paper length,
 * copy creator and model name, and each subclass only names its media library.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;


namespace QUARORIO.PrnShared.Canon.Ipf
{
    abstract class CnIpfx3x0SCapPrinting: CnPrinting
    {
        public override double MinPaperLength => 203.2;
        /// <summary>
        /// Returns a new PrinterBasedCopyCreator on every read, not a shared one.
        /// </summary>
        public override ICapCopyCreator CopyCreator => new PrinterBasedCopyCreator();
        protected override string ModelName => "iPFx3x0S";
    }

    class Cn6300SCapPrinting: CnIpfx3x0SCapPrinting
    {
        public override string MediaLibName => "iPF6300S";
    }

    class Cn8300SCapPrinting : CnIpfx3x0SCapPrinting
    {
        public override string MediaLibName => "iPF8300S";
    }

    class Cn8310SCapPrinting : CnIpfx3x0SCapPrinting
    {
        public override string MediaLibName => "iPF8310S";
    }
}
