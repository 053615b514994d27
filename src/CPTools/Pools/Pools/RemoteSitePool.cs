/*
 * Keeps an in-memory list of remote sites, loaded lazily from the database's XML and guarded by a
 * single lock. Reads go through the Sites property, which loads on first use, and Refresh replaces
 * the list with a fresh load. Updates and removals write to the database first and change the list
 * only when that write succeeds, so a failed save leaves the cached list as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The remote sites (where proof jobs are sent), read from the database once and kept in step
    /// with it on every change.
    /// </summary>
    public class RemoteSitePool : IRemoteSitePool
    {
        private readonly IDbCommon _db;
        private readonly object _lock = new object();
        private List<IGMGRemoteSite> _sites;

        public RemoteSitePool(IDbCommon db)
        {
            _db = db;
        }

        private List<IGMGRemoteSite> Sites
        {
            get
            {
                // Monitor locks are reentrant, so the public methods can read Sites while already
                // holding _lock.
                lock (_lock)
                {
                    if (_sites == null)
                        _sites = Load();
                    return _sites;
                }
            }
        }

        /// <summary>
        /// Every RemoteSite element of the stored XML, whatever element encloses them.
        /// </summary>
        private List<IGMGRemoteSite> Load()
        {
            var sites = new List<IGMGRemoteSite>();
            string xml = string.Empty;
            // A failed read or empty XML gives an empty list, and that list is cached, so nothing
            // is reloaded until Refresh.
            if (!_db.GetRemoteSites(ref xml) || string.IsNullOrEmpty(xml))
                return sites;
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlNode node in doc.SelectNodes("//RemoteSite"))
            {
                var site = new QUARORIORemoteSite();
                // Elements whose SetXml returns false are skipped, so one bad element does not
                // drop the others.
                if (site.SetXml(node.OuterXml))
                    sites.Add(site);
            }
            return sites;
        }

        /// <summary>
        /// Reads the sites from the database again, after another program changed them.
        /// </summary>
        public void Refresh()
        {
            lock (_lock)
                _sites = Load();
        }

        public IGMGRemoteSite[] GetAllRemoteSites()
        {
            // The array is a snapshot, so callers can iterate it without holding the lock while
            // the list changes.
            lock (_lock)
                return Sites.ToArray();
        }

        public IGMGRemoteSite GetRemoteSite(Guid id)
        {
            lock (_lock)
                return Sites.FirstOrDefault(s => s.ID == id);
        }

        public IGMGRemoteSite GetRemoteSiteByName(string name)
        {
            lock (_lock)
                return Sites.FirstOrDefault(s => s.Name == name);
        }

        /// <summary>
        /// Stores a new or changed site in the database, then in the pool.
        /// </summary>
        public IQuarorioResult UpdateRemoteSitePool(IGMGRemoteSite remoteSite)
        {
            lock (_lock)
            {
                // An index of -1 marks a new site; the database call is told whether the ID was
                // already listed.
                int index = Sites.FindIndex(s => s.ID == remoteSite.ID);
                if (!_db.UpdateRemoteSite(remoteSite.GetXml(), index >= 0))
                    return QuarorioResultFactory.GetCustomError("The remote site " + remoteSite.Name + " could not be saved.");
                // The pool keeps the Clone result rather than the caller's reference.
                var copy = (IGMGRemoteSite)remoteSite.Clone();
                if (index >= 0)
                    Sites[index] = copy;
                else
                    Sites.Add(copy);
                return QuarorioResultFactory.GetSuccess();
            }
        }

        public IQuarorioResult RemoveRemoteSite(Guid id)
        {
            lock (_lock)
            {
                if (!_db.RemoveRemoteSite(id))
                    return QuarorioResultFactory.GetCustomError("The remote site could not be removed.");
                // If the ID was not cached this removes nothing, but the call still reports
                // success because the database removal succeeded.
                Sites.RemoveAll(s => s.ID == id);
                return QuarorioResultFactory.GetSuccess();
            }
        }
    }
}
