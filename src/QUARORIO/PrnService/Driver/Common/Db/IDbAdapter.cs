/*
 * Database contract for the print service. It extends the measurement adapter with reading a job's
 * XML by printer and job id, moving a job through the processing, drying and measuring states, and
 * recording a success, error or cancelled result. It also covers setting, reading and removing
 * printer status.
 */
using System;

namespace QUARORIO.PrnService.Driver.Common.Db
{
    public interface IDbAdapter : QUARORIO.PrnShared.Api.CpAction.IcpMeasurementDbAdapter
    {
        bool GetJobXml(Guid printerId, Guid jobId, out string xmlJob);
        void SetJobProcessingError(Guid jobId, QUARORIO.PrnShared.Common.CpAction.Cp05PrintJobMessage error);
        void SetJobProcessing(Guid jobId);
        void SetJobDrying(Guid jobId);
        void SetJobMeasuring(Guid jobId);
        void SetJobResultSuccess(Guid jobId, string message);
        void SetJobResultError(Guid jobId, string message);
        void SetJobResultCancelled(Guid jobId, string message);
        void SetPrinterStatus(Guid printerId, int outputStatus, string message);
        int GetPrinterStatus(Guid printerId);
        void RemovePrinter(Guid printerId);
    }
}
