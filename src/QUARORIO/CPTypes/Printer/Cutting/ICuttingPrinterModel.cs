/*
 * Exposes, through a getter only, the blade types a printer model offers.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.PaperSettings;
using static QUARORIO.CPTypes.Printer.Cutting.Blades;
using QUARORIO.CPTypes.Types;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Printer.Cutting
{
    public interface ICuttingPrinterModel
    {
        /// <summary>
        /// There is no setter, but an IList still has members for changing its contents.
        /// </summary>
        IList<BladeType> OfferedBladeCollection { get; }
    }
}
