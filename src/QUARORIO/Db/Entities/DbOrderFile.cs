/*
 * Stores order files per hotfolder in the OrderFile table: reading all rows of a hotfolder,
 * deleting one by ID and saving one order file. The public Delete and Set open a transaction
 * through the factory and commit after calling their accessor overloads, which each build a
 * QUARORIOTable for a single statement. Get takes a caller's selector and maps every returned row
 * into an OrderFile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db.Entities
{
    public class DbOrderFile : Utilities.DbEntity<OrderFile>, IDbOrderFile
    {
        /// <summary>
        /// Passes null as factory; the overloads that take a selector or accessor don't touch
        /// Factory, unlike Delete(Guid) and Set(OrderFile).
        /// </summary>
        public DbOrderFile() : base(null)
        { }

        public DbOrderFile(DbAccessFactory factory)
            : base(factory)
        { }

        public List<OrderFile> Get(IDbReadonly selector, Guid hotfolderId)
        {
            DataSet ds = Read(selector, hotfolderId);
            return Get(selector, ds);
        }

        public void Delete(Guid id)
        {
            TransactionRepeater.Run(TransactionRepeater.EscalateException,
                () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        Delete(accessor, id);
                        // Commit comes after Delete, so an exception thrown by Delete leaves the
                        // transaction uncommitted.
                        accessor.Commit();
                    }
                });
        }

        public void Delete(IDbModify accessor, Guid id)
        {
            QUARORIOTable table = new QUARORIOTable("OrderFile");
            table.AddGuidCondition("ID", id);
            accessor.Delete(table);
        }

        private List<OrderFile> Get(IDbReadonly selector, DataSet ds)
        {
            // An empty list, not null, is returned when there is no DataSet or no row, so callers
            // can iterate without a check.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return new List<OrderFile>();
            }

            IDbField2Model cast = selector.Adaption.FieldCast.Item1;

            List<OrderFile> orders = new List<OrderFile>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                OrderFile order = new OrderFile();
                order.Id = cast.Cast<Guid>(row["Id"]);
                order.WorkflowId = cast.Cast<Guid>(row["WorkflowId"]);
                order.OrderToken = cast.Cast<string>(row["OrderToken"]);
                order.OrderId = cast.Cast<string>(row["OrderId"]);
                order.FilePath = cast.Cast<string>(row["FilePath"]);
                order.HotfolderId = cast.Cast<Guid>(row["HotfolderId"]);
                // A NULL Copies column counts as one copy.
                order.Copies = cast.Cast<int?>(row["Copies"]) ?? 1;
                orders.Add(order);
            }
            return orders;
        }

        private DataSet Read(IDbReadonly selector, Guid hotfolderId)
        {
            QUARORIOTable table = new QUARORIOTable("OrderFile");
            table.AddGuidCondition("HotfolderId", hotfolderId);
            table.AddStringColumn("Id");
            table.AddStringColumn("FilePath");
            table.AddStringColumn("OrderId");
            table.AddStringColumn("OrderToken");
            table.AddStringColumn("FilePath");
            table.AddStringColumn("WorkflowId");
            table.AddStringColumn("HotfolderId");
            table.AddStringColumn("Copies");

            return selector.Select(table);
        }

        public void Set(OrderFile orderFile)
        {
            TransactionRepeater.Run(TransactionRepeater.EscalateException,
                () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        Set(accessor, orderFile);
                        accessor.Commit();
                    }
                });
        }

        /// <summary>
        /// Saves as an update when the order file has an ID and falls back to an insert otherwise.
        /// With Id set but no matching row, Update returns 0 and the row is inserted; with Id
        /// empty, the update is skipped, count stays 0 and the row is inserted.
        /// </summary>
        private void Set(IDbModify accessor, OrderFile orderFile)
        {
            QUARORIOTable table = new QUARORIOTable("OrderFile");
            table.AddStringColumn("HotfolderId", orderFile.HotfolderId);
            table.AddStringColumn("WorkflowId", orderFile.WorkflowId);
            table.AddStringColumn("OrderId", orderFile.OrderId);
            table.AddStringColumn("OrderToken", orderFile.OrderToken);
            table.AddStringColumn("FilePath", orderFile.FilePath);
            table.AddStringColumn("Copies", orderFile.Copies);

            int count = 0;
            if (orderFile.Id != Guid.Empty)
            {
                table.AddGuidCondition("ID", orderFile.Id);
                count = accessor.Update(table);
                // A negative count throws as a failed update; zero only means no row had that ID
                // and leads to the insert below.
                if (count < 0) throw new InvalidOperationException("Database update failed: " + count);
            }

            if (count == 0)
            {
                // The new row always gets a freshly generated ID, even when orderFile.Id was set,
                // and that ID is written back to orderFile.
                Guid newId = Guid.NewGuid();
                table.AddStringColumn("ID", newId);
                int id = accessor.Insert(table);
                // Zero or less from Insert throws before orderFile.Id is changed.
                if (id <= 0) throw new InvalidOperationException("Database insert failed: " + id);
                orderFile.Id = newId;
            }
        }
    }
}
