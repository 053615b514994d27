using System;
using BasicTools.Network;
using QUARORIO.CPTypes.Repository;
using QUARORIO.CPTypes.System;

using BasicTools.Version;
using BasicTools.Logging;

namespace QUARORIO.CP.ConsistencyCheck
{
	public class DatabaseCheck : ConsistencyCheckBase, IConsistencyCheck
	{
        private ICPDatabase _database;

        private const string VERSION_INFO_STR = "VersionInfo";
        private const string DB_VERSION_STR = "DbVersion";
        
		public DatabaseCheck(ICPDatabase database) : base()
		{
            _database = database;
		} 

        public DatabaseCheck(IConsistencyCheckEnvironment env) : base(env)
        {
            _database = Environment.Database;
        }

        internal override int GetNumberOfItems()
        {
            // Matches the two steps in DoCheck, the database step and the repository step,
            // although neither step reports progress.
            return 2;
        }

        #region checkstuff

        protected override void DoCheck()
        {
            // The database version is checked first. An exception in this step ends the run before
            // the repository is checked.
            CheckDatabase();

            CheckRepository();
        }

        private void CheckRepository()
        {
            //if we dont have the net connection ans internet connection check need to be performed
            // check if we do not have a proper repository file
            if (InternetConnectionCheck.IsInternetConnectionAvailable() == true)
                return;

            // Both file names come from the database, so they depend on the database that is
            // connected.
            string zipRepositoryName = RepositoryFile.GetZipRepositoryFileName(this._database);
            string pkgRepositoryName = RepositoryFile.GetPkgRepositoryFileName(this._database);

            bool filePresent = false;

            //check if we have any zip file in the updatefolder
            if (System.IO.File.Exists(System.IO.Path.Combine(
                this.Environment.Defaults.ColorProofUpdateCenterFileUpdateSourceFolder, zipRepositoryName)) == true)
                return;

            //check if we have any pkg file in the updatefolder
            if (System.IO.File.Exists(System.IO.Path.Combine(
                this.Environment.Defaults.ColorProofUpdateCenterFileUpdateSourceFolder, pkgRepositoryName)) == true)
                return;

            // if the update presource folder is not same as default, we have search the default folder  for a suitable 
            // repository file
            if (this.Environment.Defaults.ColorProofUpdateCenterFileUpdateSourceFolder
                != this.Environment.Defaults.DefaultRepositoryPath)
            {
                //check if we have any zip file in the default folder
                if (System.IO.File.Exists(System.IO.Path.Combine(
                    this.Environment.Defaults.DefaultRepositoryPath, zipRepositoryName)) == true)
                    return;

                //check if we have any pkg file in the default folder
                if (System.IO.File.Exists(System.IO.Path.Combine(
                    this.Environment.Defaults.DefaultRepositoryPath, pkgRepositoryName)) == true)
                    return;
            }

            // The message uses the package name without its extension, even when the zip file was
            // the one that was looked for.
            ConsistencyInfoItem linfo = new ConsistencyInfoItem(Guid.Empty, new ConsistencyCheckRepositoryItem(),
                string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_Repository_NotFound, System.IO.Path.GetFileNameWithoutExtension(pkgRepositoryName)),
                null, ItemTargetType.None);
            AddItem(linfo);
            Inconsistencies++;
            OnInconsistentChanged();
        }

        /// <summary>
        ///  checks if the connected database is consistent with ColorProof
        /// </summary>
        private void CheckDatabase()
        {
            VersionReader verReader = new VersionReader();
            Version dbVersion = this._database.Entities.DbInfo.CpVersion;

            // A database version that is not supported becomes one inconsistency, with the version
            // shown in the message.
            if (verReader.IsDatabaseValid(dbVersion) == false)
            {
                ConsistencyInfoItem linfo = new ConsistencyInfoItem(Guid.Empty, null,
                string.Format( Localized.Resources.Properties.Resources.DatabaseConcistencyCheckVersion_Message, dbVersion),
                null, ItemTargetType.Normal);
                AddItem(linfo);
                Inconsistencies++;
                OnInconsistentChanged();
            }

           
        }
        #endregion
	}
}
