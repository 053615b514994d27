/*
 * A label job that inherits all print behaviour from HpHwPrintJob but turns every label operation
 * into a no-op. It reports that no label is contained, returns empty label XML and does nothing at
 * page end.
 */
using BasicTools.Util;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Tools;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    class HpHwLabelJob : HpHwPrintJob, IHwLabelJob
    {
        private double _labelJobOffsetMm;

        public HpHwLabelJob(HpHwControlJob hpHwControlJob):base(hpHwControlJob){}
        public void StartPageDummy(PrnShared.Api.CpAction.IcpPage page)
        {
            // Intentionally Employed.
        }
        
        public override void EndPage()
        {
           // Intentionally Employed as this is a DummyJob.
        }

        /// <summary>
        /// Reports false, so the inherited print path does not treat this job as a label job.
        /// </summary>
        protected override bool IsLabelJob()
        {
            return false;
        }

        protected void EvaluateLabelOffset(IcpPrintJob job)
        {
            // Intentionally Employed as this is a DummyJob.
        }
        
        public string GetLabelJobXml(IcpPrintJob job)
        {
            return string.Empty;
        }

        public bool IsLabelContainedInJob(IcpPrintJob job)
        {
            return false;
        }

        public void ExecuteDummyLabel()
        {
            // Intentionally Employed as this is a DummyJob.
        }

        protected bool HasValidLabel(IcpMeasureChart chart)
        {
            return false;
        }

        /// <summary>
        /// Nothing in this class assigns _labelJobOffsetMm, so the offset read here is 0.0.
        /// </summary>
        protected override double LabelJobOffsetMm
        {
            get { return _labelJobOffsetMm; }
        }
    }
}
