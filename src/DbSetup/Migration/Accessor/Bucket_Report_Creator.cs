/*
 * Finds the IDs of entities of one type linked to the current source container and queues each one
 * in a pool shared by all instances.
 */
namespace DbSetup.Migration.Accessor
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlServerCe;
    using DbSetup.Migration.Data;
    using DbSetup.Migration.Controller;

    class Bucket_Report_Creator : BucketController
    {
        public static BucketPool ConversionBuckets = new BucketPool();

        private EntityType _type;
        public Bucket_Report_Creator(EntityType type) 
        {
            _type = type;
        }

        protected override List<Guid> GetRelatedEntries()
        {
            // Joins the entity and link tables on the type's link column and keeps rows whose
            // CaliContainer equals Data.Source as text; doubling single quotes keeps a value like
            // O'Neil inside the literal.
            string query = "SELECT SD.ID FROM " + EntityRelations.LinkTable(_type) + " as SDCC, " + EntityRelations.Table(_type) + " as SD " +
                                "WHERE SD.ID = SDCC." + EntityRelations.LinkTableColumn(_type) +
                                " AND SDCC.CaliContainer = '" + (System.Convert.ToString(this.Data.Source) ?? string.Empty).Replace("'", "''") + "'";
            return ExecuteGuids(query);
        }

        protected override bool Convert(Guid entry)
        {
            // Each item carries the type, the current Data and the entry's ID.
            RelatedEntity comp = new RelatedEntity();
            comp.EntityType = _type;
            comp.Related = this.Data;
            comp.SourceID = entry;
            ConversionBuckets.CreateEntityConversionItem(comp);
            // Success is reported for every entry.
            return true;
        }
    }
}
