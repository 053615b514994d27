/*
 * Reads every EntityConversion row whose Version is NULL into the static Conversions pool.
 * GetRelatedEntries lists their IDs, Convert loads one row by ID and adds it as an Entity, and
 * Check passes once each listed ID is in the pool.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class EntityConversion_Retrieval : Controller.EntityConversionController
    {

        /// <summary>
        /// The pool is static and cleared in the constructor, so creating a new instance discards
        /// anything loaded earlier.
        /// </summary>
        public static EntityConversionPool Conversions = new EntityConversionPool();

        public EntityConversion_Retrieval()
        {
            Conversions.Clear();
        }

        protected override List<Guid> GetRelatedEntries()
        {
            return ExecuteGuids("SELECT ID FROM [dbo].EntityConversion WHERE EntityConversion.Version IS NULL");
        }

        protected override bool Convert(Guid entry)
        {
            var result = ExecuteWithResult("SELECT * FROM [dbo].EntityConversion WHERE ID = '" + entry.ToString() + "'");
            // An ID that no longer matches a row gives false and leaves the pool unchanged.
            if (result.Tables[0].Rows.Count == 0)
                return false;

            // Fields are taken by column position 0, 2, 3, 4 and 5, with column 1 skipped, so a
            // change in the table's column order changes what lands in each field.
            var entity = new Entity()
            {
                TheID = new Guid(result.Tables[0].Rows[0][0].ToString()),
                Type = result.Tables[0].Rows[0][2].ToString(),
                SourceID = new Guid(result.Tables[0].Rows[0][3].ToString()),
                TargetID = new Guid(result.Tables[0].Rows[0][4].ToString()),
                Description = result.Tables[0].Rows[0][5].ToString()
            };

            Conversions.Add(entity);
            return true;
        }

        public override bool Check()
        {
            foreach (var entry in GetRelatedEntries())
            {
                if (!Conversions.Contains(entry))
                    return false;
            }
            return true;
        }

        public override String ToString()
        {
            return "Get Conversion";
        }

    }
}
