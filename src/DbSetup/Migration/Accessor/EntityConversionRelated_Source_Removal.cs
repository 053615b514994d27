/*
 * Removes rows of one entity table that conversion records list as sources. GetRelatedEntries
 * collects source IDs for the current Data.ID whose EntityConversion row has a non-null Version,
 * Convert deletes each from the table named by the type, and Check verifies none remain
 * referenced.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace DbSetup.Migration.Accessor {
    using Controller;
    using Data;

    /// <summary>
    /// 変換処理に関わるエンティティ変換(ソース)データを変換エンティティから削除する処理。
    /// </summary>
    class EntityConversionRelated_Source_Removal : RelatedConversionController {
        /// <summary>
        /// Its name is both the table rows are deleted from and the Type value matched in
        /// TableName.
        /// </summary>
        EntityType _type;

        public EntityConversionRelated_Source_Removal(EntityType type) {
            _type = type;
        }

        protected override List<Guid> GetRelatedEntries() {
            String query = "SELECT ECR.SourceID FROM " + TableName + " AS ECR, EntityConversion AS EC " +
                    "WHERE ECR.Type = '" + _type.ToString() + "' AND ECR.RelatedConversionID = '" + Data.ID + "' " +
                    "AND EC.ID = ECR.RelatedConversionID AND EC.Version IS NOT NULL";

            return ExecuteGuids(query);
        }

        protected override bool Convert(Guid entry) {
            String delete = "DELETE FROM " + _type.ToString() + " WHERE ID = '" + entry.ToString() + "'";

            // Exactly one affected row counts as success; zero, such as for an ID already deleted,
            // returns false.
            if (ExecuteNonQuery(delete) == 1) {
                Trace(entry + " Done.");

                return true;
            } else {
                Trace(entry + " Failed.");
            }

            return false;
        }

        /// <summary>
        /// Unlike GetRelatedEntries, this is not limited to the current conversion or Version, so
        /// any remaining referenced row of this type fails the check.
        /// </summary>
        public override bool Check() {
            String query = "SELECT T.ID FROM " + _type.ToString() + " AS T, " + TableName +  " ECR " + 
                            "WHERE ECR.Type = '" + _type.ToString() + "' AND ECR.SourceID = T.ID";

            return ExecuteGuids(query).Count == 0;
        }

        public override string ToString() {
            return "Remove " + _type.ToString();
        }
    }
}
