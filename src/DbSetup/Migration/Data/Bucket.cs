/*
 * Groups BucketItems that share one key and picks one of them as Reference. Each Add sorts the
 * list with the items' own CompareTo and makes the first item the Reference, so the ranking rules
 * live in the item classes. The bucket has its own generated TheID and the related Entity given
 * with its first item; BucketPool sets its EntityType after creating it.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Data
{   
     internal class Bucket : Entity
    {
        private Entity _related;
        private string _key;
        private BucketItem _reference;
        private List<BucketItem> items = new List<BucketItem>();
        /// <summary>
        /// Key and Related come only from the first item; later items join through Add.
        /// </summary>
        public Bucket(BucketItem item, Entity related)
        {
            _key = item.Key;
            _related = related;
            TheID = Guid.NewGuid();
            Description = "Automatically generated convertion";
            Add(item);
        }
        public Entity Related
        {
            get { return _related; }
        }
        public BucketItem this[int i]
        {
            get
            {
                return items[i];
            }
        }
        public string Key
        {
            get { return _key; }
        }
        public int Count
        {
            get { return items.Count; }
        }
        public BucketItem Reference
        {
            get { return _reference; }
        }
        public BucketItem Get(int i)
        {
            return this.items[i];
        }
        /// <summary>
        /// Matches BucketItem.ID, the per-instance GUID, not ItemID; returns null when nothing
        /// matches.
        /// </summary>
        public BucketItem Get(Guid id)
        {
            foreach (BucketItem c in items)
            {
                if (c.ID == id)
                {
                    return c;
                }
            }
            return null;
        }
        public List<BucketItem> GetAll()
        {
            return items;
        }
        public void Add(BucketItem item)
        {
            this.items.Add(item);

            if (item.Bucket != null)
            {
                throw new Exception("Item already in Bucket");
            }
            item.Bucket = this;
            this.items.Sort();
            _reference = items[0];
        }

        /// <summary>
        /// Reorders the items but does not refresh Reference; only Add does that.
        /// </summary>
        public void Sort()
        {
            this.items.Sort();
        }
        public override string ToString()
        {
            return Key + " " + EntityType.ToString() + " (" + items.Count.ToString() + ")";
        }
    }
}
