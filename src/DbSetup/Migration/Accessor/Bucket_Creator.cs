using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DbSetup.Migration.Accessor
{
    /// <summary>
    /// Groups the rows of one entity table into buckets in the shared BucketPool and chooses each
    /// bucket's target.
    /// </summary>
    class Bucket_Creator : BucketController
    {
        private EntityType _type;
        /// <summary>
        ///Fake Const
        ///Used to identify the instance of the convertor 
        ///and will be set to false automatically which prevents 
        ///the conversion of non duplicated entried 
        /// </summary>
        private bool _useReference = true;

        /// <summary>
        /// Constructor with the preventReference default value 
        /// </summary>
        /// <param name="type"></param>
        /// <param name="useReference"></param>
        public Bucket_Creator(EntityType type, bool useReference) : this(type)
        {
            // Any call to this overload disables the reference, whatever value is passed in
            // useReference.
            _useReference = false;
        }

        /// <summary>
        /// Constructor with defalt val to true
        /// the usage of the Reference Entry is allowed and simple entries will be skipped
        /// </summary>
        /// <param name="type"></param>
        public Bucket_Creator(EntityType type)
        {
            // The pool is shared, so a new creator drops the buckets of any earlier run.
            Migration.BucketPool.Clear();
            _type = type;
        }

        /// <summary>
        /// Condition based on use Case 
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        protected override bool Convert(Guid entry)
        {
            // Fetch The Group PairProfileKey, SpotFunctionProfileKey etc
            Bucket group = Migration.BucketPool.Get(entry);

            if (group == null)
            {
                this.TraceError("Bucket is null.");
                return false;
            }

            // if _useReference is true and the Entity Count is 1
            // and the index 0 item do not match the reference item
            // Remove the entry from the BucketPool and return false
            if (_useReference && (group.Count == 1) && (! group[0].IsReference))
            {
                this.TraceError("Unable to convert entity for " + group.ToString() + ". No reference found!");
                Migration.BucketPool.Remove(entry);
                return false;
            }
            
            // if _useReference is true and the Entity Count is 1
            // and the index 0 item do match the reference item
            // Remove the entry from the BucketPool and return true
            if (_useReference && (group.Count == 1) && (group[0].IsReference))
            {
                this.TraceVerbose(entry.ToString() + ": Nothing to convert.");
                Migration.BucketPool.Remove(entry);                
                return true;
            }

            // if the entity Count is 0 
            // Remove the entry from the BucketPool and return true
            if(group.Count == 0)
            {
                this.TraceWarning(entry.ToString() + ": Empty Bucket found." );
                Migration.BucketPool.Remove(entry);
                return true;
            }
            
            // If _UseReference is true and the Entity Count not 1
            // set the groups's TargetKey Equals the Reference ItemId 
            if (_useReference)
            {
                group.TargetID = group.Reference.ItemID;
            }
            return true;
        }

        /// <summary>
        /// Generates a list of items of the RelatedEntries  based on the current given Data
        /// </summary>
        /// <returns></returns>
        protected override List<Guid> GetRelatedEntries()
        {
            string sql = string.Empty;

            // With context data, only rows in its source or target container are read. Without it
            // the whole table is read.
            if (Data != null)
            {
                sql = "SELECT * FROM " + _type.ToString() + " WHERE Container = '" + Data.Source + "' OR Container = '" + Data.Target + "'";
            }
            else
            {
                sql = "SELECT * FROM " + _type.ToString();
            }
            DataSet ds = ExecuteWithResult(sql);

            List<Guid> ids = new List<Guid>();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Creating an item puts it into its bucket in the pool. Several rows can share a
                // bucket, so each bucket ID is added to the list only once.
                BucketItem item = Migration.BucketPool.CreateSimpleItem(_type, row, Data);
                
                if(! ids.Contains(item.Bucket.TheID))
                {
                    ids.Add(item.Bucket.TheID);
                }
            }

            if(Migration.BucketPool.GetAll().Count > 0)
            {
                Trace("Groups: " + Environment.NewLine + Migration.BucketPool.ToString() );
            }
            return ids;
        }

        /// <summary>
        /// Fails while any bucket that is still in the pool holds fewer than two items. Buckets
        /// removed in Convert are skipped.
        /// </summary>
        public override bool Check()
        {
            foreach (Guid id in RelatedEntries)
            {
                Bucket bucket = Migration.BucketPool.Get(id);
                if(bucket != null && bucket.Count < 2)
                {
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            return "Create " + this._type.ToString() + " Groups";
        }       
    }    
}
