/*
 * A UJF706 job language that adds a media feed command at page end when a feed amount has been
 * set.
 */
using System.IO;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Mimaki.UJF706.CpAction;

namespace QUARORIO.PrnService.Driver.Mimaki.UJF706
{
    public class MiUjfPrinterJobLanguage : MiPrinterJobLanguageBase
    {
        #region MiPrinterJobLanguageBase members

        /// <summary>
        /// Ends the page.
        /// </summary>
        /// <param name="outData">The out data.</param>
        public override void EndPage(ref byte[] outData)
        {
            // With the default feed amount of 0, no feed command is built and outData goes to the
            // base unchanged.
            if (_feedAmountDt > 0)
            {
                using (MemoryStream mem = new MemoryStream())
                {
                    BinaryWriter mw = new BinaryWriter(mem);
                    MiCommands.MediaFeeding(mw, _feedResolution, _feedAmountDt);
                    mw.Flush();
                    mem.Flush();
                    outData = mem.ToArray();
                }
            }

            base.EndPage(ref outData);
        }

        bool IsMediaFeedActive(MiCpPrintJobPageHwSettings pageSettings)
        {
 	        return pageSettings != null && pageSettings.MediaFeedActive;
        }

        void SetFeedParams(double pageSizeMm, double feedAfterMm, int resolution)
        {
            double totalFeedSizeMm = pageSizeMm + feedAfterMm;

		    // Converts millimetres to dots, truncating the result. A 297 mm page plus a 3 mm feed
		    // at resolution 600 gives 300 * 600 / 25.4 = 7086.6, which is stored as 7086.
		    _feedAmountDt = (int)(totalFeedSizeMm * resolution / 25.4);
            _feedResolution = (short)resolution;
        }


        #endregion // MiPrinterJobLanguageBase members

        #region Private member
        short _feedResolution = 600;
        int   _feedAmountDt;
        #endregion //Private Memer
    }
}
