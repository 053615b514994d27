/*
 * Runs Canon measurement jobs; DoMeasureJob adds nothing and runs the base measurement unchanged.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
	internal class CnExecutorMeasurementJob : ExecutorMeasurementJobBase
	{
		public CnExecutorMeasurementJob(IcpPrintJob action, ExecutionContextDual context)
			: base(action, context)
		{
		}

		protected override void DoMeasureJob()
		{
			base.DoMeasureJob();

		}


	}
}
