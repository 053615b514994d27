/*
 * Holds one versioned detail of a standard: Processing, ICC, MX, MXN and MXNProfile strings, a
 * spot colour set, CaliProperties and activation state. It has a back link to its IDBStandard both
 * by StandardGuid and by reference. It also points to a default IDBPrinterCaliContainer by Guid
 * and by reference, and owns a set of DBStandardDetailsCaliContainers join rows. Each Guid and
 * reference pair is set independently, so the caller keeps them consistent. Attributes mark
 * several columns as ignored for DuplicateCompare or as fixed literals for insert-script
 * generation.
 */
using DBBraraNex5_0_0.GeneratorAttributes;
using System;
using System.Collections.Generic;

namespace DBBraraNex5_0_0
{
    public class DBStandardDetails : IDBStandardDetails, IGetID
    {
        private Guid _iD;
        public virtual Guid ID { get { return _iD; } set { _iD = value; } }

        private Guid _creator;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'BD1A98C5-4DF2-4A41-A79B-553FB8938B34'")]
        public virtual Guid Creator { get => _creator; set => _creator = value; }

        private string _processing;
        public virtual string Processing { get => _processing; set => _processing = value; }
        private string _iCC;
        [IgnoreColumn4UseCase("DuplicateCompare")]
        public virtual string ICC { get => _iCC; set => _iCC = value; }
        private string _mX;
        [IgnoreColumn4UseCase("DuplicateCompare")]
        public virtual string MX { get { return _mX; } set { _mX = value; } }
        private int _dotProofFor1Bit;
        public virtual int DotProofFor1Bit { get { return _dotProofFor1Bit; } set { _dotProofFor1Bit = value; } }
        private string _spotcolorSet;
        public virtual string SpotcolorSet { get => _spotcolorSet; set => _spotcolorSet = value; }
        private string _caliProperties;
        public virtual string CaliProperties { get => _caliProperties; set => _caliProperties = value; }
        private string _version;
        public virtual string Version { get => _version; set => _version = value; }
        private string _activationStatus;
        [IgnoreColumn4UseCase("DuplicateCompare"), UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'Deactivated'")]
        public virtual string ActivationStatus { get => _activationStatus; set => _activationStatus = value; }

        /// <summary>
        /// Guid half of the default container link; DefaultPrinterCaliContainer below is the object
        /// half and is not updated by this setter.
        /// </summary>
        private Guid _defaultCaliContainerIDGuid;
        [IgnoreColumn4UseCase("DuplicateCompare")]
        public virtual Guid DefaultCaliContainerIDGuid { get => _defaultCaliContainerIDGuid; set => _defaultCaliContainerIDGuid = value; }

        private IDBPrinterCaliContainer _defaultPrinterCaliContainer;
        public virtual IDBPrinterCaliContainer DefaultPrinterCaliContainer {  get => _defaultPrinterCaliContainer; set => _defaultPrinterCaliContainer = value; }

        /// <summary>
        /// Starts null until a set is assigned.
        /// </summary>
        private ISet<DBStandardDetailsCaliContainers> _standardDetailsCaliContainers;
        public virtual ISet<DBStandardDetailsCaliContainers> StandardDetailsCaliContainers { get => _standardDetailsCaliContainers; set => _standardDetailsCaliContainers = value; }

        /// <summary>
        /// ToString reads Standard.Name, so this reference, and not only StandardGuid, must be set
        /// before ToString is called.
        /// </summary>
        private IDBStandard _standard;
        public virtual IDBStandard Standard { get => _standard; set => _standard = value; }

        private Guid _standardGuid;
        public virtual Guid StandardGuid { get => _standardGuid; set => _standardGuid = value; }

        /// <summary>
        /// MXN and MXNProfile are not virtual, unlike the members above, so derived types cannot
        /// override them.
        /// </summary>
        private string _mxn;
        public string MXN { get => _mxn; set => _mxn = value; }
        private string _mxnProfile;
        public string MXNProfile { get => _mxnProfile; set => _mxnProfile = value; }
        private string _accountName;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "''")]
        public string AccountName { get { return _accountName; } set { _accountName = value; } }

        private string _installationVersion;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'REPLACEME_INSVER'")]
        public string InstallationVersion { get { return _installationVersion; } set { _installationVersion = value; } }
        private DateTime? _installationDate;
        [IgnoreColumn4UseCase("UpdateManager_InsertScriptGeneration")]
        public DateTime? InstallationDate { get { return _installationDate; } set { _installationDate = value; } }

        Guid IGetID.ID { get => _iD; set { _iD = value; } }

        /// <summary>
        /// Returns the type name, ID, the parent standard's Name and Version joined by spaces; with
        /// Standard null, reading _standard.Name throws NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            return this.GetType().ToString() + " " + this._iD.ToString() + " " + this._standard.Name + " " + this._version;
        }
    }
}
