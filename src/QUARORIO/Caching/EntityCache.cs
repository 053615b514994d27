using System;
using System.Collections.Generic;
using BasicTools;
using BasicTools.Interfaces;
using BasicTools.Logging;

namespace QUARORIO.Caching
{
    #region EntityCache
    /// <summary>
    /// Base class for dataelement cache. Implement a deriving class with concrete treatment for real object.
    /// </summary>
    [Log("Db")]
    public class EntityCache<T> : TraceBase<EntityCache<T>>, IEntityCache<T>
    {
        /// <summary>a dictionary with the key as the id of the dataelement and as value the dataelement itself </summary>
        protected Dictionary<System.Guid, KeyValuePair<string, T>> _entityDic;

        /// <summary>id list of the dataelements which where updated in this round</summary>
        protected List<System.Guid> _thisRoundUpdatedEntities;

        /// <summary>
        /// Construktor
        /// </summary>
        public EntityCache()
        {
            // Each value pairs the checksum of the XML that produced the entity with the entity
            // itself; entries added by Add have an empty checksum.
            _entityDic = new Dictionary<System.Guid, KeyValuePair<string, T>>();
        }

        /// <summary>
        /// get an entity. It will be automatically loaded from database if it is not loaded.
        /// </summary>
        public T Get(System.Guid id)
        {
            // The load and cache update run under the dictionary lock, so a slow GetEntityXml
            // blocks every other Get on this cache.
            T element = default(T);
            lock (_entityDic) 
            {
                element = this.GetCachedEntity(id);
            }

            this.TraceIf(element == null, TraceLevels.Warning, "Enitiy not found");

            return element;
        }

        /// <summary>
        /// Check if the element is in the cache
        /// </summary>
        public bool Contains(System.Guid id)
        {
            // if the element is cut off, it doesnt matter, if it is still in cache or not
            if (_thisRoundUpdatedEntities != null)
                return _thisRoundUpdatedEntities.Contains(id);

            // only if its not cut off, check if the element is in the cache
            return _entityDic.ContainsKey(id);

        }

        /// <summary>
        /// adds an element to the cache and marks it as updated in the current round.
        /// </summary>
        public void Add(System.Guid id, T item) 
        {
            // Add runs under the dictionary lock and throws on a duplicate id, because
            // Dictionary.Add rejects existing keys.
            lock (_entityDic)
            {
                if (_thisRoundUpdatedEntities == null)
                    _thisRoundUpdatedEntities = new List<System.Guid>();

                _thisRoundUpdatedEntities.Add(id);

                // The empty checksum never equals a computed one, so the next GetCachedEntity outside
                // the current round reloads this entry from XML.
                _entityDic.Add(id, new KeyValuePair<string, T>(string.Empty, item));
            }
        }

        /// <summary>
        /// Remove an item from cache
        /// </summary>
        public void Remove(System.Guid id)
        {
            lock (_entityDic)
            {
                if (_thisRoundUpdatedEntities != null)
                {
                    _thisRoundUpdatedEntities.Remove(id);
                }
                _entityDic.Remove(id);
            }
        }

        /// <summary>
        /// Get's called from EntityCacheController at garbage collecting and cuts off all elements except the ones, in the current round
        /// </summary>
        public void NextRound()
        {
            lock (_entityDic)
            {
                if (_thisRoundUpdatedEntities == null)
                    _thisRoundUpdatedEntities = new List<System.Guid>();
                _thisRoundUpdatedEntities.Clear();
            }
        }

        /// <summary>
        /// get a cached entity. if the entity is also the real entity is stored in cache and will be created if necessary
        /// </summary>
        /// <returns>an element from the dictionary</returns>
        protected virtual T GetCachedEntity(System.Guid id)
        {
            // is the element already in this round
            if (_thisRoundUpdatedEntities != null && _thisRoundUpdatedEntities.Contains(id))
                return _entityDic[id].Value;

            // get the xml from database
            string newDataElementXml = this.GetEntityXml(id);

            // The base GetEntityXml returns an empty string, so without an override every lookup
            // ends here and returns default.
            if (newDataElementXml == string.Empty)
            {
                this.Trace(TraceLevels.Warning, "Unable to get xml with id: " + id.ToString() + " from database");
                return default(T);
            }

            // calculate the checksum of the xml
            string hashValue = QUARORIO.Tools.HashTool.GetHashChecksum(newDataElementXml);

            // check if the element is already in the cache
            if (_entityDic.ContainsKey(id))
            {
                // if checksums are unequal or the element is null remove it from cache
                if (_entityDic[id].Key != hashValue || _entityDic[id].Value == null)
                    _entityDic.Remove(id);
            }

            // if its not in the cache, create the new element from xml
            if (_entityDic.ContainsKey(id) == false)
            {
                // The old entry has already been removed by this point, so if the XML fails to
                // deserialize the id stays uncached.
                T newDataelement = this.GetEntityFromXml(id, newDataElementXml);

                if (newDataelement == null)
                    return default(T);

                // add it to the dictionary
                _entityDic.Add(id, new KeyValuePair<string, T>(hashValue, newDataelement));
            }

            // remenber the id in von cached list, so it'll not be cutt off at next garbage collect
            if (_thisRoundUpdatedEntities != null)
                _thisRoundUpdatedEntities.Add(id);

            // An entity found in the current round returns without reading the XML, so changes in
            // the store show only after NextRound.
            return _entityDic[id].Value;
        }

        /// <summary>
        /// create an entity from xml
        /// </summary>
        /// <param name="id">Id of the entity</param>
        /// <param name="xml">Assembled xml code</param>
        /// <returns>a realized entity</returns>
        protected virtual T GetEntityFromXml(System.Guid id, string xml)
        {
            // The cast throws if the deserialized object is not a T; only a null result is
            // handled.
            T result = (T)QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.LoadXmlFromString(xml);
            if (result == null)
            {
                this.Trace(TraceLevels.Error, "GetEntityFromXml: Unable to create with id: " + id.ToString() + " from database xml.");
                return default(T);
            }
            return result;
        }

        protected virtual void SetValid(System.Guid id, string message)
        {
            this.Trace(TraceLevels.Error, "Unable to set valid.");
        }

        protected virtual void SetInvalid(System.Guid id, string message)
        {
            this.Trace(TraceLevels.Error, "Unable to set invalid.");
        }

        /// <summary>assembled from a database xml</summary>
        /// <param name="id">id of the dataelement which should be loadet from database</param>
        protected virtual string GetEntityXml(System.Guid id)
        {
            return string.Empty;
        }

    }
    #endregion EntityCache


}
