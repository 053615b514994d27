/*
 * Caches per-job info values from the database in a two-level dictionary: job designator, then
 * key, then value string. Init rebuilds this cache under a lock from ReadAllTitles and
 * ReadAllDetails. It also fills _idMap, which maps row Guids to keys, and subscribes to the update
 * collector's event. When the collector reports changed IDs, the handler maps each ID to a key,
 * finds the first cached job that holds the key, and rereads that single value from the database.
 * ReadInfo serves values from the cache and falls back to the database. WriteInfo updates the
 * cache and writes through to the database, skipping the write when the cached value is unchanged.
 */
using System;
using BasicTools.Logging;

using System.Collections.Generic;
using QUARORIO.Db;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.SystemImpl
{
    /// <summary>
    /// Im modell der key fuer eintraege in der table ID/Key/ValueStr
    /// Die ID ist immer der job designator (z.b. MGODKPM2) also der eindeutige Jobidentifier (base64)
    /// </summary>

    [Log("InfoTable")]
    public class InfoTablePool : global::BasicTools.TraceBase<InfoTablePool>, QUARORIO.CPTypes.System.IInfoTablePool
    {
        #region Members

        private readonly IDbCommon2 _db;
        /// <summary>
        /// Row Guid to info key. Init only adds or overwrites entries and never clears this map, so
        /// Guids from earlier loads stay in it.
        /// </summary>
        private readonly Dictionary<System.Guid, string> _idMap = new Dictionary<System.Guid, string>();

        /// <summary>
        /// Null until Init runs; while it is null, ReadInfo and WriteInfo go straight to the
        /// database.
        /// </summary>
        Dictionary<string /*jobDesignator*/ , Dictionary<string /*key*/ , string /*valueStr*/ >> _tableInfos;
        ICPUpdatesCollector _updatesCollector;

        #endregion

        public InfoTablePool(IDbCommon2 db, ICPUpdatesCollector updatesCollector)
        {
            _updatesCollector = updatesCollector;
            _db = db;
        }

        /// <summary>
        /// Refreshes the local cache of Table Information
        /// </summary>
        public IQuarorioResult Init()
        {
            try
            {
                lock (this)
                {
                     // A fresh dictionary replaces the old cache, so jobs missing from this load
                     // drop out of it.
                     _tableInfos = new Dictionary<string /*jobDesignator*/, Dictionary<string /*key*/, string /*valueStr*/>>();
                    var allTables = new List<string>();
                    _db.ReadAllTitles(out allTables);

                    // Both maps are filled as out by every ReadAllDetails call and copied out
                    // right after it, so each job takes only what that call left in them.
                    IDictionary<string, string> strMap1 = new Dictionary<string, string>();
                    IDictionary<System.Guid, string> strMap2 = new Dictionary<System.Guid, string>();

                    foreach (var jobDesignator in allTables)
                    {
                        // A job whose ReadAllDetails call returns false is left out of the cache,
                        // and its reads then fall back to the database.
                        if (_db.ReadAllDetails(jobDesignator, out strMap1, out strMap2))
                        {
                            var dic = new Dictionary<string /*key*/, string /*valueStr*/>();
                            foreach (var item in strMap1)
                            {
                                dic.Add(item.Key, item.Value);
                            }

                            // A designator listed twice makes Add throw. The catch below returns
                            // an error, leaving the cache partly filled and the event not
                            // subscribed.
                            _tableInfos.Add(jobDesignator, dic);

                            foreach (KeyValuePair<Guid, string> kvp in strMap2)
                            {
                                // If the same Guid appears under several jobs, the job read last
                                // decides its key.
                                if (_idMap.ContainsKey(kvp.Key))
                                {
                                    _idMap[kvp.Key] = kvp.Value;
                                }
                                else
                                {
                                    _idMap.Add(kvp.Key, kvp.Value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return QuarorioResultFactory.GetErrorFromException(e);
            }

            // Subscribes on every successful Init; an earlier subscription is removed first, so
            // the handler runs once per notice.
            if (_updatesCollector != null)
            {
                _updatesCollector.UpdatesInfoDetailsEvent -= UpdatesCollector_UpdatesInfoDetailsEvent;
                _updatesCollector.UpdatesInfoDetailsEvent += UpdatesCollector_UpdatesInfoDetailsEvent;
            }
            return QuarorioResultFactory.GetSuccess(); 
        }


        /// <summary>
        /// Updates the cache.
        /// </summary>
        /// <param name="updateIDs"></param>
        /// <param name="fullRefresh"></param>
        void UpdatesCollector_UpdatesInfoDetailsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // fullRefresh is not looked at. Each item is handled on its own, and an exception on
            // one item is logged without stopping the rest.
            foreach (var updateItem in updateIDs)
            {
                try
                {
                    // get key for the local cache from the id
                    if (_idMap.ContainsKey(updateItem.ID))
                    {
                        var key = _idMap[updateItem.ID];
                        var jobDesignator = string.Empty;

                        // Linear search for the first job whose entries contain the key; if no job
                        // has it, jobDesignator stays empty.
                        foreach (var kvp1 in _tableInfos)
                        {
                            foreach (var kvp2 in kvp1.Value)
                            {
                                if (kvp2.Key == key)
                                {
                                    jobDesignator = kvp1.Key;
                                    break;
                                }
                            }
                            if (!string.IsNullOrEmpty(jobDesignator))
                                break;
                        }
                        var valueStr = string.Empty;

                        // update from db
                        if (!_db.ReadDbInfo(jobDesignator, key, out valueStr))
                        {
                            Logging.Log($"InfoTablePool not correct updated (1). {jobDesignator} {key}");
                        }
                        else
                        {
                            // Only the first matching job is refreshed; another job holding the
                            // same key keeps its old cached value.
                            _tableInfos[jobDesignator][key] = valueStr; // update cache
                        }
                    }
                    else
                    {
                        Logging.Log($"InfoTablePool not correct updated (2). {updateItem.ID}");
                    }
                }
                catch (Exception e)
                {
                    Logging.LogException(e);
                }
            }
        }

        /// <summary>
        /// Reads a value string of a particular job and key.
        /// </summary>
        public IQuarorioResult ReadInfo(string id, string key, out string valueStr)
        {
            Dictionary<string, string> values = null;
            // A cache hit needs both the job and a non-null value. Otherwise, including before
            // Init, the value comes from the database and is not stored in the cache.
            if (_tableInfos?.TryGetValue(id, out values) == true && values != null)
            {
                string value;
                if (values.TryGetValue(key, out value) && value != null)
                {
                    valueStr = value;
                    return QuarorioResultFactory.GetSuccess();
                }
            }

            // On a database miss the out value is set to empty and a DataNotAvailable error is
            // returned.
            if (!_db.ReadDbInfo(id, key, out valueStr))
            {
                valueStr = string.Empty;
                Trace(TraceLevels.Error,
					((("InfoTablePool: Info not found in pool. " + id.ToString()) + " ") + key.ToString())
					);
                return QuarorioResultFactory.GetError(QuarorioResultType.DataNotAvailable);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Writes an info (key, value pair) to the database table corresponding to the specified job.
        /// </summary>
        public IQuarorioResult WriteInfo(string id, string key, string valueStr)
        {
            try
            {
                // A job missing from the cache gets a new entry here, so writes can add jobs that
                // the last Init did not load.
                if (_tableInfos != null)
                {
                    Dictionary<string, string> values;
                    if (!_tableInfos.TryGetValue(id, out values) || values == null)
                    {
                        _tableInfos[id] = values = new Dictionary<string, string>();
                    }

                    {
                        string value;
                        // An equal cached value returns success with no database write. Example:
                        // with "A" cached, writing "A" does nothing, while writing "B" puts "B" in
                        // the cache and then writes it to the database.
                        if (values.TryGetValue(key, out value) && valueStr == value)
                            return QuarorioResultFactory.GetSuccess();
                    }

                    values[key] = valueStr;
                }

                return WriteInternal2Db(id, key, valueStr);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                // A failure in the cache step still leads to the database write, so the value is
                // stored either way.
                return WriteInternal2Db(id, key, valueStr);
            }
        }

        /// <summary>
        /// Turns the database's bool result into a DbError or a success result.
        /// </summary>
        IQuarorioResult WriteInternal2Db(string id, string key, string valueStr)
        {
            if (!_db.WriteDbInfo(id, key, valueStr))
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.DbError);
            }
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
