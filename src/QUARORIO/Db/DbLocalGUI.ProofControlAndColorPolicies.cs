/*
 * Reads and writes the database records behind proof control evaluations, job accounting, printer
 * output types, calibration container bindings and details, color conversion policies and spot
 * colors. Interface members hand private workers to TransactionRepeater.Run along with a failure
 * value or exception reporter, and out or ref values pass back through it. Write members open a
 * transaction from Factory, give its accessor to a worker and commit only when the worker reports
 * success. Workers build a QUARORIOTable of columns and conditions, run Select, Insert, Update or
 * Delete on it, and convert each field through Adaption.FieldCast.Item1. Failures come back as
 * false or an error result, and a worker can stop partway through.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.ColorConversion;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db.JobTree;
using QUARORIO.Tools.XML;
using System.Xml;
using System.Globalization;

namespace QUARORIO.Db
{
    #region DbLocalGUI
    public partial class DbLocalGUI : DbLocal, IDbGUI, IProofControlAccess
    {
        /// <summary>
        /// Builds a frame ID → (frame name, evaluation strings) map for every frame of the job and
        /// reports the first calibration set ID it finds. Frames are visited in the order
        /// FrameDbUtil returns them, and calibration set IDs are gathered in first-seen order
        /// across all of them. For example, frame A with rows on sets X and Y, then frame B with
        /// rows on Y and Z, gives the list [X, Y, Z], so caliSetID is X. The result is success on
        /// every path, including when the job has no frames.
        /// </summary>
        private QUARORIO.CPTypes.QuarorioResult.IQuarorioResult GetRelatedProofControlEvalResultsForJob(IDbReadonly selector, Guid jobID, out Guid caliSetID, out IDictionary<Guid, KeyValuePair<string, List<string>>> frameToEvalResultsLUT)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Info, "IProofControlAccess.GetRelatedProofControlEvalResultsForJob(guid...)");

            // The out values are set before any query so they have defined values even when the
            // job has no frames or every frame is skipped.
            frameToEvalResultsLUT = new Dictionary<Guid, KeyValuePair<string, List<string>>>();

            caliSetID = Guid.Empty;

            List<Guid> frameIDs = FrameDbUtil.GetFramesForJob(selector, jobID);

            IList<Guid> lClIIDs = new List<Guid>();

            if (frameIDs != null && frameIDs.Count > 0)
            {
                foreach (Guid fID in frameIDs)
                {
                    QUARORIOTable dsTable = new QUARORIOTable("ProofControlEvaluation");
                    dsTable.AddStringColumn("Evaluation");
                    dsTable.AddStringColumn("CalisetID");
                    dsTable.AddGuidCondition("FrameID", fID, Comparasion.equal, false);

                    DataSet ds = selector.Select(dsTable);

                    // A frame with no evaluation rows gets no entry in the map at all, not even
                    // one with an empty list.
                    if (ds == null || ds.Tables[0].Rows.Count == 0) continue;

                    IDbField2Model cast = selector.Adaption.FieldCast.Item1;

                    List<string> framesResults = new List<string>();

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Evaluation strings keep the row order of the result set.
                        framesResults.Add(cast.Cast<string>(row["Evaluation"]));
                    }

                    // This second pass over the same rows collects calibration set IDs.
                    // List.Contains keeps the list free of duplicates and keeps the first-seen
                    // order that decides caliSetID.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        var caliSetId = cast.Cast<Guid>(row["CalisetID"]);

                        if (!lClIIDs.Contains(caliSetId))
                        {
                            lClIIDs.Add(caliSetId);
                        }
                    }

                    var dsTable2 = new QUARORIOTable("Frame");
                    dsTable2.AddStringColumn("ImageDefXml");
                    dsTable2.AddGuidCondition("ID", fID, Comparasion.equal, false);

                    DataSet ds2 = selector.Select(dsTable2);

                    // If the Frame row is missing, the frame's calibration set IDs have already
                    // been recorded, but the frame still gets no map entry.
                    if (ds2 == null || ds2.Tables[0].Rows.Count == 0)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}",
                            GetType(),
                            nameof(GetRelatedProofControlEvalResultsForJob),
                            @"Variable ds2 is null or empty."));
                        continue;
                    }

                    // The name is built up over every matching Frame row with no separator. A
                    // frame whose XML is empty or has no name keeps an empty string.
                    var frameName = string.Empty;

                    foreach (DataRow row in ds2.Tables[0].Rows)
                    {

                        var imageDef = @"Job Proof Strip";

                        string imageDefXML = cast.Cast<string>(row["ImageDefXml"]);

                        if (!string.IsNullOrEmpty(imageDefXML))
                        {
                            FastXMLReader options = new FastXMLReader(imageDefXML);

                            // Takes the value of the first Name node under ImageDef, if there is
                            // one.
                            imageDef = options.GetFirstNodeValue("ImageDef|Name");

                            if (!string.IsNullOrEmpty(imageDef))
                            {
                                frameName += imageDef;
                            }
                        }

                        
                    }

                    // Dictionary.Add throws ArgumentException if the same frame ID appears twice
                    // in frameIDs.
                    frameToEvalResultsLUT.Add(fID, new KeyValuePair<string, List<string>>(frameName, framesResults));
                }
            }

            // caliSetID stays Guid.Empty unless at least one evaluation row was read.
            if (lClIIDs.Count > 0)
            {
                caliSetID = lClIIDs[0];
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Hidden from COM. Runs the private lookup with `this` as the reader, reports exceptions
        /// as a result, and passes both keys back through the out parameters.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IProofControlAccess.GetRelatedJobAndFrameForProofControlEvalResult(
            Guid proofControlAddOnPrimKey, out Guid jobPrimKey, out Guid framePrimKey)
        {
            return TransactionRepeater.Run<QUARORIO.CPTypes.QuarorioResult.IQuarorioResult, Guid, Guid>(TransactionRepeater.ReportExceptionAsQuarorioResult,
                out jobPrimKey, out framePrimKey,
                (out Guid jobKey, out Guid frameKey) => GetRelatedJobAndFrameForProofControlEvalResult(this, proofControlAddOnPrimKey, out jobKey, out frameKey));
        }

        /// <summary>
        /// Resolves the chain evaluation ID → FrameID → JobID with two single-row lookups, and
        /// reads only the first row of each. If the evaluation row is missing, both keys stay
        /// empty. If the frame row is missing, framePrimKey is already set but jobPrimKey stays
        /// empty, and an error result is returned.
        /// </summary>
        private QUARORIO.CPTypes.QuarorioResult.IQuarorioResult GetRelatedJobAndFrameForProofControlEvalResult(IDbReadonly selector, Guid proofControlAddOnPrimKey,
            out Guid jobPrimKey, out Guid framePrimKey)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Info, "IProofControlAccess.GetRelatedJobAndFrameForProofControlEvalResult()");

            // Both keys are reset first, so every error return leaves defined values.
            jobPrimKey = framePrimKey = Guid.Empty;

            QUARORIOTable dsTable = new QUARORIOTable("ProofControlEvaluation");
            dsTable.AddStringColumn("FrameID");
            dsTable.AddGuidCondition("ID", proofControlAddOnPrimKey, Comparasion.equal, false);

            DataSet ds = selector.Select(dsTable);

            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}",
                    GetType(),
                    nameof(GetRelatedJobAndFrameForProofControlEvalResult),
                    @"Variable ds is null or empty."));
                return QuarorioResultFactory.GetCustomError(@"Internal Message: proof control add on : db err or no such proof control add on prim key in db");
            }

            IDbField2Model cast = selector.Adaption.FieldCast.Item1;

            // The FrameID column is requested as a string column but converted to a Guid by the
            // field cast.
            framePrimKey = cast.Cast<Guid>(ds.Tables[0].Rows[0]["FrameID"]);

            var dsTable2 = new QUARORIOTable("Frame");
            dsTable2.AddStringColumn("JobID");
            dsTable2.AddGuidCondition("ID", framePrimKey, Comparasion.equal, false);

            DataSet ds2 = selector.Select(dsTable2);

            if (ds2 == null || ds2.Tables[0].Rows.Count == 0)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}",
                    GetType(),
                    nameof(GetRelatedJobAndFrameForProofControlEvalResult),
                    @"Variable ds2 is null or empty."));
                return QuarorioResultFactory.GetCustomError(@"Internal Message: proof control add on : db err or no job for frame in db");
            }


            // JobID likewise goes through the field cast to become a Guid.
            jobPrimKey = cast.Cast<Guid>(ds2.Tables[0].Rows[0]["JobID"]);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Delegates to _jobAccounting with `this` as the reader. Media usage, ink usage and the
        /// availability flag come back through the repeater's out parameters.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IDbGUI.GetJobAccountingData(Guid aJobGUID, out double mediaUsage_SqrM, out double totalInkUsage_ml, out bool isJobAccountingDataAvailable)
        {
            return TransactionRepeater.Run<QUARORIO.CPTypes.QuarorioResult.IQuarorioResult, double, double, bool>(TransactionRepeater.ReportExceptionAsQuarorioResult,
                out mediaUsage_SqrM, out totalInkUsage_ml, out isJobAccountingDataAvailable,
                (out double mediaUsage, out double inkUsage, out bool isAvailable) => _jobAccounting.GetJobAccountingData(this, aJobGUID, out mediaUsage, out inkUsage, out isAvailable));
        }

        /// <summary>
        /// The accessor is committed only when the accounting write succeeds. On failure it is
        /// disposed without Commit and the failed result is returned.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IDbGUI.SetJobAccountingData(Guid aJobGUID, double mediaUsage_SqrM, double totalInkUsage_ml)
        {
            return TransactionRepeater.Run(TransactionRepeater.ReportExceptionAsQuarorioResult, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    var result = _jobAccounting.SetJobAccountingData(accessor, aJobGUID, mediaUsage_SqrM, totalInkUsage_ml);
                    if (result.Succeeded) accessor.Commit();
                    return result;
                }
            });
        }

        /// <summary>
        /// Writes one OutputType element under an OutputTypes root for each PrinterType row.
        /// Returns false with an empty string when the select yields null or no rows, and true with
        /// the finished XML otherwise.
        /// </summary>
        private bool GetOutputTypesXml(IDbReadonly selector, out string outputTypesXML)
        {
            // Select from database
            QUARORIOTable dsTable = new QUARORIOTable("PrinterType");
            dsTable.AddStringColumn("ID");
            dsTable.AddStringColumn("Name");
            dsTable.AddNumericColumn("HasSheet");
            dsTable.AddNumericColumn("SheetMaxWidth");
            dsTable.AddNumericColumn("SheetMaxHeight");
            dsTable.AddNumericColumn("SheetMarginLeft");
            dsTable.AddNumericColumn("SheetMarginRight");
            dsTable.AddNumericColumn("SheetMarginTop");
            dsTable.AddNumericColumn("SheetMarginBottom");
            dsTable.AddNumericColumn("HasRoll");
            dsTable.AddNumericColumn("RollMaxWidth");
            dsTable.AddNumericColumn("RollDefaultHeight");
            dsTable.AddNumericColumn("RollMarginLeft");
            dsTable.AddNumericColumn("RollMarginRight");
            dsTable.AddNumericColumn("RollMarginTop");
            dsTable.AddNumericColumn("RollMarginBottom");
            dsTable.AddNumericColumn("HasHorizontalBorderless");
            dsTable.AddNumericColumn("BorderlessMarginLeft");
            dsTable.AddNumericColumn("BorderlessMarginRight");
            dsTable.AddNumericColumn("HasVerticalBorderless");
            dsTable.AddNumericColumn("BorderlessMarginTop");
            dsTable.AddNumericColumn("BorderlessMarginBottom");
            dsTable.AddNumericColumn("HasCopies");
            dsTable.AddStringColumn("Unit");
            dsTable.AddStringColumn("InstallationVersion");
            dsTable.AddDateTimeColumn("InstallationDate");
            dsTable.AddStringColumn("ActivationStatus");

            DataSet ds = selector.Select(dsTable);

            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                outputTypesXML = string.Empty;
                return false;
            }
            IDbField2Model db2model = selector.Adaption.FieldCast.Item1;

            XmlTextWriterString writer = new XmlTextWriterString();
            writer.WriteStartDocument();
            writer.WriteStartElement(@"OutputTypes");

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                // This local function captures the current row and the writer. It leaves the
                // element out entirely when the column is NULL. XmlConvert formats with invariant
                // culture, so 12.5 is written as "12.5" whatever the machine locale.
                void db2xmlAsDouble(string name)
                {
                    if (db2model.Cast<double?>(dRow[name]) is double value)        // must be NULL aware
                    {
                        writer.WriteElementString(name, XmlConvert.ToString(value));
                    }
                }

                // start <OutputType>
                writer.WriteStartElement("OutputType");
                // The ID is converted to a Guid and written in the default Guid string format.
                writer.WriteElementString("ID", db2model.Cast<Guid>(dRow["ID"]).ToString());
                writer.WriteElementString("Name", db2model.Cast<string>(dRow["Name"]));

                // <SheetMargins>
                bool hasSheet = db2model.Cast<bool>(dRow["HasSheet"]);
                // bool.ToString gives "True" or "False". Lower-casing it gives the "true" or
                // "false" that XML boolean values use.
                writer.WriteElementString("HasSheet", hasSheet.ToString().ToLower());

                // The SheetMargins element is written only when the printer has sheets. With no
                // sheets there is no empty element either.
                if (hasSheet)
                {
                    writer.WriteStartElement("SheetMargins");
                    db2xmlAsDouble("SheetMaxWidth");
                    db2xmlAsDouble("SheetMaxHeight");
                    db2xmlAsDouble("SheetMarginLeft");
                    db2xmlAsDouble("SheetMarginRight");
                    db2xmlAsDouble("SheetMarginTop");
                    db2xmlAsDouble("SheetMarginBottom");
                    writer.WriteEndElement();
                }
                // </SheetMargins>

                // <RollMargins>
                bool hasRoll = db2model.Cast<bool>(dRow["HasRoll"]);
                writer.WriteElementString("HasRoll", hasRoll.ToString().ToLower());

                // RollMargins follows the same rule: the whole element is left out when HasRoll is
                // false.
                if (hasRoll)
                {
                    writer.WriteStartElement("RollMargins");
                    db2xmlAsDouble("RollMaxWidth");
                    db2xmlAsDouble("RollDefaultHeight");
                    db2xmlAsDouble("RollMarginLeft");
                    db2xmlAsDouble("RollMarginRight");
                    db2xmlAsDouble("RollMarginTop");
                    db2xmlAsDouble("RollMarginBottom");
                    writer.WriteEndElement();
                }
                // </RollMargins>

                // <HorizontalBorderlessMargins>
                bool hasHBorderless = db2model.Cast<bool>(dRow["HasHorizontalBorderless"]);
                writer.WriteElementString("HasHorizontalBorderless", hasHBorderless.ToString().ToLower());
                // Unlike sheet and roll margins, this element is always written. When the flag is
                // false it holds explicit zeros, and XmlConvert.ToString(0.0) gives "0".
                writer.WriteStartElement("HorizontalBorderlessMargins");
                if (hasHBorderless)
                {
                    db2xmlAsDouble("BorderlessMarginLeft");
                    db2xmlAsDouble("BorderlessMarginRight");
                }
                else
                {
                    writer.WriteElementString("BorderlessMarginLeft", XmlConvert.ToString(0.0));
                    writer.WriteElementString("BorderlessMarginRight", XmlConvert.ToString(0.0));
                }
                writer.WriteEndElement();
                // </HorizontalBorderlessMargins>

                // <VerticalBorderlessMargins>
                bool hasVBorderless = db2model.Cast<bool>(dRow["HasVerticalBorderless"]);
                writer.WriteElementString("HasVerticalBorderless", hasVBorderless.ToString().ToLower());
                // Vertical borderless margins follow the horizontal rule, so readers can always
                // expect both borderless elements.
                writer.WriteStartElement("VerticalBorderlessMargins");
                if (hasVBorderless)
                {
                    db2xmlAsDouble("BorderlessMarginTop");
                    db2xmlAsDouble("BorderlessMarginBottom");
                }
                else
                {
                    writer.WriteElementString("BorderlessMarginTop", XmlConvert.ToString(0.0));
                    writer.WriteElementString("BorderlessMarginBottom", XmlConvert.ToString(0.0));
                }
                writer.WriteEndElement();
                // </VerticalBorderlessMargins>

                writer.WriteElementString("HasCopies", db2model.Cast<bool>(dRow["HasCopies"]).ToString().ToLower());
                // The Unit column holds a Guid and is written in Guid string form.
                writer.WriteElementString("Unit", db2model.Cast<Guid>(dRow["Unit"]).ToString());

                // Installation Information
                string strVersion = db2model.Cast<string>(dRow["InstallationVersion"]);
                // The installation fields are optional, and each element is written only when its
                // column is not NULL.
                if (strVersion != null)
                {
                    writer.WriteElementString("InstallationVersion", strVersion);
                }
                DateTime? dtDate = db2model.Cast<DateTime?>(dRow["InstallationDate"]);
                if (dtDate != null)
                {
                    // The invariant culture keeps the date text the same on every machine locale.
                    writer.WriteElementString("InstallationDate", ((DateTime)dtDate).ToString(DateTimeFormatInfo.InvariantInfo));
                }
                string strStatus = db2model.Cast<string>(dRow["ActivationStatus"]);
                if (strStatus != null)
                {
                    writer.WriteElementString("ActivationStatus", strStatus);
                }
                // Finish </OutputType>
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();

            // The XML string is read only after the root element and the document have been ended
            // and the writer closed.
            outputTypesXML = writer.GetXml();

            return true;
        }

        /// <summary>
        /// Replaces every binding row of the container: it deletes the existing rows, then inserts
        /// one row per Binding. A Delete count of zero is accepted, since a new container has no
        /// rows yet. Each Insert must affect at least one row. The first failure returns false
        /// without undoing the statements already run on the accessor.
        /// </summary>
        private bool SetPrinterCaliContainerBindingsObject(IDbModify accessor, CP.CaliContainers.CaliContainer caliContainer)
        {
            // Delete current entries
            var dsTable = new QUARORIOTable("PrinterCaliContainerBindings");
            dsTable.AddGuidCondition("Container", caliContainer.ID, Comparasion.equal, true);
            if (accessor.Delete(dsTable) < 0) return false;

            // Write entries
            foreach (CP.CaliContainers.CaliContainer.Binding parent in caliContainer.Bindings)
            {
                var dsBindingTable = new QUARORIOTable("PrinterCaliContainerBindings");
                dsBindingTable.AddStringColumn("ID", parent.ID);
                dsBindingTable.AddStringColumn("Container", caliContainer.ID);
                dsBindingTable.AddStringColumn("Name", parent.Name);
                dsBindingTable.AddStringColumn("PrinterType", parent.PrinterType);
                dsBindingTable.AddStringColumn("PaperType", parent.PaperType);
                dsBindingTable.AddStringColumn("Hardware", parent.Hardware);
                dsBindingTable.AddStringColumn("Settings", parent.Settings);
                // IsMaster is stored as the number 1 or 0.
                dsBindingTable.AddNumericColumn("IsMaster", parent.IsMaster ? 1 : 0);

                if (accessor.Insert(dsBindingTable) <= 0) return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces every detail row of the container the same way: delete all rows, then insert
        /// one per DetailList value. Properties and measurement are stored as XML strings, and file
        /// paths are stored as relative paths when the translator can make them relative.
        /// </summary>
        private bool SetPrinterCaliContainerDetailsObject(IDbModify accessor, CP.CaliContainers.CaliContainer caliContainer)
        {
            // Delete current entries
            var dsTable = new QUARORIOTable("PrinterCaliContainerDetails");
            dsTable.AddGuidCondition("Container", caliContainer.ID, Comparasion.equal, true);
            if (accessor.Delete(dsTable) < 0) return false;

            // Write entries
            foreach (CaliContainerDetail detail in caliContainer.DetailList.Values)
            {
                var dsTableInner = new QUARORIOTable("PrinterCaliContainerDetails");
                dsTableInner.AddStringColumn("ID", detail.ID);
                dsTableInner.AddStringColumn("Container", caliContainer.ID);
                dsTableInner.AddStringColumn("Properties", detail.Properties.GetXml());
                dsTableInner.AddStringColumn("MeasurementProperties", detail.Measurement.GetXml());

                // Paths are stored as relative paths where possible
                string initialCalPath = detail.InitialCalibration;
                // A detail without an initial calibration path makes the method return false. The
                // container's old detail rows have already been deleted at this point.
                if (string.IsNullOrEmpty(initialCalPath))
                {
                    return false;
                }

                string relInitialCalPath = string.Empty;
                QUARORIO.Util.Interfaces.PathType pathType = QUARORIO.Util.Interfaces.PathType.Invalid;
                // If the path cannot be made relative, the original path is stored unchanged.
                if (!_pathTranslator.TranslateToRelativePath(initialCalPath, ref relInitialCalPath, ref pathType))
                {
                    relInitialCalPath = initialCalPath;
                }
                dsTableInner.AddStringColumn("InitialCalibration", relInitialCalPath);

                string gamutPath = detail.GamutFile;
                if (!string.IsNullOrEmpty(gamutPath))
                {
                    string relGamutPath = string.Empty;
                    // pathType is reset before the second translation so the value left by the
                    // first one is not reused.
                    pathType = QUARORIO.Util.Interfaces.PathType.Invalid;
                    if (!_pathTranslator.TranslateToRelativePath(gamutPath, ref relGamutPath, ref pathType))
                    {
                        relGamutPath = gamutPath;
                    }
                    dsTableInner.AddStringColumn("FullGamutFile", relGamutPath);
                }
                else
                {
                    // A missing gamut file is stored as an explicit NULL. The string cast picks
                    // the string overload of AddStringColumn.
                    dsTableInner.AddStringColumn("FullGamutFile", (string)null);
                }

                if (accessor.Insert(dsTableInner) <= 0) return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the private reader with `this` as the selector, and passes policy, profile and
        /// intent back through the repeater's out parameters.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IDbGUI.ReadColorConversionPolicy(ColorSpace inputCS, ColorSpace outputCS, out eColorConversionPolicy policy, out string profile, out ICCRenderingIntent intent)
        {
            return TransactionRepeater.Run<QUARORIO.CPTypes.QuarorioResult.IQuarorioResult, eColorConversionPolicy, string, ICCRenderingIntent>(TransactionRepeater.ReportExceptionAsQuarorioResult,
                out policy, out profile, out intent,
                (out eColorConversionPolicy readPolicy, out string readProfile, out ICCRenderingIntent readIntent) => ReadColorConversionPolicy(this, inputCS, outputCS, out readPolicy, out readProfile, out readIntent));
        }

        /// <summary>
        /// Looks up the policy row for one input/output color space pair and reads only its first
        /// row. When no row exists it returns success with the Undefined policy, an empty profile
        /// and the Undefined intent, so callers must check the policy value and not only the
        /// result. A null data set returns an error, and an exception is traced and returned as an
        /// error.
        /// </summary>
        private QUARORIO.CPTypes.QuarorioResult.IQuarorioResult ReadColorConversionPolicy(IDbReadonly selector, ColorSpace inputCS, ColorSpace outputCS, out eColorConversionPolicy policy, out string profile, out ICCRenderingIntent intent)
        {
            policy = eColorConversionPolicy.Undefined;
            profile = string.Empty;
            intent = ICCRenderingIntent.Undefined;

            try
            {
                QUARORIOTable dsTable = new QUARORIOTable("ColorConversionPolicy");
                dsTable.AddStringColumn("InputColorSpace");
                dsTable.AddStringCondition("InputColorSpace", inputCS, Comparasion.equal, true);
                dsTable.AddStringColumn("OutputColorSpace");
                dsTable.AddStringCondition("OutputColorSpace", outputCS, Comparasion.equal, true);
                dsTable.AddStringColumn("Policy");
                dsTable.AddStringColumn("Profile");
                dsTable.AddStringColumn("RenderingIntent");

                DataSet ds = selector.Select(dsTable);

                if (ds == null)
                {
                    return QuarorioResultFactory.GetCustomError(QUARORIO.Db.Properties.Resources.DbLocalGUIReadColorConversionPolicyCouldNotReadTableFromDB);
                }

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return QuarorioResultFactory.GetSuccess(); // No data found, not treated as fail
                }

                IDbField2Model cast = selector.Adaption.FieldCast.Item1;

                // The profile is taken as stored, and it can be null if the column is NULL.
                profile = cast.Cast<string>(ds.Tables[0].Rows[0]["Profile"]);

                // A policy string that GetEnumValue cannot convert comes back as null, and the
                // policy then stays Undefined.
                object convObj = QUARORIO.Tools.QUARORIOEnumConverter.GetEnumValue(typeof(eColorConversionPolicy), cast.Cast<string>(ds.Tables[0].Rows[0]["Policy"]));
                if (convObj != null)
                {
                    policy = (eColorConversionPolicy)convObj;
                }

                // The rendering intent is converted the same way and stays Undefined when it
                // cannot be converted.
                convObj = QUARORIO.Tools.QUARORIOEnumConverter.GetEnumValue(typeof(ICCRenderingIntent), cast.Cast<string>(ds.Tables[0].Rows[0]["RenderingIntent"]));
                if (convObj != null)
                {
                    intent = (ICCRenderingIntent)convObj;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), nameof(ReadColorConversionPolicy), ex.Message));
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IDbGUI.WriteColorConversionPolicy(IColorConversionPolicyProperty prop)
        {
            // Opens a transaction, runs the upsert below, and commits only when it succeeds.
            return TransactionRepeater.Run<QUARORIO.CPTypes.QuarorioResult.IQuarorioResult>(TransactionRepeater.ReportExceptionAsQuarorioResult,
                () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        var result = WriteColorConversionPolicy(accessor, prop);

                        if (result.Succeeded) accessor.Commit();

                        return result;
                    }
                });
        }

        /// <summary>
        /// Upserts the policy for a color space pair. The same table first serves as an Update
        /// conditioned on both color spaces. If no row matched, it is reused as an Insert. Because
        /// the color spaces are also set as columns, the inserted row matches the same conditions
        /// on later reads. For example, a pair not yet stored updates 0 rows and then inserts 1,
        /// and writing it again updates 1 row and skips the insert.
        /// </summary>
        private QUARORIO.CPTypes.QuarorioResult.IQuarorioResult WriteColorConversionPolicy(IDbModify accessor, IColorConversionPolicyProperty prop)
        {
            try
            {
                QUARORIOTable dsTable = new QUARORIOTable("ColorConversionPolicy");
                dsTable.AddStringColumn("InputColorSpace", prop.InputColorSpace);
                dsTable.AddStringCondition("InputColorSpace", prop.InputColorSpace, Comparasion.equal, true);
                dsTable.AddStringColumn("OutputColorSpace", prop.OutputColorSpace);
                dsTable.AddStringCondition("OutputColorSpace", prop.OutputColorSpace, Comparasion.equal, true);
                dsTable.AddStringColumn("Policy", prop.ColorConversionPolicy);
                dsTable.AddStringColumn("Profile", prop.Profile);
                dsTable.AddStringColumn("RenderingIntent", prop.RenderingIntent);

                var aNumRowsAffected = accessor.Update(dsTable);
                if (aNumRowsAffected <= 0)
                {
                    // -1 indicates failure, 0 means no records were updated because none were found
                    if (aNumRowsAffected == -1)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), nameof(WriteColorConversionPolicy), @"Update in DB failed."));
                        return QuarorioResultFactory.GetCustomError(QUARORIO.Db.Properties.Resources.CouldNotWriteTableToDB);
                    }

                    // Insert new
                    aNumRowsAffected = accessor.Insert(dsTable);
                    // The fallback insert must add at least one row, or the write is reported as
                    // failed.
                    if (aNumRowsAffected <= 0)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), nameof(WriteColorConversionPolicy), @"Insert to DB failed."));
                        return QuarorioResultFactory.GetCustomError(QUARORIO.Db.Properties.Resources.CouldNotWriteTableToDB);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), nameof(WriteColorConversionPolicy), ex.Message));
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        bool IDbGUI.GetImageConnectJobInfo(Guid guid, ref string imageConnectInfoXML)
        {
            // Passes the ref XML through the repeater and returns false on failure. The worker
            // receives Factory, not `this`.
            return TransactionRepeater.Run<bool, string>(false, ref imageConnectInfoXML, (ref string infoXml) => DoGetImageConnectJobInfo(Factory, guid, ref infoXml));
        }


        /// <summary>
        /// Writes the spot color in its own transaction. When the worker returns false, the
        /// accessor is disposed without Commit.
        /// </summary>
        bool IDbGUI.SetSpotColor(SpotColor spotColorEntity)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    if (!SetSpotColorIntern(accessor, spotColorEntity))
                    {
                        return false;
                    }
                    accessor.Commit();
                }
                return true;
            });
        }

        bool IDbGUI.SetSpotColorDetail(SpotColorDetail spotColorDetail, bool updateCalibrations)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    // The single detail is wrapped in a one-item list for the list-based worker.
                    // Its ParentID names the owning spot color, and updateCalibrations is passed
                    // through unchanged.
                    List<SpotColorDetail> spotColorDetailList = new List<SpotColorDetail> { spotColorDetail };
                    if (!SetSpotColorDetailsIntern(accessor, spotColorDetail.ParentID, spotColorDetailList, updateCalibrations))
                    {
                        return false;
                    }
                    accessor.Commit();
                }
                return true;
            });
        }

        bool IDbGUI.RemoveSpotColorDetail(Guid spotColorDetID, out string errorXml)
        {
            // No transaction is opened here. The worker gets `this` as its accessor, and nothing
            // is committed by this member.
            return TransactionRepeater.Run<bool, string>(false, out errorXml,
                (out string removeErrorXml) => RemoveSpotColorDetail(this, spotColorDetID, out removeErrorXml));
        }

        /// <summary>
        /// Removes one spot color detail in four steps: its calibration container links, a lookup
        /// of its parent spot color, the detail row itself, and then the parent if no details are
        /// left. The parent ID must be read before the detail row is deleted. errorXml is always
        /// returned empty.
        /// </summary>
        private bool RemoveSpotColorDetail(IDbModify accessor, Guid spotColorDetID, out string errorXml)
        {
            errorXml = string.Empty;
            //-----------------------------------------------------------------
            //	Remove calibration container links of the SpotColorDetail
            //-----------------------------------------------------------------
            QUARORIOTable dsTable = new QUARORIOTable("SpotColorDetailsCaliContainer");
            dsTable.AddGuidCondition("SpotColorDetail", spotColorDetID, Comparasion.equal, true);

            // Only -1 counts as failure here, since a detail may have no container links.
            if (accessor.Delete(dsTable) == -1)
            {
                return false;
            }

            //-----------------------------------------------------------------
            // Fetching the corresponding SpotColor to delete if any SpotColorDetail has that Id
            //-----------------------------------------------------------------
            var scdt = new QUARORIOTable("SpotColorDetails");
            scdt.AddGuidCondition("ID", spotColorDetID, Comparasion.equal, true);
            scdt.AddStringColumn("SpotColor");
            var dataSet = accessor.Select(scdt);
            // A missing detail returns false, but its container links have already been deleted.
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            IDbField2Model cast = accessor.Adaption.FieldCast.Item1;
            var spotColorID = cast.Cast<Guid>(dataSet.Tables[0].Rows[0]["SpotColor"]);

            //-----------------------------------------------------------------
            // Remove SpotColorDetails
            //-----------------------------------------------------------------
            var table = new QUARORIOTable("SpotColorDetails");
            table.AddGuidCondition("ID", spotColorDetID, Comparasion.equal, true);
            // The detail delete must remove at least one row.
            if (accessor.Delete(table) <= 0)
            {
                return false;
            }
            //-----------------------------------------------------------------
            // Remove SpotColor if no SpotColorDetails are left for it.
            //-----------------------------------------------------------------
            var scdt2 = new QUARORIOTable("SpotColorDetails");
            scdt2.AddGuidCondition("SpotColor", spotColorID, Comparasion.equal, true);
            scdt2.AddStringColumn("ID");
            var dataSetScdt2 = accessor.Select(scdt2);
            if (dataSetScdt2 == null)
            {
                return false;
            }

            // If the parent had details D1 and D2, removing D1 leaves D2 and keeps the parent.
            // Removing D2 afterwards finds no rows and deletes the spot color too, and that delete
            // must remove at least one row.
            if (dataSetScdt2.Tables[0].Rows.Count == 0)
            {
                var spotColorDetailTable = new QUARORIOTable("SpotColor");
                spotColorDetailTable.AddGuidCondition("ID", spotColorID, Comparasion.equal, true);
                if (accessor.Delete(spotColorDetailTable) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hidden from COM. Returns DBEntitiesInternal directly.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public IDBEntities Entities
        {
            get
            {
                return DBEntitiesInternal;
            }
        }

        public bool GetAllUnusedItems(ref IActivationItemsHandle items)
        {
            // Runs GetAllUnusedItemsIntern through the repeater with false as the failure value,
            // and passes the ref items handle through.
            return TransactionRepeater.Run<bool, IActivationItemsHandle>(false, ref items, GetAllUnusedItemsIntern);
        }
    }
    #endregion
}
