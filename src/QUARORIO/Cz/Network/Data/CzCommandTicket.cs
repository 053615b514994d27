using System;

namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// A command of the GalvaFen service on a job ticket; its class tells the command
    /// (<see cref="CzCancelTicket"/>, <see cref="CzDeleteTicket"/>).
    /// </summary>
    public class CzCommandTicket
    {
        public Guid JobticketId { get; set; }
    }

    /// <summary>Cancel the job ticket.</summary>
    public class CzCancelTicket : CzCommandTicket
    {
    }

    /// <summary>Delete the job ticket.</summary>
    public class CzDeleteTicket : CzCommandTicket
    {
    }
}
