/*
 * Holds one detail record of a spot colour: input path, selected colour, CaliProperties, version
 * and activation state. It links to its parent both by SpotColorGuid and by the SpotColor
 * reference, and to containers through a set of DBSpotColorDetailsCaliContainer rows. The Guid and
 * reference links are set independently, so keeping them in step is up to the caller. Several
 * properties are tagged to be ignored under DuplicateCompare or given fixed literals under
 * insert-script generation, while the getters always return the stored fields.
 */
using DBBraraNex5_0_0.GeneratorAttributes;
using System;
using System.Collections.Generic;

namespace DBBraraNex5_0_0
{
    public class DBSpotColorDetails : IDBSpotColorDetails, IGetID
    {
        private Guid _iD;
        public virtual Guid ID { get => _iD; set => _iD = value; }

        /// <summary>
        /// Non-nullable, so an unset creator reads as Guid.Empty rather than null, unlike
        /// DBSpotColor.Creator.
        /// </summary>
        private Guid _creator;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'BD1A98C5-4DF2-4A41-A79B-553FB8938B34'")]
        public virtual Guid Creator { get => _creator; set => _creator = value; }

        private string _inputPath;
        [IgnoreColumn4UseCase("DuplicateCompare")]
        public virtual string InputPath { get => _inputPath; set => _inputPath = value; }

        private string _selectedSpotColor;
        [IgnoreColumn4UseCase("DuplicateCompare")]
        public virtual string SelectedSpotColor { get => _selectedSpotColor; set => _selectedSpotColor = value; }

        private string _caliProperties;
        public virtual string CaliProperties { get => _caliProperties; set => _caliProperties = value; }

        private string _version;
        public virtual string Version { get => _version; set => _version = value; }

        private string _activationStatus;
        [IgnoreColumn4UseCase("DuplicateCompare"), UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'Deactivated'")]
        public virtual string ActivationStatus { get => _activationStatus; set => _activationStatus = value; }

        private string _spotSetType;
        [IgnoreColumn4UseCase("DuplicateCompare")]
        public virtual string SpotSetType { get { return _spotSetType; } set { _spotSetType = value; } }

        /// <summary>
        /// Parent link as a Guid; SpotColor below is the matching object reference, and setting one
        /// does not change the other.
        /// </summary>
        private Guid _spotColorGuid;
        public virtual Guid SpotColorGuid { get => _spotColorGuid; set => _spotColorGuid = value; }
        private IDBSpotColor _spotColor;
        public virtual IDBSpotColor SpotColor { get => _spotColor; set => _spotColor = value; }

        /// <summary>
        /// Starts null until a set is assigned.
        /// </summary>
        private ISet<DBSpotColorDetailsCaliContainer> _spotColorDetailsCaliContainer;
        public virtual ISet<DBSpotColorDetailsCaliContainer> SpotColorDetailsCaliContainer { get => _spotColorDetailsCaliContainer; set => _spotColorDetailsCaliContainer = value; }

        /// <summary>
        /// Not virtual, unlike most members here, so derived types cannot override it; when unset
        /// it reads as Guid.Empty.
        /// </summary>
        Guid _DefaultCaliContainerIDGuid;
        [IgnoreColumn4UseCase("DuplicateCompare")]
        public Guid DefaultCaliContainerIDGuid { get => _DefaultCaliContainerIDGuid; set => _DefaultCaliContainerIDGuid = value; }
        private string _accountName;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "''")]
        public string AccountName { get { return _accountName; } set { _accountName = value; } }

        private string _installationVersion;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'REPLACEME_INSVER'")]
        public string InstallationVersion { get { return _installationVersion; } set { _installationVersion = value; } }
        private DateTime? _installationDate;
        [IgnoreColumn4UseCase("UpdateManager_InsertScriptGeneration")]
        public DateTime? InstallationDate { get { return _installationDate; } set { _installationDate = value; } }

        /// <summary>
        /// Explicit IGetID member over the same _iD, so both views read the same stored value,
        /// though an override of ID is bypassed when called through IGetID.
        /// </summary>
        Guid IGetID.ID { get => _iD; set { _iD = value; } }

        /// <summary>
        /// Joins the type name, ID, SelectedSpotColor and InputPath with spaces; null strings
        /// become empty, so a detail with only an ID prints with two trailing spaces.
        /// </summary>
        public override string ToString()
        {
            return this.GetType().ToString() + " " + _iD.ToString() + " " + this._selectedSpotColor + " " + this._inputPath;
        }
    }
}
