/*
 * Serializable container job ticket whose XML root element is GalvaFenContainerTicket. Almost
 * every property forwards to a context object held in one field, so reading or writing one of them
 * reads or writes that context. State alone is stored on the ticket itself.
 */
using System;
using System.Xml.Serialization;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    [Serializable]
    [XmlRoot(ElementName = "GalvaFenContainerTicket")]
    public class DTOGalvaFenContainerTicket : DTOGalvaFenTicket
    {
        /// <summary>
        /// The constructor creates this field; if the Context setter replaces it with null, every
        /// forwarded property throws NullReferenceException.
        /// </summary>
        private DTOGalvaFenContainerTicketContext _context;
        /// <summary>
        /// Held on the ticket rather than in the context, so swapping Context leaves it unchanged
        /// and the context's own GetXml output does not include it.
        /// </summary>
        private JobTicketState _state;

        /// <summary>
        /// Assigning a new context at once changes the values that every forwarded property reads,
        /// because they all go through this field.
        /// </summary>
        [XmlElement(ElementName = "Context")]
        public DTOGalvaFenContainerTicketContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// The context is created here so that the forwarded properties work on a freshly made
        /// ticket.
        /// </summary>
        public DTOGalvaFenContainerTicket()
        {
            _context = new DTOGalvaFenContainerTicketContext();
        }
        #region Context forwarded properties

        public string ContainerType
        {
            get { return _context.ContainerType; }
            set { _context.ContainerType = value; }
        }

        /// <summary>
        /// Reads Guid.Empty until it is set, because the context starts with default values.
        /// </summary>
        public Guid DownloadId
        {
            get { return _context.DownloadId; }
            set { _context.DownloadId = value; }
        }

        public Guid InstallId
        {
            get { return _context.InstallId; }
            set { _context.InstallId = value; }
        }

        public JobTicketState State
        {
            get { return _state; }
            set { _state = value; }
        }
        public Guid SelectUpdateDialogItem
        {
            get { return _context.SelectUpdateDialogItem; }
            set { _context.SelectUpdateDialogItem = value; }
        }


        public string Name
        {
            get { return _context.Name; }
            set { _context.Name = value; }
        }

        public string Message
        {
            get { return _context.Message; }
            set { _context.Message = value; }
        }

        public string Version
        {
            get { return _context.Version; }
            set { _context.Version = value; }
        }

        public string ContentChecksum
        {
            get { return _context.ContentChecksum; }
            set { _context.ContentChecksum = value; }
        }

        public Guid ContentFileId
        {
            get { return _context.ContentFileId; }
            set { _context.ContentFileId = value; }
        }

        public long ContentTotalSize
        {
            get { return _context.ContentTotalSize; }
            set { _context.ContentTotalSize = value; }
        }

        public string ContentFilePath
        {
            get { return _context.ContentFilePath; }
            set { _context.ContentFilePath = value; }
        }

        /// <summary>
        /// The array reference is passed through both ways, so changing an element of the returned
        /// array changes the context.
        /// </summary>
        public Guid[] Owner
        {
            get { return _context.Owner; }
            set { _context.Owner = value; }
        }

        public Guid[] ReferencedContainers
        {
            get { return _context.ReferencedContainers; }
            set { _context.ReferencedContainers = value; }
        }

        public string AccountName
        {
            get { return _context.AccountName; }
            set { _context.AccountName = value; }
        }
        #endregion
    }
}
