/*
 * Holds the per-item context of an update-selection entry and turns it to and from XML. The base
 * class carries the common values and registers its container-server and open-color subclasses for
 * XmlSerializer; each subclass overrides GetXml to serialize under its own type. Create picks a
 * serializer type by searching the xml text for a class name. It then converts any
 * SelectUpdatesDialogItemContext result into either an open-color context or a plain base context.
 * Equals compares a chosen subset of fields, and the open-color variant adds its project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.CP.Dialogs;

namespace QUARORIO.CPTypes.FileLoadService
{
    /// <summary>
    /// Base for item context
    /// </summary>
    [Serializable]
    // DO NOT REMOVE, this is necessary for the correct serialization
    [XmlInclude(typeof(SelectUpdatesDialogItemContainerServerContext))]
    [XmlInclude(typeof(SelectUpdatesDialogItemOpenColorContext))]
    public class SelectUpdatesDialogItemContextBase : IEquatable<SelectUpdatesDialogItemContextBase>
    {
        /// <summary>
        /// Starts both lists empty so callers can add without a null check; the copying constructor
        /// below does not run this, so its lists are whatever the source held.
        /// </summary>
        public SelectUpdatesDialogItemContextBase()
        {
            ReferencedFiles = new List<string>();
            ReferencedEntities = new List<Guid>();
        }

        /// <summary>
        /// Shallow copy: the two lists are assigned by reference, so the new and source contexts
        /// share the same List objects.
        /// </summary>
        public SelectUpdatesDialogItemContextBase(SelectUpdatesDialogItemContextBase context)
        {
            this.DependenciesTooltip = context.DependenciesTooltip;
            this.ErrorMessage = context.ErrorMessage;
            this.Account = context.Account;
            this.ReferencedEntities = context.ReferencedEntities;
            this.ReferencedFiles = context.ReferencedFiles;
            this.ExtractedFilesFolder = context.ExtractedFilesFolder;
            this.IsInstalledAsReference = context.IsInstalledAsReference;
        }

        /// <summary>
        /// Dependencies tooltip string
        /// </summary>
        public string DependenciesTooltip { get; set; }

        /// <summary>
        /// Error message
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Account
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// List referenced entities
        /// </summary>
        public List<Guid> ReferencedEntities { get; set; }

        /// <summary>
        /// List of referenced files
        /// </summary>
        public List<string> ReferencedFiles { get; set; }

        /// <summary>
        /// Folder 
        /// </summary>
        public string ExtractedFilesFolder { get; set; }

        /// <summary>
        /// Is downloaded item installed as reference
        /// </summary>
        public bool IsInstalledAsReference { get; set; }

        /// <summary>
        /// Serializes this instance with a serializer built for T, which decides the root element
        /// name and the type a reader must use; e.g.
        /// GetXml&lt;SelectUpdatesDialogItemOpenColorContext&gt;() yields a root named after that
        /// class, which Create later finds by text search.
        /// </summary>
        protected string GetXml<T>()
        {
            using (TextWriter writer = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public virtual string GetXml()
        {
            return GetXml<SelectUpdatesDialogItemContextBase>();
        }

        /// <summary>
        /// Other must be non-null. Error messages match when their first 13 characters do, e.g.
        /// "Download fail: x" and "Download fail: y"; two nulls match, while a null and a non-null
        /// do not.
        /// </summary>
        public bool Equals(SelectUpdatesDialogItemContextBase other)
        {
            if (this.Account != other.Account)
                return false;
            // error message relies on localization so let to ignore it for tests
            if (this.ErrorMessage?.Substring(0, Math.Min(13, this.ErrorMessage.Length)) != other.ErrorMessage?.Substring(0, Math.Min(13, other.ErrorMessage.Length)))
                return false;
            if (this.ExtractedFilesFolder != other.ExtractedFilesFolder)
                return false;
            if (this.IsInstalledAsReference != other.IsInstalledAsReference)
                return false;
            return true;
        }
    }

    /// <summary>
    /// Context for item
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Context")]
    public class SelectUpdatesDialogItemContext : SelectUpdatesDialogItemContextBase, IEquatable<SelectUpdatesDialogItemContext>
    {
        /// <summary>
        /// OpenColorProjectXML
        /// </summary>
        public string OpenColorProjectXML { get; set; }

        public override string GetXml()
        {
            return GetXml<SelectUpdatesDialogItemContext>();
        }

        /// <summary>
        /// The type is chosen by substring search in the given order, so the first class name found
        /// anywhere in the text wins; a root named after the base class selects the base
        /// serializer, which uses the XmlInclude list to rebuild registered subclasses from
        /// xsi:type. Text containing none of the names is read as a SelectUpdatesDialogItemContext,
        /// whose root element is Context.
        /// </summary>
        public static SelectUpdatesDialogItemContextBase Create(string xml)
        {
            var contextType = typeof(SelectUpdatesDialogItemContext);
            if (xml.Contains(nameof(SelectUpdatesDialogItemContextBase)))
            {
                contextType = typeof(SelectUpdatesDialogItemContextBase);
            }
            else if (xml.Contains(nameof(SelectUpdatesDialogItemOpenColorContext)))
            {
                contextType = typeof(SelectUpdatesDialogItemOpenColorContext);
            }
            else if (xml.Contains(nameof(SelectUpdatesDialogItemContainerServerContext)))
            {
                contextType = typeof(SelectUpdatesDialogItemContainerServerContext);
            }
            else if (xml.Contains(nameof(SelectUpdatesDialogItemOpenColorOutputConditionContext)))
            {
                contextType = typeof(SelectUpdatesDialogItemOpenColorOutputConditionContext);
            }

            SelectUpdatesDialogItemContextBase result = null;
            using (StringReader reader = new StringReader(xml))
            {
            XmlReader xmlReader = XmlReader.Create(reader);
            XmlSerializer serializer = new XmlSerializer(contextType);
                result = (SelectUpdatesDialogItemContextBase)serializer.Deserialize(xmlReader);
            }

            // A SelectUpdatesDialogItemContext is never returned as is: a non-empty
            // OpenColorProjectXML produces an open-color context parsed from it, and anything else
            // a base context with the shared fields copied.
            if (result is SelectUpdatesDialogItemContext)
            {
                var myContext = (SelectUpdatesDialogItemContext)result;
                if (!string.IsNullOrEmpty(myContext.OpenColorProjectXML))
                    return new SelectUpdatesDialogItemOpenColorContext(myContext);
                else
                    return new SelectUpdatesDialogItemContextBase(myContext);
            }

            return result;
        }

        /// <summary>
        /// Adds nothing to the base comparison; OpenColorProjectXML is not compared.
        /// </summary>
        public bool Equals(SelectUpdatesDialogItemContext other)
        {
            return base.Equals(other);
        }
    }

    /// <summary>
    /// Context for OpenColorProject item
    /// </summary>
    public class SelectUpdatesDialogItemOpenColorContext : SelectUpdatesDialogItemContextBase, IEquatable<SelectUpdatesDialogItemOpenColorContext>
    {
        public SelectUpdatesDialogItemOpenColorContext() : base() { }

        /// <summary>
        /// Copies the shared fields, then parses the embedded project xml into OpenColorProject.
        /// </summary>
        public SelectUpdatesDialogItemOpenColorContext(SelectUpdatesDialogItemContext context) : base(context)
        {
            OpenColorProject = OpenColorProject.Create(context.OpenColorProjectXML);
        }

        /// <summary>
        /// Copies the shared fields only and leaves OpenColorProject unset.
        /// </summary>
        public SelectUpdatesDialogItemOpenColorContext(SelectUpdatesDialogItemContextBase context) : base(context)
        {
        }

        /// <summary>
        /// Runs the parameterless base constructor implicitly, so both lists start empty.
        /// </summary>
        public SelectUpdatesDialogItemOpenColorContext(OpenColorProject ocp, string databaseConnection)
        {
            OpenColorProject = ocp;
            DatabaseConnection = databaseConnection;
        }

        /// <summary>
        /// Referenced OpenColorProject
        /// </summary>
        public OpenColorProject OpenColorProject { get; set; }

        /// <summary>
        /// DatabaseConnection
        /// </summary>
        public string DatabaseConnection { get; set; }

        public override string GetXml()
        {
            return GetXml<SelectUpdatesDialogItemOpenColorContext>();
        }

        /// <summary>
        /// The projects must match by their own Equals before the shared base fields are checked;
        /// DatabaseConnection is not compared.
        /// </summary>
        public bool Equals(SelectUpdatesDialogItemOpenColorContext other)
        {
            if(!OpenColorProject.Equals(other.OpenColorProject))
                return false;

            return base.Equals(other);
        }
    }

    /// <summary>
    /// Context for OpenColorOutputCondition item
    /// </summary>
    public class SelectUpdatesDialogItemOpenColorOutputConditionContext : SelectUpdatesDialogItemContextBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SelectUpdatesDialogItemOpenColorOutputConditionContext() : base()
        {
        }

        /// <summary>
        /// The implicit base() call gives this context empty lists, as with the open-color
        /// constructor.
        /// </summary>
        public SelectUpdatesDialogItemOpenColorOutputConditionContext(OpenColorOutputCondition outputCondition, string dbConnection)
        {
            OpenColorOutputCondition = outputCondition;
            DatabaseConnection = dbConnection;
        }

        /// <summary>
        /// Referenced OpenColorOutputCondition
        /// </summary>
        public OpenColorOutputCondition OpenColorOutputCondition { get; set; }

        /// <summary>
        /// Informs us wherether this ocp was downloaded from a server or from the local database.
        /// </summary>
        public string DatabaseConnection { get; set; }

        /// <summary>
        /// Gets xml representation
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            return GetXml<SelectUpdatesDialogItemOpenColorOutputConditionContext>();
        }
    }

    /// <summary>
    /// Context for container server item
    /// </summary>
    public class SelectUpdatesDialogItemContainerServerContext : SelectUpdatesDialogItemContextBase
    {
        /// <summary>
        /// The implicit base() call gives empty lists; GalvaFenTicketId stays Guid.Empty until set.
        /// </summary>
        public SelectUpdatesDialogItemContainerServerContext() { }

        /// <summary>
        /// Copies the shared fields only, so the ticket id starts as Guid.Empty.
        /// </summary>
        public SelectUpdatesDialogItemContainerServerContext(SelectUpdatesDialogItemContextBase context) : base(context)
        {
        }

        /// <summary>
        /// The GalvaFen (container server) ticket that brings this item.
        /// </summary>
        public Guid GalvaFenTicketId { get; set; }

        public override string GetXml()
        {
            return GetXml<SelectUpdatesDialogItemContainerServerContext>();
        }
    }
}
