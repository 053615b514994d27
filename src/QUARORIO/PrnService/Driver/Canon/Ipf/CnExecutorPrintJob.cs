/*
 * Plugs iPF-specific executors into the shared print-job executor. Each of the three factory
 * overrides builds a new executor from the print-job action and the execution context inherited
 * from the base class. Single prints, measurement jobs and label jobs therefore all run against
 * the same job and context.
 */
using System.Threading;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.CanoniPF;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    /// <summary>
    /// Supplies the iPF-specific executors for single prints, measurement jobs and label jobs.
    /// </summary>
    class CnExecutorPrintJob : ExecutorPrintJobBase
    {
        #region overriden members

        public CnExecutorPrintJob(IcpPrintJob action)
            : base(action)
        {
        }

        protected override ExecutorForSinglePrintBase CreateExecutorForSinglePrint()
        {
            // A new executor is returned on every call, and no instance is cached here.
            return new CanoniPFExecutorForSinglePrint(ActionPrintJob, ExecutionContext);
        }

        protected override ExecutorMeasurementJobBase CreateExecutorMeasurementJob()
        {
            return new CnExecutorMeasurementJob(ActionPrintJob, ExecutionContext);
        }

        protected override ExecutorForLabelJobBase CreateExecutorForLabelJob()
        {
            return new CnExecutorLabelJob(ActionPrintJob, ExecutionContext);
        }
        #endregion overriden members

    }
}
