using System.Collections.Generic;

namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// Answer to an alive call: the job tickets and commands newer than the timestamp token sent,
    /// and the token to send next time.
    /// </summary>
    public class CzTicketsResultData : CzResultData
    {
        public CzTicketsResultData()
        {
            Jobtickets = new List<CzJobTicket>();
            Commands = new List<CzCommandTicket>();
        }

        public List<CzJobTicket> Jobtickets { get; set; }

        public List<CzCommandTicket> Commands { get; set; }

        public long TicketsTimestampToken { get; set; }
    }
}
