/*
 * Implements the job creator's system database. It builds one connection string, then derives from
 * it a local GUI database object and a separate processing object. The GUI object serves both the
 * GUI and common interfaces. GetInstalationPath reads a stored path through the common interface.
 * After CleanUp drops the GUI object, DBGUI and DBCommon return null and GetInstalationPath
 * returns an empty string.
 */
using System;
using QUARORIO.Db;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.CPTypes.Types;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.DB;
using System.Collections;

namespace QUARORIO.JobCreator
{
    [ComVisible(false)]
    class JCSystemDB : QUARORIO.CPTypes.System.ICPDatabase
    {

        /// <summary>
        /// The single connection string shared by _db, _dbProcessing and Maintenance, so all three
        /// address the same database.
        /// </summary>
        private readonly QUARORIO.CPTypes.DB.ConnectionStringBase _connectionString = new QUARORIO.CPTypes.DB.QUARORIOConnectString();
        private DbLocalGUI _db;
        private IDbProcessing _dbProcessing;

        public JCSystemDB()
        {
            _db = new DbLocalGUI(_connectionString);
            _dbProcessing = DbLightExternalPortal.CreateDbLocalProcessing(_connectionString);
        }

        /// <summary>The connection the job creator's database views use.</summary>
        public QUARORIO.CPTypes.DB.ConnectionStringBase ConnectionString
        {
            get { return _connectionString; }
        }

        public QUARORIO.CPTypes.DB.IDbMaintenance Maintenance
        {
            // Fetched from the pool manager on every get instead of being cached in a field.
            get { return DbConnectionPoolManager.GetMaintenance(_connectionString); }
        }

        #region ISystemDB Members

        public IDbGUI DBGUI
        {
            get
            {
                return _db;
            }
        }

        public IDbCommon2 DBCommon
        {
            get
            {
                // Same instance as DBGUI, exposed under the common interface.
                return _db;
            }
        }

        public IDbClientServerActions DBClientServer
        {
            get
            {
                return null;
            }
        }

        public Db.IDBEntities Entities
        {
            get
            {
                // Dereferences _db directly, so reading this after CleanUp throws a
                // NullReferenceException.
                return _db.Entities;
            }
        }

        public IDbProcessing DBProcessing
        {
            get { return _dbProcessing; }
        }

        public GUIControlingElement[] GetImageTypes(Guid filePatternID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public GUIControlingElement[] GetPatterns(Guid imageTypeID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public SortedList GetNativeTypes()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public PrinterProperties[] GetAllQueues(ref bool bSuccess)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region ICPDatabase Members

        public string GetInstalationPath()
        {
            // Covers the state after CleanUp, when DBCommon is null.
            if (DBCommon == null) return "";

            string sPath = string.Empty;
            // A failed read also yields an empty string, so callers cannot tell a missing entry
            // from a cleared database.
            if (!((IDbCommon)DBCommon).ReadDbInfo("CPPathVariable", "*FileSystem*", out sPath)) return "";
            
            return sPath;
        }

        public void CleanUp()
        {
            // Only _db is released; _dbProcessing keeps its instance.
            _db = null;
        }
        #endregion
    }
}
