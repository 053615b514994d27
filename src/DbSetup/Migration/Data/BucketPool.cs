/*
 * Builds typed BucketItems from data rows or related entities and files each one into a Bucket by
 * its key. Two dictionaries, both keyed by bucket key, hold the buckets and their TheID values;
 * CreateBucket, Remove and Clear change them together. A lookup by GUID scans the second
 * dictionary to find the key, then reads the first. The creation methods return the new item, not
 * its bucket, so callers reach the bucket through item.Bucket or the lookups.
 */
using System;
using DbSetup;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;

namespace DbSetup.Migration.Data
{
    class BucketPool
    {
        /// <summary>
        /// Bucket key to bucket; each entry has a matching entry in _bucketGuids.
        /// </summary>
        private Dictionary<string, Bucket> _buckets = new Dictionary<string, Bucket>();
        private Dictionary<string, Guid> _bucketGuids = new Dictionary<string, Guid>();

        internal BucketItem CreateSpotColorDetailBucketItem(Guid id, DataRow data, int linkCount, int convCount, Entity related)
        {
            SpotColorDetailItem item = new SpotColorDetailItem(id, data, related.TargetID, linkCount, convCount);
          
            return CreateBucket(item, related);
        }

        public BucketItem CreateStandardBucketItem(Guid itemId, DataRow row, int linkCount, int convCount, Entity relatedEntity)
        {
            StandardDetailItem item = new StandardDetailItem(itemId, row, relatedEntity.TargetID, linkCount, convCount);

            return CreateBucket(item, relatedEntity);
        }

        /// <summary>
        /// Only the three calibration entity types are accepted; any other type throws
        /// NotImplementedException before any bucket is touched.
        /// </summary>
        public BucketItem CreateSimpleItem(EntityType type, DataRow row, Entity relatedEntity)
        {
            BucketItem result = null;
            switch (type)
            {
                case (EntityType.PrinterCaliContainerBindings):
                    result = new CaliBindingItem(row, relatedEntity);
                    break;
                case (EntityType.PrinterCaliContainerDetails):
                    result = new CaliDetailItem(row, relatedEntity);
                    break;
                case (EntityType.PrinterCali):
                    result = new PrinterCaliItem(row, relatedEntity);
                    break;

                default:
                    throw new NotImplementedException("Unknown BucketType");
            }
            return CreateBucket(result, relatedEntity);
        }
        public BucketItem CreateEntityConversionItem(RelatedEntity entity)
        {
            EntityConversionItem item = new EntityConversionItem(entity);

            return CreateBucket(item, entity);
        }
        /// <summary>
        /// A new key creates a bucket with this item first, and that bucket's Related entity and
        /// EntityType come from this item. A known key appends the item to the existing bucket,
        /// which re-sorts and may pick a new Reference. Example: two PrinterCali rows whose keys
        /// are both Calibrated end up in one bucket of two.
        /// </summary>
        private BucketItem CreateBucket(BucketItem item, Entity relatedEntity)
        {
            Bucket b = null;
            if (!_buckets.ContainsKey(item.Key))
            {
                b = new Bucket(item, relatedEntity);
                b.EntityType = item.Type;
                _buckets.Add(item.Key, b);
                _bucketGuids.Add(b.Key, b.TheID);
            }
            else
            {
                _buckets[item.Key].Add(item);
            }
            return item;
        }
        /// <summary>
        /// Checks _bucketGuids, which holds the same keys as _buckets.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return _bucketGuids.ContainsKey(key);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown key; call ContainsKey first.
        /// </summary>
        public Bucket Get(string key)
        {
            return _buckets[key];
        }

        /// <summary>
        /// The list is a new copy, but the Bucket objects in it are the live ones.
        /// </summary>
        public List<Bucket> GetAll()
        {
            return new List<Bucket> (_buckets.Values.ToArray());
        }

        public List<Guid> GetBucketIDs()
        {
            return new List<Guid>( _bucketGuids.Values.ToArray());
        }
        /// <summary>
        /// Linear in the number of buckets; returns null when no bucket has this ID.
        /// </summary>
        public Bucket Get(Guid id)
        {
            string name = GetBucketName(id);
            if (string.IsNullOrEmpty(name)) {
                return null;
            }
            return _buckets[name];
        }

        public bool Remove(Guid id)
        {
            string name = GetBucketName(id);
            if (string.IsNullOrEmpty(name))
                return false;

           _bucketGuids.Remove(name);
           return _buckets.Remove(name);
        }

        public void Clear()
        {
            this._buckets.Clear();
            this._bucketGuids.Clear();
        }

        public Guid GetBucketID(string key)
        {
            return _bucketGuids[key];
        }
        /// <summary>
        /// Returns an empty string, not null, when no bucket has this ID.
        /// </summary>
        public string GetBucketName(Guid id)
        {
            string result = string.Empty;
            foreach (string key in _bucketGuids.Keys)
            {
                if (_bucketGuids[key] == id)
                {
                    result = key;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Lists the keys in sorted order, each followed by its items in bucket order, indented by
        /// two spaces.
        /// </summary>
        public override string ToString()
        {
            string man = string.Empty;
            List<string> k = new List<string>(_buckets.Keys);
            k.Sort();
            foreach (string key in k)
            {
                man += key + Environment.NewLine;

                foreach (BucketItem c in _buckets[key].GetAll())
                {
                    man += "  " + c.ToString() + Environment.NewLine;
                }
            }
            return man;
        }
    } // end of class BucketPool
}
