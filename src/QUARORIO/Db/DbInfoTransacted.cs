/*
 * Reads and writes the info title and detail entries through DbUtil, opening a fresh access scope
 * from the factory for every call. Each operation is a lambda handed to TransactionRepeater.Run
 * together with false. Reads use a read-only access, and writes use a transaction that is
 * committed only when DbUtil.WriteInfo succeeds. The three version properties build on ReadDbInfo
 * and turn the stored text into a Version. The cache properties wrap this object either in a
 * DbInfoCache or in a pass-through reader that goes to the database on every call.
 */
using System;
using System.Collections.Generic;
using BT = QUARORIO.BasicTools;
using QUARORIO.Db.EntityCache;

using CP = QUARORIO.Caching;
using QUARORIO.Util;

namespace QUARORIO.Db
{
	/// <summary>Wrapper for QUARORIO database access to organisational table.</summary>
	internal class DbInfoTransacted : IDbInfo, IDbInfoDetails, IDbReadInfo
	{
        // -------------------------------------------------------------- constants
        private const string LOW_VERSION_STR = "0.0.0.0";
        /// <summary>
        /// Title under which the three version keys below are stored.
        /// </summary>
        private const string VERSION_INFO_STR = "VersionInfo";
        private const string DB_VERSION_STR = "DbVersion";
        private const string DB_VERSION_WFSYNC_STR = "DbVersionWfSync";
        private const string CP_VERSION_STR = "ColorProofVersion";

        // --------------------------------------------------------------- members
        private readonly DbAccessFactory _factory;
        private readonly QUARORIO.Util.Interfaces.IPathTranslate _pathTranslator;

        // --------------------------------------------------------------- interface
        public DbInfoTransacted(DbAccessFactory factory)
        {
            _factory = factory;
            // The translator comes from the same factory and is passed to the info and detail
            // reads; title listing and FindDbInfo do not use it.
            _pathTranslator = UtilityFactory.GetPathTranslator(factory);
        }

        // ------------------------------------------------------- implementation: IDbInfo
		bool IDbInfo.ReadDbInfo(string id, string key, out string value)
		{
			// The lambda fills its own out parameter and returns DbUtil's result; Run hands both
			// back, so the access is disposed before the caller sees the value.
			return TransactionRepeater.Run<bool, string>(
                false,
                out value,
                (out string localValue) =>
                {
                    using (IDbCustomizeableReadonly dbAccess = _factory.BeginReadOnlyAccess())
                    {
                        return DbUtil.ReadInfo(dbAccess, _pathTranslator, id, key, out localValue);
                    }
                });
		}

        bool IDbInfo.ReadAllDetails(string key, out IDictionary<string, string> value, out IDictionary<Guid, string> ids)
		{
			return TransactionRepeater.Run<bool, IDictionary<string, string>, IDictionary<Guid, string>>(
                false,
                out value, out ids,
                (out IDictionary<string, string> localValue, out IDictionary<Guid, string> localIds) =>
                {
                    using (IDbCustomizeableReadonly dbAccess = _factory.BeginReadOnlyAccess())
                    {
                        return DbUtil.ReadAllDetails(dbAccess, _pathTranslator, key, out localValue, out localIds);
                    }
                });
		}

        bool IDbInfo.ReadAllTitles(out List<string> value)
		{
			return TransactionRepeater.Run<bool, List<string>>(
                false,
                out value,
                (out List<string> localValue) =>
                {
                    using (IDbCustomizeableReadonly dbAccess = _factory.BeginReadOnlyAccess())
                    {
                        return DbUtil.ReadAllTitles(dbAccess, out localValue);
                    }
                });
		}

        bool IDbInfo.FindDbInfo(string id, string valueToFind, out string key, out string value)
        {
			return TransactionRepeater.Run<bool, string, string>(
                false,
                out key, out value,
                (out string localKey, out string localValue) =>
                {
                    using (IDbCustomizeableReadonly dbAccess = _factory.BeginReadOnlyAccess())
                    {
                        return DbUtil.FindInfo(dbAccess, id, valueToFind, out localKey, out localValue);
                    }
                });
        }

        bool IDbInfo.WriteDbInfo(string id, string key, string value)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                // Commit is reached only after a successful write; on failure the method returns
                // false and leaves the using block without committing.
                using (IDbCommitableModify dbAccess = _factory.BeginTransaction())
                {
                    if (!DbUtil.WriteInfo(dbAccess, id, key, value))
                    {
                        return false;
                    }
                    dbAccess.Commit();
                }
                return true;
            });
        }

        // ------------------------------------------------------- implementation: IDbReadInfo
        bool IDbReadInfo.ReadDbInfo(string id, string key, out string value)
        {
            // Explicit interface members can only be called through the interface, hence the cast
            // to reach the IDbInfo implementation.
            return ((IDbInfo)this).ReadDbInfo(id, key, out value);
        }

        // ------------------------------------------------ implementation: IDbInfoDetails
        Caching.IDbInfoCache IDbInfoDetails.CreateDbInfoCache
        {
            get
            {
                // Each read of the property builds a new cache bound to this object; nothing is
                // shared between two reads.
                return new DbInfoCache(this);
            }
        }

        Caching.IDbInfoCache IDbInfoDetails.CreateNonCachingDbInfo
        {
            get
            {
                return new NoncachingIDbInfoCache(this);
            }
        }

        Version IDbInfoDetails.CpVersion
        {
            get
            {
                try
                {
                    String val = LOW_VERSION_STR;
                    if (((IDbInfo)this).ReadDbInfo(VERSION_INFO_STR,
                        CP_VERSION_STR, out val))
                    {
                        return new Version(val);
                    }
                }
                catch (Exception) { }
                return null;
            }
        }

        Version IDbInfoDetails.DbVersion
        {
            get
            {
                try
                {
                    String val = LOW_VERSION_STR;
                    if (((IDbInfo)this).ReadDbInfo(VERSION_INFO_STR,
                        DB_VERSION_STR, out val))
                    {
                        return new Version(val);
                    }
                }
                catch (Exception) { }
                return null;
            }
        }

        Version IDbInfoDetails.DbWfSyncVersion
        {
            get
            {
                try
                {
                    string val = LOW_VERSION_STR;
                    if (((IDbInfo)this).ReadDbInfo(VERSION_INFO_STR,
                        DB_VERSION_WFSYNC_STR, out val))
                    {
                        return new Version(val);
                    }
                }
                catch (Exception) { }
                return null;
            }
        }

        /// <summary>
        /// Satisfies the cache interface without caching: each ReadDbInfo goes straight to the
        /// wrapped reader, so every call hits the database.
        /// </summary>
        private class NoncachingIDbInfoCache : Caching.IDbInfoCache, IDbReadInfo
        {
            // --------------------------------------------------------------- members
            private readonly IDbReadInfo _dbInfo;

            public NoncachingIDbInfoCache(IDbReadInfo dbInfo)
            {
                _dbInfo = dbInfo;
            }

            #region IDbInfoCache Members

            public Boolean ReadDbInfo(string titleKey, string detailKey, out string value)
            {
                return _dbInfo.ReadDbInfo(titleKey, detailKey, out value);
            }

            /// <summary>
            /// Nothing is held between rounds, so there is nothing to reset.
            /// </summary>
            void Caching.IDbInfoCache.NextRound()
            {
            }

            #endregion
        }
    }
}
