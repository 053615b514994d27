/*
 * Holds one detail record of a standard: identifiers, activation status, several XML strings (MX,
 * MXN, MXN profile, ICC, processing) and the list of CaliContainer IDs it belongs to. SetXml fills
 * the attribute-marked properties through FillObject and then reads the container ID list on its
 * own. Profile, IsContoneSupported and the check behind ProofStyle parse the stored XML on every
 * call. MxProperties reloads one cached helper from _mx on each access, and IsCMYKProofType and
 * the paper-tint getters query profiles through a profile-info wrapper. Equality needs matching
 * parent names, equal versions and at least one shared container ID.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.CaliContainers;

namespace QUARORIO.CP.Standard
{
    [QUARORIOXmlSerializable(NodeName = "Standard")]
    public class StandardDetail :
        IEquatable<StandardDetail>, ICaliContainerIDsContainer, IDetail, IEntity
    {
        #region Fields

        /// <summary>
        /// Back-reference to the owning standard; assigning a non-null parent also copies its ID
        /// into ParentID.
        /// </summary>
        private Standard _parentStandard = null;

        private Guid _id = Guid.Empty;
        private Guid _creator = Guid.Empty;
        /// <summary>
        /// Backing value of ParentID; it can be set without a parent object, for example from XML
        /// or the copy constructor.
        /// </summary>
        private Guid _standard = Guid.Empty;
        private QUARORIO.CPTypes.ActivationStatus _activationStatus;
        private string _processing = String.Empty;
        private string _mx = String.Empty;
        private string _icc = String.Empty;
        /// <summary>
        /// The ProofStyle getter recomputes this from the MX or MXN profile XML, so a stored value
        /// lasts only while neither source gives a result.
        /// </summary>
        private int _proofStyle = 1;
        private Guid _defaultCaliContainerID = Guid.Empty;
        /// <summary>
        /// Owned list of container IDs; SetXml and the Add methods append to it, and the Add
        /// methods also make each added ID the default.
        /// </summary>
        private List<Guid> _caliContainerIDs = new List<Guid>();
        private string _version = String.Empty;

        private string _mxn = String.Empty;
        private string _mxnProfile = String.Empty;
        /// <summary>
        /// Parsed view of _mxn, reset to null whenever MXN changes and rebuilt on demand by
        /// MXNProperties.
        /// </summary>
        private MxnStandardProperties _mxnStdProperties = null;

        /// <summary>
        /// These defaults stay in place until XML filling or the copy constructor supplies other
        /// values.
        /// </summary>
        private string _installationVersion = "0";
        private DateTime _installationDate = new DateTime(2000, 1, 1);
        private string _accountName = String.Empty;

        /// <summary>
        /// One helper created on first MxProperties access and reloaded from _mx on each later
        /// access. IsCMYKProofType reads it directly once MxProperties has loaded it.
        /// </summary>
        private IMxProperties _mxValidateHelper = null;
       
        #endregion

        public StandardDetail()
        {
        }

        /// <summary>
        /// The parent link and ParentID are copied only when cloneParentLink is true; otherwise
        /// ParentID stays empty. Container IDs are appended to this detail's own new list, so later
        /// edits to either list do not reach the other. The cached MX and MXN helpers are not
        /// copied and are rebuilt on demand.
        /// </summary>
        public StandardDetail(StandardDetail sourceDetail, bool cloneParentLink)
        {
            ID = sourceDetail.ID;
            Creator = sourceDetail.Creator;
            ActivationStatus = sourceDetail.ActivationStatus;
            Processing = sourceDetail.Processing;
            Version = sourceDetail.Version;
            MX = sourceDetail.MX;
            MXN = sourceDetail.MXN;
            ICC = sourceDetail.ICC;
            MXNProfile = sourceDetail.MXNProfile;
            ProofStyle = sourceDetail.ProofStyle;
            DefaultCaliContainerID = sourceDetail.DefaultCaliContainerID;
            InstallationVersion = sourceDetail.InstallationVersion;
            InstallationDate = sourceDetail.InstallationDate;
            AccountName = sourceDetail.AccountName;

            if (cloneParentLink)
            {
                ParentStandard = sourceDetail.ParentStandard;
                ParentID = sourceDetail.ParentID;
            }

            CaliContainerIDs.AddRange(sourceDetail.CaliContainerIDs);
        }
                      
        /// <summary>
        /// The getter writes a trace line on every read while no parent is set and returns null.
        /// The setter ignores the same reference. Assigning null keeps the previous ParentID.
        /// </summary>
        public Standard ParentStandard
        {
            get
            {
                if (ReferenceEquals(_parentStandard, null))
                {
                    Trace.WriteLine("Parent standard in standard details is not defined!");
                    return null;
                }

                return _parentStandard;
            }
            set 
            { 
                if (ReferenceEquals(_parentStandard, value))
                    return;

                _parentStandard = value;
                if (_parentStandard != null)
                    this.ParentID = _parentStandard.ID;
            }
        }

        /*returns name of the standard.*/
        public String ParentName
        {
            get
            {
                // Reading ParentStandard once means a missing parent is traced only once per call;
                // the result is then an empty string.
                var parent = ParentStandard;
                return parent != null ? parent.Name : String.Empty;
            }
        }

        /// <summary>
        /// Unique identifier for this detail.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "ID")]
        public Guid ID
        {
            get
            {
                return _id;
            }

            set
            {
                if (_id == value)
                    return;

                _id = value;
            }
        }

        /// <summary>
        /// Identifier of the creator of this detail.
        /// If the creator was QUARORIO (for 'CMYK_SWOP_Nov03'), creator ID will reference company with ID == Standard.QUARORIOCreatorID.
        /// If the creator is a customer, creator ID should reference a company with ID != Standard.QUARORIOCreatorID.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "Creator")]
        public Guid Creator
        {
            get
            {
                return _creator;
            }

            set
            {
                if (_creator == value)
                    return;

                _creator = value;
            }
        }

        /// <summary>
        /// True when Creator equals the creator ID constant defined on Standard.
        /// </summary>
        public bool IsQUARORIO
        {
            get { return Standard.QUARORIOCreatorID == Creator; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "ID")]
        public Guid ParentID
        {
            get { return _standard; }
            set
            {
                if (_standard == value)
                    return;

                _standard = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "ActivationStatus")]
        public ActivationStatus ActivationStatus
        {
            get
            {
                return this._activationStatus;
            }
            set
            {
                if (this._activationStatus == value)
                    return;

                this._activationStatus = value;
            }
        }
      

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "Processing", IsSubXML = true)]
        public string Processing
        {
            get { return _processing; }
            set
            {
                if (_processing == value)
                    return;

                _processing = value; 
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "Version")]
        public string Version
        {
            get { return _version; }
            set
            {
                if (_version == value)
                    return;

                _version = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "MX", IsSubXML = true)]
        public string MX
        {
            get { return _mx; }
            set
            {
                if (_mx == value)
                    return;

                _mx = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "MXN", IsSubXML = true)]
        public string MXN
        {
            get
            {
                return _mxn;
            }
            set
            {
                if (_mxn == value)
                    return;

                _mxn = value;
                _mxnStdProperties = null; // needs to be re-created
            }
        }

        [XmlIgnore]
        public MxnStandardProperties MXNProperties
        {
            // Parses _mxn on the first access after each change. When SetXml fails the cache stays
            // null, so the parse is retried on every later access until MXN holds XML that parses.
            get
            {
                if (_mxnStdProperties == null)
                {
                    _mxnStdProperties = new MxnStandardProperties();

                    // invalidate if not parsable
                    if (!_mxnStdProperties.SetXml(_mxn))
                        _mxnStdProperties = null;
                }

                return _mxnStdProperties;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "MXNProfile", IsSubXML = true)]
        public string MXNProfile
        {
            get { return _mxnProfile; }
            set
            {
                if (_mxnProfile == value)
                    return;

                _mxnProfile = value;
            }
        }

        /// <summary>
        /// Parses _mx on each call and returns the text read from its ColorProfile node, or an
        /// empty string when _mx is empty or has no root. LoadXml throws on malformed XML, and
        /// nothing here catches it.
        /// </summary>
        public string Profile
        {
            get
            {
                if (string.IsNullOrEmpty(_mx))
                    return string.Empty;

                XmlDocument mxXmlDoc = new XmlDocument();
                mxXmlDoc.LoadXml(_mx);

                if (mxXmlDoc.DocumentElement == null)
                    return string.Empty;

                return XmlTool.ReadXmlNode((XmlNode)mxXmlDoc.DocumentElement, "ColorProfile");
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "ICC", IsSubXML = true)]
        public string ICC
        {
            get { return _icc; }
            set
            {
                if (_icc == value)
                    return;

                _icc = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "DotProofFor1Bit")]
        public int ProofStyle
        {
            // CheckProofStyle runs first so the value matches the current XML; if parsing throws,
            // the exception is logged and the last stored value is returned.
            get
            {
                try
                {
                    CheckProofStyle();
                }
                catch (Exception ex)
                {
                    global::BasicTools.Logging.Logging.LogException(ex);
                }

                return _proofStyle;
            }
            // A value set here is overwritten on the next read whenever the MX or MXN profile XML
            // yields a result.
            set
            {
                if (_proofStyle == value)
                    return;

                _proofStyle = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "DefaultCaliContainerID")]
        public Guid DefaultCaliContainerID
        {
            get
            {
                return _defaultCaliContainerID;
            }

            set
            {
                if (_defaultCaliContainerID == value)
                    return;

                _defaultCaliContainerID = value;
            }
        }

        public List<Guid> CaliContainerIDs
        {
            get { return _caliContainerIDs; }
            // Replacing the list reference cuts off code that still holds the old list; later
            // additions go only to the new one.
            set
            {
                if (ReferenceEquals(_caliContainerIDs, value))
                    return;

                _caliContainerIDs = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "AccountName")]
        public string AccountName
        {
            get { return _accountName; }
            set
            {
                if (_accountName == value)
                    return;

                _accountName = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "InstallationVersion")]
        public string InstallationVersion
        {
            get { return _installationVersion; }
            set
            {
                if (_installationVersion == value)
                    return;

                _installationVersion = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Details|Detail", NodeName = "InstallationDate")]
        public DateTime InstallationDate
        {
            get { return _installationDate; }
            set
            {
                if (_installationDate == value)
                    return;

                _installationDate = value;
            }
        }        

        public ICaliContainerCollection GetCaliContainerCollection(ICaliContainerPool caliContainerPool)
        {
            // Each call returns a new proxy over the given pool and this detail.
            return new CaliContainerEditableCollectionProxy(caliContainerPool, this);
        }
              
        /// <summary>
        /// Gets a bool value indicating whether a ContoneProfile and the DotProofProfile are of type profile link.
        /// IMxProperties schould not be null!
        /// </summary>
        [XmlIgnore]
        public bool? IsCMYKProofType
        {
            // Returns true when every non-empty profile name, contone first and then dot proof,
            // refers to a profile link. Returns false as soon as one does not. Returns null when
            // MX properties are unusable, profile info cannot be read, or an exception occurs.
            // With both names empty the result is true. Example: contone is a link and dot proof
            // is not, so the second check returns false.
            get
            {
                try
                {
                    if (this.MxProperties == null)
                        return null;

                    // One wrapper serves both lookups, and OutParams is checked after each call
                    // before it is read.
                    var mxInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                    if (!string.IsNullOrEmpty(_mxValidateHelper.ContoneProfile))
                    {
                        if (!mxInfo.GetProfileInfo(_mxValidateHelper.ContoneProfile))
                            return null;

                        if (mxInfo.OutParams == null || mxInfo.OutParams.MxInfo == null)
                            return null;

                        if (mxInfo.OutParams.MxInfo.MXProfileType != MxProfileType.ProfileLink)
                            return false;
                    }

                    if (!string.IsNullOrEmpty(_mxValidateHelper.DotProofProfile))
                    {
                        if (!mxInfo.GetProfileInfo(_mxValidateHelper.DotProofProfile))
                            return null;

                        if (mxInfo.OutParams == null || mxInfo.OutParams.MxInfo == null)
                            return null;

                        if (mxInfo.OutParams.MxInfo.MXProfileType != MxProfileType.ProfileLink)
                            return false;
                    }
                }
                catch (Exception ex)
                {
                    global::BasicTools.TraceBase<global::BasicTools.Logging.GenericTrace>.StaticTrace(ex, _id.ToString());
                    return null;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the contone paper tint in CMYK space. 
        /// </summary>
        /// <returns>CMYK or null if was an exception during processing or (in general) bad parameter.</returns>
        public CMYK ContonePaperTint 
        {
            get 
            {
                // getting paper tint 
                if (null == MxProperties)
                    return null;

                // Null here means no usable MX properties, an empty contone profile name,
                // unreadable profile info or an exception. MxProperties is read twice, so _mx is
                // reloaded into the helper twice.
                return GetPaperTint(MxProperties.ContoneProfile);
            }
        }

        /// <summary>
        /// Gets the dotproof paper tint in CMYK space.
        /// </summary>
        /// <returns>CMYK or null if was an exception during processing or (in general) bad parameter.</returns>
        public CMYK DotproofPaperTint
        {
            get
            {
                // getting paper tint 
                if (null == MxProperties)
                    return null;

                // Same result rules as the contone tint, applied to the dot-proof profile name.
                return GetPaperTint(MxProperties.DotProofProfile);
            }
        }

        /// <summary>
        /// Gets an Mx properties interface. The interface members and values are readonly. If was an error returns null.
        /// </summary>
        public IMxProperties MxProperties
        {
            // Creates the helper once with empty XML, then loads _mx into it on every access. It
            // is returned only when loading succeeds and InUse is true, otherwise null. The same
            // instance is handed out each time, so a held reference reflects whichever XML was
            // loaded last.
            get
            {

                // we will not create a new instance if it is not required
                if (ReferenceEquals(null, _mxValidateHelper))
                    _mxValidateHelper = WrapperFactorySingleton.Factory.CreateMXProperties(string.Empty);

                // it is cheaper to check on additional variable
                if (string.IsNullOrEmpty(_mx))
                    return null;

                if (!_mxValidateHelper.SetXml(_mx))
                    return null;

                if (!_mxValidateHelper.InUse)
                    return null;

                return _mxValidateHelper;
            }
        }

        /// <summary>
        /// Gets a bool which determines if contone processing (and variations) is supported.
        /// </summary>
        public bool IsContoneSupported
        {
            get
            {
                // Parses _mx on each call; true only when the root holds a non-empty Contone
                // value. Malformed XML makes LoadXml throw.
                if (string.IsNullOrEmpty(_mx))
                    return false;

                XmlDocument mxXmlDoc = new XmlDocument();
                mxXmlDoc.LoadXml(_mx);

                if (mxXmlDoc.DocumentElement == null)
                    return false;

                if (string.IsNullOrEmpty(XmlTool.ReadXmlNode((XmlNode)mxXmlDoc.DocumentElement, "Contone")))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Gets the paper tint in CMYK color space.
        /// </summary>
        /// <param name="profile">Profile (dot or contone).</param>
        /// <returns>CMYK or null.</returns>
        private CMYK GetPaperTint(string profile)
        {
            // paper tint is a property of contone and dotproof profile
            try
            {
                // validate the param
                if (string.IsNullOrEmpty(profile))
                    return null;

                // Returns null when profile info cannot be read. Otherwise the first four
                // PaperTintCmyk values go in order to the CMYK constructor. A missing OutParams or
                // a shorter array throws and ends in the catch below as null.
                var wrpProfileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                if (!wrpProfileInfo.GetProfileInfo(profile))
                    return null;

                // paper tint is a property of contone and dotproof profile
                double[] paperTintCMYK = wrpProfileInfo.OutParams.MxInfo.PaperTintCmyk;
                return new CMYK(paperTintCMYK[0], paperTintCMYK[1], paperTintCMYK[2], paperTintCMYK[3]);
            }
            catch (Exception ex)
            {
                global::BasicTools.TraceBase<global::BasicTools.Logging.GenericTrace>.StaticTrace(ex, _id.ToString());
                return null;
            }
        }

        /// <summary>
        /// _mx takes priority, and the MXN profile is read only when _mx is empty. A non-empty
        /// DotProof value gives 0, and a missing or empty one gives 1. When both strings are empty
        /// or the document has no root, _proofStyle is left unchanged. Example: _mx whose root has
        /// no DotProof node sets the style to 1.
        /// </summary>
        private void CheckProofStyle()
        {
            if (string.IsNullOrEmpty(this._mx) && string.IsNullOrEmpty(this._mxnProfile))
                return;
            string dotProof = string.Empty;
            if (!String.IsNullOrEmpty(this._mx))
            {
                XmlDocument mxXmlDoc = new XmlDocument();
                mxXmlDoc.LoadXml(this._mx);

                if (mxXmlDoc.DocumentElement == null)
                    return;

                dotProof = XmlTool.ReadXmlNode((XmlNode)mxXmlDoc.DocumentElement, "DotProof");
            }
            else if (!string.IsNullOrEmpty(this._mxnProfile))
            {
                XmlDocument mxnXmlDoc = new XmlDocument();
                mxnXmlDoc.LoadXml(this._mxnProfile);

                if (mxnXmlDoc.DocumentElement == null)
                    return;

                dotProof = XmlTool.ReadXmlNode((XmlNode)mxnXmlDoc.DocumentElement, "DotProof");
            }

            this._proofStyle = String.IsNullOrEmpty(dotProof) ? 1 : 0;
        }

        /// <summary>
        /// Returns false for a null root or a failed FillObject. Otherwise it walks consecutive
        /// CaliContainerID siblings from the Details|Detail|CaliContainerIDs path, stops at the
        /// first differently named node, and appends each non-empty text converted by
        /// XmlConvert.ToGuid. Invalid GUID text throws. Existing IDs are kept and duplicates are
        /// not filtered, so a second call with the same node doubles them. DefaultCaliContainerID
        /// is not touched by this loop.
        /// </summary>
        public bool SetXml(XmlNode root)
        {
            if (root == null)
                return false;

            if (!QUARORIOXmlSerializableAttribute.FillObject(root, this))
                return false;

            // CaliContainers
            for (XmlNode node = XmlTool.GetXmlNode(root, "Details|Detail|CaliContainerIDs|CaliContainerID"); node != null && node.Name == "CaliContainerID"; node = node.NextSibling)
            {
                String value = XmlTool.ReadXmlNode(node, null);

                if (!string.IsNullOrEmpty(value))
                {
                    _caliContainerIDs.Add(XmlConvert.ToGuid(value));
                }
            }

            return true;
        }

        #region IEquatable<StandardDetail> Members

        /// <summary>
        /// Beyond the name and version match, the lists must share at least one container ID.
        /// Parent names are compared only when both parents exist, and a missing parent is traced.
        /// other must not be null.
        /// </summary>
        public bool Equals(StandardDetail other)
        {
            //For Standards, we need to Match ParentStandard.Name and Version
            //Standard detail version is 16.1, parent standard is ISOcoated_v2_300_bas
            //this should match

            if (this.ParentStandard != null && other.ParentStandard != null)
                if (this.ParentStandard.Name != other.ParentStandard.Name)
                    return false;

            return (Equals(other.Version, other.CaliContainerIDs));
        }

        /// <summary>
        /// Version comparison is exact string equality. Then any ID of this list found in
        /// caliContainerIds gives true. Example: {A,B} against {B,C} is true, and an empty list on
        /// either side is false.
        /// </summary>
        public bool Equals(string version, List<Guid> caliContainerIds)
        {
            if (version != Version)
                return false;

            return this.CaliContainerIDs.Exists(x => caliContainerIds.Contains(x));
        }

        #endregion

        #region ICaliContainerIDsContainer Members

        /// <summary>
        /// Exposes the live list without a copy, so adding or removing IDs while a caller
        /// enumerates it makes List&lt;T&gt; throw.
        /// </summary>
        IEnumerable<Guid> ICaliContainerIDsContainer.CaliContainerIDs 
        {
            get
            {
                return this._caliContainerIDs;
            }
        }

        bool ICaliContainerIDsContainer.ContainsCaliContainer(Guid caliContainerId)
        {
            return this._caliContainerIDs.Contains(caliContainerId);
        }

        void ICaliContainerIDsContainer.AddCaliContainer(Guid caliContainerId)
        {
            AddCaliContainerToDetail(caliContainerId);
        }

        void IDetail.AddCaliContainer(Guid caliContainerId)
        {
            AddCaliContainerToDetail(caliContainerId);
        }

        /// <summary>
        /// Both interface Add methods come here: the ID is appended even if already present and
        /// always becomes the default.
        /// </summary>
        private void AddCaliContainerToDetail(Guid caliContainerId)
        {
            this._caliContainerIDs.Add(caliContainerId);
            this._defaultCaliContainerID = caliContainerId;
        }

        /// <summary>
        /// Skips IDs already present, and each newly added ID becomes the default in turn. Example:
        /// list {A} with input {A,B,C} gives {A,B,C} with default C. Input {A} alone leaves the
        /// default unchanged.
        /// </summary>
        void ICaliContainerIDsContainer.AddCaliContainerRange(IEnumerable<Guid> caliContainerIds)
        {
            foreach (Guid caliContainerId in caliContainerIds)
            {
                if (!this._caliContainerIDs.Contains(caliContainerId))
                {
                    this._caliContainerIDs.Add(caliContainerId);
                    this._defaultCaliContainerID = caliContainerId;
                }
            }
        }

        /// <summary>
        /// Removes one occurrence only; DefaultCaliContainerID keeps its value even when it names
        /// the removed ID.
        /// </summary>
        void ICaliContainerIDsContainer.RemoveCaliContainer(Guid caliContainerId)
        {
            this._caliContainerIDs.Remove(caliContainerId);
        }

        /// <summary>
        /// Empties the list but leaves DefaultCaliContainerID as it was.
        /// </summary>
        void ICaliContainerIDsContainer.ClearCaliContainers()
        {
            this._caliContainerIDs.Clear();
        }

        /// <summary>
        /// Counts duplicate entries separately, since the Add methods can append the same ID twice.
        /// </summary>
        public int GetCaliContainersCount()
        {
            return this._caliContainerIDs.Count;
        }

        #endregion
    }
}
