using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CPTypes.Printer
{
    /// <summary>
    /// Contains the printer information and the alias the printer knows
    /// </summary>
    public class PrinterAliasContainer
    {
        /// <summary>
        /// Printer Id (from DB)
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The printer type name - out of the Plugin
        /// </summary>
        public String PrinterTypeName { get; set; }

        /// <summary>
        /// The printers aliases
        /// </summary>
        public List<String> Aliases { get; set; }
    }
}
