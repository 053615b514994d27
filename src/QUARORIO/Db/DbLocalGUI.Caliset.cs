/*
 * Reads and writes the paper catalogue used by calibration sets: paper types, paper sizes, the
 * type-and-size pairs stored in PaperSizeType, and the papers a printer type can take. Each
 * interface method opens its own database access and hands the work to TransactionRepeater.Run.
 * Reads use a read-only access that is disposed when the lambda returns. Writes go through
 * Transacted, which commits only when the private worker returns true. The private workers build
 * QUARORIOTable objects or ExtraDAL statements, run them through the given selector or accessor,
 * map the rows into PaperTypeClass, PaperSizeSettings and Paper objects, and hand error text back
 * as XML in an out string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

using BasicTypes;

using BasicTools;
using BasicTools.Logging;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;

using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Db
{
    public partial class DbLocalGUI : DbLocal, IDbGUI, IProofControlAccess
    {
        /// <summary>
        /// Work run inside a write transaction. It receives the open accessor, reports success as
        /// its return value and hands back one string, which the callers here use either for error
        /// XML or for a looked-up name.
        /// </summary>
        private delegate bool TransactedBlock(IDbModify accessor, out string out1);

        /// <summary>
        /// Runs the block in a transaction of its own, committed when the block succeeds.
        /// </summary>
        private TransactionRepeater.CodeBlockOut1<bool, string> Transacted(TransactedBlock block)
        {
            // Each call of the returned lambda begins a new transaction and disposes it on exit,
            // so if Run calls the lambda more than once, every call starts from a fresh
            // transaction. When the block returns false or throws, Commit is skipped and the
            // accessor is disposed without it, so nothing the block wrote is committed by this
            // wrapper.
            return (out string out1) =>
            {
                using (var accessor = Factory.BeginTransaction())
                {
                    bool success = block(accessor, out out1);
                    if (success)
                        accessor.Commit();
                    return success;
                }
            };
        }

        #region Caliset - CaliContainer

        /// <summary>
        /// Fills a map from binding ID to binding name for one printer type and paper type pair.
        /// Returns false when the select yields no DataSet or not exactly one table. An empty
        /// result still returns true, with an empty map.
        /// </summary>
        private bool GetCaliContainerBindings(IDbReadonly selector, Guid printerTypeId, Guid paperTypeId, out Dictionary<Guid, string> caliContainerBindingNameDict)
        {
            caliContainerBindingNameDict = new Dictionary<Guid, string>();

            QUARORIOTable table = new QUARORIOTable("PrinterCaliContainerBindings");
            table.AddGuidCondition("PrinterType", printerTypeId);
            table.AddGuidCondition("PaperType", paperTypeId);

            table.AddStringColumn("ID");
            table.AddStringColumn("Name");

            DataSet resultSet = selector.Select(table);
            if (resultSet == null) return false;
            if (resultSet.Tables.Count != 1) return false;

            IDbField2Model fieldCast = selector.Adaption.FieldCast.Item1;

            foreach (DataRow dataRow in resultSet.Tables[0].Rows)
            {
                // Dictionary.Add throws if two rows carry the same ID, so the ID column is
                // expected to be unique within one printer type and paper type pair.
                caliContainerBindingNameDict.Add(fieldCast.Cast<Guid>(dataRow["ID"]), fieldCast.Cast<string>(dataRow["Name"]));
            }

            return true;
        }
        #endregion

        #region Caliset - PaperType

        /// <summary>
        /// Reads all paper types; the result is null when GetPaperTypeEntities reports a failed
        /// select.
        /// </summary>
        ICollection<PaperTypeClass> IDbGUI.GetPaperTypes()
        {
            return TransactionRepeater.Run<ICollection<PaperTypeClass>>(null, () =>
            {
                using (IDbCustomizeableReadonly s = Factory.BeginReadOnlyAccess())
                {
                    return GetPaperTypeEntities(s);
                }
            });
        }

        /// <summary>
        /// Writes the given paper types in one transaction. The originator string tags errors
        /// written by the ErrorWriter while the update runs and is cleared afterwards. The
        /// transaction is committed only when every item was written.
        /// </summary>
        bool IDbGUI.UpdatePaperTypes(IEnumerable<PaperTypeClass> paperTypes, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, Transacted((IDbModify dbIB, out string innerErrorXml) =>
            {
                dbIB.Adaption.ErrorWriter.AddOriginator("GET->GetChange->SetPaper->GUIDB");
                bool success = UpdatePaperTypes(dbIB, paperTypes, out innerErrorXml);
                dbIB.Adaption.ErrorWriter.ResetOriginator();
                return success;
            }));
        }

        /// <summary>
        /// Upserts each paper type. It first tries an UPDATE keyed on ID, and when that touches no
        /// row it adds the ID column to the same table and inserts. An empty ID stops the loop with
        /// error XML, and a negative result code stops it with no error text. Items handled before
        /// the stop are not undone here, but Transacted leaves them uncommitted.
        /// </summary>
        private bool UpdatePaperTypes(IDbModify accessor, IEnumerable<PaperTypeClass> paperTypes, out string errorXml)
        {
            errorXml = string.Empty;
            foreach (PaperTypeClass item in paperTypes)
            {
                Guid paperTypeId = item.ID;

                if (Guid.Empty == paperTypeId)
                {
                    errorXml = GetErrorXml("PaperType with Empty ID");
                    return false;
                }

                QUARORIOTable tablePaperType = new QUARORIOTable("PaperType");
                tablePaperType.AddGuidCondition("ID", paperTypeId);

                tablePaperType.AddStringColumn("Name", item.OrgPaperName);
                tablePaperType.AddNumericColumn("UserDefined", item.UserDefined ? 1 : 0);
                tablePaperType.AddNumericColumn("Priority", item.Priority);
                tablePaperType.AddStringColumn("Creator", item.Creator);

                // Aliases are stored as one semicolon-joined string, e.g. ["A4 Matt", "Matt"]
                // becomes "A4 Matt;Matt". GetPaperTypeEntities splits it back, dropping empty
                // entries and duplicates.
                string nameAliases = null;
                if (item.Aliases != null)
                {
                    foreach (string nameAlias in item.Aliases)
                    {
                        if (nameAliases == null)
                        {
                            nameAliases = nameAlias;
                        }
                        else
                        {
                            nameAliases = nameAliases + ";" + nameAlias;
                        }
                    }
                }
                // When there are no aliases, no NameAliases column is added, so this statement
                // does not write that column at all.
                if (!string.IsNullOrEmpty(nameAliases))
                {
                    tablePaperType.AddStringColumn("NameAliases", nameAliases);
                }

                tablePaperType.AddStringColumn("InstallationVersion", item.InstallationVersion);
                tablePaperType.AddDateTimeColumn("InstallationDate", item.InstallationDate);

                tablePaperType.AddStringColumn("AccountName", item.AccountName);
                tablePaperType.AddStringColumn("ActivationStatus", item.ActivationStatus);

                tablePaperType.AddNumericColumn("NewPaperNameInUse", item.NewPaperNameInUse ? 1 : 0);

                // A result of 0 is read as "no row had this ID" and triggers the insert. Negative
                // values are treated as failure below.
                int resultCode = accessor.Update(tablePaperType);
                if (resultCode == 0)
                {
                    // ID is added only for the insert. On the update it serves as the condition
                    // and is not a column to set.
                    tablePaperType.AddStringColumn("ID", paperTypeId);
                    resultCode = accessor.Insert(tablePaperType);
                }

                if (resultCode < 0) return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the given paper types in one transaction, with the same originator tagging as
        /// the update path.
        /// </summary>
        bool IDbGUI.RemovePaperTypes(IEnumerable<PaperTypeClass> paperTypes, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, Transacted((IDbModify dbIB, out string innerErrorXml) =>
            {
                dbIB.Adaption.ErrorWriter.AddOriginator("GET->GetChange->SetPaper->GUIDB");
                bool success = RemovePaperTypes(dbIB, paperTypes, out innerErrorXml);
                dbIB.Adaption.ErrorWriter.ResetOriginator();
                return success;
            }));
        }

        /// <summary>
        /// For each paper type, SystemSupervisor.AllowToRemove is asked first, and a refusal stops
        /// the loop and returns its user message as error XML. Otherwise the rows that refer to the
        /// type are deleted before the type itself: its PaperSizeType pairs, then its
        /// PrinterTypePaper links, then the PaperType row. Delete results are not checked, so the
        /// method returns true whenever every item passes the removal check and no call throws.
        /// </summary>
        private bool RemovePaperTypes(IDbModify accessor, IEnumerable<PaperTypeClass> paperTypes, out string errorXml)
        {
            errorXml = string.Empty;
            foreach (PaperTypeClass item in paperTypes)
            {
                Guid paperTypeId = item.ID;

                IQuarorioResult allowedToRemove = SystemSupervisor.AllowToRemove(accessor, "PaperType", paperTypeId);
                if (!allowedToRemove.Succeeded)
                {
                    errorXml = GetErrorXml(allowedToRemove.UserMessage);
                    return false;
                }

                QUARORIOTable tablePaperSizeType = new QUARORIOTable("PaperSizeType");
                tablePaperSizeType.AddGuidCondition("Type", paperTypeId);
                accessor.Delete(tablePaperSizeType);

                QUARORIOTable tablePrinterTypePaper = new QUARORIOTable("PrinterTypePaper");
                tablePrinterTypePaper.AddGuidCondition("PaperType", paperTypeId);
                accessor.Delete(tablePrinterTypePaper);

                QUARORIOTable tabelPaperType = new QUARORIOTable("PaperType");
                tabelPaperType.AddGuidCondition("ID", paperTypeId);
                accessor.Delete(tabelPaperType);
            }

            return true;
        }

        /// <summary>
        /// Builds PaperTypeClass objects from the ExtraDAL paper-type query. Column ordinals are
        /// looked up once, before the read loop. ID, Name, UserDefined, Priority and Creator are
        /// read without a null check. The other columns are optional and leave the property at its
        /// default when null. Returns null when the select reports failure.
        /// </summary>
        private ICollection<PaperTypeClass> GetPaperTypeEntities(IDbReadonly selector)
        {
            var query = ExtraDAL.GetAllPaperTypes();
            List<PaperTypeClass> retVal = new List<PaperTypeClass>();

            bool success = selector.Select(query, (reader) =>
            {
                #region column ordinals

                int idOrd = reader.GetOrdinal("ID");
                int origPaperNameOrd = reader.GetOrdinal("Name");
                int newPaperNameOrd = reader.GetOrdinal("NewPaperName");
                int newPaperNameInUsedOrd = reader.GetOrdinal("NewPaperNameInUse");
                int userDefinedOrd = reader.GetOrdinal("UserDefined");
                int priorityOrd = reader.GetOrdinal("Priority");
                int nameAliasesOrd = reader.GetOrdinal("NameAliases");
                int installationVersionOrd = reader.GetOrdinal("InstallationVersion");
                int installationDateOrd = reader.GetOrdinal("InstallationDate");
                int activationStatusOrd = reader.GetOrdinal("ActivationStatus");
                int inUseByPrinterOrd = reader.GetOrdinal("InUseByPrinter");
                int inUseByCalisetOrd = reader.GetOrdinal("InUseByCaliset");
                int creatorOrd = reader.GetOrdinal("Creator");
                int accountNameOrd = reader.GetOrdinal("AccountName");

                #endregion

                while (reader.Read())
                {
                    PaperTypeClass item = new PaperTypeClass();

                    Guid paperTypeId = reader.GetGuid(idOrd);
                    item.ID = paperTypeId;
                    item.OrgPaperName = reader.GetString(origPaperNameOrd);

                    if (!reader.IsDBNull(newPaperNameOrd))
                    {
                        item.NewPaperName = reader.GetString(newPaperNameOrd);
                    }

                    // A null NewPaperNameInUse is taken as false.
                    if (!reader.IsDBNull(newPaperNameInUsedOrd))
                    {
                        item.NewPaperNameInUse = reader.GetBoolean(newPaperNameInUsedOrd);
                    }
                    else
                    {
                        item.NewPaperNameInUse = false;
                    }

                    item.UserDefined = reader.GetBoolean(userDefinedOrd);
                    item.Priority = reader.GetInt32(priorityOrd);
                    item.Creator = reader.GetGuid(creatorOrd);

                    // The stored alias string is split on ';' with empty entries removed, and
                    // duplicates are dropped in first-seen order, e.g. "Matt;;Matt;Gloss" gives
                    // ["Matt", "Gloss"]. A null or empty column leaves Aliases untouched.
                    if (!reader.IsDBNull(nameAliasesOrd))
                    {
                        string nameAliases = reader.GetString(nameAliasesOrd);
                        if (!string.IsNullOrEmpty(nameAliases))
                        {
                            string[] aliasHolder = nameAliases.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                            if (aliasHolder != null)
                            {
                                List<string> aliasses = new List<string>();

                                foreach (var alias in aliasHolder)
                                {
                                    if (!aliasses.Contains(alias))
                                    {
                                        aliasses.Add(alias);
                                    }
                                }

                                item.Aliases = aliasses;
                            }
                        }
                    }

                    if (!reader.IsDBNull(installationVersionOrd))
                    {
                        item.InstallationVersion = reader.GetString(installationVersionOrd);
                    }

                    // The column's field type decides how InstallationDate is read: a DateTime is
                    // taken directly, and text is parsed first with the fixed pattern yyyy-MM-dd
                    // HH:mm:ss.fff under the invariant culture. If that throws, the raw text is
                    // logged and parsed again with the installed UI culture. An exception from
                    // that second parse leaves the reader callback.
                    if (!reader.IsDBNull(installationDateOrd))
                    {
                        if (reader.GetFieldType(installationDateOrd) == typeof(DateTime))
                        {
                            item.InstallationDate = reader.GetDateTime(installationDateOrd);
                        }
                        else
                        {
                            try
                            {
                                item.InstallationDate = DateTime.ParseExact(reader.GetString(installationDateOrd), "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                                string installationDate = reader.GetString(installationDateOrd);
                                Logging.LogMessage(string.Format("DB Problem: DateTimeFormat: {0} Region: {1}", installationDate, CultureInfo.InstalledUICulture));

                                item.InstallationDate = DateTime.Parse(installationDate, CultureInfo.InstalledUICulture);
                            }
                        }
                    }

                    if (!reader.IsDBNull(activationStatusOrd))
                    {
                        // Enum.Parse matches the stored text against the ActivationStatus member
                        // names and throws when none matches.
                        item.ActivationStatus = (ActivationStatus)Enum.Parse(typeof(ActivationStatus), reader.GetString(activationStatusOrd));
                    }

                    if (!reader.IsDBNull(accountNameOrd))
                    {
                        item.AccountName = reader.GetString(accountNameOrd);
                    }

                    // A paper type counts as in use when either usage count is above zero; a null
                    // count counts as zero.
                    bool inUseByPrinter = !reader.IsDBNull(inUseByPrinterOrd) && reader.GetInt32(inUseByPrinterOrd) > 0;
                    bool inUseByCaliset = !reader.IsDBNull(inUseByCalisetOrd) && reader.GetInt32(inUseByCalisetOrd) > 0;
                    item.InUse = inUseByPrinter || inUseByCaliset;

                    retVal.Add(item);
                }

                return true;
            });

            if (!success) return null;

            return retVal;
        }

        /// <summary>
        /// Looks up the Name of one paper type. Only the first row is read. When no row matches,
        /// the name is null, while the method still returns the select's success value.
        /// </summary>
        private bool GetPaperTypeNameByID(IDbReadonly selector, Guid paperTypeID, out string paperTypeName)
        {
            QUARORIOTable paperTypetable = new QUARORIOTable("PaperType");
            paperTypetable.AddGuidCondition("ID", paperTypeID);
            paperTypetable.AddStringColumn("Name");

            string nameHolder = null;

            bool success = selector.Select(paperTypetable, (reader) =>
            {
                int nameOrdinal = reader.GetOrdinal("Name");

                if (reader.Read())
                {
                    nameHolder = reader.GetString(nameOrdinal);
                }
                return true;
            });

            paperTypeName = nameHolder;
            return success;
        }

        /// <summary>
        /// Runs the lookup through Transacted, so the read happens inside a write transaction that
        /// is committed when the select succeeds. Here the out string carries the name, not error
        /// XML.
        /// </summary>
        bool IDbGUI.GetPaperTypeNameByID(Guid paperTypeID, out string paperTypeName)
        {
            return TransactionRepeater.Run<bool, string>(false, out paperTypeName, Transacted((IDbModify selector, out string holder) =>
            {
                return GetPaperTypeNameByID(selector, paperTypeID, out holder);
            }));
        }

        #endregion

        #region Caliset - PaperSize

        /// <summary>
        /// Reads every paper size. When evaluateUsage is set and the read succeeded, it passes the
        /// list to EvaluateUsage on the same read-only access before that access is disposed.
        /// </summary>
        ICollection<PaperSizeSettings> IDbGUI.GetPaperSizes(bool evaluateUsage)
        {
            return TransactionRepeater.Run<ICollection<PaperSizeSettings>>(null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    var query = ExtraDAL.PaperSizeDal.GetPaperSizesAll(false);

                    var result = GetPaperSizeEntities(selector, query);

                    if (result != null && evaluateUsage)
                    {
                        EvaluateUsage(selector, result);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Maps the rows of a prepared statement to PaperSizeSettings. Returns null when the select
        /// fails and an empty list when it matches nothing.
        /// </summary>
        private ICollection<PaperSizeSettings> GetPaperSizeEntities(IDbReadonly selector, (string, IEnumerable<DbParameter>) stmt)
        {
            List<PaperSizeSettings> result = new List<PaperSizeSettings>();

            bool success = selector.Select(stmt, (reader) =>
            {
                #region column ordinals
                int idOrd = reader.GetOrdinal("ID");
                int nameOrd = reader.GetOrdinal("Name");
                int rollOrd = reader.GetOrdinal("Roll");
                int userDefinedOrd = reader.GetOrdinal("UserDefined");
                int widthOrd = reader.GetOrdinal("Width");
                int heightOrd = reader.GetOrdinal("Height");
                int unitOrd = reader.GetOrdinal("Unit");
                // InUseByPrinter is found by scanning the field names rather than by GetOrdinal,
                // so a statement without that column does not fail. -1 marks it absent, and InUse
                // is then not set here.
                int inUseOrd = -1;
                for (int fieldIdx = 0; fieldIdx < reader.FieldCount; fieldIdx++)
                {
                    if (reader.GetName(fieldIdx) == "InUseByPrinter")
                    {
                        inUseOrd = fieldIdx;
                        break;
                    }
                }
                #endregion

                while (reader.Read())
                {
                    // A null Height becomes 0. Width, Name, Roll, Unit and UserDefined are read
                    // without null checks.
                    double height = 0;

                    if (!reader.IsDBNull(heightOrd))
                    {
                        height = reader.GetDouble(heightOrd);
                    }

                    PaperSizeSettings paperSize = new PaperSizeSettings(reader.GetGuid(idOrd), reader.GetString(nameOrd),
                        reader.GetBoolean(rollOrd), reader.GetDouble(widthOrd), height, reader.GetGuid(unitOrd))
                    {
                        UserDefined = reader.GetBoolean(userDefinedOrd),
                    };
                    if (inUseOrd >= 0)
                    {
                        paperSize.InUse = !reader.IsDBNull(inUseOrd) && (reader.GetInt32(inUseOrd) > 0);
                    }

                    result.Add(paperSize);
                }
                return true;
            });

            return success ? result : null;
        }

        /// <summary>
        /// Returns the single matching size, or null when the read fails or yields anything other
        /// than exactly one row.
        /// </summary>
        PaperSizeSettings IDbGUI.GetPaperSizeById(Guid paperSizeId)
        {
            var result = TransactionRepeater.Run<ICollection<PaperSizeSettings>>(null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    return GetPaperSizeEntities(selector, ExtraDAL.PaperSizeDal.GetPaperSizeById(selector.Adaption, paperSizeId));
                }
            });
            if (result != null && result.Count == 1)
            {
                // method parameter is the primary key of PaperSize, so there is at most one result
                using (IEnumerator<PaperSizeSettings> enumerator = result.GetEnumerator())
                {
                    // Count is 1 here, so one MoveNext positions the enumerator on the only
                    // element.
                    enumerator.MoveNext();
                    return enumerator.Current;
                }
            }
            return null;
        }

        /// <summary>
        /// Same as GetPaperSizes, but limited to the sizes linked to the given paper type by the
        /// ExtraDAL statement.
        /// </summary>
        ICollection<PaperSizeSettings> IDbGUI.GetPaperSizesForType(Guid paperType, bool evaluateUsage)
        {
            return TransactionRepeater.Run<ICollection<PaperSizeSettings>>(null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    var query = ExtraDAL.PaperSizeDal.GetPaperSizeForPaperType(selector.Adaption, paperType, false);

                    var result = GetPaperSizeEntities(selector, query);

                    if (result != null && evaluateUsage)
                    {
                        EvaluateUsage(selector, result);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Writes the given paper sizes in one transaction with the same originator tagging; the
        /// per-item work is done by UpdatePaperSizes.
        /// </summary>
        bool IDbGUI.UpdatePaperSizes(IEnumerable<PaperSizeSettings> paperSizes, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, Transacted((IDbModify dbIB, out string innerErrorXml) =>
            {
                dbIB.Adaption.ErrorWriter.AddOriginator("GET->GetChange->SetPaper->GUIDB");
                bool success = UpdatePaperSizes(dbIB, paperSizes, out innerErrorXml);
                dbIB.Adaption.ErrorWriter.ResetOriginator();
                return success;
            }));
        }

        #endregion

        #region Caliset - Paper

        /// <summary>
        /// Reads every PaperSizeType row as a Paper object through a read-only access.
        /// </summary>
        ICollection<Paper> IDbGUI.GetPapers()
        {
            return TransactionRepeater.Run<ICollection<Paper>>(null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    return GetPaperEntities(selector);
                }
            });
        }

        Paper IDbGUI.GetPaper(Guid paperTypeId, Guid paperSizeId)
        {
            return TransactionRepeater.Run<Paper>(null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    return GetPaperEntitie(selector, paperTypeId, paperSizeId);
                }
            });
        }

        /// <summary>
        /// Looks up the PaperSizeType row for one type and size pair. The result starts as a Paper
        /// with an empty ID carrying the requested type and size, so when no row matches, the
        /// caller gets that placeholder rather than null. Null means the select failed. If several
        /// rows match, the last one read wins.
        /// </summary>
        private Paper GetPaperEntitie(IDbReadonly selector, Guid paperTypeId, Guid paperSizeId)
        {
            Paper entity = new Paper(Guid.Empty, paperTypeId, paperSizeId);

            QUARORIOTable tablePaper = new QUARORIOTable("PaperSizeType");
            tablePaper.AddGuidColumn("ID");
            tablePaper.AddGuidColumn("Type");
            tablePaper.AddGuidColumn("Size");
            tablePaper.AddGuidCondition("Type", paperTypeId);
            tablePaper.AddGuidCondition("Size", paperSizeId);

            bool success = selector.Select(tablePaper, (reader) =>
            {
                int idOrd = reader.GetOrdinal("ID");
                int typeOrd = reader.GetOrdinal("Type");
                int sizeOrd = reader.GetOrdinal("Size");

                while (reader.Read())
                {
                    entity = new Paper(reader.GetGuid(idOrd), reader.GetGuid(typeOrd), reader.GetGuid(sizeOrd));
                }
                return true;
            });

            if (!success) return null;

            return entity;
        }

        /// <summary>
        /// Reads the ID, Type and Size of every PaperSizeType row with no filter. Returns null on a
        /// failed select.
        /// </summary>
        private ICollection<Paper> GetPaperEntities(IDbReadonly selector)
        {
            QUARORIOTable tablePaper = new QUARORIOTable("PaperSizeType");
            tablePaper.AddGuidColumn("ID");
            tablePaper.AddGuidColumn("Type");
            tablePaper.AddGuidColumn("Size");

            List<Paper> result = new List<Paper>();

            bool success = selector.Select(tablePaper, (reader) =>
            {
                int idOrd = reader.GetOrdinal("ID");
                int typeOrd = reader.GetOrdinal("Type");
                int sizeOrd = reader.GetOrdinal("Size");

                while (reader.Read())
                {
                    Paper paper = new Paper(reader.GetGuid(idOrd), reader.GetGuid(typeOrd), reader.GetGuid(sizeOrd));
                    result.Add(paper);
                }
                return true;
            });

            if (!success) return null;

            return result;
        }

        ICollection<Paper> IDbGUI.GetPapersForOutputType(Guid outputTypeID)
        {
            return TransactionRepeater.Run<ICollection<Paper>>(null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    return GetPaperEntitiesForOutputType(selector, outputTypeID);
                }
            });
        }

        /// <summary>
        /// Finds the papers a printer type can take. It reads the printer type's sheet and roll
        /// capabilities, maximum sizes and unit. It then queries the type-and-size pairs linked to
        /// the printer through PrinterTypePaper, filtered by roll or sheet and by the size limits.
        /// Each kind runs two queries: one for sizes stored in the printer's unit, and one for
        /// sizes in other units, compared against the limits converted by UnitHlp.ConvertLength.
        /// The row sets are merged into one DataSet and turned into Paper objects.
        /// </summary>
        private ICollection<Paper> GetPaperEntitiesForOutputType(IDbReadonly selector, Guid outputTypeID)
        {
            List<Paper> papers = new List<Paper>();

            QUARORIOTable tablePrinterType = new QUARORIOTable("PrinterType");
            tablePrinterType.AddGuidCondition("ID", outputTypeID);
            tablePrinterType.AddNumericColumn("HasSheet");
            tablePrinterType.AddNumericColumn("SheetMaxWidth");
            tablePrinterType.AddNumericColumn("SheetMaxHeight");
            tablePrinterType.AddNumericColumn("HasRoll");
            tablePrinterType.AddNumericColumn("RollMaxWidth");
            tablePrinterType.AddStringColumn("Unit");

            // A null DataSet gives null. An unknown printer type gives an empty list.
            DataSet printerTypeSet = selector.Select(tablePrinterType);
            if (printerTypeSet == null) return null;
            if (printerTypeSet.Tables[0].Rows.Count == 0) return papers;

            IDbField2Model fieldCast = selector.Adaption.FieldCast.Item1;
            DataRow printerTypeRow = printerTypeSet.Tables[0].Rows[0];

            bool hasSheet = fieldCast.Cast<bool>(printerTypeRow["HasSheet"]);
            bool hasRoll = fieldCast.Cast<bool>(printerTypeRow["HasRoll"]);
            // -1 stays in place for a capability the printer type lacks. Those limits are only
            // used inside the matching hasRoll or hasSheet branch.
            double sheetMaxWidth = -1;
            double sheetMaxHeight = -1;
            double rollMaxWidth = -1;
            Guid unit = fieldCast.Cast<Guid>(printerTypeRow["Unit"]);
            // GetConvertUnit supplies the unit the limits are converted into for the second query
            // of each kind.
            Guid convertUnit = GetConvertUnit(unit);

            if (hasSheet)
            {
                sheetMaxWidth = fieldCast.Cast<double>(printerTypeRow["SheetMaxWidth"]);
                sheetMaxHeight = fieldCast.Cast<double>(printerTypeRow["SheetMaxHeight"]);
            }
            if (hasRoll)
            {
                rollMaxWidth = fieldCast.Cast<double>(printerTypeRow["RollMaxWidth"]);
            }

            // tolerance added to the maximum dimensions
            if (UnitHlp.GetUnitEntry(unit).LengthSign == LengthUnit.mm)
            {
                // Example: a roll maximum of 610 mm becomes 611, so a 610.5 mm roll still matches.
                // Printer units other than mm and inch get no tolerance.
                rollMaxWidth += 1;
                sheetMaxWidth += 1;
                sheetMaxHeight += 1;
            }
            else if (UnitHlp.GetUnitEntry(unit).LengthSign == LengthUnit.inch)
            {
                rollMaxWidth += 0.04;
                sheetMaxWidth += 0.04;
                sheetMaxHeight += 0.04;
            }

            DataSet paperSet = null;

            SelectTable tablePrinterTypePaper = new SelectTable("PrinterTypePaper");
            SelectTable tablePaperType = new SelectTable("PaperType");
            ((QUARORIOTable)tablePaperType).AddStringColumn("ID");
            // The joins chain PrinterTypePaper to PaperType on its PaperType column, PaperType to
            // PaperSizeType on ID, and PaperSizeType to PaperSize on Size. Each result row is
            // therefore one type-and-size pair reachable from a printer link.
            tablePrinterTypePaper.AddJoin(SelectTable.JoinSolutionType.Inner, ((QUARORIOTable)tablePrinterTypePaper).TableName, "PaperType", tablePaperType);

            SelectTable tablePaperSizeType = new SelectTable("PaperSizeType");
            ((QUARORIOTable)tablePaperSizeType).AddStringColumn("Type");
            tablePaperType.AddJoin(SelectTable.JoinSolutionType.Inner, ((QUARORIOTable)tablePaperType).TableName, "ID", tablePaperSizeType);

            SelectTable tablePaperSize = new SelectTable("PaperSize");
            ((QUARORIOTable)tablePaperSize).AddStringColumn("ID");
            tablePaperSizeType.AddJoin(SelectTable.JoinSolutionType.Inner, ((QUARORIOTable)tablePaperSizeType).TableName, "Size", tablePaperSize);

            // The three IDs are aliased so the final loop can read them by the names PaperTypeID,
            // PaperSizeID and PaperID.
            tablePrinterTypePaper.AddFunctionalColumn("PaperType.ID as PaperTypeID");
            tablePrinterTypePaper.AddFunctionalColumn("PaperSize.ID as PaperSizeID");
            tablePrinterTypePaper.AddFunctionalColumn("PaperSizeType.ID as PaperID");

            if (hasRoll)
            {
                // roll papers in the printer's own unit
                ((QUARORIOTable)tablePrinterTypePaper).AddGuidCondition("PrinterType", outputTypeID);
                // Roll sizes must have Roll = 1, a width not above the widened limit, and the
                // printer's unit. ResetSortingAndConditions after each select clears these
                // filters, so conditions from one query do not carry into the next.
                tablePrinterTypePaper.AddJoinNumericCondition("Roll", 1, Comparasion.equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinDoubleCondition("Width", rollMaxWidth, Comparasion.less_equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinGuidCondition("Unit", unit, Comparasion.equal, true, tablePaperSize);
                paperSet = selector.Select(tablePrinterTypePaper);
                // A failed first roll query returns null for the whole method.
                if (paperSet == null) return null;
                ((QUARORIOTable)tablePrinterTypePaper).ResetSortingAndConditions();

                // roll papers in the other unit
                rollMaxWidth = UnitHlp.ConvertLength(unit, convertUnit, rollMaxWidth);
                ((QUARORIOTable)tablePrinterTypePaper).AddGuidCondition("PrinterType", outputTypeID);
                // The second roll query takes sizes whose unit differs from the printer's and
                // compares them with the width limit already converted into convertUnit. For
                // example, 611 mm becomes about 24.06 if convertUnit is inch.
                tablePrinterTypePaper.AddJoinNumericCondition("Roll", 1, Comparasion.equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinDoubleCondition("Width", rollMaxWidth, Comparasion.less_equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinGuidCondition("Unit", unit, Comparasion.non_equal, true, tablePaperSize);
                paperSet.Merge(selector.Select(tablePrinterTypePaper));
                ((QUARORIOTable)tablePrinterTypePaper).ResetSortingAndConditions();
            }

            if (hasSheet)
            {
                // The limits are ordered so the smaller one is the width: a 420 x 297 maximum
                // becomes width 297 and height 420, and each sheet size is checked against them in
                // that orientation.
                if (sheetMaxWidth > sheetMaxHeight)
                {
                    double swap = sheetMaxHeight;
                    sheetMaxHeight = sheetMaxWidth;
                    sheetMaxWidth = swap;
                }

                // sheet papers in the printer's own unit
                ((QUARORIOTable)tablePrinterTypePaper).AddGuidCondition("PrinterType", outputTypeID);
                // Sheet sizes need Roll = 0 and both dimensions within the limits. If no roll
                // query ran, this select creates paperSet; otherwise its rows are merged into the
                // roll results.
                tablePrinterTypePaper.AddJoinNumericCondition("Roll", 0, Comparasion.equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinDoubleCondition("Width", sheetMaxWidth, Comparasion.less_equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinDoubleCondition("Height", sheetMaxHeight, Comparasion.less_equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinGuidCondition("Unit", unit, Comparasion.equal, true, tablePaperSize);
                if (paperSet == null)
                {
                    paperSet = selector.Select(tablePrinterTypePaper);
                }
                else
                {
                    paperSet.Merge(selector.Select(tablePrinterTypePaper));
                }
                if (paperSet == null) return null;
                ((QUARORIOTable)tablePrinterTypePaper).ResetSortingAndConditions();

                // sheet papers in the other unit
                sheetMaxWidth = UnitHlp.ConvertLength(unit, convertUnit, sheetMaxWidth);
                // Both sheet limits are converted for the query over sizes stored in other units,
                // mirroring the roll branch.
                sheetMaxHeight = UnitHlp.ConvertLength(unit, convertUnit, sheetMaxHeight);
                ((QUARORIOTable)tablePrinterTypePaper).AddGuidCondition("PrinterType", outputTypeID);
                tablePrinterTypePaper.AddJoinNumericCondition("Roll", 0, Comparasion.equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinDoubleCondition("Width", sheetMaxWidth, Comparasion.less_equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinDoubleCondition("Height", sheetMaxHeight, Comparasion.less_equal, true, tablePaperSize);
                tablePrinterTypePaper.AddJoinGuidCondition("Unit", unit, Comparasion.non_equal, true, tablePaperSize);
                paperSet.Merge(selector.Select(tablePrinterTypePaper));
                ((QUARORIOTable)tablePrinterTypePaper).ResetSortingAndConditions();
            }

            // When the printer type has neither roll nor sheet capability, no paper query runs,
            // and null is returned here instead of the empty list.
            if (paperSet == null) return null;

            // All merged rows are read from the first table of the DataSet.
            foreach (DataRow paperRow in paperSet.Tables[0].Rows)
            {
                papers.Add(new Paper(fieldCast.Cast<Guid>(paperRow["PaperID"]), fieldCast.Cast<Guid>(paperRow["PaperTypeID"]), fieldCast.Cast<Guid>(paperRow["PaperSizeID"])));
            }

            return papers;
        }

        /// <summary>
        /// Stores the given type-and-size pairs in one transaction. No originator is set on this
        /// path.
        /// </summary>
        bool IDbGUI.UpdatePapers(IEnumerable<Paper> papers, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, Transacted((IDbModify dbIB, out string innerErrorXml) =>
            {
                return UpdatePapers(dbIB, papers, out innerErrorXml);
            }));
        }

        /// <summary>
        /// ExtraDAL returns the statement builder once per call. Each paper's SizeID and TypeID, in
        /// that order, fill it, and the result is run through Insert. The Paper ID is not passed. A
        /// negative result stops the loop and returns false with empty error text, which leaves the
        /// transaction uncommitted.
        /// </summary>
        private bool UpdatePapers(IDbModify accessor, IEnumerable<Paper> papers, out string errorXml)
        {
            errorXml = string.Empty;

            Func<Guid, Guid, (string, IEnumerable<DbParameter>)> updateStatement = ExtraDAL.GetPaperTypeSizeUpdateStatement(accessor.Adaption);

            foreach (Paper paper in papers)
            {
                if (accessor.Insert(updateStatement(paper.SizeID, paper.TypeID)) < 0) return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the given type-and-size pairs in one transaction.
        /// </summary>
        bool IDbGUI.RemovePapers(IEnumerable<Paper> papers, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, Transacted((IDbModify dbIB, out string innerErrorXml) =>
            {
                return RemovePapers(dbIB, papers, out innerErrorXml);
            }));
        }

        /// <summary>
        /// Deletes the PaperSizeType rows matching each paper's type and size. The Paper ID is not
        /// used and Delete results are not checked, so the method returns true with empty error
        /// text unless a call throws.
        /// </summary>
        private bool RemovePapers(IDbModify accessor, IEnumerable<Paper> papers, out string errorXml)
        {
            errorXml = string.Empty;
            foreach (Paper paper in papers)
            {
                QUARORIOTable tablePaper = new QUARORIOTable("PaperSizeType");
                tablePaper.AddGuidCondition("Type", paper.TypeID);
                tablePaper.AddGuidCondition("Size", paper.SizeID);
                accessor.Delete(tablePaper);
            }

            return true;
        }

        #endregion

    }
}
