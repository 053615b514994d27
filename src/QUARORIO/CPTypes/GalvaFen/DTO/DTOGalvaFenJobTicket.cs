/*
 * Concrete ticket for a job: it adds a State and a nested context holding a workflow id and name,
 * a backlink, a user name and label info. The flat properties on the ticket read and write
 * straight through to that context object, so the ticket and its Context always agree. The nested
 * class can also turn itself to and from XML on its own, under a "Context" root.
 */
using System;
using System.Xml.Serialization;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    /// <summary>
    /// Inside DTOGalvaFenTicketList the element is "GalvaFenTicket" with an xsi:type. This root name
    /// applies only when the ticket is serialized alone.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "GalvaFenJobTicket")]
    public class DTOGalvaFenJobTicket : DTOGalvaFenTicket
    {
        #region Fields
        /// <summary>
        /// Created in the constructor and must stay non-null, because every forwarding property
        /// below dereferences it.
        /// </summary>
        private DTOGalvaFenJobTicketContext _context;
        private JobTicketState _state;

        #endregion

        #region Constructors

        public DTOGalvaFenJobTicket()
            : base()
        {
            _context = new DTOGalvaFenJobTicketContext();
        }

        #endregion

        #region Properties

        public JobTicketState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// WorkflowId through GalvaFenLabelInfo have no fields of their own. XmlSerializer writes
        /// both these properties and Context, so each value appears twice in the ticket's XML.
        /// </summary>
        public Guid WorkflowId
        {
            get { return _context.WorkflowId; }
            set { _context.WorkflowId = value; }
        }

        public string WorkflowName
        {
            get { return _context.WorkflowName; }
            set { _context.WorkflowName = value; }
        }

        public string Backlink
        {
            get { return _context.Backlink; }
            set { _context.Backlink = value; }
        }

        public string GalvaFenUserName
        {
            get { return _context.GalvaFenUserName;}
            set { _context.GalvaFenUserName = value;}
        }

        public string GalvaFenLabelInfo
        {
            get { return _context.GalvaFenLabelInfo; }
            set { _context.GalvaFenLabelInfo = value; }
        }

        /// <summary>
        /// Setting a new Context replaces all five forwarded values at once; the old object is no
        /// longer linked to this ticket.
        /// </summary>
        public DTOGalvaFenJobTicketContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Context")]
        public class DTOGalvaFenJobTicketContext
        {
            #region Fields
            private Guid _workflowId;
            private string _workflowName;
            private string _backlink;
            private string _galvaFenUserName;
            private string _galvaFenLabelInfo;
            #endregion

            #region Properties

            public Guid WorkflowId
            {
                get { return _workflowId; }
                set { _workflowId = value; }
            }

            public string WorkflowName
            {
                get { return _workflowName; }
                set { _workflowName = value; }
            }

            public string Backlink
            {
                get { return _backlink; }
                set { _backlink = value; }
            }

            public string GalvaFenUserName
            {
                get { return _galvaFenUserName;}
                set { _galvaFenUserName = value; }
            }

            public string GalvaFenLabelInfo
            {
                get{return _galvaFenLabelInfo;}
                set{_galvaFenLabelInfo = value;}
            }
            #endregion

            #region Methods

            /// <summary>
            /// Copies all five values from a freshly parsed instance into this one, so a ticket
            /// holding this context sees the new values without reassignment. A null string throws
            /// at the StringReader, and malformed XML throws before any field changes.
            /// </summary>
            public void SetXml(string xml)
            {
                using (global::System.IO.StringReader reader = new global::System.IO.StringReader(xml))
                {
                    global::System.Xml.XmlReader xmlReader = global::System.Xml.XmlReader.Create(reader);
                    global::System.Xml.Serialization.XmlSerializer serializer = new global::System.Xml.Serialization.XmlSerializer(typeof(DTOGalvaFenJobTicketContext));

                    object data = serializer.Deserialize(xmlReader);

                    DTOGalvaFenJobTicketContext toCopy = (DTOGalvaFenJobTicketContext)data;

                    _workflowId = toCopy.WorkflowId;
                    _workflowName = toCopy.WorkflowName;
                    _backlink = toCopy.Backlink;
                    _galvaFenUserName = toCopy.GalvaFenUserName;
                    _galvaFenLabelInfo = toCopy._galvaFenLabelInfo;
                    
                }
            }

            /// <summary>
            /// Writes only the five context values under a "Context" root; the ticket's ID, Created
            /// and State are not included.
            /// </summary>
            public string GetXml()
            {
                using (global::System.IO.TextWriter sw = new global::System.IO.StringWriter())
                {
                    global::System.Xml.Serialization.XmlSerializer serializer = new global::System.Xml.Serialization.XmlSerializer(typeof(DTOGalvaFenJobTicketContext));
                    serializer.Serialize(sw, this);

                    return sw.ToString();
                }
            }
            #endregion
        }

        #endregion
    }
}
