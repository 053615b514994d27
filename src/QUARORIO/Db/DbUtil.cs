/*
 * Stores and reads text values in two linked tables: InfoTitle holds one row per title key, and
 * InfoDetails rows point at a title through their Title column. Readers build a query and read the
 * returned rows, optionally turning stored paths into absolute ones with an IPathTranslate; its
 * exceptions are logged and the stored text kept. WriteInfo updates a detail that already exists
 * and otherwise inserts whatever title and detail rows are missing. Two string helpers clip text
 * to a maximum length.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using BasicTools.Logging;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.DB;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db
{
    public class DbUtil
    {
        #region info
        /// <summary>
        /// Returns false with info empty on an empty key, a failed Select, or a missing, null or
        /// empty Info. Only the first returned row is read. On success info holds the stored text,
        /// or the absolute path when the translator reports success.
        /// </summary>
        public static bool ReadInfo(IDbReadonly selector, IPathTranslate pathTranslator, string titleKey, string detailKey, out string info)
        {
            info = string.Empty;
            if (string.IsNullOrEmpty(titleKey) || string.IsNullOrEmpty(detailKey))
            {
                return false;
            }

            string localInfo = string.Empty;
            var sql = ExtraDAL.InfoDAL.GetReadStatement(selector.Adaption, titleKey, detailKey);
            // The callback writes into localInfo because out parameters cannot be captured by a
            // lambda.
            if (!selector.Select(sql, (reader) =>
            {
                var infoCol = reader.GetOrdinal("Info");
                if (reader.Read() && !reader.IsDBNull(infoCol))
                {
                    localInfo = reader.GetString(infoCol);
                }

                return true;
            }) || string.IsNullOrEmpty(localInfo))
            {
                return false;
            }

            info = localInfo;
            if (pathTranslator != null)
            {
                // A failing translation keeps the stored text and the method still returns true.
                try
                {
                    string absInfo = string.Empty;
                    PathType pathType = PathType.Invalid;
                    if (pathTranslator.TranslateToAbsolutePath(info, ref absInfo, ref pathType))
                    {
                        info = absInfo;
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false when the lookup yields no table, or when an update or insert reports no
        /// affected rows. Otherwise it returns true after exactly one update, or after one or two
        /// inserts.
        /// </summary>
        public static bool WriteInfo(IDbModify accessor, string titleKey, string detailKey, string info)
        {
            var searchSql = ExtraDAL.InfoDAL.GetInfoDetailForUpdate(accessor.Adaption, titleKey, detailKey);
            Guid titleId = Guid.Empty;
            bool exists = false;
            // The first row supplies the title ID, and a non-null DetailsKey in it means the
            // detail already exists. The DataSet is disposed before any write.
            using (var ds = accessor.Select(searchSql))
            {
                if(ds == null || ds.Tables == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows == null)
                {
                    return false;
                }

                var dbModel = accessor.Adaption.FieldCast.Item1;

                var rows = ds.Tables[0].Rows;
                if (rows.Count > 0)
                {
                    titleId = dbModel.Cast<Guid>(rows[0]["TitleID"]);
                    if (!rows[0].IsNull("DetailsKey"))
                    {
                        exists = true;
                    }
                }
            }

            if (exists)
            {
                var updateSql = ExtraDAL.InfoDAL.GetBuildUpdateOnInfoDetail(accessor.Adaption, titleKey, detailKey, info);
                if (accessor.Update(updateSql) <= 0)
                {
                    return false;
                }
            }
            else
            {
                // No title row was found, so one is created with a fresh ID, which the new detail
                // then references.
                if (titleId == Guid.Empty)
                {
                    var titleKeyTable = new QUARORIOTable("InfoTitle");
                    titleId = Guid.NewGuid();
                    titleKeyTable.AddStringColumn("ID", titleId);
                    titleKeyTable.AddStringColumn("TitleKey", titleKey);
                    if (accessor.Insert(titleKeyTable) <= 0)
                    {
                        return false;
                    }
                }

                var detailTable = new QUARORIOTable("InfoDetails");
                detailTable.AddStringColumn("ID", Guid.NewGuid());
                detailTable.AddStringColumn("Title", titleId);
                detailTable.AddStringColumn("DetailsKey", detailKey);
                detailTable.AddStringColumn("Info", info);
                if (accessor.Insert(detailTable) <= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Searches the details of title id for one whose Info equals valueToFind, and on success
        /// returns that row's DetailsKey and Info. It returns false on an empty argument, a failed
        /// query, no rows, no match, or a matching row with a null key. The last three cases are
        /// also traced as errors.
        /// </summary>
        public static bool FindInfo(IDbReadonly selector, string id, string valueToFind, out string key, out string value)
        {
            key = string.Empty;
            value = string.Empty;
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(valueToFind))
            {
                return false;
            }

            var detailsTable = new SelectTable("InfoDetails");
            var titleTable = new SelectTable("InfoTitle");
            titleTable.AddStringColumn("ID");
            // The inner join of InfoDetails.Title with InfoTitle, filtered on TitleKey equal to
            // id, means details of other titles are never compared.
            detailsTable.AddJoin(SelectTable.JoinSolutionType.Inner, detailsTable.TableName, "Title",titleTable);
            detailsTable.AddStringColumn("Info");
            detailsTable.AddStringColumn("DetailsKey");
            detailsTable.AddJoinStringCondition("TitleKey", id, Comparasion.equal, true, titleTable);

            var ds = selector.Select(detailsTable);
            if (ds == null)
            {
                return false;
            }

            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            var model = selector.Adaption.FieldCast.Item1;

            foreach (System.Data.DataRow row in ds.Tables[0].Rows)
            {
                var otherValue = model.Cast<string>(row["Info"]);
                // The whole of valueToFind is compared with the stored value, ignoring case. For
                // example, a stored "abc" matches "ABC" but not "ABCdef".
                if (otherValue == null || string.Compare(valueToFind, otherValue, true) != 0)
                {
                    continue;
                }

                value = otherValue;
                var otherKey = model.Cast<string>(row["DetailsKey"]);
                if (otherKey == null)
                {
                    System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", (typeof(DbUtil)).ToString(), "FindDbInfo", "Detail info is null."));
                    return false;
                }

                key = otherKey;
                // Stops at the first matching row, so later rows with the same Info are ignored.
                break;
            }

            // The key is still empty here only when no row matched.
            if(string.IsNullOrEmpty(key))
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", (typeof(DbUtil)).ToString(), "FindDbInfo", "Key not found."));
                return false;
            }

            if (string.IsNullOrEmpty(value))
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", (typeof(DbUtil)).ToString(), "FindDbInfo", "Value not found"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects each distinct TitleKey from rows whose ID is not null, in reading order.
        /// Duplicates are dropped by a case-sensitive Contains check. A failed Select throws
        /// ApplicationException, so the method never returns false.
        /// </summary>
        public static bool ReadAllTitles(IDbReadonly selector, out List<string> titles)
        {
            var titleTable = new SelectTable("InfoTitle");
            titleTable.AddStringColumn("ID");
            titleTable.AddStringColumn("TitleKey");

            var localTitles = new List<string>();
            if (!selector.Select(titleTable, (source) =>
            {
                var idCol = source.GetOrdinal("ID");
                var titleCol = source.GetOrdinal("TitleKey");
                while (source.Read())
                {
                    if (!source.IsDBNull(idCol))
                    {
                        string title = source.GetString(titleCol);
                        if (!localTitles.Contains(title))
                        {
                            localTitles.Add(title);
                        }
                    }
                }

                return true;
            }))
            {
                throw new ApplicationException();
            }

            titles = localTitles;
            return true;
        }

        /// <summary>
        /// Maps each DetailsKey of the given title to its Info, path-translated when possible, and
        /// maps each detail row ID to its DetailsKey. Rows with a null DetailsKey are skipped. An
        /// empty titleKey throws ArgumentException and a failed Select throws ApplicationException.
        /// </summary>
        public static bool ReadAllDetails(IDbReadonly selector, IPathTranslate pathTranslator, string titleKey, out IDictionary<string, string> details, out IDictionary<Guid,string> ids)
        {
            if (string.IsNullOrEmpty(titleKey))
            {
                throw new ArgumentException();
            }

            var detailsTable = new SelectTable("InfoDetails");
            var titleTable = new SelectTable("InfoTitle");
            titleTable.AddStringColumn("ID");
            detailsTable.AddJoin(SelectTable.JoinSolutionType.Inner, detailsTable.TableName, "Title", titleTable);
            detailsTable.AddStringColumn("ID");
            detailsTable.AddStringColumn("Info");
            detailsTable.AddStringColumn("DetailsKey");
            detailsTable.AddJoinStringCondition("TitleKey", titleKey, Comparasion.equal, true, titleTable);

            var localdetails = new Dictionary<string, string>();
            var localids = new Dictionary<Guid, string>();
            if (!selector.Select(detailsTable, (source) =>
            {
                var detailCol = source.GetOrdinal("DetailsKey");
                var infoCol = source.GetOrdinal("Info");
                var idCol = source.GetOrdinal("ID");
                while (source.Read())
                {
                    if (!source.IsDBNull(detailCol))
                    {
                        string info = source.GetString(infoCol);

                        if (pathTranslator != null)
                        {
                            try
                            {
                                string absInfo = string.Empty;
                                PathType pathType = PathType.Invalid;
                                if (pathTranslator.TranslateToAbsolutePath(info, ref absInfo, ref pathType))
                                {
                                    info = absInfo;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.LogException(ex);
                            }
                        }

                        string detailKey = source.GetString(detailCol);
                        // Add throws on a repeated DetailsKey or ID within the title, which ends
                        // the read with that exception.
                        localdetails.Add(detailKey, info);
                        localids.Add(source.GetGuid(idCol), detailKey);
                    }
                }

                return true;
            }))
            {
                throw new ApplicationException();
            }
            details = localdetails;
            ids = localids;
            return true;
        }

        #endregion

        /// <summary>
        /// Null, and strings no longer than maxLength, come back unchanged. Longer strings keep
        /// maxLength - 3 characters plus "...", so "abcdefghij" with 8 gives "abcde...". For a
        /// longer string maxLength must be at least 3, or Substring throws.
        /// </summary>
        public static string ClipString(string s, int maxLength)
        {
            if (s == null || s.Length <= maxLength)
                return s;
            return s.Substring(0, maxLength - 3) + "...";
        }
        /// <summary>
        /// Caps messages at 512 characters: a 600-character message becomes its first 509
        /// characters followed by "...".
        /// </summary>
        public static string TruncateLongMessage(string stateMessage)
        {
            return ClipString(stateMessage, 512);
        }

    }
}
