/*
 * Watches update notifications for file ids whose action has the lowest bit set, and sends an
 * unrecognized-file mail when such a file reaches the Unrecognized state. The update handler
 * records each id with the time it was first seen. A timer checks every five seconds: it looks
 * each recorded file up in the database, mails through a new CPHotFolderEmailSender when the state
 * is Unrecognized, and drops the id after mailing or after about two minutes. Senders stay in a
 * list guarded by _syncObject until their ProcessingFinished event removes and disposes them,
 * while the pending set is locked on itself.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;
using System.Diagnostics;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.DB;
using QUARORIO.BasicTools;
using QUARORIO.Shared.Tools.Net.Email;
using QUARORIO.Db;

namespace QUARORIO.CP.Emailing
{
    public class CPHotFolderEmailService : IDisposable
    {
        private ICPSystem _cpSystem;
        /// <summary>
        /// Senders whose mail is still in flight. Each is added before StartProcessing and removed
        /// either in FinishAnEmailProcessing or in SendEmail's catch block.
        /// </summary>
        private List<CPHotFolderEmailSender> _unrecognizedEmailSenders;
        private readonly object _syncObject = new object();
        private Timer _checkForSendingEMailsTimer;
        /// <summary>
        /// File ids from update events, mapped to the time each was first seen. Both the update
        /// handler and the timer callback lock on this dictionary itself.
        /// </summary>
        private Dictionary<Guid, DateTime> _hotFolderFiles;
        /// <summary>
        /// Search order for GetFileProcessState; when found and unrecognized files are excluded,
        /// the last two entries, Found and Unrecognized, are skipped.
        /// </summary>
        private FileProcessState[] _states = new FileProcessState[] { FileProcessState.Predecessors, FileProcessState.Pending, FileProcessState.Processing, FileProcessState.Found, FileProcessState.Unrecognized };

        public CPHotFolderEmailService(ICPSystem cpSystem)
        {
            if (cpSystem == null)
            {
                throw new ArgumentNullException("cpSystem");
            }
            _cpSystem = cpSystem;
            _unrecognizedEmailSenders = new List<CPHotFolderEmailSender>();

            _hotFolderFiles = new Dictionary<Guid, DateTime>();
            

            // Due time 0 and period 5000 ms: the first check runs at once on a pool thread, then
            // every five seconds. Callbacks may overlap, but the lock on _hotFolderFiles runs them
            // one at a time.
            _checkForSendingEMailsTimer = new Timer(CheckAndSendEmailNotifications, null, 0, 5000);
            _cpSystem.UpdatesCollector.UpdatesFileEvent += UpdatesCollector_UpdatesFileEvent;
        }

        ~CPHotFolderEmailService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Done only on an explicit Dispose call, not from the finalizer.
                _cpSystem.UpdatesCollector.UpdatesFileEvent -= UpdatesCollector_UpdatesFileEvent;
                _checkForSendingEMailsTimer.Dispose();
            }

            // Senders still in flight are detached before disposal, so a late ProcessingFinished
            // no longer reaches this service.
            if (_unrecognizedEmailSenders.Count > 0)
            {
                foreach (CPHotFolderEmailSender sender in _unrecognizedEmailSenders)
                {
                    sender.ProcessingFinished -= new EventHandler(newStatusEmailSender_ProcessingFinished);
                    sender.Dispose();
                }
                _unrecognizedEmailSenders.Clear();
            }
        }

        /// <summary>
        /// Acts only while the unrecognized-file alert is enabled; otherwise updates are ignored
        /// and never queued. An id already queued keeps its first-seen time.
        /// </summary>
        private void UpdatesCollector_UpdatesFileEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (_cpSystem.SystemAlertEmail.UnrecognizedFileInFolder)
            {
                for (int i = 0; i < updateIDs.Length; i++)
                {
                    if ((updateIDs[i].Action & 1u) != 0)
                    {
                        lock (_hotFolderFiles)
                        {
                            if (!_hotFolderFiles.ContainsKey(updateIDs[i].ID))
                            {
                                _hotFolderFiles.Add(updateIDs[i].ID, DateTime.Now);
                            }
                        }                        
                    }
                }
            }
        }

        private void newStatusEmailSender_ProcessingFinished(object sender, EventArgs e)
        {
            FinishAnEmailProcessing(sender);
        }

        /// <summary>
        /// Runs on a timer thread and holds the pending-set lock for the whole pass, including
        /// database reads and starting sends, so the update handler waits until the pass ends.
        /// Removals are collected during the loop and applied afterwards, because the dictionary
        /// cannot change while it is being enumerated.
        /// </summary>
        void CheckAndSendEmailNotifications(object obj)
        {
            lock (_hotFolderFiles)
            {
                List<Guid> notDisplayedFiles = new List<Guid>();

                if (_hotFolderFiles.Count > 0)
                {
                    foreach (KeyValuePair<Guid, DateTime> pair in _hotFolderFiles)
                    {
                        string fileName = string.Empty;
                        Guid hotfolderID = Guid.Empty;

                        _cpSystem.SystemDB.DBGUI.GetHotfolderIDFromFile(pair.Key, out hotfolderID);

                        // The arguments true and false search all five states, not just
                        // Unrecognized.
                        FileProcessState state = GetFileProcessState(true, false, pair.Key, out fileName);

                        TimeSpan timeSpan = DateTime.Now - pair.Value;
                     
                        // TimeSpan.Minutes is the minutes component, so this holds from two full
                        // minutes after first sight. For example, 1 min 59 s gives 1 and keeps the
                        // entry, while 2 min 0 s gives 2 and drops it.
                        if (timeSpan.Minutes > 1 && _hotFolderFiles.Count > 0)
                        {
                            if(_hotFolderFiles.ContainsKey(pair.Key))
                            {
                                notDisplayedFiles.Add(pair.Key);
                            }                            
                        }                            

                        var hotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(hotfolderID);
                        string hotfolderName = string.Empty;
                        // An unknown hot folder id leaves the name empty in the mail.
                        if (hotfolder != null)
                        {
                            hotfolderName = hotfolder.Name;
                        }

                        // The id is dropped at the end of this pass, so each file is mailed at
                        // most once while it stays unqueued.
                        if (state == FileProcessState.Unrecognized)
                        {
                            System.Diagnostics.Trace.WriteLine("Send email: "+ pair.Key.ToString());
                            this.SendEmail(fileName, hotfolderName);

                            if (_hotFolderFiles.ContainsKey(pair.Key))
                            {
                                notDisplayedFiles.Add(pair.Key);
                            }
                        }
                    }

                    foreach (Guid key in notDisplayedFiles)
                    {
                        // An id can be listed twice, once for its age and once after mailing; the
                        // second removal finds nothing to remove.
                        if (_hotFolderFiles.ContainsKey(key))
                        {
                            _hotFolderFiles.Remove(key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the file's status by scanning its hot folder's file lists state by state in
        /// _states order and comparing each entry with the file's full path from the database. The
        /// first match returns its status and file name. With no match, the result is the enum
        /// default and fileName stays empty. onlyUnrecognized limits the scan to the Unrecognized
        /// list.
        /// </summary>
        private FileProcessState GetFileProcessState(bool withUnrecognizedAndFoundFiles, bool onlyUnrecognized, Guid fileID, out string fileName)
        {
            FileProcessState state = default(FileProcessState);
            fileName = string.Empty;
            string filePath = string.Empty;
            Guid hotfolderID = Guid.Empty;

            _cpSystem.SystemDB.DBGUI.GetFilePathName(fileID, out filePath);
            _cpSystem.SystemDB.DBGUI.GetHotfolderIDFromFile(fileID, out hotfolderID);

            int _tmpLength = _states.Length;

            // Subtracting 2 drops Found and Unrecognized, the last two entries, so 5 states become
            // 3.
            if(!withUnrecognizedAndFoundFiles)
            {
               _tmpLength -= 2;
            }

            for (int i = 0; i < _tmpLength; i++)
            {
                if (onlyUnrecognized == false || _states[i] == FileProcessState.Unrecognized)
                {
                    List<FileReportEntryBase> matchingFiles = _cpSystem.SystemDB.DBGUI.GetHotfolderFileByStatus(hotfolderID, _states[i]);
                    if(matchingFiles == null || matchingFiles.Count == 0)
                    {
                        continue;
                    }

                    foreach (FileReportEntryBase fileEntry in matchingFiles)
                    {
                        // String.Equals here is ordinal and case-sensitive, so paths that differ
                        // only in case do not match.
                        if (fileEntry.FilePathName.Equals(filePath))
                        {
                            state = fileEntry.Status;
                            fileName = fileEntry.FileName;
                            return state;
                        }
                    }                  
                }
            }
            return state;
        }

        /// <summary>
        /// Runs on the timer thread inside the _hotFolderFiles lock. It sets the thread language
        /// before the sender reads its localized resource texts.
        /// </summary>
        void SendEmail(string fileName, string hotFolderName)
        {
            LanguageUtil.SetThreadLanguage();

            CPHotFolderEmailSender newUnrecognizedEmailSender = null;
            try
            {
                newUnrecognizedEmailSender = new CPHotFolderEmailSender(_cpSystem);

                newUnrecognizedEmailSender.ProcessingFinished += new EventHandler(newStatusEmailSender_ProcessingFinished);

                // The sender is registered before StartProcessing because the finish event can
                // fire during that call, as it does when no client is built, and the handler must
                // find the sender in the list to remove it.
                lock (_syncObject)
                {
                    _unrecognizedEmailSenders.Add(newUnrecognizedEmailSender);
                }
               
                newUnrecognizedEmailSender.StartProcessing(fileName, hotFolderName);
            }
            catch (Exception ex)
            {
                // Errors, including the exception thrown when the send call returns an error text,
                // are logged and not rethrown, so the timer pass continues and the file id is
                // still removed.
                Logging.LogException(ex);

                if (newUnrecognizedEmailSender != null)
                {
                    try
                    {
                        newUnrecognizedEmailSender.ProcessingFinished -= new EventHandler(newStatusEmailSender_ProcessingFinished);
                        lock (_syncObject)
                        {
                            if (_unrecognizedEmailSenders.Contains(newUnrecognizedEmailSender))
                            {
                                _unrecognizedEmailSenders.Remove(newUnrecognizedEmailSender);
                            }
                        }

                        newUnrecognizedEmailSender.Dispose();
                    }
                    catch (Exception exc)
                    {
                        Logging.LogException(exc);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches, unlists and disposes the sender that raised ProcessingFinished. An object of
        /// another type is ignored, and removal uses the same _syncObject lock that SendEmail uses
        /// when adding.
        /// </summary>
        private void FinishAnEmailProcessing(object sender)
        {
            CPHotFolderEmailSender senderUser = sender as CPHotFolderEmailSender;

            if (senderUser != null)
            {
                senderUser.ProcessingFinished -= new EventHandler(newStatusEmailSender_ProcessingFinished);
                lock (_syncObject)
                {
                    if (_unrecognizedEmailSenders.Contains(senderUser))
                    {
                        _unrecognizedEmailSenders.Remove(senderUser);
                    }
                }
                senderUser.Dispose();
            }
        }
    }
}
