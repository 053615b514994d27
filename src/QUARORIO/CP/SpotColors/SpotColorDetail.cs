/*
 * Holds one detail record of a spot color: identity, creator, version, installation data and a
 * list of cali container IDs with one of them marked as default. Most setters raise a change only
 * when the value really changes, and ParamsChanged passes it on to the parent spot color, so the
 * parent should be assigned before edits that need to be seen. SetXml fills the attributed
 * properties first, then reads the container ID list from the same XML in a second pass. Equality
 * needs the same version and at least one shared container ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.SpotColors
{
    /// <summary>
    /// The XML node is named SpotColor. Properties whose node path starts with Details|Detail are
    /// read from that sub-node.
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "SpotColor")]
    public class SpotColorDetail : IEquatable<SpotColorDetail>, ICaliContainerIDsContainer, IDetail, IEntity
    {
        #region Members

        private ActivationStatus _activationStatus;
        
        private string _selectedSpotColor;
        private SpotDbType _spotSetType;
        private SpotColor _parentSpotColor;

        private object _tag;
        
        private string _accountName;

        private Guid _id = Guid.Empty;
        private Guid _creator = Guid.Empty;
        private Guid _spotColor = Guid.Empty;
        private string _inputPath = string.Empty;

        private Guid _defaultCaliContainerID = Guid.Empty;        
        /// <summary>
        /// The same list instance is returned by CaliContainerIDs and by the interface view, so
        /// callers that change it directly bypass ParamsChanged.
        /// </summary>
        private List<Guid> _caliContainerIDs = new List<Guid>(); 
        private string _version = string.Empty;
        /// <summary>
        /// These defaults are kept until a setter or SetXml replaces them.
        /// </summary>
        private string _installationVersion = "0"; 
        private DateTime _installationDate = new DateTime(2000,1,1); 

        #endregion

        #region Constructors

        /// <summary>
        /// Base constructor
        /// </summary>
        public SpotColorDetail()
        {
        }

        #endregion

        #region Properties

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "SpotSetType", IsOptional = true)]
        public SpotDbType SpotSetType
        {
            get { return _spotSetType;}
            set
            {
                // Skipping equal values keeps unchanged assignments, such as repeated loads, from
                // notifying the parent.
                if (_spotSetType == value) return;
                _spotSetType = value;
                ParamsChanged();
            }
        }

        public SpotColor ParentSpotColor
        {
            get
            {
                // Logs a trace error and returns null rather than throwing, so callers must check
                // for null themselves.
                if (_parentSpotColor == null)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "ParentSpotColor", "Parent spot color in spot color details is not defined!"));
                    return null;
                }
                return _parentSpotColor;
            }
            set
            {
                // Assigning the parent does not raise ParamsChanged. It only enables later
                // notifications.
                _parentSpotColor = value;
            }
        }

        /// <summary>
        /// Reads Name through the getter, so with no parent it logs the trace error and then throws
        /// NullReferenceException.
        /// </summary>
        public string ParentName => ParentSpotColor.Name;

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "ID")]
        public Guid ID
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "Creator")]
        public Guid Creator
        {
            get { return _creator; }
            set
            {
                if (_creator == value) return;
                _creator = value;
                ParamsChanged();
            }
        }

        public bool IsQUARORIO
        {
            // True only when Creator matches the static creator ID defined on SpotColor.
            get { return (SpotColor.QUARORIOCreatorID == Creator); }
        }

        /// <summary>
        /// No node path is given, so this reads the root-level ID node, not the Details|Detail ID
        /// used by the ID property.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "ID")]
        public Guid ParentID
        {
            get { return _spotColor; }
            set { _spotColor = value; }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "ActivationStatus")]
        public ActivationStatus ActivationStatus
        {
            get { return _activationStatus; }
            // Unlike most properties here, changing the activation status does not notify the
            // parent. ParentID and SelectedSpotColor behave the same way.
            set { _activationStatus = value; }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "Version")]
        public string Version
        {
            get { return _version; }
            set
            {
                if (_version == value) return;
                _version = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "InputPath")]
        public string InputPath
        {
            get { return _inputPath; }
            set
            {
                if (_inputPath == value) return;
                _inputPath = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "SelectedSpotColor")]
        public string SelectedSpotColor
        {
            get { return _selectedSpotColor; }
            set { _selectedSpotColor = value; }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "DefaultCaliContainerID")]
        public Guid DefaultCaliContainerID
        {
            get { return _defaultCaliContainerID; }
            set
            {
                if (_defaultCaliContainerID == value) return;
                _defaultCaliContainerID = value;
                ParamsChanged();
            }
        }

        /// <summary>
        /// This property has no serialization attribute, because SetXml fills the list by hand. The
        /// setter compares by reference and swaps the list without notifying the parent.
        /// </summary>
        public List<Guid> CaliContainerIDs
        {
            get { return _caliContainerIDs; }
            set
            {
                if (_caliContainerIDs == value) return;
                _caliContainerIDs = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "InstallationVersion")]
        public string InstallationVersion
        {
            get { return _installationVersion; }
            set
            {
                if (_installationVersion == value) return;
                _installationVersion = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "AccountName")]
        public string AccountName
        {
            get { return _accountName; }
            set
            {
                if (_accountName == value) return;
                _accountName = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "InstallationDate")]
        public DateTime InstallationDate
        {
            get { return _installationDate; }
            set
            {
                if (_installationDate == value) return;
                _installationDate = value;
                ParamsChanged();
            }
        }

        #endregion

        #region ISpotColorDetail implementation

        public object Tag
        {
            get { return _tag; }
            set
            {
                // Notifies the parent on every assignment, even when the same object is set again.
                _tag = value;
                ParamsChanged();
            }
        }

        public ICaliContainerCollection GetCaliContainerCollection(ICaliContainerPool caliContainerPool)
        {
            // Each call returns a new proxy that pairs the given pool with this detail.
            return new CaliContainerEditableCollectionProxy(caliContainerPool, this);
        }

        #endregion

        #region ICaliContainerIDsContainer implementation
        IEnumerable<Guid> ICaliContainerIDsContainer.CaliContainerIDs { get { return _caliContainerIDs; } }

        bool ICaliContainerIDsContainer.ContainsCaliContainer(Guid caliContainerId)
        {
            return _caliContainerIDs.Contains(caliContainerId);
        }

        void ICaliContainerIDsContainer.AddCaliContainer(Guid caliContainerId)
        {
            // Both interface entry points share one helper, so the two add paths behave the same.
            AddCaliContainerToDetail(caliContainerId);
        }
        
        void IDetail.AddCaliContainer(Guid caliContainerId)
        {
            AddCaliContainerToDetail(caliContainerId);
        }

        private void AddCaliContainerToDetail(Guid caliContainerId)
        {
            // There is no Contains check here, unlike AddCaliContainerRange, so an ID already
            // present is appended again. The added ID always becomes the default.
            _caliContainerIDs.Add(caliContainerId);
            _defaultCaliContainerID = caliContainerId;
            ParamsChanged();
        }

        void ICaliContainerIDsContainer.AddCaliContainerRange(IEnumerable<Guid> caliContainerIds)
        {
            // Only IDs not yet present are added, and the last new one becomes the default. For
            // example, list [A] plus range [A,B,C] gives [A,B,C] with default C. A range of [A]
            // leaves everything as it was but still notifies the parent.
            foreach (Guid guid in caliContainerIds)
            {
                if (!_caliContainerIDs.Contains(guid))
                {
                    _caliContainerIDs.Add(guid);
                    _defaultCaliContainerID = guid;
                }
            }
            ParamsChanged();
        }

        void ICaliContainerIDsContainer.RemoveCaliContainer(Guid caliContainerId)
        {
            // List.Remove drops only the first match, and DefaultCaliContainerID is not reset even
            // if it pointed at the removed ID.
            _caliContainerIDs.Remove(caliContainerId);
            ParamsChanged();
        }

        void ICaliContainerIDsContainer.ClearCaliContainers()
        {
            // The default ID is left as it was after clearing.
            _caliContainerIDs.Clear();
            ParamsChanged();
        }

        public int GetCaliContainersCount()
        {
            return _caliContainerIDs.Count;
        }

        #endregion

        #region IXmlSerializable Members
        /// <summary>
        /// Init object SpotColorDetail from Xml data
        /// </summary>
        public bool SetXml(string xml)
        {
            // check if variable is valid
            if (string.IsNullOrEmpty(xml)) return false;
            try
            {
                // FillObject sets the attributed properties, and through their setters it may
                // notify a parent that is already assigned. Exceptions are logged and turned into
                // false.
                if (!QUARORIOXmlSerializableAttribute.FillObject(xml, this))
                    return false;
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SetXml", ex.Message));
                return false;
            }

            // IDs are appended without clearing the list first, so loading twice repeats entries.
            // The Guid constructor is outside the try block, so a malformed ID raises a
            // FormatException to the caller.
            foreach(string id in new FastXMLReader(xml).GetAllNodesValue("SpotColorDetail|Details|Detail|CaliContainerIDs|CaliContainerID"))
            {
                if(!string.IsNullOrEmpty(id))
                    _caliContainerIDs.Add(new Guid(id));
            }

            return true;
        }
        #endregion

        #region IEquatable<SpotColorDetails> Members

        public bool Equals(SpotColorDetail other)
        {
            // Names are compared only when both details have a parent. Each missing parent also
            // writes a trace error through the getter.
            if (ParentSpotColor != null && other.ParentSpotColor != null)
            {
                if (ParentSpotColor.Name != other.ParentSpotColor.Name)
                    return false;
            }

            // Passes the other detail's version and ID list into the overload below.
            return Equals(other.Version, other.CaliContainerIDs);
        }

        /// <summary>
        /// Returns true when the versions match and the lists share at least one ID. For example,
        /// [A,B] against [B,C] with the same version gives true. A detail with an empty list
        /// matches nothing, including itself.
        /// </summary>
        public bool Equals(string version, List<Guid> caliContainerIds)
        {
            if (version != Version)
                return false;

            foreach (Guid id in CaliContainerIDs)
            {
                if (caliContainerIds.Contains(id))
                    return true;
            }

            return false;
        }
        #endregion

        #region Privat methods

        private void ParamsChanged()
        {
            // With no parent set, changes stay local and no event is raised.
            if (_parentSpotColor != null)
                _parentSpotColor.OnParamsChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
