using System;
using System.Collections.Generic;

namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// A file of a job ticket, to be downloaded from the GalvaFen service.
    /// </summary>
    public class CzFile
    {
        public Guid ImageId { get; set; }

        public string FileName { get; set; }

        public string CheckSum { get; set; }

        public long TotalSize { get; set; }

        /// <summary>The pages of the file to print; null for all.</summary>
        public List<int> Pages { get; set; }
    }
}
