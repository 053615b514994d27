/*
 * Sends Mutoh head-clean commands: HeadClean(IHeadClean) has the printer job language build the
 * command bytes and writes them to a maintenance stream from the device, while the other
 * maintenance overrides do nothing.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Mutoh.VS628MP;
using QUARORIO.PrnShared.Mutoh.Capabilities;
using System.IO;

namespace QUARORIO.PrnService.Driver.Mutoh
{
    class MutohHwMaintenanceJob : HwMaintenanceBase
    {
        public override void NozzleCheck()
        {
        }

        public override void HeadClean()
        {
        }

        public override void HeadAlign()
        {
        }

        public override void MediaFeedAmountAdjustment()
        {
        }

        /// <summary>
        /// Always true, so callers never wait on this job.
        /// </summary>
        public override bool IsCompleted
        {
            get { return true; }
        }

        public void HeadClean(IHeadClean headClean)
        {
            byte[] languageString = null;
            MutohPrinterJobLanguage jobLang = new MutohPrinterJobLanguage();
            // Fills languageString through the ref parameter; the write below uses its length.
            jobLang.HeadClean(headClean, ref languageString);

            // The maintenance stream is written in one block and closed right away, so each head
            // clean is its own transfer.
            Stream stream = (Stream)((this.ExecutingOn as MutohHwDevice).AllocMaintenanceJobStream(this.ExecutionContext));
            stream.Write(languageString, 0, languageString.Length);
            stream.Close();
            stream.Dispose();
        }
    }
}
