/*
 * Loads the EntityConversionRelation rows of one entity type into the static Conversions pool.
 * GetRelatedEntries lists row IDs by Type, and Convert reads each row and adds it as a
 * RelatedEntity. Check passes when every listed ID is found in the pool.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DbSetup.Migration.Accessor
{
    /// <summary>
    /// Convertor that fetches the EntityConversionRelation items
    /// which are related to the current context 
    /// is used for context based conversion on complex conversions 
    /// </summary>
    internal class EntityConversionRelated_Retrieval : RelatedConversionController
    {
        /// <summary>
        /// Static and shared by all instances. Each constructor clears it, so creating another
        /// retriever discards what an earlier one collected.
        /// </summary>
        public static EntityConversionPool Conversions = new EntityConversionPool();
        private EntityType _type;

        public EntityConversionRelated_Retrieval(EntityType type)
        {
            Conversions.Clear();
            _type = type;
        }

        protected override List<Guid> GetRelatedEntries()
        {
            // Type is compared with the enum's name text, e.g. the text from
            // EntityType.ToString().
            string sql = "SELECT ID FROM EntityConversionRelation WHERE Type = '" + _type.ToString() + "'";

            return this.ExecuteGuids(sql);
        }

        protected override bool Convert(Guid entry)
        {
            string sql = "SELECT * FROM " + this.TableName + " WHERE ID = '" + entry + "'";

            DataSet ds = this.ExecuteWithResult(sql);

            if(ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            RelatedEntity item = new RelatedEntity();
            // Columns are read by position: 0, 1, 3, 4 and 5 fill TheID, Type, SourceID, TargetID
            // and Description, and column 2 is skipped. A null or non-Guid value makes new Guid
            // throw a FormatException.
            item.TheID = new Guid(ds.Tables[0].Rows[0][0].ToString());
            item.Type = ds.Tables[0].Rows[0][1].ToString();
            item.SourceID = new Guid(ds.Tables[0].Rows[0][3].ToString());
            item.TargetID = new Guid(ds.Tables[0].Rows[0][4].ToString());
            item.Description = ds.Tables[0].Rows[0][5].ToString();

            Conversions.Add(item);

            return true;
        }

        public override bool Check()
        {
            foreach(Guid id in GetRelatedEntries())
            {
                if(!Conversions.Contains(id))
                {
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            return "Get related Conversion " + _type.ToString();
        }
    }
}
