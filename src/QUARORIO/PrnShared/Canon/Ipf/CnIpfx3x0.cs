/*
 * Declares the printing-capability classes for a family of models as a small hierarchy over
 * CnPrinting. The abstract group classes fix the ModelName and the default print-mode filter. Each
 * concrete class supplies the MediaLibName, has a MinPaperLength of 203.2, and in most cases has a
 * CopyCreator that builds a PrinterBasedCopyCreator. CnModel.GetCopyCreatorCapabilities reaches
 * these classes through GetPrintingCapabilities. As a result, the class a model returns decides
 * its media library, minimum length and copy creator.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    #region Base classes

    internal abstract class CnIpfx3x0CapPrinting : CnPrinting
    {
        protected override string ModelName
        {
            get
            {
                return "iPFx3x0";
            }
        }

        /// <summary>
        /// The default filter is OptimizedLevelImage, which keeps only Image-level modes at 600 by
        /// 600 in Normal or High quality.
        /// </summary>
        protected override System.Predicate<ICapPrintmode> PrintModeDefaultFilter
        {
            get
            {
                return CnMediaLib.CnFilter.OptimizedLevelImage;
            }
        }
    }

    /// <summary>
    /// Derives from CnPrinting directly rather than from CnIpfx3x0CapPrinting, so it repeats the
    /// filter and sets the minimum length once for both of its concrete subclasses.
    /// </summary>
    internal abstract class CnIpfx4x0sCapPrinting : CnPrinting
    {
        public override double MinPaperLength
        {
            get
            {
                return 203.2;
            }
        }

        protected override System.Predicate<ICapPrintmode> PrintModeDefaultFilter
        {
            get
            {
                return CnMediaLib.CnFilter.OptimizedLevelImage;
            }
        }

        protected override string ModelName
        {
            get
            {
                return "iPFx4x0S";
            }
        }
    }

    #endregion

    #region Derived classes

    /// <summary>
    /// Keeps the CopyCreator inherited from CnPrinting, unlike Cn6350CapPrinting and
    /// Cn8300CapPrinting.
    /// </summary>
    internal class Cn6300CapPrinting : CnIpfx3x0CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF6300";
            }
        }

        /// <summary>
        /// CnIpfx3x0CapPrinting sets no minimum length, so each of its direct concrete subclasses
        /// overrides it with the same value.
        /// </summary>
        public override double MinPaperLength
        {
            get
            {
                return 203.2;
            }
        }
    }

    internal class Cn6350CapPrinting : CnIpfx3x0CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF6350";
            }
        }

        public override double MinPaperLength
        {
            get
            {
                return 203.2;
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                // A new PrinterBasedCopyCreator is built on every read, so callers do not share
                // one instance.
                return new PrinterBasedCopyCreator();
            }
        }
    }

    internal class Cn8300CapPrinting : CnIpfx3x0CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF8300";
            }
        }

        public override double MinPaperLength
        {
            get
            {
                return 203.2;
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                return new PrinterBasedCopyCreator();
            }
        }
    }

    /// <summary>
    /// Changes only the media-library name; MinPaperLength and the printer-based CopyCreator come
    /// from Cn8300CapPrinting.
    /// </summary>
    internal class Cn8310CapPrinting : Cn8300CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF8310";
            }
        }
    }

    /// <summary>
    /// Inherits the default filter from CnIpfx3x0CapPrinting, and only replaces ModelName and adds
    /// MinPaperLength for its subclasses.
    /// </summary>
    internal abstract class CnIpfx4x0CapPrinting : CnIpfx3x0CapPrinting
    {
        protected override string ModelName
        {
            get
            {
                return "iPFx4x0";
            }
        }

        public override double MinPaperLength
        {
            get
            {
                return 203.2;
            }
        }
    }

    /// <summary>
    /// Like Cn6410CapPrinting, this keeps the inherited CopyCreator, while the other subclasses of
    /// CnIpfx4x0CapPrinting build a PrinterBasedCopyCreator.
    /// </summary>
    internal class Cn6400CapPrinting : CnIpfx4x0CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF6400";
            }
        }
    }

    internal class Cn6410CapPrinting : CnIpfx4x0CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF6410";
            }
        }
    }

    internal class Cn6450CapPrinting : CnIpfx4x0CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF6450";
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                return new PrinterBasedCopyCreator();
            }
        }
    }

    internal class Cn6460CapPrinting : CnIpfx4x0CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF6460";
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                return new PrinterBasedCopyCreator();
            }
        }
    }

    /// <summary>
    /// Gets its model name, minimum length and default filter from CnIpfx4x0sCapPrinting, and adds
    /// only the media-library name and a printer-based copy creator.
    /// </summary>
    internal class Cn6400SCapPrinting : CnIpfx4x0sCapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF6400S";
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                return new PrinterBasedCopyCreator();
            }
        }
    }

    internal class Cn6410SCapPrinting : CnIpfx4x0sCapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF6410S";
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                return new PrinterBasedCopyCreator();
            }
        }
    }

    /// <summary>
    /// Shares model name, filter and minimum length with Cn6400CapPrinting through
    /// CnIpfx4x0CapPrinting, differing only in media-library name and copy creator.
    /// </summary>
    internal class Cn8400CapPrinting : CnIpfx4x0CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF8400";
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                return new PrinterBasedCopyCreator();
            }
        }
    }

    internal class Cn8410CapPrinting : CnIpfx4x0CapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF8410";
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                return new PrinterBasedCopyCreator();
            }
        }
    }

    /// <summary>
    /// Like Cn6400SCapPrinting, but with its own media-library name.
    /// </summary>
    internal class Cn8400SCapPrinting : CnIpfx4x0sCapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF8400S";
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                return new PrinterBasedCopyCreator();
            }
        }
    }

    internal class Cn8410SCapPrinting : CnIpfx4x0sCapPrinting
    {
        public override string MediaLibName
        {
            get
            {
                return "iPF8410S";
            }
        }

        public override ICapCopyCreator CopyCreator
        {
            get
            {
                return new PrinterBasedCopyCreator();
            }
        }
    }

    #endregion
}
