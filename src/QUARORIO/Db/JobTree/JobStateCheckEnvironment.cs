/*
 * Gives job-state checks one object that holds read-only database access, a DbUnit helper and the
 * current system defaults, and passes them on to static database helpers. It can also build an MCP
 * service. That service starts from a serial number read from stored db info, and it gets a
 * callback that reads or writes db info entries. Whichever of the two db info sources was supplied
 * handles those reads and writes. McpService stays null until CreateMcpService has been called.
 */
using QUARORIO.McpProxy;
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db.JobTree;
using QUARORIO.Db.PaperRelated;
using QUARORIO.Db.StandardRelated;

using PaperSizeId = System.Guid;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db.PrinterRelated;

namespace QUARORIO.Db.JobTree
{
    public class JobStateCheckEnvironment : IJobStateCheckEnvironment
    {

        #region IJobStateCheckEnvironment implementation
        /// <summary>
        /// Set only by CreateMcpService; calling it again replaces the previous instance.
        /// </summary>
        private IMcpService _mcpService;
        /// <summary>
        /// Each four-argument constructor fills only one of _dbInfo and _dbCommon, and the
        /// three-argument one fills neither; every db info access checks _dbInfo first.
        /// </summary>
        public IDbInfo _dbInfo;
        public IDbCommon _dbCommon;

        /// <summary>
        /// The overloads below chain here and then add a db info source.
        /// </summary>
        public JobStateCheckEnvironment(ICurrentSystemDefaults currentSystemDefaults, IDbReadonly selector, DbUnit dbUnit)
        {
            CurrentSysDefaults = currentSystemDefaults;
            Selector = selector;
            DbUnitHlp = dbUnit;
        }

        public JobStateCheckEnvironment(ICurrentSystemDefaults currentSystemDefaults, IDbReadonly selector, DbUnit dbUnit, IDbInfo dbInfo) : this(currentSystemDefaults, selector, dbUnit)
        {
            _dbInfo = dbInfo;
        }


        public JobStateCheckEnvironment(ICurrentSystemDefaults currentSystemDefaults, IDbReadonly selector, DbUnit dbUnit, IDbCommon dbCommon) : this(currentSystemDefaults, selector, dbUnit)
        {
            _dbCommon = dbCommon;
        }

        public IDbReadonly Selector { get; private set; }
        public DbUnit DbUnitHlp { get; private set; }
        public ICurrentSystemDefaults CurrentSysDefaults { get; private set; }

        public void CreateMcpService(string connection)
        {
            // Stays 0 when no source exists, nothing is stored, reading throws or the text does
            // not parse. For example, "1234" gives 1234, while "abc" makes TryParse write 0.
            long lastSerial = 0;
            try
            {
                string lastSerialString = string.Empty;
                if (_dbInfo != null)
                {
                    _dbInfo.ReadDbInfo("VersionInfo", "SerialNo", out lastSerialString);
                }
                else
                {
                    _dbCommon?.ReadDbInfo("VersionInfo", "SerialNo", out lastSerialString);
                }
                if (!string.IsNullOrEmpty(lastSerialString))
                {
                    long.TryParse(lastSerialString, out lastSerial);
                }
            }
            catch (Exception)
            {
                lastSerial = 0;
            }
            // The callback reads only for action "dbReadInfo". Any other action writes token under
            // id and key and returns null.
            _mcpService = new McpService(connection, lastSerial,
                delegate(string action, string id, string key, string token)
                {
                    // Operate on dbInfo
                    if (action == "dbReadInfo")
                    {
                        if (_dbInfo != null)
                        {
                            _dbInfo.ReadDbInfo(id, key, out token);
                        }
                        else
                        {
                            _dbCommon?.ReadDbInfo(id, key, out token);
                        }
                        // With neither source present, the out call never runs, so the incoming
                        // token comes back unchanged.
                        return token;
                    }
                    else
                    {
                        if (_dbInfo != null)
                        {
                            _dbInfo.WriteDbInfo(id, key, token);
                        }
                        else
                        {
                            _dbCommon?.WriteDbInfo(id, key, token);
                        }
                        return null;
                    }
                });
        }

        /// <summary>
        /// Null until CreateMcpService runs.
        /// </summary>
        public IMcpService McpService
        {
            get { return _mcpService; }
        }

        public string GetStandardDetailMXNSettings(Guid standardDetailID)
        {
            return StandardDbHelper.GetStandardDetailMXNSettings(Selector, standardDetailID);
        }

        public IQuarorioResult WriteFrame(IDbModify accessor, string frameXml, Guid workflowID)
        {
            return FrameDbUtil.WriteFrame(accessor, frameXml, workflowID);
        }
        /// <summary>
        /// Job and frame reads pass DbUnitHlp as well as Selector; the other queries use Selector
        /// alone, and WriteFrame uses the caller's accessor.
        /// </summary>
        public IQuarorioResult GetJobXml(Guid jobId, out string jobXml)
        {
            return JobDbUtil.ReadJob(Selector, DbUnitHlp, jobId, true, out jobXml);
        }

        public IQuarorioResult GetJobFrames(Guid jobId, out List<IFrame> frames)
        {
            return FrameDbUtil.ReadFramesOfJob(Selector, DbUnitHlp, jobId, out frames);
        }

        public IQuarorioResult GetPaperSize(PaperSizeId paperSizeId, out PaperDbUtil.DbPaper jobPaper)
        {
            return PaperDbUtil.GetPaperSize(Selector, paperSizeId, out jobPaper);
        }

        public IQuarorioResult GetPrinterSizeID(Guid printerId, out Guid printerPaperID, out Guid printerPaperSizeID)
        {
            return PrinterDbUtilLight.GetPrinterSizeID(Selector, printerId, out printerPaperID, out printerPaperSizeID);
        }

        public IQuarorioResult CheckStripForWrongOrNoDescreening(Guid stripTypeID, out bool noDescreening, out bool wrongDescreening)
        {
            return StripDbUtil.CheckStripForWrongOrNoDescreening(Selector, stripTypeID, out noDescreening, out wrongDescreening);
        }

        /// <summary>
        /// The helper looks these values up by printer id, so the job id comes from the database,
        /// not from the caller.
        /// </summary>
        public IQuarorioResult GetJobPropertiesForTheCheck(Guid printerId, out Guid jobID, out string putOnHold, out string waitForUserActionState)
        {
            return JobDbUtil.GetJobPropertiesForTheCheck(Selector, printerId, out jobID, out putOnHold,
                out waitForUserActionState);
        }

        public string GetPrinterSpecifics(Guid printerID)
        {
            return PrinterDbUtilLight.GetPrinterSpecifics(Selector, printerID);
        }


        public bool IsCalibrationUpToDate(Guid printerId, Guid caliContainerId)
        {
            return CaliDbUtil.IsCalibrationUpToDate(Selector, printerId, caliContainerId);
        }

        #endregion IJobStateCheckEnvironment implementation

    }
}
