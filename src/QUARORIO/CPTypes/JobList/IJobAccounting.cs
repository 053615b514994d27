/*
 * Reads and writes a job's media use in square metres and total ink use in millilitres. The read
 * reports through a flag whether data exists.
 */
using System;
using QUARORIO.Db;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.JobList;

public interface IJobAccounting
{
    IQuarorioResult GetJobAccountingData(IDbReadonly selector, Guid aJobGUID,
        out double mediaUsage_SqrM, out double totalInkUsage_ml,
        out bool isJobAccountingDataAvailable);

    IQuarorioResult SetJobAccountingData(IDbModify accessor, Guid aJobGUID,
                                                double mediaUsage_SqrM, double totalInkUsage_ml);
}
