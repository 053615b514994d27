/*
 * Saves async items to an XML file in the suite's application data folder and replays them at
 * startup. MakeBackup deletes any old file and writes an AsynchItems root holding each qualifying
 * serializable item, writing no file when nothing qualifies. ExecuteItemsFromBackup rebuilds items
 * from AsyncItem elements, attaches the interop, runs them through their starters and then deletes
 * the file, so a backup is replayed once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Asynchronous {
    [ComVisible(false)]
    class BackupHelper {
        public BackupHelper(string backupFileName) {
            _backupFileName = backupFileName;
        }

        /// <summary>
        /// Joined to the app data path in GetBackupFilePath; an empty name makes every file
        /// operation throw.
        /// </summary>
        private string _backupFileName = string.Empty;

        public IQuarorioResult ExecuteItemsFromBackup(ISyncAsyncManager manager, CPInterop.IInterop interop, Db.IDbCommon db) {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            string xmlFile = GetBackupFilePath();
            // No backup counts as success with nothing run.
            if (!File.Exists(xmlFile)) {
                return result;
            }
            try {
                XmlDocument docXml = new XmlDocument();
                // A null resolver stops the loader from fetching external DTDs or entities.
                docXml.XmlResolver = null;
                docXml.Load(xmlFile);
                XmlNode node = docXml.DocumentElement;
                // The written root is AsynchItems, so the first AsyncItem node is normally looked
                // up under it.
                if (!(node.Name == "AsyncItem"))
                    node = QUARORIO.Tools.XML.XmlTool.GetXmlNode(docXml.DocumentElement, "AsyncItem");
                // Walks siblings and stops at the first one not named AsyncItem. Items the factory
                // cannot build, or that are not starters, are skipped; the first failed start ends
                // the walk and its result is returned.
                while (node != null && node.Name == "AsyncItem") {
                    IAsyncItem item = AsyncItemFactory.CreateAsyncItemFromXml(node.OuterXml);
                    if (item != null) {
                        item.Interop = interop;
                        IAsyncItemStarter itemStarter = item as IAsyncItemStarter;
                        if (itemStarter != null) {
                            result = itemStarter.Run(manager, db);
                            if (!result.Succeeded)
                                break;
                        }
                    }
                    node = node.NextSibling;
                }
            }
            catch (System.Xml.XmlException) {
            }
            RemoveBackup();
            return result;
        }

        public void RemoveBackup() {
            string fileName = GetBackupFilePath();
            if (!File.Exists(fileName)) {
                return;
            }
            try {
                File.Delete(fileName);
            } catch(Exception) {
            }
        }

        public void MakeBackup(List<WorkerItem> workerItems) {
            RemoveBackup();

            bool workFlag = false;
            string strXML = string.Empty;
            using (QUARORIO.Tools.XML.XmlTextWriterString xtw = new QUARORIO.Tools.XML.XmlTextWriterString()) {
                xtw.WriteStartDocument();
                xtw.WriteStartElement("AsynchItems");
                foreach (WorkerItem item in workerItems) {
                    // With ShutDown as caller, pending cancellation means the worker supports
                    // cancellation. Example: of three workers, one without cancellation support
                    // and one that cannot serialize, only the third is written.
                    if (item.AsynchItem.CanSerialize && item.BackgroundWorker.CancellationPending) {
                        string itemStr = GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(item.AsynchItem);
                        if (!string.IsNullOrEmpty(itemStr)) {
                            xtw.WriteRaw(itemStr);
                            workFlag = true;
                        }
                    }
                }
                // Returning here leaves no file, since the old one was already removed; the using
                // block still disposes the writer.
                if (!workFlag) {
                    return;
                }
                xtw.WriteEndElement();
                xtw.WriteEndDocument();
                strXML = xtw.GetXml();
            }
            string fullPath = GetBackupFilePath();
            using (StreamWriter sw = new StreamWriter(fullPath, false)) {
                sw.Write(strXML);
            }
        }

        public void MakeBackup(List<SyncManager.SyncWorkerItem> workerItems) {
            RemoveBackup();

            bool workFlag = false;
            string strXML = string.Empty;
            using (QUARORIO.Tools.XML.XmlTextWriterString xtw = new QUARORIO.Tools.XML.XmlTextWriterString()) {
                xtw.WriteStartDocument();
                xtw.WriteStartElement("AsynchItems");
                foreach (SyncManager.SyncWorkerItem item in workerItems) {
                    // Unlike the overload above, no pending cancellation is required, so every
                    // serializable sync item is saved.
                    if (item.AsynchItem.CanSerialize) {
                        string itemStr = GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(item.AsynchItem);
                        if (!string.IsNullOrEmpty(itemStr)) {
                            xtw.WriteRaw(itemStr);
                            workFlag = true;
                        }
                    }
                }
                if (!workFlag) {
                    return;
                }
                xtw.WriteEndElement();
                xtw.WriteEndDocument();
                strXML = xtw.GetXml();
            }
            string fullPath = GetBackupFilePath();
            using (StreamWriter sw = new StreamWriter(fullPath, false)) {
                sw.Write(strXML);
            }
        }

        private string GetBackupFilePath() {
            if (string.IsNullOrEmpty(_backupFileName)) {
                throw new Exception("File name for backup is empty!");
            }
            StringBuilder path = new StringBuilder();
            path.Append(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite());
            // Inserts a separator when the app data path lacks a trailing backslash.
            if (path[path.Length - 1] != '\\') {
                path.Append('\\');
            }
            path.Append(_backupFileName);
            return path.ToString();
        }
    }       
}
