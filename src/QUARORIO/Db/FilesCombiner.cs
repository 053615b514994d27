/*
 * Turns a list of hot-folder files into frame definitions for a workflow. CombineFilesIntern reads
 * each file's path and copy count from the database through GetFilesFromFilesList, builds frame
 * parameters from the workflow and environment, and asks the job accessor to create frames,
 * writing progress entries to the protocol sink along the way. Frames that the workflow filter
 * accepts go through CombineFilesInternFrame, which adds the frame XML to one output list and the
 * image-tree XML to the other. It then appends extra copies whose IDs ReplaceFrameID regenerates.
 * On a true result the two lists line up index by index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml;

using BasicTools.Logging;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.Preview;
using QUARORIO.Interfaces.QuarorioResult;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;
using QUARORIO.Types;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.JobElements;
using QUARORIO.Util.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.DB;
using QUARORIO.WorkflowProtocol;
using QUARORIO.Workflow;
using QUARORIO.Nesting;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Db
{

    static class FilesCombiner
    {
        /// <summary>
        /// Pairs a frame ID with the frame XML stored for it; copy entries carry the same XML apart
        /// from the IDs rewritten by ReplaceFrameID.
        /// </summary>
        public class FrameEntry
        {
            public readonly Guid Id;

            public readonly string FrameXml;

            public FrameEntry(Guid id, string frameXml)
            {
                Id = id;
                FrameXml = frameXml;
            }
        }

        /// <summary>
        /// Settings read from the database once per combine call. Both fields are passed as out
        /// arguments to DbUtil.ReadInfo, so they hold whatever it writes, replacing the empty
        /// initial values.
        /// </summary>
        private class ParametersForCombine
        {
            public readonly string FontDir = string.Empty;

            public readonly string PreviewValue = string.Empty;

            public ParametersForCombine(IDbReadonly selector)
            {
                IPathTranslate pathTranslator = UtilityFactory.GetPathTranslator(selector);

                DbUtil.ReadInfo(selector, pathTranslator, "RipSettings", "DefaultFontDirectory", out FontDir);
                DbUtil.ReadInfo(selector, pathTranslator, "DefaultViewSettings", "ImagePreviewQuality", out PreviewValue);
            }
        }

        /// <summary>
        /// One source file and how many copies of it to produce; entries returned by
        /// GetFilesFromFilesList always have FileCopies of at least 1.
        /// </summary>
        internal struct FileToProcess
        {
            public string FilePath;
            public int FileCopies;
        }

        /// <summary>
        /// Returns true when every accepted frame was processed. The out lists are assigned first,
        /// so every return path leaves them set. Early false returns can leave entries from frames
        /// already processed, while the exception path replaces both lists with empty ones.
        /// </summary>
        public static bool CombineFilesIntern(FilesCombinerEnvironment env, DbLocalHotFolder.IWorkflowProtocolSink protocoler,
                                         string filesXML, int pageNumber, Guid patternID, IWorkflow workflow,
                                         out List<FrameEntry> frameIDList, out List<string> imageTreeXmls)
        {
            try {

                imageTreeXmls = new List<string>();
                frameIDList = new List<FrameEntry>();

                List<IFrame> framesList = null;

                // A missing database selector, workflow or file list fails before anything is
                // created or written to the protocol.
                if ((env.Selector == null) || (workflow == null) || String.IsNullOrEmpty(filesXML)) {
                    LogException(new DbLocalHotFolder.CombineHFFilesException(), "FC.CFI constraints");
                    return false;
                }

                QuarorioFrameParameters newFrameParameters = new QuarorioFrameParameters {
                    PatternID = patternID,

                    Workflow = workflow,

                    UnitID = env.UnitId,
                    DefaultScaleType = env.DefaultScaleType,
                    DefaultEngine = ICCEngine.GMGICC,
                    DefJobElementsXml = string.Empty,
                };

                // The default job-element XML is written straight into the parameter object's
                // field through the out argument.
                if (!env.WorkflowAccessor.GetDefaultElementsXml(workflow, out newFrameParameters.DefJobElementsXml)) {
                    LogException(new DbLocalHotFolder.CombineHFFilesException(), "FC.CFI get def elems " + workflow.Name);
                    return false;
                }

                ParametersForCombine dbParameters = new ParametersForCombine(env.Selector);

                // Starts from the workflow's colour process; the printer block below may replace
                // it with the first printer's.
                newFrameParameters.Standard = new ColorProcessStandard(workflow.ColorManagementSettings.ColorProcess);
                if (newFrameParameters.Standard == null) {
                    LogException(new DbLocalHotFolder.CombineHFFilesException(), "FC.CFI get proof std " + workflow.Name);
                    return false;
                }

                List<FileToProcess> files = GetFilesFromFilesList(env.Selector, filesXML);

                //Prepare new frame parameters 
                newFrameParameters.FileInfos = new Dictionary<string, IPageSelectionInfo>();

                // Each file path becomes a dictionary key; a repeated path makes Dictionary.Add
                // throw, which the outer catch turns into a false result. A negative pageNumber
                // leaves the value null. Otherwise the selection names just that page, e.g.
                // pageNumber 3 gives Pages ["3"] with NumberOfPages 1.
                for (int i = 0; i < files.Count; i++) {
                    PageSelectionInfo pageSelectionInfo = null;

                    if (pageNumber >= 0) {
                        pageSelectionInfo = new PageSelectionInfo() {
                            AllPages = false,
                            ApplyToAllMultiPageFiles = true,
                            FileName = files[i].FilePath,
                            FileType = string.Empty,
                            NumberOfPages = 1,
                            Subset = Subset.OddPagesOnly,
                            Pages = new List<string> { pageNumber.ToString() }
                        };
                    }
                    newFrameParameters.FileInfos.Add(files[i].FilePath, pageSelectionInfo);
                }

                if (files == null || files.Count <= 0) {
                    LogException(new DbLocalHotFolder.CombineHFFilesException(), "FC.CFI no files ");
                    return false;
                }

                // Only the first printer entry is used: the loop always breaks after its first
                // key, whether or not a usable value was found.
                if (workflow.WFPrinterSettings != null &&
                    workflow.WFPrinterSettings.Count > 0 &&
                    newFrameParameters.Workflow.WFPrinterSettings.Values.Count > 0) {
                    foreach (Guid obj in workflow.WFPrinterSettings.Keys) {
                        bool hasKey = workflow.WFPrinterSettings.TryGetValue(obj, out IWFPrinterProperties tempDevicete);

                        if (!hasKey || tempDevicete == null) {
                            break;
                        }
                        newFrameParameters.Standard = new ColorProcessStandard(tempDevicete.RelatedColorProcess);

                        // Only take the first printer description even if multiple devices are configured,
                        // because at least jdf/frame-representation currently supports only one description at most.
                        break;
                    }
                }

                //compose message
                string filesCommaSeprated = string.Empty;

                // Builds the file-name part of the protocol messages, each name preceded by a
                // space, e.g. " a.pdf b.pdf".
                foreach (FileToProcess fileToProcess in files) {
                    FileInfo fileInfo = new FileInfo(fileToProcess.FilePath);
                    filesCommaSeprated = filesCommaSeprated + " " + fileInfo.Name;
                }

                //log the message
                protocoler.AddLogEntry(
                    new WorkflowProtocolEntry(
                            System.DateTime.Now, workflow.ID,
                            QuarorioResultFactory.GetSuccess(
                                $"{Resources.HFService_Protocol_TryImageCreationForFiles}{filesCommaSeprated}")));

                // The job accessor creates the frames from the prepared parameters and returns
                // them through framesList.
                IQuarorioResult createJobResult = env.JobAccessor.NewFrames(newFrameParameters, env, out framesList);

                if (!createJobResult.Succeeded || framesList == null) {
                    protocoler.AddLogEntry(
                        new WorkflowProtocolEntry(
                            System.DateTime.Now, workflow.ID,
                            QuarorioResultFactory.GetSuccess(
                                $"{Resources.HFService_Protocol_TryImageCreationForFilesFailed}{filesCommaSeprated}")));
                    // Only the first nested result is logged as extra detail.
                    LogException(new DbLocalHotFolder.CombineHFFilesException(createJobResult), "FC.CFI new frames " + createJobResult.UserMessage);
                    if (createJobResult.NestedResults != null && createJobResult.NestedResults.Count > 0) {
                        LogException(new DbLocalHotFolder.CombineHFFilesException(createJobResult.NestedResults[0].UserMessage), "inner exception info");
                    }

                    return false;
                }

                //log the success message
                protocoler.AddLogEntry(
                    new WorkflowProtocolEntry(
                            System.DateTime.Now, workflow.ID,
                            QuarorioResultFactory.GetSuccess(
                                $"{Resources.HFService_Protocol_TryImageCreationForFilesSuccessfullyFinished}{filesCommaSeprated}")));

                // A result of more than one frame is written to the protocol with the fallback
                // message for combined files.
                if (framesList.Count > 1) {
                    //log the fall back information
                    protocoler.AddLogEntry(
                        new WorkflowProtocolEntry(
                            System.DateTime.Now, workflow.ID,
                            QuarorioResultFactory.GetSuccess(
                                $"{Resources.HFService_Protocol_ImageCreationForCombinationFilesFailedFallbackUsed}{filesCommaSeprated}")));
                }
                // The workflow ID is stamped on each frame before processing, because
                // CombineFilesInternFrame passes cur.WorkflowID when it requests the image-tree
                // XML.
                foreach (IFrame frame in framesList)
                    frame.WorkflowID = workflow.ID;


                IFilterJobElementTree firstFilter = null;
                // firstFilter may stay null, in which case IsAccepted accepts every frame.
                IQuarorioResult retOpeng1 = FilterJobElementTreeFactory.Create(workflow.Filter, env.HotfolderDb.DBCommon, out firstFilter);

                if (!retOpeng1.Succeeded) {
                    LogException(new DbLocalHotFolder.CombineHFFilesException(), "FC.CFI FilterJobElementTreeFactory.Create");
                    if (retOpeng1.NestedResults != null && retOpeng1.NestedResults.Count > 0) {
                        LogException(new DbLocalHotFolder.CombineHFFilesException(retOpeng1.NestedResults[0].UserMessage), "inner exception info");
                    }
                    return false;
                }

                // Rejected frames add nothing to the output lists. The first frame that fails
                // stops the loop, and the whole call returns false.
                foreach (IFrame cur in framesList) {
                    if (IsAccepted(firstFilter, cur)) {
                        bool ret = CombineFilesInternFrame(dbParameters, workflow, pageNumber, frameIDList, imageTreeXmls, env, files, cur);
                        if (!ret)
                            return false;
                    }
                }
            }
            catch (Exception ex) when (!(ex is IRetryableException)) {
                Logging.Log(ex, ColorProofProductThread.None, "Catched, operation considered to be failed.");
                frameIDList = new List<FrameEntry>();
                imageTreeXmls = new List<string>();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if <paramref name="cur"/> is accepted by <paramref name="firstFilter"/>.
        /// </summary>
        /// <param name="firstFilter">The filter to test against.</param>
        /// <param name="cur">The element to be filtered.</param>
        /// <returns>If <paramref name="firstFilter"/> evaluates to true with <paramref name="cur"/>. Default is: true.</returns>
        private static bool IsAccepted(IFilterJobElementTree firstFilter, IFrame cur)
        {
            // Defaults to true when there is no filter. When evaluation fails, the failure is
            // logged and the value the filter wrote to accepted is returned.
            bool accepted = true;

            if (firstFilter != null) {
                IQuarorioResult retg = firstFilter.AcceptJobElementTree(cur, out accepted);

                if (!retg.Succeeded) {
                    LogException(new DbLocalHotFolder.CombineHFFilesException(), "firstFilter.AcceptJobElementTree");
                    if (retg.NestedResults != null && retg.NestedResults.Count > 0) {
                        LogException(new DbLocalHotFolder.CombineHFFilesException(retg.NestedResults[0].UserMessage), "inner exception info");
                    }
                }
            }

            return accepted;
        }

        /// <summary>
        /// Appends the output entries for one accepted frame: one image-tree XML string and one
        /// frame entry, then numberOfPagesToCreate × fileCopies − 1 duplicates with fresh IDs. It
        /// returns false only when the frame XML cannot be fetched, and by then the image-tree
        /// entry has already been added.
        /// </summary>
        private static bool CombineFilesInternFrame(ParametersForCombine dbParameters, IWorkflow workflow, int pageNumber, 
                List<FrameEntry> frameList, List<string> imageTreeXmls, FilesCombinerEnvironment env, List<FileToProcess> files, IFrame cur)
        {
            IJobTreeAccessor jobTreeAcc = env.JobAccessor;
            JobElementFactory jobFact = new JobElementFactory();
            // A new job with an empty ID is used for the GetFrameXml calls below.
            IJob job = jobFact.GetJob();
            job.ID = Guid.Empty;

            cur.State = FrameState.Imported;
            String previewXml = String.Empty;

            // Only images that are direct children of the frame count. The image-tree XML is
            // requested only when there is exactly one; otherwise previewXml stays empty and an
            // empty image-tree entry is added.
            List<IImage> images = FindRootImages(cur);

            if (images != null && images.Count == 1) {
                IQuarorioResult retq = jobTreeAcc.GetImageTreeXml(images[0], out previewXml, cur.WorkflowID);
                // On failure previewXml is reset to empty, so the empty-entry branch below is
                // taken.
                if (!retq.Succeeded) {
                    previewXml = String.Empty;
                    LogException(new DbLocalHotFolder.CombineHFFilesException(), "PreviewXmlConvertor.GetPreviewXml");
                    if (retq.NestedResults != null && retq.NestedResults.Count > 0) {
                        LogException(new DbLocalHotFolder.CombineHFFilesException(retq.NestedResults[0].UserMessage), "inner exception info");
                    }
                }
            }

            XmlDocument sourceImageXMLDoc = null;

            // Stays at one copy unless spooler copies are honoured and the image's file name
            // matches a listed file.
            int fileCopies = 1;

            if (!String.IsNullOrEmpty(previewXml)) {
                ImageTreeXmlReader imageTreeReader = new ImageTreeXmlReader();
                imageTreeReader.Init(previewXml);

                // images[0] exists here, since a non-empty previewXml is only obtained when
                // exactly one root image was found.
                if (!String.IsNullOrEmpty(dbParameters.FontDir))
                    images[0].RipProperties.AdvancedRipProperties.DefaultFontDirectory = dbParameters.FontDir;

                // Matching is an exact string comparison of paths; when several entries share the
                // path, the last one's copy count wins.
                if (!workflow.RipSettings.AdvancedRipProperties.IgnoreSpoolerCopies && !String.IsNullOrEmpty(imageTreeReader.Filename)) {
                    foreach (FileToProcess file in files)
                        if (file.FilePath == imageTreeReader.Filename)
                            fileCopies = file.FileCopies;
                }

                if (!String.IsNullOrEmpty(imageTreeReader.Filename)) {
                    string originalFrameXml;
                    jobTreeAcc.GetFrameXml(cur, job.ID, out originalFrameXml);

                    // The preview XML is rebuilt from the frame XML and the image-tree reader at
                    // the size chosen by GetPrieviewSize. On failure previewXml keeps the
                    // image-tree XML fetched earlier.
                    IQuarorioResult retg = PreviewXmlConvertor.GetPreviewXml(originalFrameXml, imageTreeReader, pageNumber.ToString(), cur.ID, GetPrieviewSize(dbParameters.PreviewValue), out string outXml);
                    if (retg.Succeeded) {
                        previewXml = outXml;
                    } else {
                        LogException(new DbLocalHotFolder.CombineHFFilesException(), "PreviewXmlConvertor.GetPreviewXml");
                        if (retg.NestedResults != null && retg.NestedResults.Count > 0) {
                            LogException(new DbLocalHotFolder.CombineHFFilesException(retg.NestedResults[0].UserMessage), "inner exception info");
                        }
                    }
                }

                // The parsed document is kept so ReplaceFrameID can rewrite its image ID for each
                // copy; storing DocumentElement.OuterXml drops any XML declaration.
                sourceImageXMLDoc = new XmlDocument();
                sourceImageXMLDoc.LoadXml(previewXml);
                imageTreeXmls.Add(sourceImageXMLDoc.DocumentElement.OuterXml);
            } else {
                imageTreeXmls.Add(String.Empty);
            }

            // If loading or the cleanup rewrite throws, the catch logs it and processing goes on.
            // xmlDoc is then either empty, giving an empty frame XML, or holds the frame XML
            // without the workflow's cleanup settings.
            XmlDocument xmlDoc = new XmlDocument();

            try {
                string getterXML = String.Empty;

                if(!jobTreeAcc.GetFrameXml(cur, job.ID, out getterXML).Succeeded ||
                    String.IsNullOrEmpty(getterXML)) {
                    LogException(new DbLocalHotFolder.CombineHFFilesException(), "FC.CFI jobTreeAcc.GetFrameXml");
                    return false;
                }

                xmlDoc.LoadXml(getterXML);
                XmlElement docEle = xmlDoc.DocumentElement;

                // The CleanupBackupParams element under ImageDef receives the inner content of the
                // workflow's serialized cleanup settings, so the element itself keeps its name and
                // attributes.
                XmlNode imageDefElem = docEle.GetXmlNode("ImageDef");
                imageDefElem = imageDefElem.GetXmlNode("CleanupBackupParams");
                CleanupBackupParams wfparamsxmlObject = workflow.CleanupSettings as CleanupBackupParams;

                String jobBackupParamXMl = GenericXmlClassSerializer<CleanupBackupParams>.SaveXmlToString(wfparamsxmlObject);
                XmlDocument jobImageTreeDoc = new XmlDocument();
                jobImageTreeDoc.LoadXml(jobBackupParamXMl);

                XmlElement jobImageTreeRoot = jobImageTreeDoc.DocumentElement;

                imageDefElem.InnerXml = jobImageTreeRoot.InnerXml;

            }
            catch (Exception e) {
                LogException(e, "FC.CFI cleanbackup");
                System.Diagnostics.Trace.TraceError($@"{"FilesCombiner"}: {"CombineFilesIntern"}: {e.Message}");
            }
            frameList.Add(new FrameEntry(cur.ID, xmlDoc.InnerXml));

            //Create the same page as many times as needed.
            int copies = workflow.Copies;

            if (images.Count > 0 &&
                images[0].SourceImageDescription.ProcessDefinition != null && 
                images[0].SourceImageDescription.ProcessDefinition.PrintingFunction != null &&
                images[0].SourceImageDescription.ProcessDefinition.PrintingFunction.Copies > 1) {
                copies = images[0].SourceImageDescription.ProcessDefinition.PrintingFunction.Copies;
            }

            //Get Workflow's nesting template
            NestingTemplate nestingTemplate = null;

            if (workflow != null) {
                nestingTemplate = DbNestingTemplateOperations.Get(env.Selector, workflow.NestingTemplate) as NestingTemplate;
            }

            //How many pages to create
            int numberOfPagesToCreate = 1;

            // Chooses whether copies become extra pages here. With JobCopiesForNesting and a
            // template strategy, nesting handles them and 1 page is made; with JobCopiesForNesting
            // but no strategy, all copies are made. Without JobCopiesForNesting, no strategy, a
            // single-image strategy or one input file per job give 1 page, and any other strategy
            // gives all copies. For example, copies 3 with a multi-image strategy and no
            // JobCopiesForNesting gives 3.
            if (workflow == null) {
                numberOfPagesToCreate = 1;
            }
            else if (nestingTemplate != null && nestingTemplate.Strategy != null && workflow.JobCopiesForNesting) {
                numberOfPagesToCreate = 1;
            }
            else if (workflow.JobCopiesForNesting) {
                numberOfPagesToCreate = copies;
            }
            else if (nestingTemplate == null || nestingTemplate.Strategy == null || nestingTemplate.Strategy.IsSingleImage || nestingTemplate.Strategy is NestingStrategyOneInputFilePerJob) {
                // not condition about NestingStrategyOneInputFilePerPlate because that is handled in DbLocalHotFolder where embedded
                numberOfPagesToCreate = 1;
            }
            else {
                numberOfPagesToCreate = copies; // plain workflow. All copies are generated e.g. for spoolerCopies
            }

            // Starts at 1 because the original entry is already added. The same two documents are
            // edited in place and captured on each pass. For example, 3 pages and fileCopies 2
            // give 6 entries in each list, 5 of them from this loop.
            for (int i = 1; i < numberOfPagesToCreate * fileCopies; i++) {
                Guid newFrameID = Guid.NewGuid();
                ReplaceFrameID(newFrameID, xmlDoc, sourceImageXMLDoc);
                frameList.Add(new FrameEntry(newFrameID, xmlDoc.InnerXml));
                imageTreeXmls.Add(sourceImageXMLDoc != null ? sourceImageXMLDoc.DocumentElement.OuterXml : String.Empty);
            }

            return true;
        }

        /// <summary>
        /// Gives a duplicated frame its own identity. The frame and ImageDef IDs both become newID,
        /// and the image-tree image ID gets the same value so the two documents stay linked. The
        /// label and every strip get independent new GUIDs. A null document is left alone.
        /// </summary>
        private static void ReplaceFrameID(Guid newID, XmlDocument frameXmlDoc, XmlDocument imageTreeXmlDoc)
        {
            if (frameXmlDoc != null) {
                XmlElement root = frameXmlDoc.DocumentElement;

                XmlNode frameIDElem = root.GetXmlNode("Frame|ID");
                if (frameIDElem != null)
                    frameIDElem.InnerText = newID.ToString();

                XmlNode imageDefIDElem = root.GetXmlNode("ImageDef|ID");
                if (imageDefIDElem != null)
                    imageDefIDElem.InnerText = newID.ToString();

                XmlNode labelIDElem = root.GetXmlNode("Label|ID");
                if (labelIDElem != null)
                    labelIDElem.InnerText = Guid.NewGuid().ToString();

                XmlNode stripsNodeElem = root.GetXmlNode("Strips");
                XmlNodeList stripNodeElemList = stripsNodeElem.SelectNodes("Strip");
                foreach (XmlNode node in stripNodeElemList) {
                    XmlNode stripIDElem = node.GetXmlNode("ID");
                    if (stripIDElem != null)
                        stripIDElem.InnerText = Guid.NewGuid().ToString();
                }
            }

            if (imageTreeXmlDoc != null) {
                XmlElement root = imageTreeXmlDoc.DocumentElement;

                XmlNode imageIDElem = root.GetXmlNode("Images|idImage");
                if (imageIDElem != null)
                    imageIDElem.InnerText = newID.ToString();
            }
        }

        /// <summary>
        /// Maps the ImagePreviewQuality setting to a preview size, e.g. "High" gives 512; any
        /// unlisted value gives 350.
        /// </summary>
        private static int GetPrieviewSize(string previewValue)
        {
            int previewSize = 350;
            switch (previewValue) {
                case "Minimum":
                    return 128;
                case "Low":
                    return 256;
                case "High":
                    return 512;
                case "Maximum":
                    return 1024;
            }
            return previewSize;
        }

        /// <summary>
        /// Resolves each file in the files XML to its database row, keeping collection order. Files
        /// without a row, or whose URL does not exist on disk, are skipped. A null DataSet from any
        /// query makes the whole method return null, discarding files already collected.
        /// </summary>
        internal static List<FileToProcess> GetFilesFromFilesList(IDbReadonly selector, string filesXML)
        {
            List<FileToProcess> fileList = new List<FileToProcess>();
            var filesXMLDoc = new FileImageCollection(filesXML);

            foreach (FileImage currentFile in filesXMLDoc) {
                FileToProcess file = new FileToProcess();
                (string, IEnumerable<DbParameter>) fileSelectCmd = ExtraDAL.GetFileData(selector.Adaption, currentFile.FileID);
                DataSet ds = selector.Select(fileSelectCmd);
                if (ds == null)
                    return null;

                if (ds.Tables[0].Rows.Count != 0) {
                    IDbField2Model dbCaster = selector.Adaption.FieldCast.Item1;
                    DataRow row = ds.Tables[0].Rows[0];

                    file.FilePath = dbCaster.Cast<string>(row["URL"]);

                    if (!File.Exists(file.FilePath))
                        continue;

                    file.FileCopies = 1;

                    // Copies come from Properties/page/numberOfCopies in the Params XML and are
                    // raised to at least 1, e.g. "0" gives 1 and "4" gives 4. Text that is not an
                    // integer makes XmlConvert.ToInt32 throw, and the exception reaches the
                    // caller.
                    string paramsXML = dbCaster.Cast<string>(row["Params"]);

                    if (!String.IsNullOrEmpty(paramsXML)) {
                        XmlDocument paramsDoc = new XmlDocument();
                        paramsDoc.LoadXml(paramsXML);
                        XmlNode copiesNode = paramsDoc.SelectSingleNode("Properties/page/numberOfCopies");
                        if (copiesNode != null) {
                            file.FileCopies = XmlConvert.ToInt32(copiesNode.InnerText);
                        }
                        if (file.FileCopies < 1)
                            file.FileCopies = 1;
                    }

                    fileList.Add(file);
                }
            }

            return fileList;
        }

        /// <summary>
        /// Finds IImages that reside directly in a IChilds job element.
        /// (So, not inside a strip.)
        /// </summary>
        /// <param name="parentJobElement"></param>
        /// <returns>List of found images. Empty list if none were found.</returns>
        private static List<IImage> FindRootImages(IChilds parentJobElement)
        {
            // Images nested inside strips are not included.
            return parentJobElement.ReadOnlyChildsList.OfType<IImage>().ToList();
        }

        static void LogException(Exception ex, string message)
        {
            Logging.Log(ex, ColorProofProductThread.None, message);
        }
    }

}
