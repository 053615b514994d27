/*
 * Abstract base for items that are grouped by key into buckets. A subclass constructor sets its
 * own fields and then calls Init, which stores the result of its CreateKey as Key; before Init,
 * Key is null. Bucket.Add fills the Bucket property, and BucketID and IsReference need it set.
 */
using System;
using DbSetup;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data.SQLite;

namespace DbSetup.Migration.Data
{
    internal abstract class BucketItem 
    {
        /// <summary>
        /// SpotColorDetailItem ranks an item whose creator equals this GUID after other items with
        /// the same key.
        /// </summary>
        public static readonly Guid QuarorioCreator = new Guid("{BD1A98C5-4DF2-4A41-A79B-553FB8938B34}");
        private string _key;
        private Guid _id;
        private Guid _itemId;
        private EntityType _type;
        private Bucket _bucket;
        protected abstract string CreateKey();


        public BucketItem(Guid itemId,EntityType type)
        {
            _itemId = itemId;
            // ID is fresh for each instance, so two items read from the same source row differ by
            // ID while sharing ItemID.
            _id = Guid.NewGuid();
            _type = type;
            
        }
        /// <summary>
        /// Must run at the end of the subclass constructor, because CreateKey reads fields that the
        /// subclass sets.
        /// </summary>
        protected void Init()
        {
            _key =  CreateKey();
        }
        public string Key
        {
            get
            {
                return _key;
            }

        }
        public Guid BucketID
        {
            get { return _bucket.TheID; }
        }
        public Guid ID
        {
            get { return _id; }
        }

        public Guid ItemID
        {
            get { return _itemId; }
        }

        public EntityType Type
        {
            get { return _type; }

        }
        public Bucket Bucket
        {
            get { return _bucket; }
            set { _bucket = value; }
        }

        public string InstallPath
        {
            get { return MigrationBase.InstallPath; }
        }

        public string AppDataPath
        {
            get { return MigrationBase.AppDataPath; }
        }

        public bool IsReference
        {
            get {
                return this.Bucket.Reference == this;
            }

        }
        public override string ToString()
        {
            string man = string.Empty;
            if (this.IsReference)
            {
                man = "*";
            }
            return this.GetType().Name + " " + this.ItemID.ToString() + " " + man; 
        }
    }   // end of abstract class BucketItem
}
