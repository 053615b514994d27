/*
 * Stores and reads printer calibration rows in the PrinterCali table, where each row belongs to a
 * printer and either stands alone with its own paper type, hardware and settings or points to a
 * calibration container detail. Public methods open their own transaction or read-only accessor
 * inside TransactionRepeater.Run, pass it to one private worker, and commit only when that worker
 * returns true. Writes come as PrinterCali objects or as an XML update document, and both use an
 * update by ID followed by an insert when no row matched. Reads map each selected row into a
 * PrinterCali and parse its Properties XML.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db.Utilities;
using QUARORIO.Tools.XML;
using static QUARORIO.CP.Printer.PrinterCali;
using QUARORIO.XmlClasses.PrinterCaliSingle;

namespace QUARORIO.Db.Entities
{
    /// <summary>
    /// Private workers take the accessor as a parameter and never commit themselves; committing is
    /// left to the public wrappers.
    /// </summary>
    [Log("PrinterCali")]
    public class DbPrinterCali : DbEntity<PrinterCali>, IDbPrinterCali
    {
        public DbPrinterCali(DbAccessFactory factory) : base(factory)
        { }

        #region -= dbQueries =-

        /// <summary>
        /// Removes this printer's calibrations whose container detail no longer exists, in one
        /// transaction; when the lookup select fails, false is returned and Commit is not reached.
        /// </summary>
        public bool CleanUpUnusedPrinterCalies(Guid printerID)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    if (!CleanUpUnused(accessor, printerID)) return false;
                    ((IDbCommitable)accessor).Commit();
                    return true;
                }
            });
        }

        #endregion
        #region -= dbWriters =-

        /// <summary>
        /// Deletes one calibration row by ID; an ID that matches no row still returns true, because
        /// only a negative affected count counts as failure.
        /// </summary>
        public bool RemovePrinterCalibration(Guid printerCali)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    if (!Remove(accessor, printerCali)) return false;
                    ((IDbCommitable)accessor).Commit();
                    return true;
                }
            });
        }

        /// <summary>
        /// Wraps the single calibration in a new collection so it goes through the same validation
        /// and upsert path as the collection overload.
        /// </summary>
        public bool Set(PrinterCali printerCali)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    var printerCalis = new PrinterCaliColection();
                    printerCalis.Add(printerCali);
                    var ok = Set(accessor, printerCalis);
                    if (!ok) return false;
                    ((IDbCommitable)accessor).Commit();
                    return true;
                }
            });
        }

        /// <summary>
        /// All items are written in one transaction; if any item fails validation or its write,
        /// false is returned before Commit, so this call commits none of the collection's writes.
        /// </summary>
        public bool Set(PrinterCaliColection printerCalis)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    var ok = Set(accessor, printerCalis);
                    if (!ok) return false;
                    ((IDbCommitable)accessor).Commit();
                    return true;
                }
            });
        }

        /// <summary>
        /// printerCaliUpdateXML holds one or more PrinterCalibration elements; the XML worker below
        /// applies the same required-field rules as the object writer.
        /// </summary>
        public bool SetPrinterCali(string printerCaliUpdateXML)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    var ok = Set(accessor, printerCaliUpdateXML);
                    if (!ok) return false;
                    ((IDbCommitable)accessor).Commit();
                    return true;
                }
            });
        }

        #endregion
        #region -= dbSelectors =-

        /// <summary>
        /// With caliID set, the selector ignores every other filter, so at most the row with that
        /// ID comes back; a null result or any count other than one gives null.
        /// </summary>
        public PrinterCali Get(Guid id)
        {
            var result = GetPrinterCali(id, Guid.Empty, Guid.Empty, Guid.Empty, string.Empty);
            if (result != null && result.Count == 1)
                return result[0];
            return null;
        }

        /// <summary>
        /// All-empty filters add no conditions, so every calibration row is returned.
        /// </summary>
        public PrinterCaliColection Get()
        {
            return GetPrinterCali(Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, string.Empty);
        }

        public PrinterCaliColection GetByPrinter(Guid printerID)
        {
            return GetPrinterCali(Guid.Empty, printerID, Guid.Empty, Guid.Empty, string.Empty);
        }

        /// <summary>
        /// Guid.Empty and an empty string each mean no filter for their argument; the worker
        /// returns null when the select fails, so callers can receive null instead of an empty
        /// collection.
        /// </summary>
        public PrinterCaliColection GetPrinterCali(Guid caliID, Guid printerID, Guid caliContainerDetailID, Guid paperTypeID, string hardwareXML)
        {

            return TransactionRepeater.Run(new PrinterCaliColection(), () =>
            {
                using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
                {
                    var ds = Get(accessor, caliID, printerID, caliContainerDetailID, paperTypeID, hardwareXML);
                    if (ds == null) return null;

                    return Get(accessor, ds);
                }
            });
        }

        /// <summary>
        /// Reads through a query built by ExtraDAL instead of the SelectTable builder; all three
        /// arguments are required, and a missing one or an empty result yields null.
        /// </summary>
        public PrinterCaliColection GetPrinterCaliFromContainer(Guid printerID,
            Guid paperTypeID, string hardwareXML)
        {

            return TransactionRepeater.Run(new PrinterCaliColection(), () =>
            {
                using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
                {
                    return GetFromContainer(accessor, printerID, 
                        paperTypeID, hardwareXML);
                }
            });
        }

        #endregion
        #region -= private methods =-
        private DataSet Get(IDbReadonly selector, Guid caliID, Guid printerID, Guid caliContainerDetailID, Guid paperTypeID, string hardwareXML)
        {
            // Builds PrinterCali LEFT OUTER JOIN PrinterCaliContainerDetails on
            // CaliContainerDetail, then LEFT OUTER JOIN PrinterCaliContainer on the details'
            // Container column; the left joins keep standalone calibrations whose detail is null.
            var table = new SelectTable("PrinterCali");

            var joinTable = new SelectTable("PrinterCaliContainerDetails");
            joinTable.AddStringColumn("ID");
            table.AddJoin(SelectTable.JoinSolutionType.LeftOuter, table.TableName, 
                "CaliContainerDetail", joinTable);

            var joinTable2 = new SelectTable("PrinterCaliContainer");
            joinTable2.AddStringColumn("ID");
            table.AddJoin(SelectTable.JoinSolutionType.LeftOuter, joinTable.TableName,
                "Container", joinTable2);

            table.AddStringColumn("ID");
            table.AddStringColumn("Printer");
            table.AddStringColumn("CaliContainerDetail"); //null
            table.AddStringColumn("Properties");
            table.AddStringColumn("Calibration");
            
            table.AddStringColumn("PaperType"); //null
            table.AddStringColumn("Hardware"); //null
            table.AddStringColumn("Settings"); //null
            table.AddStringColumn("MeasurementProperties");

            
            table.AddStringColumn("CalibrationRules");



            // Functional columns are raw select expressions; the container-side values get a CS
            // suffix so they do not clash with PrinterCali columns of the same name, and
            // PrinterICC is always selected as NULL.
            table.AddFunctionalColumn("NULL AS [PrinterICC]");
            table.AddFunctionalColumn("PrinterCaliContainerDetails.MeasurementProperties AS MeasurementPropertiesCS");
            table.AddFunctionalColumn("PrinterCaliContainer.CalibrationRules AS CalibrationRulesCS");
            table.AddFunctionalColumn("PrinterCaliContainer.CustomizedCalibrationRules AS CustomizedCalibrationRulesCS");

            // Filter precedence: an ID alone decides the row; otherwise the printer is added, then
            // either the container detail ID or, when that is empty, paper type and hardware.
            // Example: printerID=P, caliContainerDetailID=D, paperTypeID=T gives Printer=P AND
            // CaliContainerDetail=D, and T is dropped.
            if (caliID != Guid.Empty)
                table.AddGuidCondition("ID", caliID, Comparasion.equal, true);
            else
            {
                if (printerID != Guid.Empty)
                    table.AddGuidCondition("Printer", printerID, Comparasion.equal, true);
                if (caliContainerDetailID == Guid.Empty)
                {
                    if (paperTypeID != Guid.Empty)
                        table.AddGuidCondition("PaperType", paperTypeID, Comparasion.equal, true);
                    // Hardware is matched with a like comparison rather than equality.
                    if (!string.IsNullOrEmpty(hardwareXML))
                        table.AddStringCondition("Hardware", hardwareXML, Comparasion.like, true);
                }
                else
                    table.AddGuidCondition("CaliContainerDetail", caliContainerDetailID, Comparasion.equal, true);
            }
            var ds = selector.Select(table);
            if (ds == null) return null;

            return ds;
        }

        private PrinterCaliColection GetFromContainer(IDbReadonly selector,
            Guid printerID, Guid paperTypeID, string hardwareXML)
        {
            // Any one of the three values missing returns null before a query is built.
            if (printerID == Guid.Empty || paperTypeID == Guid.Empty || string.IsNullOrEmpty(hardwareXML))
                return null; //required

            var query = ExtraDAL.GetPrinterCaliWithContainers(
                    selector.Adaption, printerID, paperTypeID, hardwareXML);

            var ds = selector.Select(query);
            if (ds == null) return null;
            // An empty result returns null here, not an empty collection.
            if (ds.Tables[0].Rows.Count == 0) return null;

            return Get(selector, ds);
        }

        private PrinterCaliColection Get(IDbReadonly selector, DataSet ds)
        {
            var result = new PrinterCaliColection();
            // castField converts each raw column value to the requested type; the same caster
            // serves every column of every row.
            var castField = selector.Adaption.FieldCast.Item1;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var Item = Create();
                Item.ID = castField.Cast<Guid>(row["ID"]);
                Item.Printer = castField.Cast<Guid>(row["Printer"]);
                Item.Calibration = castField.Cast<string>(row["Calibration"]);
                Item.CaliContainerDetail = castField.Cast<Guid>(row["CaliContainerDetail"]); // guid.empty

                // The Properties column holds XML whose root element is Properties; its opening
                // and closing tags are renamed to PrinterCalibrationProperties so the serializer
                // for that class can load it.
                var iccProperties = GenericXmlClassSerializer<PrinterCalibrationProperties>.LoadXmlFromString(
                    castField.Cast<string>(row["Properties"]).
                        Replace("<Properties", "<PrinterCalibrationProperties").Replace("</Properties>", "</PrinterCalibrationProperties>")
                );
                // Checksum is kept as text inside the properties XML and parsed to int here.
                Item.Checksum = int.Parse(iccProperties.Checksum);
                // Both dates are optional and parsed with the invariant culture, so the stored
                // text is read the same way whatever the server locale; an empty value leaves the
                // property at its default.
                if (!string.IsNullOrEmpty(iccProperties.LastCalibrationDate))
                    Item.LastCalibrationDate = DateTime.Parse(iccProperties.LastCalibrationDate, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                Item.IsCustom = iccProperties.IsCustom;
                if (!string.IsNullOrEmpty(iccProperties.LastPrelinearizationDate))
                    Item.LastPrelinearizationDate = DateTime.Parse(iccProperties.LastPrelinearizationDate, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                Item.CalibrationOutdated = iccProperties.CalibrationOutdated;

                // LastResults is optional; without it the delta E, delta L and delta LW figures
                // keep their defaults.
                if (iccProperties.LastResults != null)
                {
                    Item.LastResultsIndex = iccProperties.LastResults.index;
                    Item.DeltaEAverageMeasured = iccProperties.LastResults.DeltaEAverageMeasured;
                    Item.DeltaEAverageTarget = iccProperties.LastResults.DeltaEAverageTarget;
                    Item.DeltaEPeakMeasured = iccProperties.LastResults.DeltaEPeakMeasured;
                    Item.DeltaEPeakTarget = iccProperties.LastResults.DeltaEPeakTarget;
                    Item.DeltaLAverageMeasured = iccProperties.LastResults.DeltaLAverageMeasured;
                    Item.DeltaLAverageTarget = iccProperties.LastResults.DeltaLAverageTarget;
                    Item.DeltaLPeakMeasured = iccProperties.LastResults.DeltaLPeakMeasured;
                    Item.DeltaLPeakTarget = iccProperties.LastResults.DeltaLPeakTarget;
                    Item.DeltaLWAverageTarget = iccProperties.LastResults.DeltaLWAverageTarget;
                    Item.DeltaLWAverageMeasured = iccProperties.LastResults.DeltaLWAverageMeasured;
                    Item.DeltaLWPeakMeasured = iccProperties.LastResults.DeltaLWPeakMeasured;
                    Item.DeltaLWPeakTarget = iccProperties.LastResults.DeltaLWPeakTarget;
                }

                // Standalone calibrations carry paper type, hardware, settings and measurement
                // properties in their own row; calibrations tied to a container detail take
                // measurement properties from the joined details row and leave paper type,
                // hardware and settings unset.
                if (Item.CaliContainerDetail == Guid.Empty)
                {
                    Item.PaperType = castField.Cast<Guid>(row["PaperType"]);
                    Item.Hardware = castField.Cast<string>(row["Hardware"]);
                    Item.Settings = castField.Cast<string>(row["Settings"]);
                    // A null column becomes an empty string, so both branches hand back non-null
                    // measurement properties.
                    Item.MeasurementProperties = castField.Cast<string>(row["MeasurementProperties"]) ?? string.Empty;
                }
                else
                {
                    Item.MeasurementProperties = castField.Cast<string>(row["MeasurementPropertiesCS"]) ?? String.Empty;
                }

                result.Add(Item);
            }
            return result;
        }

        #region powerMethods
        /// <summary>
        /// Writes each item as an upsert through the caller's accessor. Validation happens per item
        /// while walking the collection, so an invalid item returns false after earlier items were
        /// already written; the public wrapper then skips the commit. A null collection returns
        /// false, and an empty one returns true without writing.
        /// </summary>
        private bool Set(IDbModify accessor, PrinterCaliColection printerCalis)
        {
            try
            {
                if (printerCalis == null) return false;
                foreach (var item in printerCalis)
                {
                    var table = new QUARORIOTable("PrinterCali");
                    // GetXml produces the whole object as XML; only its Properties element is
                    // stored.
                    var iccProperties = item.GetXml();
                    // ID is both the update condition and, on insert, the key value, so an empty
                    // ID stops the whole write.
                    if (item.ID == Guid.Empty) //identification is required
                        return false;
                    table.AddGuidCondition("ID", item.ID, Comparasion.equal, true);
                    if (item.Printer == Guid.Empty) //required
                        return false;
                    table.AddStringColumn("Printer", item.Printer);
                    // CaliContainerDetail is written even when it is Guid.Empty; that value marks
                    // a standalone calibration when the row is read back.
                    table.AddStringColumn("CaliContainerDetail", item.CaliContainerDetail);

                    // Cuts out the Properties element including both tags. The length simplifies
                    // to closeIndex + 13 - openIndex, where 13 is the length of "</Properties>".
                    // Example: "<Properties>" at 10 and "</Properties>" at 50 gives Substring(10,
                    // 53), ending on the last character of the closing tag at index 62.
                    var properties = iccProperties.Substring(iccProperties.IndexOf("<Properties>"),
                        iccProperties.Length - (iccProperties.Length - iccProperties.IndexOf("</Properties>")) + 
                        13 - (iccProperties.IndexOf("<Properties>")));
                    if (string.IsNullOrEmpty(properties)) return false;
                    table.AddStringColumn("Properties", properties);
                    if (string.IsNullOrEmpty(item.Calibration)) return false;
                    table.AddStringColumn("Calibration", item.Calibration);

                    // Only standalone calibrations must supply paper type, hardware and settings;
                    // container-bound items leave these columns out, so an update keeps their
                    // stored values.
                    if (item.CaliContainerDetail == Guid.Empty)
                    {
                        if (item.PaperType == Guid.Empty) return false;
                        table.AddStringColumn("PaperType", item.PaperType);
                        if (string.IsNullOrEmpty(item.Hardware)) return false;
                        table.AddStringColumn("Hardware", item.Hardware);
                        if (string.IsNullOrEmpty(item.Settings)) return false;
                        table.AddStringColumn("Settings", item.Settings);
                        // MeasurementProperties is optional; when empty the column is left out, so
                        // an update keeps the existing value.
                        if (!string.IsNullOrEmpty(item.MeasurementProperties)) 
                            table.AddStringColumn("MeasurementProperties", item.MeasurementProperties);
                    }

                    // Update runs first on the ID condition; zero affected rows means the row does
                    // not exist yet, and a negative count is treated as failure.
                    var result = accessor.Update(table);
                    if (result < 0) return false;
                    if (result == 0)
                    {
                        // ID is added as a value only for the insert, since the update used it as
                        // a condition.
                        table.AddStringColumn("ID", item.ID);
                        result = (int)accessor.Insert(table);
                        if (result <= 0) return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so the exception reaches TransactionRepeater.Run in the
                // public wrapper.
                Trace(ex, "Set PrinterCali");
                throw;
            }
            return true;
        }

        /// <summary>
        /// Applies an XML update document with the same required fields and upsert rules as the
        /// object writer, reading each value from child elements. It walks PrinterCalibration
        /// elements as consecutive siblings from the first one found and stops at the first sibling
        /// with another name. Example: PrinterCalibration, PrinterCalibration, Other,
        /// PrinterCalibration writes only the first two.
        /// </summary>
        private bool Set(IDbModify accessor, string printerCaliUpdateXML)
        {
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(printerCaliUpdateXML);
                var printerCaliUpdateXMLNode = doc.DocumentElement.GetXmlNode("PrinterCalibration");
                if (printerCaliUpdateXMLNode == null)
                    return false;

                do
                {
                    var table = new QUARORIOTable("PrinterCali");
                    var strID = printerCaliUpdateXMLNode.ReadXmlNode("ID");
                    if (string.IsNullOrEmpty(strID))
                        return false;
                    // XmlConvert.ToGuid throws FormatException on malformed text; that is neither
                    // an XmlException nor a DbException, so it reaches the last catch and is
                    // rethrown.
                    var id = XmlConvert.ToGuid(strID);

                    table.AddGuidCondition("ID", id, Comparasion.equal, true);
                    var strPrinter = printerCaliUpdateXMLNode.ReadXmlNode("Printer");
                    if (string.IsNullOrEmpty(strPrinter))
                        return false;
                    var printer = XmlConvert.ToGuid(strPrinter);
                    table.AddStringColumn("Printer", printer);

                    var strCaliContainerDetail = printerCaliUpdateXMLNode.ReadXmlNode("CaliContainerDetailID");
                    // The CaliContainerDetailID element must be present; a value that parses to
                    // Guid.Empty selects the standalone branch below.
                    if (string.IsNullOrEmpty(strCaliContainerDetail))
                        return false;
                    var caliContainerDetail = XmlConvert.ToGuid(strCaliContainerDetail);
                    table.AddStringColumn("CaliContainerDetail", caliContainerDetail);

                    var properties = printerCaliUpdateXMLNode.GetXmlNodeString("Properties");
                    if (string.IsNullOrEmpty(properties)) return false;
                    table.AddStringColumn("Properties", properties);

                    var calibration = printerCaliUpdateXMLNode.ReadXmlNode("Calibration");
                    if (string.IsNullOrEmpty(calibration)) return false;
                    table.AddStringColumn("Calibration", calibration);

                    if (caliContainerDetail == Guid.Empty)
                    {
                        var strPaperType = printerCaliUpdateXMLNode.ReadXmlNode("PaperType");
                        if (string.IsNullOrEmpty(strPaperType)) return false;
                        var paperType = XmlConvert.ToGuid(strPaperType);
                        table.AddStringColumn("PaperType", paperType);

                        var hardware = printerCaliUpdateXMLNode.GetXmlNodeString("Hardware");
                        if (string.IsNullOrEmpty(hardware)) return false;
                        table.AddStringColumn("Hardware", hardware);

                        var settings = printerCaliUpdateXMLNode.GetXmlNodeString("Settings");
                        if (string.IsNullOrEmpty(settings)) return false;
                        table.AddStringColumn("Settings", settings);

                        var measurementProperties = printerCaliUpdateXMLNode.GetXmlNodeString("MeasurementProperties");
                        if (!string.IsNullOrEmpty(measurementProperties))
                            table.AddStringColumn("MeasurementProperties", measurementProperties);
                    }

                    var result = accessor.Update(table);
                    if (result < 0) return false;
                    if (result == 0)
                    {
                        table.AddStringColumn("ID", id);
                        result = (int)accessor.Insert(table);
                        if (result <= 0) return false;
                    }

                    // NextSibling is null after the last child, which ends the loop.
                    printerCaliUpdateXMLNode = printerCaliUpdateXMLNode.NextSibling;
                } while (printerCaliUpdateXMLNode != null && printerCaliUpdateXMLNode.Name == "PrinterCalibration");
            }
            catch (XmlException ex)
            {
                // XML parse errors and database errors are logged and reported as false; any other
                // exception is logged and rethrown by the last catch.
                Trace(ex, "SetPrinterCali");
                return false;
            }
            catch (DbException ex)
            {
                Trace(ex, "SetPrinterCali");
                return false;
            }
            catch (Exception ex)
            {
                Trace(ex, "SetPrinterCali");
                throw;
            }
            return true;
        }

        private bool Remove(IDbModify accessor, Guid printerCali)
        {
            // Deletes by ID only; the printer is not part of the condition.
            var table = new QUARORIOTable("PrinterCali");
            table.AddGuidCondition("ID", printerCali, Comparasion.equal, true);
            var result = accessor.Delete(table);
            if (result < 0) return false;
            return true;
        }


        /// <summary>
        /// Finds this printer's calibrations that reference a container detail and deletes those
        /// whose detail row is gone. A failed select returns false; a failed delete is only traced
        /// and the loop goes on, so the method still returns true.
        /// </summary>
        private bool CleanUpUnused(IDbModify accessor, Guid printerID)
        {
            var table = new QUARORIOTable("PrinterCali");
            table.AddGuidCondition("Printer", printerID, Comparasion.equal, true);
            table.AddStringColumn("CaliContainerDetail");
            // The non-equal Guid.Empty condition keeps only container-bound rows, so standalone
            // calibrations are never cleanup candidates.
            table.AddGuidCondition("CaliContainerDetail", Guid.Empty, Comparasion.non_equal, true);


            var ds = accessor.Select(table);
            if (ds == null) return false;
            if (ds.Tables[0].Rows.Count == 0) return true;

            var castField = accessor.Adaption.FieldCast.Item1;

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var caliContainerDetailID = castField.Cast<Guid>(row["CaliContainerDetail"]);

                // One lookup per row, selecting the detail's ID only to test whether that detail
                // still exists.
                var table2 = new QUARORIOTable("PrinterCaliContainerDetails");
                table2.AddStringColumn("ID");
                table2.AddGuidCondition("ID", caliContainerDetailID, Comparasion.equal, true);
                var ds2 = accessor.Select(table2);
                if (ds2 == null) return false;
                if (ds2.Tables[0].Rows.Count == 0)
                {
                    // Deletes every calibration of this printer that points at the missing detail;
                    // a later row with the same detail ID repeats the delete, which then affects
                    // no rows.
                    var table3 = new QUARORIOTable("PrinterCali");
                    table3.AddGuidCondition("Printer", printerID, Comparasion.equal, true);
                    table3.AddGuidCondition("CaliContainerDetail", caliContainerDetailID, Comparasion.equal, true);

                    var pcalResult = accessor.Delete(table3);
                    if (pcalResult < 0) Trace(TraceLevels.Info, "Delete failed.");
                }
            }

            return true;
        }
        #endregion

        #endregion
    }
}
