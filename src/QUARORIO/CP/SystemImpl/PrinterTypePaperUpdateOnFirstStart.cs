using System;
using System.Collections.Generic;
using System.Threading;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace QUARORIO.CP.SystemImpl
{
    /// <summary>
    /// On the first start of a ColorProof version, the papers of every printer type are read anew
    /// from the printer types (their dynamic, native papers), in the background. The version for
    /// which this was done is kept in DbInfo, so later starts of the same version skip it.
    /// </summary>
    public sealed class PrinterTypePaperUpdateOnFirstStart : IDisposable
    {
        private const string DbInfoId = "PrinterTypePaper";
        private const string DbInfoKey = "UpdatedForVersion";

        private readonly IPrinterTypePool _printerTypePool;
        private readonly IDbInfoDetails _dbInfo;
        private readonly string _version;
        private readonly Thread _thread;
        private volatile bool _stop;

        private PrinterTypePaperUpdateOnFirstStart(IPrinterTypePool printerTypePool, IDbInfoDetails dbInfo, string version)
        {
            _printerTypePool = printerTypePool;
            _dbInfo = dbInfo;
            _version = version;
            _thread = new Thread(Run) { IsBackground = true, Name = "PrinterTypePaperUpdateOnFirstStart" };
        }

        /// <summary>
        /// Starts the update when it was not yet done for this version. The returned handle stops
        /// it (and waits for the printer type in work); null when nothing was started.
        /// </summary>
        public static IDisposable StartIfNeeded(IPrinterTypePool printerTypePool, IDbInfoDetails dbInfo)
        {
            string version = dbInfo.CpVersion != null ? dbInfo.CpVersion.ToString() : string.Empty;
            string doneForVersion;
            if (dbInfo.ReadDbInfo(DbInfoId, DbInfoKey, out doneForVersion) && doneForVersion == version)
            {
                return null;
            }

            var update = new PrinterTypePaperUpdateOnFirstStart(printerTypePool, dbInfo, version);
            update._thread.Start();
            return update;
        }

        private void Run()
        {
            try
            {
                List<PrinterTypeSettings> printerTypes = _printerTypePool.GetTypeSettings();
                bool complete = true;
                foreach (PrinterTypeSettings printerType in printerTypes)
                {
                    if (_stop)
                    {
                        return;
                    }
                    // A type whose papers can't be read is logged; the other types still get theirs.
                    try
                    {
                        _printerTypePool.ForcedInitDynamicPaperPrintModes(printerType.Name);
                    }
                    catch (Exception ex)
                    {
                        complete = false;
                        global::BasicTools.Logging.Logging.LogException(ex);
                    }
                }

                // Only a complete pass is marked as done.
                IDbInfo dbInfoWrite = _dbInfo as IDbInfo;
                if (complete && dbInfoWrite != null)
                {
                    dbInfoWrite.WriteDbInfo(DbInfoId, DbInfoKey, _version);
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        public void Dispose()
        {
            _stop = true;
            if (_thread.IsAlive)
            {
                _thread.Join();
            }
        }
    }
}
