using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.QuarorioResult;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The inks the system knows, split into colour-managed inks (process colours, "devm::" inks)
    /// and colour-unmanaged inks ("devu::" inks such as white or gloss), and the same split for
    /// the ink colour domain of a printer.
    /// </summary>
    public class InkPool : IInkPool
    {
        private const string UnmanagedPrefix = "devu::";

        private static readonly string[] KnownManagedInks =
        {
            "c", "m", "y", "k",
            "devm::cyan", "devm::magenta", "devm::yellow", "devm::black", "devm::orange"
        };

        private static readonly string[] KnownUnmanagedInks =
        {
            "devu::white", "devu::gloss", "devu::silver", "devu::silverblended", "devu::primer"
        };

        private List<string> _managedInks;
        private List<string> _unmanagedInks;

        public IQuarorioResult Init()
        {
            _managedInks = KnownManagedInks.ToList();
            _unmanagedInks = KnownUnmanagedInks.ToList();
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult GetColorManagedInks(ref IList<string> devmInks)
        {
            devmInks = new List<string>(_managedInks);
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult GetColorUnManagedInks(ref IList<string> devuInks)
        {
            devuInks = new List<string>(_unmanagedInks);
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Sorts the members of the printer's ink colour domain: "devu::" members are unmanaged,
        /// every other member is colour-managed. Both lists are filled anew.
        /// </summary>
        public IQuarorioResult GetCapabilitiesForPrinter(IInkColorDomain printerInkColourDomain, ref IList<string> devmInks, ref IList<string> devuInks)
        {
            devmInks = new List<string>();
            devuInks = new List<string>();
            if (printerInkColourDomain == null || printerInkColourDomain.InkColorDomainMemberCollection == null)
                return QuarorioResultFactory.GetErrorFromException(new System.ArgumentNullException(nameof(printerInkColourDomain)));

            foreach (string ink in printerInkColourDomain.InkColorDomainMemberCollection)
            {
                if (ink.StartsWith(UnmanagedPrefix))
                    devuInks.Add(ink);
                else
                    devmInks.Add(ink);
            }

            return QuarorioResultFactory.GetSuccess();
        }
    }
}
