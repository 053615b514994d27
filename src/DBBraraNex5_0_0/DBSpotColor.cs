/*
 * Describes a spot colour by name and description and owns a set of DBSpotColorDetails records.
 * Creator, InstallationVersion and AccountName carry attributes that pair the insert-script use
 * case with fixed literals; the getters still return the stored fields.
 */
using DBBraraNex5_0_0.GeneratorAttributes;
using System;
using System.Collections.Generic;

namespace DBBraraNex5_0_0
{
    public class DBSpotColor : IDBSpotColor, IGetID
    {
        private Guid _iD;
        public virtual Guid ID { get => _iD; set => _iD = value; }
        private string _name;
        public virtual string Name { get => _name; set => _name = value; }
        private string _description;
        public virtual string Description { get => _description; set => _description = value; }

        /// <summary>
        /// Nullable, so a colour may have no context; Creator is nullable here too, whereas
        /// DBSpotColorDetails.Creator is not.
        /// </summary>
        private Guid? _contextID;
        public Guid? ContextID { get => _contextID; set => _contextID = value; }
        private Guid? _creator;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'BD1A98C5-4DF2-4A41-A79B-553FB8938B34'")]
        public Guid? Creator { get => _creator; set => _creator = value; }
        private string _installationVersion;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'REPLACEME_INSVER'")]
        public string InstallationVersion { get { return _installationVersion; } set { _installationVersion = value; } }
        private string _accountName;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "''")]
        public string AccountName { get { return _accountName; } set { _accountName = value; } }

        /// <summary>
        /// Starts null, unlike the sets in DBPrinterType, so callers assign a set before adding
        /// details to it.
        /// </summary>
        private ISet<DBSpotColorDetails> _spotColorDetails;
        public virtual ISet<DBSpotColorDetails> SpotColorDetails { get => _spotColorDetails; set => _spotColorDetails = value; }

        /// <summary>
        /// Explicit IGetID implementation over the same _iD; calls made through IGetID use this
        /// member, so an override of the virtual ID in a derived type is not seen through the
        /// interface.
        /// </summary>
        Guid IGetID.ID { get => _iD; set { _iD = value; } }

    }
}
