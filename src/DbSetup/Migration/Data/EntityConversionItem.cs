/*
 * Wraps a RelatedEntity as a bucket item whose key is its source ID, so entities with the same
 * source share a bucket. The table and column properties look up the names for the entity's type
 * in EntityRelations.
 */
using System;
using DbSetup;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data.SQLite;

namespace DbSetup.Migration.Data
{
    class EntityConversionItem : BucketItem, IComparable
    {
        
        public EntityConversionItem(RelatedEntity entity) : base(entity.SourceID, entity.EntityType) 
        {
            _entity = entity;
            Init();
        }

        private RelatedEntity _entity;

        public Guid RelatedSourceID
        {
            get { return _entity.Related.SourceID; }
        }
        /// <summary>
        /// Parses Relation on each call; a Relation that is not a GUID throws FormatException.
        /// </summary>
        public Guid RelationID
        {
            get { return _entity.TheRelationID; }
        }

        /// <summary>
        /// Example: an entity with SourceID S gets the key S in default GUID form.
        /// </summary>
        protected override string CreateKey()
         {
            return this.ItemID.ToString();
        }

        /// <summary>
        /// Items with equal keys compare as equal, so List.Sort in Bucket leaves their order, and
        /// with it the chosen Reference, unspecified.
        /// </summary>
        public int CompareTo(object obj)
        {
            var item = obj as EntityConversionItem;
            if (item == null)
                return -1;
            return this.Key.CompareTo(item.Key);
        }

        public string LinkTableColumn {
            get { return EntityRelations.LinkTableColumn(this._entity.EntityType); }
        }
        public string ParentColumn 
        {
            get { return EntityRelations.ParentColumn(this._entity.EntityType); }
        }

        public string Table
        {
            get { return EntityRelations.Table(this._entity.EntityType);  }
        }

        public string LinkTable 
        {
            get { return EntityRelations.LinkTable(this._entity.EntityType); }
        }
        public string ParentTable
        {
            get { return EntityRelations.ParentTable(this._entity.EntityType); }
        }
    }

}
