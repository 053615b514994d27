using QUARORIO.Cz.Publisher.Communicator;
using QUARORIO.Cz.Network;
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.CPTypes.GalvaFen;

namespace QUARORIO.Cz.Publisher.Controller
{
    /**
     * Extends the VirtualSession to be used by the GalvaFenPublisher Service
     * For now the only change is the tickets timestamp token
     */
    class CzVirtualSession : VirtualSession, ICzVirtualSession
    {		
        /// <summary>
        /// Defaults to 0, which asks the service for all tickets of the company.
        /// </summary>
        private long _ticketsTimestampToken;

        public CzVirtualSession(ICzCommunicator communicator, GalvaFenSettings settings)
			: base(communicator, settings)
        {
        }

        /// <summary>
        ///  Gets or sets the  Timestamp token for getting a package with jobtickets. Default value = 0, which means all tickets for Company
        /// </summary>
        public long TicketsTimestampToken
        {
            get
            {
                return this._ticketsTimestampToken;
            }
            set
            {
                this._ticketsTimestampToken = value;
            }
        }
    }
}
