using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Printers.HPZ_Series;

namespace QUARORIO.Printers
{
    partial class HPZSeriesBase
    {
        /// <summary>
        /// IMediaConfiguration interface
        /// </summary>
        public interface IMediaConfiguration : QUARORIO.CP.Printer.PrinterBase.IMediaConfiguration
        {
            /// <summary>
            /// Read only access to the current transient values (as returned from the printer)
            /// </summary>
            HPZ_PaperPrintMode CurrentPaper
            {
                get;
            }
            /// <summary>
            /// What kind of action shall take place in case of a medium mismatch (printer medium/QUARORIO medium).
            /// </summary>
            PaperMismatchEnum PaperMismatchAction
            {
                get;
                set;
            }

            List<String> PaperList
            {
                get;
                set;
            }
            /// <summary>
            /// The media list in the DesignJet Z-Series Printer
            /// </summary>
            Dictionary<String, HPZ_Medium> InstanceMediaList
            {
                get;
                set;
            }
            /// <summary>
            /// Resolves a database paper to a printer medium by its aliases, then by its name.
            /// Returns null if either list is unavailable.
            /// </summary>
            HPZ_Medium GetHPZMedium(Guid mediaId);

            QUARORIO.CPTypes.System.IPaperPool PaperPool
            {
                get;
            }

            HPZSeriesBase.PrinterModelCapabilities Model
            {
                get;
            }
        }
    }
}
