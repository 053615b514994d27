/*
 * Stores, reads, converts and deletes rows of the Frame table, where each frame travels as an XML
 * envelope that is split across several columns. On write, the nested model parses the envelope's
 * JobID, State, Frame, ImageDef, strip and Label nodes into column values. WriteFrame then tries
 * an update by frame ID and inserts when no row matched, drawing a serial number for image frames.
 * On read, ReadFrameData rebuilds a FrameTreeRoot envelope from the columns, puts the stored
 * serial number into the Frame XML and reports the Layout UnitID it found. When that unit differs
 * from the database default, the envelope goes through a job tree accessor that changes units
 * before XML or IFrame objects are returned. Further members delete frames together with their
 * dependent result rows, read and set frame states, and list frames per job.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Db.JobTree
{
    /// <summary>
    /// All members are static and share no state, so every call stands alone and gets its database
    /// access from the selector or accessor passed in.
    /// </summary>
    public class FrameDbUtil
    {
        /// <summary>
        /// Holds the column values parsed from one frame envelope. Fill sets them and WriteFrame
        /// reads them to build the update and insert statements.
        /// </summary>
        private class FrameDbModel
        {
            public Guid JobID;
            public string StrFrameState;
            public string FrameSubXml;
            public Guid FrameID;
            public string ImageDefXml;
            public string StripXml;
            public string LabelXml;
            public string PostAction;
            /// <summary>
            /// Set to true only when the envelope has an ImageDef node; WriteFrame then draws a
            /// serial number when it has to insert the row.
            /// </summary>
            public bool NewSerialNo;
            /// <summary>
            /// Either the image definition passed by the caller or one deserialized from
            /// ImageDefXml; when it is non-null, WriteFrame also updates the frame's file rows.
            /// </summary>
            public IImage ImageDef;
            public Guid WorkflowID;
            /// <summary>
            /// Filled by FileDbUtil.CollectUrls only when an ImageDef node exists; otherwise it
            /// stays null.
            /// </summary>
            public IDictionary<string, FileDbUtil.ImageExtract> Urls;

            /// <summary>
            /// Resets every field before parsing, so a reused model keeps nothing from an earlier
            /// envelope. A missing JobID, Frame node or frame ID, or the lack of all three content
            /// nodes, gives an error result instead of an exception.
            /// </summary>
            public IQuarorioResult Fill(string frameXml, IImage imageDef, Guid workflowID)
            {
                // Closed is the state written on insert when the envelope has no State node or an
                // empty one.
                StrFrameState = FrameState.Closed.ToString();
                JobID = Guid.Empty;
                FrameSubXml = null;
                FrameID = Guid.Empty;
                ImageDefXml = null;
                StripXml = null;
                LabelXml = null;
                NewSerialNo = false;
                ImageDef = imageDef;
                PostAction = string.Empty;
                WorkflowID = workflowID;
                Urls = null;
                try
                {
                    XmlDocument xmlFrame = XmlUtil.GetXmlDocumentFromString(frameXml);
                    // JobID is read from the root element; an empty value ends Fill with an error
                    // before anything else is read.
                    string sVal = XmlTool.ReadXmlNode(xmlFrame.DocumentElement, "JobID");
                    if (string.IsNullOrEmpty(sVal))
                        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("JobID from frame"));

                    JobID = XmlConvert.ToGuid(sVal);
                    // StrFrameState muss immer sofort nach JobID gelesen werden.
                    string strFrameStateLoc = XmlTool.ReadXmlNode(xmlFrame.DocumentElement, "State");

                    // A missing State is only traced, not treated as an error, so StrFrameState
                    // keeps the Closed default.
                    if (false == string.IsNullOrEmpty(strFrameStateLoc))
                        StrFrameState = strFrameStateLoc;
                    else
                        Trace.TraceError(String.Format("{0}: {1}: {2}",

                            "FrameDbUtil",
                            "FrameDbModel.Fill",
                            "Variable strFrameStateLoc is null."
                            ));

                    // The whole Frame node, including its outer tag, becomes the FrameXml column.
                    XmlNode xnFrame = XmlTool.GetXmlNode(xmlFrame.DocumentElement, "Frame");

                    if (null == xnFrame)
                        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Read frame xml"));

                    FrameSubXml = xnFrame.OuterXml;

                    // The frame ID is read inside the Frame node, not from the root, and it is the
                    // key for every later update or delete.
                    sVal = XmlTool.ReadXmlNode(xnFrame, "ID");

                    if (string.IsNullOrEmpty(sVal))
                        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("FrameID from Subframe"));

                    FrameID = XmlConvert.ToGuid(sVal);

                    XmlNode xnImageDef = XmlTool.GetXmlNode(xmlFrame.DocumentElement, "ImageDef");

                    if (null != xnImageDef)
                    {
                        ImageDefXml = xnImageDef.OuterXml;
                        // CleanupBackupParams inside ImageDef becomes the post action handed to
                        // the file update; without it PostAction stays an empty string.
                        XmlNode xnImageDefCleanupParams = XmlTool.GetXmlNode(xnImageDef, "CleanupBackupParams");
                        if (xnImageDefCleanupParams != null)
                        {
                            PostAction = xnImageDefCleanupParams.OuterXml;
                        }
                        
                    }

                    // The node name depends on the frame kind: an envelope with ImageDef stores
                    // its strips under "Strips", while any other envelope uses "JobStrip".
                    string subNodeNameLoc = xnImageDef != null ? "Strips" : "JobStrip";
                    XmlNode xnStrip = XmlTool.GetXmlNode(xmlFrame.DocumentElement, subNodeNameLoc);

                    if (null != xnStrip)
                        StripXml = xnStrip.OuterXml;

                    XmlNode xnLabel = XmlTool.GetXmlNode(xmlFrame.DocumentElement, "Label");

                    if (null != xnLabel)
                        LabelXml = xnLabel.OuterXml;
                    // At least one of ImageDef, strip or Label must exist; an envelope with only
                    // JobID, State and Frame is rejected.
                    if (xnImageDef == null && xnStrip == null && xnLabel == null)
                        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image from frame"));

                    // Only image frames get a serial number on insert and have their file URLs
                    // collected.
                    if (null != xnImageDef)
                    {
                        NewSerialNo = true;

                        // An image definition passed in by the caller is used as is; deserializing
                        // ImageDefXml happens only when none was given.
                        if (null == ImageDef)
                        {
                            try
                            {
                                // If the deserialized object is not an IImage, the cast throws and
                                // the catch below turns that into an error result.
                                ImageDef = (IImage)QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.LoadXmlFromString(ImageDefXml);

                                if (null == ImageDef)
                                    return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("XML document"));
                            }
                            catch (Exception e)
                            {
                                return QuarorioResultFactory.GetErrorFromException(e);
                            }
                        }

                        Urls = FileDbUtil.CollectUrls(ImageDef);
                    }
                }
                catch (XmlException e)
                {
                    Trace.TraceError(String.Format("{0}: {1}: {2}",

                            "FrameDbUtil",
                            "FrameDbModel.Fill",
                            e.Message));

                    return QuarorioResultFactory.GetErrorFromException(e);
                }

                // Runs only on the success path. It turns a null FrameXml or ImageDefXml into an
                // empty string, while StripXml and LabelXml may stay null.
                FixNullValues();
                return QuarorioResultFactory.GetSuccess();
            }

            /// <summary>
            /// A frame without an ImageDef node therefore stores an empty ImageDefXml, which
            /// RemoveUnusedFrames and ReadFrameData depend on.
            /// </summary>
            private void FixNullValues()
            {
                if (FrameSubXml == null)
                    FrameSubXml = string.Empty;
                if (ImageDefXml == null)
                    ImageDefXml = string.Empty;
            }
        }


        /// <summary>
        /// Writes without a caller-supplied image definition and allows an insert when the frame
        /// row does not exist yet.
        /// </summary>
        public static IQuarorioResult WriteFrame(IDbModify accessor, string frameXml, Guid workflowID)
        {
            return WriteFrame(accessor, frameXml, null, workflowID, false);
        }

        /// <summary>
        /// Upsert of one frame row: an update by frame ID comes first, then an insert if no row
        /// matched, then the file rows are synchronized for image frames.
        /// </summary>
        public static IQuarorioResult WriteFrame(IDbModify accessor, string frameXml, IImage imageDef, Guid workflowID, bool updateOnly)
        {
            // A null accessor or an empty envelope is rejected before any parsing happens.
            if (null == accessor || string.IsNullOrEmpty(frameXml))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame xml"));

            var frame = new FrameDbModel();
            var result = frame.Fill(frameXml, imageDef, workflowID);
            if (!result.Succeeded)
                return result;

            QUARORIOTable table = new QUARORIOTable("Frame");
            // The same table object carries the ID condition for the update and is later extended
            // with columns for the insert.
            table.AddGuidCondition("ID", frame.FrameID, Comparasion.equal, true);

            table.AddStringColumn("JobID", frame.JobID);
            table.AddStringColumn("FrameXml", frame.FrameSubXml);
            table.AddStringColumn("ImageDefXml", frame.ImageDefXml);
            table.AddStringColumn("StripXml", frame.StripXml);
            table.AddStringColumn("LabelXml", frame.LabelXml);
            // WorkflowID is written only when it is non-empty, so an update with Guid.Empty leaves
            // the stored workflow as it is.
            if (Guid.Empty != frame.WorkflowID)
                table.AddStringColumn("WorkflowID", frame.WorkflowID);
            
            // Update reports -1 on failure, 0 when no row has this ID, and otherwise the number of
            // rows changed.
            int nUpdated = accessor.Update(table);

            if (-1 == nUpdated)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Frame not changed"));

            // With no matching row, callers that set updateOnly get a NotUpdated warning and
            // nothing is inserted.
            if (0 == nUpdated)
            {
                if (updateOnly)
                    return QuarorioResultFactory.GetWarning(QuarorioResultType.NotUpdated);

                // A serial number is drawn only for a new image frame, so an update never replaces
                // an existing serial.
                if (frame.NewSerialNo)
                {
                    string sSerialNr;
                    if (!JobDbUtil.GetNextUniqueID(accessor, (int)UniqueType.SerialNumber, out sSerialNr))
                        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Could not evaluate next sequence value"));

                    table.AddStringColumn("SerialNr", sSerialNr);
                }

                // ID and State are added only for the insert, so updating an existing frame never
                // changes its state; state changes go through SetFrameState.
                table.AddStringColumn("ID", frame.FrameID);
                table.AddStringColumn("State", frame.StrFrameState);
                nUpdated = accessor.Insert(table);

                if (nUpdated <= 0)
                    return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Frame not insert"));
            }

            // The file update runs after the frame row exists, whether the row was updated or
            // inserted. The last argument is true when the frame has no workflow.
            if (null != frame.ImageDef)
            {
                var fileResult = FileDbUtil.UpdateFilesForFrame(accessor, frame.FrameID, frame.Urls, frame.PostAction, Guid.Empty == frame.WorkflowID);
                if (!fileResult.Succeeded)
                    return fileResult;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns the CleanupBackupParams XML from the workflow's WorkflowXML column. An empty
        /// workflow ID, a missing row, empty XML or any exception (which is traced) gives an empty
        /// string.
        /// </summary>
        public static string GetPostActionFromWorkflow(IDbReadonly selector, Guid workflowID)
        {
            string postActionXml = string.Empty;
            try
            {
                if (workflowID != Guid.Empty)
                {
                    QUARORIOTable wfTable = new QUARORIOTable("Workflow");
                    wfTable.AddGuidCondition("ID", workflowID, Comparasion.equal, true);
                    wfTable.AddStringColumn("WorkflowXML");
                    DataSet wfDataSet = selector.Select(wfTable);

                    // Exactly one table with exactly one row is required; any other shape leaves
                    // the result empty.
                    if (wfDataSet != null && wfDataSet.Tables.Count == 1 && wfDataSet.Tables[0].Rows.Count == 1)
                    {
                        IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
                        DataRow wf = wfDataSet.Tables[0].Rows[0];
                        string wfXml = db2model.Cast<string>(wf["WorkflowXML"]);
                        if (string.IsNullOrEmpty(wfXml) == false)
                        {
                            postActionXml = GetPostActionFromWFXml(wfXml);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}",
                        typeof(FrameDbUtil).Name,
                        "GetPostActionFromWorkflow",
                        e.Message));
            }

            return postActionXml;
        }

        /// <summary>
        /// LoadXml throws on malformed XML, and the caller's catch turns that into an empty post
        /// action.
        /// </summary>
        private static string GetPostActionFromWFXml(string workflowXML)
        {
            string postAction = string.Empty;

            XmlDocument xmlDocWFXml = new XmlDocument();
            xmlDocWFXml.LoadXml(workflowXML);

            XmlNode xnCleanupBackupParams = XmlTool.GetXmlNode(xmlDocWFXml.DocumentElement, "CleanupBackupParams");
            if (xnCleanupBackupParams != null)
            {
                postAction = xnCleanupBackupParams.OuterXml;
            }

            return postAction;
        }

        /// <summary>
        /// Drops the workflow and job IDs but still applies unit conversion when the database unit
        /// differs.
        /// </summary>
        public static IQuarorioResult ReadFrame(IDbReadonly selector, DbUnit unitHlp, Guid frameID, out string frameXml)
        {
            Guid workflowUid;
            Guid jobId;
            return ReadFrame(selector, unitHlp, frameID, out frameXml, out workflowUid, out jobId);
        }

        /// <summary>
        /// Returns the state wrapped as a FrameState element with a State child. A null State
        /// column is reported as Closed, and a missing row gives a warning with an empty string.
        /// </summary>
        public static IQuarorioResult ReadFrameStateXml(IDbReadonly selector, Guid frameID, out string frameStateXml)
        {
            frameStateXml = string.Empty;
            var table = new QUARORIOTable("Frame");

            table.AddGuidCondition("ID", frameID, Comparasion.equal, true);
            table.AddStringColumn("State");

            var ds = selector.Select(table);
            if (null == ds)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t read frame"));

            // A non-null data set is expected to hold at least one table, which is read by index.
            if (0 == ds.Tables[0].Rows.Count)
                return QuarorioResultFactory.GetWarningFromException(new NullReferenceException());

            IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
            var frameRow = ds.Tables[0].Rows[0];

            var resultString = new XmlTextWriterString();
            resultString.WriteStartElement("FrameState");
            // For example, a row whose State column is null produces a State element containing
            // "Closed".
            resultString.WriteElementString("State", (db2model.Cast<FrameState?>(frameRow["State"]) ?? FrameState.Closed).ToString());
            resultString.WriteEndElement();
            frameStateXml = resultString.GetXml();
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns the stored envelope with no unit conversion. The result is ignored, so a missing
        /// row or a failed select yields the empty string that the private overload sets first.
        /// </summary>
        public static string ReadFrame(IDbReadonly selector, Guid frameID)
        {
            string frameXml;
            Guid dummy;
            Guid dummy2;
            string dummy3;
            ReadFrame(selector, frameID, out frameXml, out dummy, out dummy2, out dummy3);
            return frameXml;
        }

        /// <summary>
        /// Reads the stored envelope and converts it only when the database unit differs from the
        /// unit the frame was stored in.
        /// </summary>
        public static IQuarorioResult ReadFrame(IDbReadonly selector, DbUnit unitHlp, Guid frameID, out string frameXml, out Guid workflowID, out Guid jobID)
        {
            var result = ReadFrame(selector, frameID, out frameXml, out workflowID, out jobID, out var usedUnitId);
            if (!result.Succeeded)
                return result;

            // When the units match, the stored XML is returned unchanged and no job tree accessor
            // is created.
            if (!UnitUtils.IsDBUnitMismatch(selector, usedUnitId))
                return QuarorioResultFactory.GetSuccess();

            result = UnitUtils.GetUnit(selector, unitHlp, out LengthUnit unit, out var unitList);
            if (!result.Succeeded)
                return result;

            var screenSizeUnit = UnitUtils.GetScreenSizeUnit(selector);

            // frameXml is both the input and the output. ConvertFrameXml copies the input to the
            // output first, so a failure inside ConvertFrame returns the unconverted envelope
            // together with the error.
            return ConvertFrameXml(frameXml, screenSizeUnit, unit, unitList, out frameXml);
        }

        /// <summary>
        /// Parses the envelope into an IFrame, and ChangeUnit then changes its units in place.
        /// iFrame is already set when ChangeUnit fails.
        /// </summary>
        private static IQuarorioResult ConvertFrame(string frameXml, ScreenSizeUnit screenSizeUnit, LengthUnit unit, Dictionary<LengthUnit, Guid> unitList, out IFrame iFrame)
        {
            var accessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
            var result = accessor.CreateFrame(frameXml, out iFrame);

            if (!result.Succeeded)
                return result;

            return accessor.ChangeUnit(screenSizeUnit, unit, unitList, iFrame);
        }

        /// <summary>
        /// Uses one accessor inside ConvertFrame for parsing and unit change, and a second one here
        /// to write the changed frame back to XML. An empty result counts as an error.
        /// </summary>
        private static IQuarorioResult ConvertFrameXml(string frameXml, ScreenSizeUnit screenSizeUnit, LengthUnit unit, Dictionary<LengthUnit, Guid> unitList, out string newFrameXml)
        {
            newFrameXml = frameXml;
            var accessor = JobTreeAccessorFactory.CreateJobTreeAccessor();

            var result = ConvertFrame(frameXml, screenSizeUnit, unit, unitList, out var iFrame);

            if (!result.Succeeded)
                return result;

            result = accessor.GetFrameXml(iFrame, Guid.Empty, out newFrameXml);
            if (!result.Succeeded)
                return result;

            return string.IsNullOrEmpty(newFrameXml)
                ? QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("No frame xml"))
                : QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Deletes in dependency order: file images (optional), ProofControlEvaluation rows,
        /// MeasureResult rows, then the frame row. It stops at the first failure, and nothing here
        /// undoes the deletes already done.
        /// </summary>
        public static IQuarorioResult DeleteFrame(IDbModify accessor, Guid frameID, bool removeFiles)
        {
            if ((null == accessor) || Guid.Empty == frameID)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Delete Frame"));

            if (removeFiles)
            {
                var fileResult = FileDbUtil.RemoveFileImages(accessor, frameID);
                // Only an error stops the deletion; a warning from the file removal lets it
                // continue.
                if (fileResult.IsError)
                    return fileResult;
            }

            QUARORIOTable table = new QUARORIOTable("ProofControlEvaluation");
            table.AddGuidCondition("FrameID", frameID, Comparasion.equal, true);
            int deleteRes = accessor.Delete(table);

            // Deleting zero dependent rows is normal for a frame without results; only a negative
            // count means failure.
            if (deleteRes < 0)
                return
                    QuarorioResultFactory.GetErrorFromException(new InvalidOperationException(
                        "Problem in proof control evaluation results deleting"));

            table = new QUARORIOTable("MeasureResult");
            table.AddGuidCondition("FrameID", frameID, Comparasion.equal, true);

            deleteRes = accessor.Delete(table);

            if (deleteRes < 0)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Problem in proof control evaluation results deleting"));

            table = new QUARORIOTable("Frame");
            table.AddGuidCondition("ID", frameID, Comparasion.equal, true);

            int nRes = accessor.Delete(table);

            if (-1 == nRes)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No changing after delete frame"));

            // Reaching this point with zero rows means the frame did not exist, which is reported
            // as a warning rather than an error.
            if (0 == nRes)
                return QuarorioResultFactory.GetWarningFromException(new NullReferenceException());

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Removes file, evaluation and measurement rows for a whole job through ExtraDAL
        /// statements, then all of its frame rows. Zero affected rows counts as success throughout.
        /// </summary>
        public static IQuarorioResult DeleteFrames(IDbModify accessor, Guid jobID)
        {
            if (null == accessor)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame xml delete frame"));

            // Filetabelle ist noch per SQL zu bereinigen
            if (accessor.Delete(ExtraDAL.DeleteFileImagesForJob(accessor.Adaption, jobID)) < 0)
            {
                return QuarorioResultFactory.GetCustomError(Resources.Error_WriteFileInfo);
            }

            // ProofControlEvaluation Tabelle ist noch per SQL zu bereinigen
            if (accessor.Delete(ExtraDAL.DeleteProofControlEvaluationsForJob(accessor.Adaption, jobID)) < 0)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Problem in proof control evaluation results deleting"));
            }

            // MeasureResult Tabelle ist noch per SQL zu bereinigen
            if (accessor.Delete(ExtraDAL.DeleteMeasureResultsForJob(accessor.Adaption, jobID)) < 0)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Problem in measurement results deleting"));
            }

            QUARORIOTable table = new QUARORIOTable("Frame");
            table.AddGuidCondition("JobID", jobID, Comparasion.equal, true);

            if (accessor.Delete(table) < 0)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No changing after deleting frames"));

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Matches the job's stored frames against frameIds. Stored frames that are missing from
        /// the list are deleted with their files, except that in FlightCheck image frames are
        /// detached from the job instead. Failures for single frames are only traced, and the
        /// method still returns success.
        /// </summary>
        public static IQuarorioResult RemoveUnusedFrames(IDbModify accessor, DbUnit unitHlp, Guid jobID, PrintStatus state, List<Guid> frameIds)
        {
            var frameTable = new QUARORIOTable("Frame");
            frameTable.AddGuidCondition("JobID", jobID, Comparasion.equal, true);
            frameTable.AddStringColumn("ID");
            frameTable.AddStringColumn("ImageDefXml");

            DataSet ds = accessor.Select(frameTable);

            if (null == ds)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t read frame"));

            // A job without frames has nothing to match, so the method returns at once.
            if (0 == ds.Tables[0].Rows.Count)
                return QuarorioResultFactory.GetSuccess();

            IDbField2Model db2Model = accessor.Adaption.FieldCast.Item1;
            List<Guid> verifiedFrames = new List<Guid>();
            List<Guid> preflightFrames = new List<Guid>();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var frameId = db2Model.Cast<Guid>(row["ID"]);
                // Example: in FlightCheck, stored frame A has ImageDefXml and B has none, and
                // frameIds is empty; B is deleted and A is detached. In any other state both are
                // deleted.
                if (state == PrintStatus.FlightCheck)
                {
                    if (String.IsNullOrEmpty(db2Model.Cast<string>(row["ImageDefXml"])))
                    {
                        verifiedFrames.Add(frameId);
                    }
                    else
                    {
                        preflightFrames.Add(frameId);
                    }
                    continue;
                }

                verifiedFrames.Add(frameId);
            }

            List<Guid> framesToDelete = new List<Guid>();
            List<Guid> framesToHandleDifferent = new List<Guid>();


            var newFrames = new Dictionary<Guid, Guid>();
            // The dictionary is used as a set; a duplicate ID in frameIds makes Add throw
            // ArgumentException.
            frameIds.ForEach(id => newFrames.Add(id, id));

            foreach (var dbFrame in verifiedFrames)
            {
                if (!newFrames.ContainsKey(dbFrame))
                {
                    framesToDelete.Add(dbFrame);
                }
            }
            foreach (var dbFrame in preflightFrames)
            {
                if (!newFrames.ContainsKey(dbFrame))
                {
                    framesToHandleDifferent.Add(dbFrame);
                }
            }

            foreach (var frameID in framesToDelete)
            {
                var res = DeleteFrame(accessor, frameID, true);

                if (!res.Succeeded)
                    Trace.TraceError(String.Format("{0}: {1}: {2}",

                            typeof(FrameDbUtil).Name,
                            "RemoveUnusedFrames",
                            res.UserMessage
                            ));
            }
            // A detached frame is reread with unit conversion, its JobID is set to Guid.Empty, and
            // it is written back under the same frame ID.
            foreach (var frameID in framesToHandleDifferent)
            {
                var result = ReadFrame(accessor, unitHlp, frameID, out var frameXml);
                var xmlFrame = XmlUtil.GetXmlDocumentFromString(frameXml);
                XmlTool.WriteXmlNode(xmlFrame.DocumentElement, "JobID", Guid.Empty.ToString());
                frameXml = xmlFrame.OuterXml;
                // The row already exists, so WriteFrame updates it: the JobID column becomes the
                // empty GUID, while State and the stored WorkflowID stay as they are.
                result = WriteFrame(accessor, frameXml, Guid.Empty);

                if (!result.Succeeded)
                    Trace.TraceError(String.Format("{0}: {1}: {2}",
                            typeof(FrameDbUtil).Name,
                            "RemoveUnusedFrames",
                            result.UserMessage
                            ));
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Only a negative update count is a failure; an unknown frame ID changes no row and still
        /// returns success.
        /// </summary>
        public static IQuarorioResult SetFrameState(IDbModify accessor, FrameState newState, Guid frameId)
        {
            if (null == accessor)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("accessor"));

            if (Guid.Empty == frameId)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("frameID"));

            var table = new QUARORIOTable("Frame");

            table.AddGuidCondition("ID", frameId, Comparasion.equal, false);
            table.AddStringColumn("State", newState.ToString());

            if (0 > accessor.Update(table))
                return QuarorioResultFactory.GetCustomError("Could not execute method");

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Sets the same state on every frame of the job in one update; a job without frames still
        /// returns success.
        /// </summary>
        public static IQuarorioResult SetFrameStateForJob(IDbModify accessor, FrameState newState, Guid jobId)
        {
            if (null == accessor)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("accessor"));

            if (Guid.Empty == jobId)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("jobId"));

            var table = new QUARORIOTable("Frame");

            table.AddGuidCondition("JobID", jobId, Comparasion.equal, false);
            table.AddStringColumn("State", newState.ToString());

            if (0 > accessor.Update(table))
                return QuarorioResultFactory.GetCustomError("Could not execute method");

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns Invalid when the select fails, no row exists, State is null or the cast throws.
        /// This differs from the read paths, which report a null state as Closed.
        /// </summary>
        public static FrameState GetCurrentFrameState(IDbReadonly selector, Guid frameID)
        {
            FrameState nCurrentState = FrameState.Invalid;

            QUARORIOTable table = new QUARORIOTable("Frame");

            table.AddGuidCondition("ID", frameID, Comparasion.equal, true);
            table.AddStringColumn("State");

            var ds = selector.Select(table);
            if (null == ds)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}",

                        typeof(FrameDbUtil).Name,
                        "GetCurrentFrameState",
                        "Variable ds is null."
                        ));

                return nCurrentState;
            }

            if (0 != ds.Tables[0].Rows.Count)
            {
                IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;
                DataRow dr = ds.Tables[0].Rows[0];

                try
                {
                    nCurrentState = db2Model.Cast<FrameState?>(dr["State"]) ?? nCurrentState;
                }
                catch (Exception e)
                {
                    Trace.TraceError(String.Format("{0}: {1}: {2}",

                            typeof(FrameDbUtil).Name,
                            "GetCurrentFrameState",
                            e.Message
                            ));
                }
            }

            return nCurrentState;
        }

        /// <summary>
        /// Runs the transition query for the frame and the target state; the transition is allowed
        /// when at least one row comes back. Only the first row is read.
        /// </summary>
        public static bool CheckStateTransitionForFrame(IDbReadonly selector, Guid frameId, FrameState newFrameState, out Guid jobId, out PrintStatus? newJobState)
        {
            var queryTuple = ExtraDAL.CheckStateTransitionForFrame(selector.Adaption, frameId, newFrameState);
            var transitionAllowed = false;
            PrintStatus? readenJobState = default(PrintStatus?);
            var readenJobId = Guid.Empty;
            var hasResults = selector.Select(queryTuple, reader =>
            {
                if (reader.Read())
                {
                    transitionAllowed = true;
                    int jobStateToIndex = reader.GetOrdinal("JobStateTo");
                    int jobIdIndex = reader.GetOrdinal("JobID");
                    // The job and its new state are returned only when both columns are non-null;
                    // otherwise they stay Guid.Empty and null even though the transition is
                    // allowed.
                    if (!reader.IsDBNull(jobStateToIndex) && !reader.IsDBNull(jobIdIndex))
                    {
                        // Enum.Parse throws for a name that is not in PrintStatus, and nothing in
                        // this method catches it.
                        readenJobState = (PrintStatus)Enum.Parse(typeof(PrintStatus), reader.GetString(jobStateToIndex));
                        readenJobId = reader.GetGuid(jobIdIndex);
                    }
                }
                return true;
            });
            jobId = readenJobId;
            newJobState = readenJobState;
            // False when the select reports failure, even if a row had already set
            // transitionAllowed.
            return hasResults && transitionAllowed;
        }

        /// <summary>
        /// Returns Guid.Empty for a failed select, a missing row or a null JobID.
        /// </summary>
        public static Guid GetJobForFrame(IDbReadonly selector, Guid frameID)
        {
            QUARORIOTable table = new QUARORIOTable("Frame");

            table.AddGuidCondition("ID", frameID, Comparasion.equal, true);
            table.AddStringColumn("JobID");

            var ds = selector.Select(table);
            if (null != ds && 0 != ds.Tables[0].Rows.Count)
            {
                IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;
                DataRow dr = ds.Tables[0].Rows[0];

                var jobId = db2Model.Cast<Guid?>(dr["JobID"]);
                return jobId ?? Guid.Empty;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// The query returns rows that are not in the ready state. The result is true only when the
        /// query ran and found none, so a job without frames or side jobs is true.
        /// </summary>
        public static bool AllFramesAndSideJobsInReadyState(IDbReadonly selector, Guid jobID)
        {
            var queryTuple = ExtraDAL.HasFrameOrSidejobNotInReadyState(selector.Adaption, jobID);
            bool found = false;

            var test = selector.Select(queryTuple, reader =>
            {
                found = reader.Read();

                return true;
            });

            return test && !found;
        }

        /// <summary>
        /// Becomes false as soon as any frame of the job has non-empty ConnectInfo. A job without
        /// frames returns true, and a frame whose read fails counts as having no ConnectInfo.
        /// </summary>
        public static bool UseScreeningParametersFromFrame(IDbReadonly selector, Guid jobId)
        {
            var retVal = true;
            var frames = GetFrameIDsOfJob(selector, jobId);
            foreach (var frameId in frames)
            {
                string frameConnectInfoXml = string.Empty;
                ReadFrameConnectInfo(selector, frameId, ref frameConnectInfoXml);
                if (!string.IsNullOrEmpty(frameConnectInfoXml))
                {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// On failure the ref argument keeps its old value; a null ConnectInfo column becomes an
        /// empty string.
        /// </summary>
        public static IQuarorioResult ReadFrameConnectInfo(IDbReadonly selector, Guid frameGuid, ref string frameConnectInfoXml)
        {
            QUARORIOTable table = new QUARORIOTable("Frame");

            table.AddStringColumn("ConnectInfo");
            table.AddGuidCondition("ID", frameGuid, Comparasion.equal, false);

            var ds = selector.Select(table);

            if (null == ds || 0 == ds.Tables[0].Rows.Count)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No changing after deleting frames"));

            IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;
            DataRow dr = ds.Tables[0].Rows[0];

            frameConnectInfoXml = db2Model.Cast<string>(dr["ConnectInfo"]) ?? "";

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Only the first row is read; no row or a null WorkflowID gives Guid.Empty.
        /// </summary>
        public static Guid GetWorkflowIdFromImageFrameForJob(IDbReadonly selector, Guid jobID)
        {
            var queryTuple = ExtraDAL.GetWorkflowIdFromImageFrameForJob(selector.Adaption, jobID);
            var workflowId = Guid.Empty;
            selector.Select(queryTuple, reader =>
            {
                var ordinal = reader.GetOrdinal("WorkflowID");
                if (reader.Read())
                {
                    if (!reader.IsDBNull(ordinal))
                    {
                        workflowId = reader.GetGuid(ordinal);
                    }
                }
                return true;
            });
            return workflowId;
        }

        /// <summary>
        /// Returns an empty list both when the select fails and when the job has no frames, so
        /// callers cannot tell the two apart.
        /// </summary>
        public static List<Guid> GetFramesForJob(IDbReadonly selector, Guid jobID)
        {
            var result = new List<Guid>();

            QUARORIOTable frameTable = new QUARORIOTable("Frame");

            frameTable.AddStringColumn("ID");
            frameTable.AddGuidCondition("JobID", jobID, Comparasion.equal, false);

            DataSet ds = selector.Select(frameTable);
            if (ds == null || 0 == ds.Tables[0].Rows.Count)
            {
                return result;
            }
            IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                result.Add(db2Model.Cast<Guid>(row["ID"]));
            }

            return result;
        }

        /// <summary>
        /// Maps every frame ID in the table to its job ID. The frame ID is the table key, so Add
        /// does not meet duplicates.
        /// </summary>
        public static Dictionary<Guid, Guid> GetFramesForJob(IDbReadonly selector)
        {
            var table = new QUARORIOTable("Frame");

            table.AddStringColumn("ID");
            table.AddStringColumn("JobID");

            var ds = selector.Select(table);

            var result = new Dictionary<Guid, Guid>();

            if (null == ds || 0 == ds.Tables[0].Rows.Count)
                return result;

            IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                result.Add(db2Model.Cast<Guid>(row["ID"]), db2Model.Cast<Guid>(row["JobID"]));
            }

            return result;
        }

        /// <summary>
        /// Frame selection is done by the ExtraDAL query; the method only reads the ID column of
        /// each returned row.
        /// </summary>
        public static List<Guid> GetImageFramesForJob(IDbReadonly selector, Guid jobID)
        {
            var result = new List<Guid>();

            var ds = selector.Select(ExtraDAL.GetImageFramesForJob(selector.Adaption, jobID));
            if (null == ds || 0 == ds.Tables[0].Rows.Count)
            {
                return result;
            }
            IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                result.Add(db2Model.Cast<Guid>(row["ID"]));
            }

            return result;
        }

        /// <summary>
        /// Selects Closed frames whose job is Waiting. The legacy SQL puts the values into the
        /// text, while the other form passes them as parameters. Both return the columns that
        /// ReadFrameData reads.
        /// </summary>
        private static DataSet GetFramesForAnalysis(IDbReadonly selector)
        {
            var adaption = selector.Adaption;

            (string Query, DbParameter[] Params) = adaption.UseLegacySql
            ? ("SELECT Frame.ID, Frame.JobID, Frame.State, Frame.FrameXml, Frame.ImageDefXml, Frame.StripXml, Frame.LabelXml, Frame.SerialNr, Frame.WorkflowID " +
            "FROM Frame INNER JOIN JobState ON Frame.JobID = JobState.Job WHERE (Frame.State = N'Closed') AND (JobState.State = N'Waiting')", null)
            :
            (@"
SELECT Frame.ID, Frame.JobID, Frame.State, Frame.FrameXml, Frame.ImageDefXml, Frame.StripXml, Frame.LabelXml, Frame.SerialNr, Frame.WorkflowID
FROM Frame
    INNER JOIN JobState ON Frame.JobID = JobState.Job
WHERE Frame.State = @Closed AND JobState.State = @Waiting"
            , new[]{
                adaption.CreateParameter("Closed",  SqlDbType.NVarChar,  FrameState.Closed),
                adaption.CreateParameter("Waiting", SqlDbType.NVarChar, PrintStatus.Waiting)
            });

            return selector.Select((Query, Params));
        }

        /// <summary>
        /// The column list must contain every column that ReadFrameData reads from a row.
        /// </summary>
        private static DataSet GetFramesOfJob(IDbReadonly selector, Guid jobID)
        {
            QUARORIOTable table = new QUARORIOTable("Frame");

            table.AddGuidCondition("JobID", jobID, Comparasion.equal, true);

            table.AddStringColumn("ID");
            table.AddStringColumn("JobID");

            table.AddStringColumn("State");
            table.AddStringColumn("FrameXml");
            table.AddStringColumn("ImageDefXml");

            table.AddStringColumn("StripXml");
            table.AddStringColumn("LabelXml");

            table.AddStringColumn("SerialNr");

            table.AddStringColumn("WorkflowID");

            return selector.Select(table);
        }

        /// <summary>
        /// A failed select gives an empty list, the same result as a job without frames.
        /// </summary>
        private static List<Guid> GetFrameIDsOfJob(IDbReadonly selector, Guid jobID)
        {
            var result = new List<Guid>();
            var table = new QUARORIOTable("Frame");

            table.AddGuidCondition("JobID", jobID, Comparasion.equal, true);
            table.AddStringColumn("ID");

            var ds = selector.Select(table);

            if (null != ds)
            {
                IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    result.Add(db2Model.Cast<Guid>(row["ID"]));
                }
            }

            return result;
        }

        /// <summary>
        /// On a failed select or an empty job, frames is an empty list and an error or a warning is
        /// returned; the job IDs from the conversion are discarded.
        /// </summary>
        public static IQuarorioResult ReadFramesOfJob(IDbReadonly selector, DbUnit unitHlp, Guid jobID, out List<IFrame> frames)
        {
            var ds = GetFramesOfJob(selector, jobID);
            if (null == ds)
            {
                frames = new List<IFrame>();
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t read frame"));
            }

            if (0 == ds.Tables[0].Rows.Count)
            {
                frames = new List<IFrame>();
                return QuarorioResultFactory.GetWarningFromException(new NullReferenceException());
            }

            return ConvertFrame(selector, ds, unitHlp, out frames, out var dummy);
        }

        /// <summary>
        /// Returns the rebuilt envelopes without unit conversion, in the order the rows were
        /// returned.
        /// </summary>
        public static IQuarorioResult ReadFramesXmlOfJob(IDbReadonly selector, Guid jobID, out List<string> frameXmls)
        {
            frameXmls = new List<string>();

            var ds = GetFramesOfJob(selector, jobID);
            if (null == ds)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t read frame"));
            }

            if (0 == ds.Tables[0].Rows.Count)
            {
                return QuarorioResultFactory.GetWarningFromException(new NullReferenceException());
            }

            IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {

                ReadFrameData(db2Model, dr, out var xmlRes, out _, out _, out _);

                frameXmls.Add(xmlRes);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// On success, jobIds[i] is the job of frames[i], because both lists are filled row by row
        /// in the same order.
        /// </summary>
        public static IQuarorioResult ReadFramesForAnalysis(IDbReadonly selector, DbUnit unitHlp, out List<IFrame> frames, out List<Guid> jobIds)
        {
            DataSet ds = GetFramesForAnalysis(selector);

            if (null == ds)
            {
                frames = new List<IFrame>();
                jobIds = new List<Guid>();
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t read frame"));
            }

            if (0 == ds.Tables[0].Rows.Count)
            {
                frames = new List<IFrame>();
                jobIds = new List<Guid>();
                return QuarorioResultFactory.GetWarningFromException(new NullReferenceException());
            }

            return ConvertFrame(selector, ds, unitHlp, out frames, out jobIds);
        }

        /// <summary>
        /// Runs in two passes. The first collects envelopes, job IDs and unit mismatch flags for
        /// every row. The second parses the frames, and changes all of their units if any single
        /// frame's unit differs from the default.
        /// </summary>
        private static IQuarorioResult ConvertFrame(IDbReadonly selector, DataSet ds, DbUnit unitHlp, out List<IFrame> frames, out List<Guid> jobIds)
        {
            // If the default unit cannot be read, it becomes empty and no frame counts as
            // mismatched.
            if (!DbUtil.ReadInfo(selector, null, "Defaults", "UnitID", out var defaultUnitId))
            {
                defaultUnitId = string.Empty;
            }

            frames = new List<IFrame>();
            jobIds = new List<Guid>();

            var frameXmls = new List<string>();
            var hasUnitIdMismatches = new List<bool>();
            IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {

                ReadFrameData(db2Model, dr, out var xmlRes, out _, out var jobId, out var usedUnitId);

                var hasUnitIdMismatch = false;
                if (!string.IsNullOrEmpty(defaultUnitId))
                {
                    // Example: the default is "A" and the frames use "A" and "B"; the second frame
                    // is a mismatch, so both frames are converted. A frame without a UnitID also
                    // counts as mismatched, because null differs from "A".
                    hasUnitIdMismatch = defaultUnitId != usedUnitId;
                }

                jobIds.Add(jobId);
                frameXmls.Add(xmlRes);
                hasUnitIdMismatches.Add(hasUnitIdMismatch);
            }

            // When a frame fails to parse, frames holds only the frames built so far, while jobIds
            // already holds one entry for every row.
            if (!hasUnitIdMismatches.Contains(true))
            {
                var accessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
                foreach (var frameXml in frameXmls)
                {
                    var result = accessor.CreateFrame(frameXml, out var iFrame);
                    if (!result.Succeeded)
                    {
                        return result;
                    }

                    frames.Add(iFrame);
                }

                return QuarorioResultFactory.GetSuccess();
            }

            var intResult = UnitUtils.GetUnit(selector, unitHlp, out LengthUnit unit, out var unitList);
            if (!intResult.Succeeded)
            {
                return intResult;
            }

            var screenSizeUnit = UnitUtils.GetScreenSizeUnit(selector);
            foreach (var frameXml in frameXmls)
            {
                intResult = ConvertFrame(frameXml, screenSizeUnit, unit, unitList, out var iFrame);
                if (!intResult.Succeeded)
                {
                    return intResult;
                }

                frames.Add(iFrame);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// All out values are set first, so callers see empty values and a null unit ID on failure;
        /// a missing row gives a warning.
        /// </summary>
        private static IQuarorioResult ReadFrame(IDbReadonly selector, Guid frameID, out string frameXml, out Guid workflowID, out Guid jobID, out string usedUnitId)
        {
            frameXml = string.Empty;
            workflowID = Guid.Empty;
            jobID = Guid.Empty;
            usedUnitId = null;
            QUARORIOTable table = new QUARORIOTable("Frame");

            table.AddGuidCondition("ID", frameID, Comparasion.equal, true);
            table.AddStringColumn("JobID");

            table.AddStringColumn("State");
            table.AddStringColumn("FrameXml");
            table.AddStringColumn("ImageDefXml");

            table.AddStringColumn("StripXml");
            table.AddStringColumn("LabelXml");

            table.AddStringColumn("SerialNr");

            table.AddStringColumn("WorkflowID");

            var ds = selector.Select(table);
            if (null == ds)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t read frame"));

            if (0 == ds.Tables[0].Rows.Count)
                return QuarorioResultFactory.GetWarningFromException(new NullReferenceException());

            IDbField2Model db2Model = selector.Adaption.FieldCast.Item1;
            var dr = ds.Tables[0].Rows[0];
            ReadFrameData(db2Model, dr, out frameXml, out workflowID, out jobID, out usedUnitId);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Builds the envelope in the same node layout that Fill parses (JobID, State, Frame,
        /// ImageDef, strips, Label), so a read envelope can be written back. WorkflowID is returned
        /// only through the out value, not inside the XML.
        /// </summary>
        private static void ReadFrameData(IDbField2Model db2Model, DataRow dr, out string frameXml, out Guid workflowID, out Guid jobID, out string usedUnitId)
        {
            using (var resultString = new XmlTextWriterString())
            {
                resultString.WriteStartElement("FrameTreeRoot");

                jobID = db2Model.Cast<Guid>(dr["JobID"]);
                resultString.WriteElementString("JobID", jobID.ToString());

                // A null State column is written as Closed, the same default Fill uses on write.
                FrameState stateLoc = db2Model.Cast<FrameState?>(dr["State"]) ?? FrameState.Closed;
                resultString.WriteElementString("State", stateLoc.ToString());

                // The serial number is stored in its own column and is put back into the Frame XML
                // here. Its Layout UnitID is returned for the mismatch check.
                InsertSerialNumberAndGetUnits(

                    db2Model.Cast<string>(dr["FrameXml"]),
                    db2Model.Cast<string>(dr["SerialNr"]),
                    out string frameXmlLoc, out usedUnitId);

                // WriteRaw inserts the stored fragments as they are, with no escaping, so each
                // column must already hold well-formed XML.
                resultString.WriteRaw(frameXmlLoc);
                // Frames without an image definition store an empty ImageDefXml, so nothing is
                // added for them.
                resultString.WriteRaw(db2Model.Cast<string>(dr["ImageDefXml"]));

                string strip = db2Model.Cast<string>(dr["StripXml"]);
                if (null != strip)
                    resultString.WriteRaw(strip);

                string label = db2Model.Cast<string>(dr["LabelXml"]);
                if (null != label)
                    resultString.WriteRaw(label);

                workflowID = db2Model.Cast<Guid?>(dr["WorkflowID"]) ?? Guid.Empty;

                resultString.WriteEndElement();
                resultString.Close();

                frameXml = resultString.GetXml();
            }
        }

        /// <summary>
        /// Copies the input to the output first. It reads Layout/UnitID and, only when a serial
        /// number is given, sets or creates the root's SerialNumber child and returns the
        /// document's XML. An XmlException is traced and leaves the output as the input.
        /// </summary>
        private static void InsertSerialNumberAndGetUnits(string frameXml, string serialNumber, out string outXml, out string unitID)
        {
            outXml = frameXml;
            unitID = null;
            // Empty frame XML gives back the input unchanged with a null unit ID, which
            // ConvertFrame then counts as a mismatch whenever a default unit is set.
            if (string.IsNullOrEmpty(frameXml))
                return;

            try
            {
                XmlDocument xmlFrame = XmlUtil.GetXmlDocumentFromString(frameXml);
                var xnLayout = XmlTool.GetXmlNode(xmlFrame.DocumentElement, "Layout");

                unitID = XmlTool.ReadXmlNode(xnLayout, "UnitID");
                // With an empty serial number, the Frame XML is returned exactly as stored and is
                // not reparsed into new text.
                if (false == string.IsNullOrEmpty(serialNumber))
                {
                    var xnSerial = XmlTool.SelectOrCreateSubnode(xmlFrame.DocumentElement, "SerialNumber");

                    xnSerial.InnerText = serialNumber;

                    outXml = xmlFrame.InnerXml;
                }
            }
            catch (XmlException e)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}",

                        "FrameDbUtil",
                        "InsertSerialNumber2",
                        e.Message
                        ));
            }
        }
    }
}
