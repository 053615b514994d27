/*
 * Maps an entity type to the table and column names used for its rows, its parent and its link
 * table. Only StandardDetails and SpotColorDetails have names; other types give "unknown", except
 * in Table, which returns the type's own name.
 */
using DbSetup;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data.SQLite;



namespace DbSetup.Migration.Data
{
    public static class EntityRelations
    {
        public static string LinkTableColumn(EntityType type)
        {
            if (type == EntityType.StandardDetails)
            {
               return  "StandardDetail";
            }
            else if (type == EntityType.SpotColorDetails)
            {
                return "SpotColorDetail";
            }
            return "unknown";
        }
        public static string ParentColumn(EntityType type)
        {
            if (type == EntityType.StandardDetails)
            {
                return "Standard";
            }
            else if (type == EntityType.SpotColorDetails)
            {
                return  "SpotColor";
            }
            return "unknown";
        }

        /// <summary>
        /// Returns the enum name for any type, so EntityType.PrinterCali gives "PrinterCali".
        /// </summary>
        public static string Table(EntityType type)
        {
            return type.ToString();
        }

        /// <summary>
        /// Example: SpotColorDetails maps to the singular "SpotColorDetailsCaliContainer", while
        /// StandardDetails maps to "StandardDetailsCaliContainers".
        /// </summary>
        public static string LinkTable(EntityType type)
        {
            if (type == EntityType.StandardDetails)
            {
                return EntityType.StandardDetailsCaliContainers.ToString();
            }
            else if (type == EntityType.SpotColorDetails)
            {
                return  EntityType.SpotColorDetailsCaliContainer.ToString();
            }
            return "unknown";
        }
        /// <summary>
        /// Example: StandardDetails gives "Standard" and SpotColorDetails gives "SpotColor".
        /// </summary>
        public static string ParentTable(EntityType type)
        {
            if (type == EntityType.StandardDetails)
            {
                return  EntityType.Standard.ToString();
            }
            else if (type == EntityType.SpotColorDetails)
            {
                return EntityType.SpotColor.ToString();
            }
            return "unknown";
        }
    }
}
