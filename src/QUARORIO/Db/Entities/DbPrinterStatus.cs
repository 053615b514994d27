/*
 * Reads printer print status by joining PrintStatus to Printer, and returns it either as
 * PrinterProperties objects or as an XML document under a Printers root. Public methods open a
 * read-only accessor inside TransactionRepeater.Run and hand it to a private reader. The object
 * readers share GetPrinterProperties for row mapping, while the per-type reader writes XML
 * straight from the rows. An empty printer ID array or an empty printer type ID means no filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db.Utilities;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db.Entities
{
    public class DbPrinterStatus : DbEntity<DbPrinterStatus>
    {
        public DbPrinterStatus(DbAccessFactory factory) : base(factory)
        { }

        #region -= dbQueries =-
        /// <summary>
        /// Wraps the single ID in an array; no matching row gives null, and with several rows only
        /// the first is returned.
        /// </summary>
        public PrinterProperties Get(Guid printerID)
        {
            return TransactionRepeater.Run(new PrinterProperties(), () =>
            {
                using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
                {
                    var ppr = DoGetPrintersStatusForPrinter(accessor, new[] { printerID });
                    if (ppr == null || ppr.Length == 0)
                        return null;
                    return ppr[0];
                }
            });
        }

        /// <summary>
        /// An empty ID array adds no join condition, so every printer with a status row is
        /// returned; no rows give null rather than an empty array.
        /// </summary>
        public PrinterProperties[] Get()
        {
            return TransactionRepeater.Run(new PrinterProperties[0], () =>
            {
                using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
                {
                    return DoGetPrintersStatusForPrinter(accessor, new Guid[0]);
                }
            });
        }

        /// <summary>
        /// statusesXML is passed by ref through TransactionRepeater.Run; it is set only when the
        /// select succeeds, and the return value tells whether it was.
        /// </summary>
        public bool GetXml(Guid printerTypeID, ref string statusesXML)
        {
            return TransactionRepeater.Run(false, ref statusesXML, 
                (ref string localStatusesXML) =>
                {
                    using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
                    {
                        return DoGetPrintersStatusForPrinterType(accessor, printerTypeID, ref localStatusesXML);
                    }
                });
        }
        #endregion

        #region -= dbReaders =-

        private PrinterProperties[] DoGetPrintersStatusForPrinter(IDbReadonly selector, Guid[] printerIDs)
        {
            var table = new SelectTable("PrintStatus");
            var tablePrinter = new SelectTable("Printer");
            tablePrinter.AddStringColumn("ID");
            // Inner join, so status rows without a printer and printers without a status row are
            // both left out.
            table.AddJoin(SelectTable.JoinSolutionType.Inner, table.TableName, "Printer", tablePrinter);
            foreach (var printer in printerIDs)
                table.AddJoinGuidCondition("ID", printer, Comparasion.equal, false, tablePrinter);
            table.AddStringColumn("Status");
            table.AddStringColumn("Message");
            table.AddNumericColumn("Progress");

            // ID, Name and Comment come from the Printer table through functional columns;
            // GetPrinterProperties reads them by these aliases.
            table.AddFunctionalColumn("Printer.ID as ID");
            table.AddFunctionalColumn("Printer.Name as Name");
            table.AddFunctionalColumn("Printer.Comment as Comment");

            var ds = selector.Select(table);
            var result = GetPrinterProperties(selector, ds);
            if (result != null)
                return result.ToArray();
            return null;
        }

        private List<PrinterProperties> GetPrinterProperties(IDbReadonly selector, DataSet ds)
        {
            // A failed select, a missing table or no rows all give null, which callers treat as
            // not found.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;

            var castField = selector.Adaption.FieldCast.Item1;
            var result = new List<PrinterProperties>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var printerStatus = new PrinterProperties();
                printerStatus.id = castField.Cast<Guid>(row["ID"]);
                printerStatus.name = castField.Cast<string>(row["Name"]);
                printerStatus.description = castField.Cast<string>(row["Comment"]) ?? "";
                // Status is stored as an integer and cast straight to QueueStatus; Comment and
                // Message fall back to empty strings when null.
                printerStatus.status = (QueueStatus) castField.Cast<int>(row["Status"]);
                printerStatus.message = castField.Cast<string>(row["Message"]) ?? "";
                printerStatus.progress = castField.Cast<int>(row["Progress"]);
                result.Add(printerStatus);
            }

            return result;
        }

        private bool DoGetPrintersStatusForPrinterType(IDbReadonly selector, Guid printerTypeID, ref string statusesXML)
        {
            var table = new SelectTable("PrintStatus");
            var tablePrinter = new SelectTable("Printer");
            tablePrinter.AddStringColumn("ID");
            table.AddJoin(SelectTable.JoinSolutionType.Inner, table.TableName, "Printer", tablePrinter);
            var tablePrinterType = new SelectTable("PrinterType");
            tablePrinterType.AddStringColumn("ID");
            // Printer is joined to PrinterType on its Type column, nested inside the printer join,
            // so status rows whose printer has no matching type are dropped.
            tablePrinter.AddJoin(SelectTable.JoinSolutionType.Inner, tablePrinter.TableName, "Type", tablePrinterType);
            // Guid.Empty for the type means every type.
            if (printerTypeID != Guid.Empty)
                table.AddJoinGuidCondition("ID", printerTypeID, Comparasion.equal, true, tablePrinterType);
            table.AddStringColumn("Status");
            table.AddStringColumn("Message");
            table.AddNumericColumn("Progress");

            table.AddFunctionalColumn("Printer.ID as ID");
            table.AddFunctionalColumn("Printer.Name as Name");
            table.AddFunctionalColumn("Printer.Comment as Comment");
            table.AddFunctionalColumn("PrinterType.ID as PrinterTypeID");
            table.AddFunctionalColumn("PrinterType.Name as PrinterTypeName");

            var ds = selector.Select(table);
            // Only a failed select returns false; an empty result still produces a Printers root
            // with no children.
            if (ds == null) return false;
            
            var castField = selector.Adaption.FieldCast.Item1;
            var xws = new XmlTextWriterString();
            xws.WriteStartDocument();
            xws.WriteStartElement("Printers");
            // Each row becomes one Printer element with ID, Name, PrinterType, PrinterTypeID,
            // Comment, Status, Message and Progress children; Status is written as its integer
            // value, not the enum name.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var printerID = castField.Cast<Guid>(row["ID"]);

                xws.WriteStartElement("Printer");
                xws.WriteElementString("ID", printerID.ToString());
                xws.WriteElementString("Name", castField.Cast<string>(row["Name"]));
                xws.WriteElementString("PrinterType", castField.Cast<string>(row["PrinterTypeName"]));
                xws.WriteElementString("PrinterTypeID", castField.Cast<Guid>(row["PrinterTypeID"]).ToString());
                xws.WriteElementString("Comment", castField.Cast<string>(row["Comment"]) ?? "");
                xws.WriteElementString("Status", castField.Cast<int>(row["Status"]).ToString());
                xws.WriteElementString("Message", castField.Cast<string>(row["Message"]) ?? "");
                xws.WriteElementString("Progress", castField.Cast<int>(row["Progress"]).ToString());
                xws.WriteEndElement();
            }
            xws.WriteEndElement();
            xws.WriteEndDocument();
            // The writer is closed after the root and document are ended, and only then is its
            // text taken into statusesXML.
            xws.Close();
            statusesXML = xws.GetXml();

            return true;
        }

        #endregion

    }
}
