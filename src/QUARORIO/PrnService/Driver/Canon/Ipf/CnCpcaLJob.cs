/*
 * Uses a label-job wrapper that is tagged with the print job's measurement job id.
 */
using QUARORIO.PrnService.Driver.CanoniPF;


using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnCpcaLJob : CnCpca
    {
        public CnCpcaLJob(IcpPrintJob job, IcpPage page)
            : base(job, page)
        {
        }

        public override void InitWrapper(bool suppressCut)
        {
            // Base setup runs first; the wrapper must then be a CanonCpcaManaged for the cast to
            // reach Id.
            base.InitWrapper(suppressCut);

            (_cpca as CanonCpcaManaged).Id = _job.MeasurementJob.MeasureJobID;
        }

        protected override ICanonCpca DoCreateWrapper()
        {
            return new CanonCpcaLabelJobManaged();
        }
    }
}
