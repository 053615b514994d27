using System;
using System.Collections.Generic;

namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// A job ticket as the GalvaFen service sends it: the workflow to run and the files to download.
    /// </summary>
    public class CzJobTicket
    {
        public CzJobTicket()
        {
            Files = new List<CzFile>();
        }

        public Guid JobticketId { get; set; }

        public string WorkflowName { get; set; }

        public string BacklinkUrl { get; set; }

        public string GalvaFenUserName { get; set; }

        public string GalvaFenLabelInfo { get; set; }

        public List<CzFile> Files { get; set; }
    }
}
