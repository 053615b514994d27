/*
 * Maps proof standards and spot colours between database rows and entity objects. Reading runs
 * every select first and returns null if any failed. It then builds the parents in a dictionary by
 * ID and attaches proof controls, details and each detail's calibration-set IDs, skipping rows
 * whose parent is missing and keeping the first of any duplicate IDs. Writing goes parent first,
 * then children: rows are updated by ID and inserted when the update touched nothing, while link
 * rows are deleted and inserted again. Guid.Empty and DateTime.MinValue are written as NULL; on
 * reading, a NULL GUID comes back as Guid.Empty and a NULL date leaves the object's default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.Types;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db.StandardRelated
{
    /// <summary>
    /// Reads and writes proof standards (Standard, StandardDetails, StandardDetailsCaliContainers,
    /// StandardProofControl) and spot colours (SpotColor, SpotColorDetails,
    /// SpotColorDetailsCaliContainer) column by column. Reads give the entities without their
    /// printer and paper indexes (the pools build those from the calibration sets); writes update
    /// a row, or insert it when it does not exist yet, inside the caller's transaction.
    /// </summary>
    internal static class StandardSpotColorDbUtil
    {
        #region Standards

        /// <summary>
        /// All standards with their details, calibration sets and proof control standards; null
        /// when a select fails.
        /// </summary>
        public static Standard[] ReadStandards(IDbReadonly selector, IPathTranslate pathTranslator)
        {
            // Every cell goes through this cast object from the selector's adaption rather than
            // through direct DataRow conversions.
            var f2M = selector.Adaption.FieldCast.Item1;

            var standardTable = new QUARORIOTable("Standard");
            // ID and text columns are selected as strings and cast to Guid or string later; only
            // InputCS and OutputCS are numeric.
            foreach (string column in new[] { "ID", "Name", "Description", "ContextID", "DefaultControlStrip", "Creator", "InstallationVersion", "AccountName" })
                standardTable.AddStringColumn(column);
            standardTable.AddNumericColumn("InputCS");
            standardTable.AddNumericColumn("OutputCS");
            DataSet standards = selector.Select(standardTable);

            // Each detail row holds its parent's ID in the Standard column, which is how the loop
            // below finds the parent.
            var detailTable = new QUARORIOTable("StandardDetails");
            foreach (string column in new[] { "ID", "Creator", "Standard", "Processing", "ICC", "MX", "DefaultCaliContainerID", "Version", "ActivationStatus", "MXN", "MXNProfile", "AccountName", "InstallationVersion" })
                detailTable.AddStringColumn(column);
            detailTable.AddNumericColumn("DotProofFor1Bit");
            detailTable.AddDateTimeColumn("InstallationDate");
            DataSet details = selector.Select(detailTable);

            var caliTable = new QUARORIOTable("StandardDetailsCaliContainers");
            caliTable.AddStringColumn("StandardDetail");
            caliTable.AddStringColumn("CaliContainer");
            DataSet calis = selector.Select(caliTable);

            var proofTable = new QUARORIOTable("StandardProofControl");
            foreach (string column in new[] { "ID", "Standard", "Filter", "Backing", "ProofControlStandard" })
                proofTable.AddStringColumn(column);
            DataSet proofs = selector.Select(proofTable);

            // All four selects have run by now. Any failure gives null, while empty tables give an
            // empty array.
            if (standards == null || details == null || calis == null || proofs == null)
                return null;

            // Built once, so each detail looks up its calibration sets instead of scanning the
            // link rows again.
            Dictionary<Guid, List<Guid>> caliOfDetail = ReadCaliContainers(f2M, calis, "StandardDetail");

            // A second Standard row with the same ID replaces the first one here.
            var result = new Dictionary<Guid, Standard>();
            foreach (DataRow row in standards.Tables[0].Rows)
            {
                // Name and Description fall back to empty text, InputCS and OutputCS to 0, and the
                // GUID columns to Guid.Empty. The other strings can stay null.
                var standard = new Standard
                {
                    ID = f2M.Cast<Guid>(row["ID"]),
                    Name = f2M.Cast<string>(row["Name"]) ?? string.Empty,
                    Description = f2M.Cast<string>(row["Description"]) ?? string.Empty,
                    InputCS = row.IsNull("InputCS") ? 0 : f2M.Cast<int>(row["InputCS"]),
                    OutputCS = row.IsNull("OutputCS") ? 0 : f2M.Cast<int>(row["OutputCS"]),
                    ContextID = GuidOrEmpty(f2M, row, "ContextID"),
                    DefaultControlStrip = f2M.Cast<string>(row["DefaultControlStrip"]),
                    Creator = GuidOrEmpty(f2M, row, "Creator"),
                    InstallationVersion = f2M.Cast<string>(row["InstallationVersion"]),
                    AccountName = f2M.Cast<string>(row["AccountName"]),
                };
                result[standard.ID] = standard;
            }

            foreach (DataRow row in proofs.Tables[0].Rows)
            {
                Standard standard;
                // Proof controls of unknown standards are skipped, and a repeated proof ID keeps
                // its first row.
                if (!result.TryGetValue(f2M.Cast<Guid>(row["Standard"]), out standard))
                    continue;
                var proof = new StandardProofControl
                {
                    ID = f2M.Cast<Guid>(row["ID"]),
                    FilePathName = ToAbsolute(pathTranslator, f2M.Cast<string>(row["ProofControlStandard"]), PathType.ProofControlData),
                };
                StandardProofControlFilter filter;
                // A Filter or Backing that does not parse leaves the property as the new object
                // set it.
                if (TryParseEnum(f2M.Cast<string>(row["Filter"]), out filter))
                    proof.Filter = filter;
                StandardProofControlBacking backing;
                if (TryParseEnum(f2M.Cast<string>(row["Backing"]), out backing))
                    proof.Backing = backing;
                if (!standard.StdProofControl.ContainsKey(proof.ID))
                    standard.StdProofControl.Add(proof.ID, proof);
            }

            // Details are attached after the proof controls, in table order. A detail is added
            // only if its standard does not already hold that ID.
            foreach (DataRow row in details.Tables[0].Rows)
            {
                Standard standard;
                if (!result.TryGetValue(f2M.Cast<Guid>(row["Standard"]), out standard))
                    continue;
                var detail = new StandardDetail
                {
                    ParentStandard = standard,
                    ParentID = standard.ID,
                    ID = f2M.Cast<Guid>(row["ID"]),
                    Creator = GuidOrEmpty(f2M, row, "Creator"),
                    Processing = f2M.Cast<string>(row["Processing"]),
                    ICC = f2M.Cast<string>(row["ICC"]),
                    MX = f2M.Cast<string>(row["MX"]),
                    MXN = f2M.Cast<string>(row["MXN"]),
                    MXNProfile = f2M.Cast<string>(row["MXNProfile"]),
                    Version = f2M.Cast<string>(row["Version"]),
                    DefaultCaliContainerID = GuidOrEmpty(f2M, row, "DefaultCaliContainerID"),
                    AccountName = f2M.Cast<string>(row["AccountName"]),
                    InstallationVersion = f2M.Cast<string>(row["InstallationVersion"]),
                };
                // A NULL DotProofFor1Bit or InstallationDate leaves the detail's own default.
                if (!row.IsNull("DotProofFor1Bit"))
                    detail.ProofStyle = f2M.Cast<int>(row["DotProofFor1Bit"]);
                if (!row.IsNull("InstallationDate"))
                    detail.InstallationDate = f2M.Cast<DateTime>(row["InstallationDate"]);
                ActivationStatus activation;
                if (TryParseEnum(f2M.Cast<string>(row["ActivationStatus"]), out activation))
                    detail.ActivationStatus = activation;
                List<Guid> containers;
                // Details without link rows keep an empty CaliContainerIDs list.
                if (caliOfDetail.TryGetValue(detail.ID, out containers))
                    detail.CaliContainerIDs.AddRange(containers);
                if (standard.GetDetail(detail.ID) == null)
                    standard.AddNewDetailWithoutRefresh(detail);
            }

            // Dictionary order is not guaranteed, so the array has no defined order.
            return result.Values.ToArray();
        }

        /// <summary>
        /// Writes the standard row and its proof control standards (replaced as a whole), then
        /// its details with their calibration sets.
        /// </summary>
        public static bool WriteStandard(IDbModify accessor, IPathTranslate pathTranslator, Standard standard)
        {
            // The condition finds the row by ID for the update. Upsert adds ID as a column only
            // when it has to insert.
            var table = new QUARORIOTable("Standard");
            table.AddGuidCondition("ID", standard.ID);
            table.AddStringColumn("Name", standard.Name);
            table.AddStringColumn("Description", standard.Description);
            table.AddNumericColumn("InputCS", standard.InputCS);
            table.AddNumericColumn("OutputCS", standard.OutputCS);
            // Guid.Empty is written as NULL, which GuidOrEmpty reads back as Guid.Empty.
            table.AddStringColumn("ContextID", NullIfEmpty(standard.ContextID));
            table.AddStringColumn("DefaultControlStrip", standard.DefaultControlStrip);
            table.AddStringColumn("Creator", NullIfEmpty(standard.Creator));
            table.AddStringColumn("InstallationVersion", standard.InstallationVersion);
            table.AddStringColumn("AccountName", standard.AccountName);
            // TempStep is set to 0 only on insert; an update leaves the stored value as it is.
            if (!Upsert(accessor, table, standard.ID, insert => insert.AddNumericColumn("TempStep", 0)))
                return false;

            var oldProofs = new QUARORIOTable("StandardProofControl");
            oldProofs.AddGuidCondition("Standard", standard.ID);
            // Deleting no rows is fine for a standard without proof controls; only a negative
            // count is a failure.
            if (accessor.Delete(oldProofs) < 0)
                return false;
            foreach (StandardProofControl proof in standard.StdProofControl.Values)
            {
                var proofTable = new QUARORIOTable("StandardProofControl");
                proofTable.AddStringColumn("ID", proof.ID);
                proofTable.AddStringColumn("Standard", standard.ID);
                proofTable.AddStringColumn("Filter", proof.Filter);
                proofTable.AddStringColumn("Backing", proof.Backing);
                // Absolute paths are stored relative to ProofControlData, the reverse of
                // ToAbsolute in ReadStandards.
                proofTable.AddStringColumn("ProofControlStandard", ToRelative(pathTranslator, proof.FilePathName, PathType.ProofControlData));
                if (accessor.Insert(proofTable) <= 0)
                    return false;
            }

            // Writing stops at the first failure. Rows written before it are not undone here, so
            // rolling them back is up to the caller's transaction.
            return WriteStandardDetails(accessor, standard.ID, standard.GetDetails(), true);
        }

        /// <summary>
        /// Writes the details of one standard; with updateCalibrations their calibration sets
        /// are replaced as well.
        /// </summary>
        public static bool WriteStandardDetails(IDbModify accessor, Guid standardID, IEnumerable<StandardDetail> details, bool updateCalibrations)
        {
            // Each detail is finished, row and links, before the next one starts. The first
            // failure ends the loop and leaves earlier details written.
            foreach (StandardDetail detail in details)
            {
                var table = new QUARORIOTable("StandardDetails");
                table.AddGuidCondition("ID", detail.ID);
                // The parent column is taken from standardID, not from the detail's ParentID.
                table.AddStringColumn("Standard", standardID);
                table.AddStringColumn("Creator", detail.Creator);
                table.AddStringColumn("Processing", detail.Processing);
                table.AddStringColumn("ICC", detail.ICC);
                table.AddStringColumn("MX", detail.MX);
                table.AddStringColumn("MXN", detail.MXN);
                table.AddStringColumn("MXNProfile", detail.MXNProfile);
                table.AddNumericColumn("DotProofFor1Bit", detail.ProofStyle);
                table.AddStringColumn("DefaultCaliContainerID", NullIfEmpty(detail.DefaultCaliContainerID));
                table.AddStringColumn("Version", detail.Version);
                table.AddStringColumn("ActivationStatus", detail.ActivationStatus.ToString());
                table.AddStringColumn("AccountName", detail.AccountName);
                table.AddStringColumn("InstallationVersion", detail.InstallationVersion);
                // DateTime.MinValue stands for "no date" and is stored as NULL. Reading a NULL
                // leaves the detail's default.
                table.AddDateTimeColumn("InstallationDate", detail.InstallationDate == DateTime.MinValue ? (DateTime?)null : detail.InstallationDate);
                if (!Upsert(accessor, table, detail.ID, null))
                    return false;

                // With updateCalibrations false, the existing link rows are left untouched.
                if (updateCalibrations && !ReplaceCaliContainers(accessor, "StandardDetailsCaliContainers", "StandardDetail", detail.ID, detail.CaliContainerIDs))
                    return false;
            }
            return true;
        }

        #endregion

        #region Spot colours

        /// <summary>
        /// All spot colours with their details and calibration sets; null when a select fails.
        /// </summary>
        public static SpotColor[] ReadSpotColors(IDbReadonly selector)
        {
            var f2M = selector.Adaption.FieldCast.Item1;

            var spotTable = new QUARORIOTable("SpotColor");
            foreach (string column in new[] { "ID", "Name", "Description", "ContextID", "Creator", "InstallationVersion", "AccountName" })
                spotTable.AddStringColumn(column);
            DataSet spots = selector.Select(spotTable);

            var detailTable = new QUARORIOTable("SpotColorDetails");
            foreach (string column in new[] { "ID", "SpotColor", "Creator", "InputPath", "SelectedSpotColor", "DefaultCaliContainerID", "Version", "ActivationStatus", "SpotSetType", "AccountName", "InstallationVersion" })
                detailTable.AddStringColumn(column);
            detailTable.AddDateTimeColumn("InstallationDate");
            DataSet details = selector.Select(detailTable);

            // The spot colour link table is named SpotColorDetailsCaliContainer, singular, unlike
            // StandardDetailsCaliContainers.
            var caliTable = new QUARORIOTable("SpotColorDetailsCaliContainer");
            caliTable.AddStringColumn("SpotColorDetail");
            caliTable.AddStringColumn("CaliContainer");
            DataSet calis = selector.Select(caliTable);

            // As with standards, any failed select gives null.
            if (spots == null || details == null || calis == null)
                return null;

            Dictionary<Guid, List<Guid>> caliOfDetail = ReadCaliContainers(f2M, calis, "SpotColorDetail");

            var result = new Dictionary<Guid, SpotColor>();
            // Spot colours have no numeric columns. NULL text other than Name and Description
            // stays null.
            foreach (DataRow row in spots.Tables[0].Rows)
            {
                var spotColor = new SpotColor
                {
                    ID = f2M.Cast<Guid>(row["ID"]),
                    Name = f2M.Cast<string>(row["Name"]) ?? string.Empty,
                    Description = f2M.Cast<string>(row["Description"]) ?? string.Empty,
                    ContextID = GuidOrEmpty(f2M, row, "ContextID"),
                    Creator = GuidOrEmpty(f2M, row, "Creator"),
                    InstallationVersion = f2M.Cast<string>(row["InstallationVersion"]),
                    AccountName = f2M.Cast<string>(row["AccountName"]),
                };
                result[spotColor.ID] = spotColor;
            }

            foreach (DataRow row in details.Tables[0].Rows)
            {
                SpotColor spotColor;
                // Details whose SpotColor ID matches no spot colour are skipped.
                if (!result.TryGetValue(f2M.Cast<Guid>(row["SpotColor"]), out spotColor))
                    continue;
                var detail = new SpotColorDetail
                {
                    ID = f2M.Cast<Guid>(row["ID"]),
                    Creator = GuidOrEmpty(f2M, row, "Creator"),
                    InputPath = f2M.Cast<string>(row["InputPath"]),
                    SelectedSpotColor = f2M.Cast<string>(row["SelectedSpotColor"]),
                    DefaultCaliContainerID = GuidOrEmpty(f2M, row, "DefaultCaliContainerID"),
                    Version = f2M.Cast<string>(row["Version"]),
                    AccountName = f2M.Cast<string>(row["AccountName"]),
                    InstallationVersion = f2M.Cast<string>(row["InstallationVersion"]),
                };
                if (!row.IsNull("InstallationDate"))
                    detail.InstallationDate = f2M.Cast<DateTime>(row["InstallationDate"]);
                ActivationStatus activation;
                // An ActivationStatus or SpotSetType that does not parse keeps the detail's
                // default.
                if (TryParseEnum(f2M.Cast<string>(row["ActivationStatus"]), out activation))
                    detail.ActivationStatus = activation;
                SpotDbType spotSetType;
                if (TryParseEnum(f2M.Cast<string>(row["SpotSetType"]), out spotSetType))
                    detail.SpotSetType = spotSetType;
                List<Guid> containers;
                if (caliOfDetail.TryGetValue(detail.ID, out containers))
                    detail.CaliContainerIDs.AddRange(containers);
                // A detail ID already present keeps its first row.
                if (spotColor.GetDetail(detail.ID) == null)
                    spotColor.AddDetail(detail, null);
            }

            return result.Values.ToArray();
        }

        /// <summary>
        /// The calibration sets bound to the printer type; null when the select fails.
        /// </summary>
        public static HashSet<Guid> ReadCaliContainersOfPrinterType(IDbReadonly selector, Guid printerTypeID)
        {
            var bindings = new QUARORIOTable("PrinterCaliContainerBindings");
            bindings.AddStringColumn("Container");
            bindings.AddGuidCondition("PrinterType", printerTypeID);
            DataSet ds = selector.Select(bindings);
            if (ds == null)
                return null;
            var f2M = selector.Adaption.FieldCast.Item1;
            // The set drops containers that are bound twice. An empty set means there are no
            // bindings, which differs from null for a failed select.
            var containers = new HashSet<Guid>();
            foreach (DataRow row in ds.Tables[0].Rows)
                containers.Add(f2M.Cast<Guid>(row["Container"]));
            return containers;
        }

        /// <summary>
        /// Writes the spot colour row, then its details with their calibration sets.
        /// </summary>
        public static bool WriteSpotColor(IDbModify accessor, SpotColor spotColor)
        {
            // Same order as WriteStandard: the parent row first, then the details with their
            // links.
            var table = new QUARORIOTable("SpotColor");
            table.AddGuidCondition("ID", spotColor.ID);
            table.AddStringColumn("Name", spotColor.Name);
            table.AddStringColumn("Description", spotColor.Description);
            table.AddStringColumn("ContextID", NullIfEmpty(spotColor.ContextID));
            table.AddStringColumn("Creator", NullIfEmpty(spotColor.Creator));
            table.AddStringColumn("InstallationVersion", spotColor.InstallationVersion);
            table.AddStringColumn("AccountName", spotColor.AccountName);
            // A spot colour gets no extra columns on insert, so extendInsert is null.
            if (!Upsert(accessor, table, spotColor.ID, null))
                return false;

            return WriteSpotColorDetails(accessor, spotColor.ID, spotColor.GetDetails(), true);
        }

        /// <summary>
        /// Works like WriteStandardDetails: each detail row is upserted by ID and, with
        /// updateCalibrations, its SpotColorDetailsCaliContainer links are rebuilt. The first
        /// failure returns false.
        /// </summary>
        public static bool WriteSpotColorDetails(IDbModify accessor, Guid spotColorID, IEnumerable<SpotColorDetail> details, bool updateCalibrations)
        {
            foreach (SpotColorDetail detail in details)
            {
                var table = new QUARORIOTable("SpotColorDetails");
                table.AddGuidCondition("ID", detail.ID);
                table.AddStringColumn("SpotColor", spotColorID);
                // Creator and DefaultCaliContainerID go through NullIfEmpty, so Guid.Empty is
                // stored as NULL.
                table.AddStringColumn("Creator", NullIfEmpty(detail.Creator));
                table.AddStringColumn("InputPath", detail.InputPath);
                table.AddStringColumn("SelectedSpotColor", detail.SelectedSpotColor);
                table.AddStringColumn("DefaultCaliContainerID", NullIfEmpty(detail.DefaultCaliContainerID));
                table.AddStringColumn("Version", detail.Version);
                table.AddStringColumn("ActivationStatus", detail.ActivationStatus.ToString());
                // The enum is stored by name, which TryParseEnum reads back.
                table.AddStringColumn("SpotSetType", detail.SpotSetType.ToString());
                table.AddStringColumn("AccountName", detail.AccountName);
                table.AddStringColumn("InstallationVersion", detail.InstallationVersion);
                table.AddDateTimeColumn("InstallationDate", detail.InstallationDate == DateTime.MinValue ? (DateTime?)null : detail.InstallationDate);
                if (!Upsert(accessor, table, detail.ID, null))
                    return false;

                if (updateCalibrations && !ReplaceCaliContainers(accessor, "SpotColorDetailsCaliContainer", "SpotColorDetail", detail.ID, detail.CaliContainerIDs))
                    return false;
            }
            return true;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Updates the row; when no row was updated the ID is added and the row inserted
        /// (extendInsert adds the columns only a new row gets).
        /// </summary>
        private static bool Upsert(IDbModify accessor, QUARORIOTable table, Guid id, Action<QUARORIOTable> extendInsert)
        {
            // A negative count means failure and 0 means no row has this ID. For example, saving a
            // new standard: Update returns 0, ID and TempStep 0 are added, Insert returns 1 and
            // the result is true. Saving it again: Update returns 1 and nothing is inserted.
            int count = accessor.Update(table);
            if (count < 0)
                return false;
            if (count == 0)
            {
                // The ID column stays on the caller's table object afterwards.
                table.AddStringColumn("ID", id);
                extendInsert?.Invoke(table);
                if (accessor.Insert(table) <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Every existing link of the detail is deleted, then one row per distinct container is
        /// inserted with a fresh ID, so link IDs change on every save. For example, [A, B, A] gives
        /// two rows.
        /// </summary>
        private static bool ReplaceCaliContainers(IDbModify accessor, string tableName, string detailColumn, Guid detailID, IEnumerable<Guid> caliContainerIDs)
        {
            var old = new QUARORIOTable(tableName);
            old.AddGuidCondition(detailColumn, detailID);
            if (accessor.Delete(old) < 0)
                return false;
            foreach (Guid caliContainerID in caliContainerIDs.Distinct())
            {
                var row = new QUARORIOTable(tableName);
                row.AddStringColumn("ID", Guid.NewGuid());
                row.AddStringColumn(detailColumn, detailID);
                row.AddStringColumn("CaliContainer", caliContainerID);
                if (accessor.Insert(row) <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Groups link rows by detail ID, skipping rows with a NULL on either side. Repeated
        /// containers are dropped and first-seen order is kept: (D1, A), (D1, B), (D1, A) give D1 →
        /// [A, B].
        /// </summary>
        private static Dictionary<Guid, List<Guid>> ReadCaliContainers(IDbField2Model f2M, DataSet calis, string detailColumn)
        {
            var caliOfDetail = new Dictionary<Guid, List<Guid>>();
            foreach (DataRow row in calis.Tables[0].Rows)
            {
                if (row.IsNull(detailColumn) || row.IsNull("CaliContainer"))
                    continue;
                Guid detailID = f2M.Cast<Guid>(row[detailColumn]);
                List<Guid> containers;
                if (!caliOfDetail.TryGetValue(detailID, out containers))
                    caliOfDetail.Add(detailID, containers = new List<Guid>());
                Guid container = f2M.Cast<Guid>(row["CaliContainer"]);
                if (!containers.Contains(container))
                    containers.Add(container);
            }
            return caliOfDetail;
        }

        private static Guid GuidOrEmpty(IDbField2Model f2M, DataRow row, string column)
        {
            // NULL becomes Guid.Empty, matching NullIfEmpty on the write side.
            return row.IsNull(column) ? Guid.Empty : f2M.Cast<Guid>(row[column]);
        }

        private static Guid? NullIfEmpty(Guid id)
        {
            return id == Guid.Empty ? (Guid?)null : id;
        }

        /// <summary>
        /// Enum values are stored by name; a stored number is read as well.
        /// </summary>
        private static bool TryParseEnum<T>(string text, out T value) where T : struct
        {
            // value is default(T) whenever parsing fails. The text is trimmed and case is ignored,
            // so " online " matches a member named Online. Any numeric text parses, even a number
            // with no named member.
            value = default(T);
            return !string.IsNullOrEmpty(text) && Enum.TryParse(text.Trim(), true, out value);
        }

        private static string ToAbsolute(IPathTranslate pathTranslator, string path, PathType pathType)
        {
            // With no translator, an empty path or a failed translation, the input comes back
            // unchanged. pathType is passed by ref, but any change to it is dropped.
            string absolute = string.Empty;
            if (pathTranslator != null && !string.IsNullOrEmpty(path) && pathTranslator.TranslateToAbsolutePath(path, ref absolute, ref pathType))
                return absolute;
            return path;
        }

        private static string ToRelative(IPathTranslate pathTranslator, string path, PathType pathType)
        {
            // Same fallback as ToAbsolute, in the other direction.
            string relative = string.Empty;
            if (pathTranslator != null && !string.IsNullOrEmpty(path) && pathTranslator.TranslateToRelativePath(path, ref relative, ref pathType))
                return relative;
            return path;
        }

        #endregion
    }
}
