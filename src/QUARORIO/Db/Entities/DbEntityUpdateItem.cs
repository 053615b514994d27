/*
 * Persists SelectUpdatesDialogItem records in the EntityUpdateItems table and reads them back.
 * Every public method runs inside TransactionRepeater.Run. Reads use a read-only access; writes
 * use a transaction that is committed only after every item in the call succeeds. Set performs an
 * upsert by trying an update keyed on ID and inserting when no row changed. While reading, a row
 * that fails to convert is logged and skipped instead of failing the whole load.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.InteropServices;

using BasicTools.Logging;

using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.Db.Utilities;

namespace QUARORIO.Db.Entities
{
    [ComVisible(false), Log("Update")]
    public class DbEntityUpdateItem : DbEntity<SelectUpdatesDialogItem>, IDbEntityUpdateItem
    {
        public DbEntityUpdateItem(DbAccessFactory factory) : base(factory)
        {
        }

        /// <summary>
        /// Returns the first row matching the ID, or null when nothing matched or the loader
        /// returned null.
        /// </summary>
        public SelectUpdatesDialogItem Get(Guid id)
        {
            return TransactionRepeater.Run(default(SelectUpdatesDialogItem), () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var results = Get(selector, id);
                    return results != null && results.Count > 0 ? results[0] : null;
                }
            });
        }

        /// <summary>
        /// Returns all rows. The list can be null rather than empty when the Select callback never
        /// ran.
        /// </summary>
        public List<SelectUpdatesDialogItem> Get()
        {
            return TransactionRepeater.Run(default(List<SelectUpdatesDialogItem>), () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    return Get(selector, Guid.Empty);
                }
            });
        }

        /// <summary>
        /// Commit is reached only when the upsert succeeds; otherwise the method returns false
        /// without committing.
        /// </summary>
        public bool Set(SelectUpdatesDialogItem item)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (var modifier = Factory.BeginTransaction())
                {
                    if (!Set(modifier, item))
                    {
                        return false;
                    }

                    modifier.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// All items share one transaction. The first failing item returns false before Commit, so
        /// this call commits none of the batch. An empty sequence still commits and returns true.
        /// </summary>
        public bool Set(IEnumerable<SelectUpdatesDialogItem> items)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (var modifier = Factory.BeginTransaction())
                {
                    foreach (SelectUpdatesDialogItem item in items)
                    {
                        if (!Set(modifier, item))
                        {
                            return false;
                        }
                    }

                    modifier.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// Succeeds even when no row had this ID, because the helper accepts a count of zero
        /// deleted rows.
        /// </summary>
        public bool Remove(Guid id)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (var modifier = Factory.BeginTransaction())
                {
                    if (!Remove(modifier, id))
                    {
                        return false;
                    }

                    modifier.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// As with batch Set, the first failure returns before Commit, so no deletion from this
        /// call is committed.
        /// </summary>
        public bool Remove(IEnumerable<Guid> ids)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (var modifier = Factory.BeginTransaction())
                {
                    foreach (Guid id in ids)
                    {
                        if (!Remove(modifier, id))
                        {
                            return false;
                        }
                    }
                    modifier.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// Upsert by ID. It first updates with the ID as the condition. When no row was updated, it
        /// adds ID as a column and inserts the same values. Example: for a new item, Update returns
        /// 0, the insert writes 1 row and the method returns true.
        /// </summary>
        private static bool Set(IDbModify accessor, SelectUpdatesDialogItem item)
        {
            var sql = new QUARORIOTable(_tableName);
            sql.AddGuidCondition("ID", item.Id, Comparasion.equal, true);
            sql.AddStringColumn("EntityID", item.EntityId);
            sql.AddStringColumn("EntityName", item.EntityName);
            sql.AddStringColumn("EntityType", item.EntityType);
            sql.AddStringColumn("InstallationState", item.InstallationState);
            sql.AddStringColumn("Source", item.Source);
            sql.AddStringColumn("Version", item.Version);
            sql.AddDateTimeColumn("Date", item.Date);
            sql.AddStringColumn("UpdateType", item.UpdateType);
            sql.AddStringColumn("Context", item.Context.GetXml());
            int result = accessor.Update(sql);
            if (result == 0)
            {
                sql.AddStringColumn("ID", item.Id);
                result = accessor.Insert(sql);
            }

            return result > 0;
        }

        private static bool Remove(IDbModify accessor, Guid id)
        {
            var sql = new QUARORIOTable(_tableName);
            sql.AddGuidCondition("ID", id, Comparasion.equal, true);
            // A count of zero or more is success, so a missing row counts as removed; only a
            // negative count fails.
            return accessor.Delete(sql) >= 0;
        }

        private List<SelectUpdatesDialogItem> Get(IDbReadonly selector, Guid id)
        {
            var sql = new QUARORIOTable(_tableName);
            // Guid.Empty means no filter, so every row is read.
            if (id != Guid.Empty)
            {
                sql.AddGuidCondition("ID", id, Comparasion.equal, true);
            }
            return FillSelectUpdatesDialogItems(selector, sql);
        }

        private List<SelectUpdatesDialogItem> FillSelectUpdatesDialogItems(IDbReadonly selector, QUARORIOTable sqlLoadUpdates)
        {
            // Date is selected as a string column here even though Set writes it through
            // AddDateTimeColumn; the row loop checks which type the provider actually returns.
            sqlLoadUpdates.AddStringColumn("ID");
            sqlLoadUpdates.AddStringColumn("EntityID");
            sqlLoadUpdates.AddStringColumn("EntityName");
            sqlLoadUpdates.AddStringColumn("EntityType");
            sqlLoadUpdates.AddStringColumn("InstallationState");
            sqlLoadUpdates.AddStringColumn("Source");
            sqlLoadUpdates.AddStringColumn("Version");
            sqlLoadUpdates.AddStringColumn("Date");
            sqlLoadUpdates.AddStringColumn("UpdateType");
            sqlLoadUpdates.AddStringColumn("Context");

            List<SelectUpdatesDialogItem> result = null;

            // The Select result is ignored; result stays null if the callback never runs.
            selector.Select(sqlLoadUpdates, source =>
            {
                result = new List<SelectUpdatesDialogItem>();

                int indexId = source.GetOrdinal("ID");
                int indexEntityId = source.GetOrdinal("EntityID");
                int indexEntityName = source.GetOrdinal("EntityName");
                int indexEntityType = source.GetOrdinal("EntityType");
                int indexInstallationState = source.GetOrdinal("InstallationState");
                int indexSource = source.GetOrdinal("Source");
                int indexVersion = source.GetOrdinal("Version");
                int indexDate = source.GetOrdinal("Date");
                int indexUpdateType = source.GetOrdinal("UpdateType");
                int indexExpandantion = source.GetOrdinal("Context");
                                                                                            
                while (source.Read())
                {
                    // Each row is converted inside its own try. A NULL column, unknown enum text
                    // or unparsable date logs the exception and skips only that row.
                    try
                    {
                        var item = new SelectUpdatesDialogItem();
                        item.Id = source.GetGuid(indexId);
                        item.EntityId = source.GetGuid(indexEntityId);
                        item.EntityName = source.GetString(indexEntityName);
                        // The enum columns are parsed back from their stored text with Enum.Parse,
                        // which throws for text matching no name or value.
                        item.EntityType = (EntityType)Enum.Parse(typeof(EntityType), source.GetString(indexEntityType));
                        item.InstallationState = (InstallationState)Enum.Parse(typeof(InstallationState), source.GetString(indexInstallationState));
                        item.Source = (UpdateDataType)Enum.Parse(typeof(UpdateDataType), source.GetString(indexSource));
                        item.Version = source.GetString(indexVersion);
                        // A DateTime from the provider is used directly. Text is parsed first in
                        // the invariant yyyy-MM-dd HH:mm:ss.fff format, then, after logging, with
                        // the installed UI culture.
                        if (source.GetFieldType(indexDate) == typeof(DateTime))
                        {
                            item.Date = source.GetDateTime(indexDate);
                        }
                        else
                        {
                            try
                            {
                                item.Date = DateTime.ParseExact(source.GetString(indexDate), "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
                            }
                            catch (Exception)
                            {
                                string dateTimeString = source.GetString(indexDate);
                                Logging.LogMessage(String.Format("DB Problem: DateTimeFormat: {0} Region: {1}", dateTimeString, System.Globalization.CultureInfo.InstalledUICulture));
                                item.Date = DateTime.Parse(dateTimeString, System.Globalization.CultureInfo.InstalledUICulture);
                            }
                        }

                        item.UpdateType = (EntityUpdateType)Enum.Parse(typeof(EntityUpdateType), source.GetString(indexUpdateType));
                        string expansionXml = source.GetString(indexExpandantion);
                        // The Context XML is turned back into an object by
                        // SelectUpdatesDialogItemContext.Create, the read-side counterpart of the
                        // GetXml call in Set.
                        item.Context = SelectUpdatesDialogItemContext.Create(expansionXml);
                        result.Add(item);
                    }
                    catch (Exception exc)
                    {
                        this.Log(exc, "FillSelectUpdatesDialogItems");
                    }
                }

                return true;
            });

            return result;
        }

        /// <summary>
        /// Table name shared by every query in this class.
        /// </summary>
        private static readonly String _tableName = "EntityUpdateItems";
    }
}
