using System;
using System.Xml.Serialization;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    /// <summary>
    /// Delete request for a job ticket. Its context carries the ticket id, and it serializes under
    /// the root "GalvaFenDeleteTicket".
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "GalvaFenDeleteTicket")]
    public class DTOGalvaFenDeleteTicket : DTOGalvaFenTicket
    {
        private DTOGalvaFenCommandTicketContext _context;
        
        public DTOGalvaFenDeleteTicket()
        {
            _context = new DTOGalvaFenCommandTicketContext();
        }

        [XmlElement(ElementName = "Context")]
        public DTOGalvaFenCommandTicketContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        #region Context forwarded properties
        /// <summary>
        /// Name casing differs from Context.JobTicketId, so the two appear as different XML
        /// elements.
        /// </summary>
        public Guid JobticketId
        {
            get { return _context.JobTicketId; }
            set { _context.JobTicketId = value; }
        }

        #endregion
    }
}
