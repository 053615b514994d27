/*
 * LEJ job language that keeps the base class's specific data and adds job file type, name and
 * media lines, with name and media capped at 255 characters.
 */
using System;
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEJ
{
    class RlPrinterJobLanguage : QUARORIO.PrnService.Driver.Roland.VersaUV.RlPrinterJobLanguage
    {
        private const string JobFileTypeConstStr = "";
        protected override void FillSpecificData(int uvLampIrradiation)
        {
            // The base lines go first, so the LEJ lines follow them in the header.
            base.FillSpecificData(uvLampIrradiation);

            this.Header.AddCommand("@PJL SET JOBFILETYPE={0}\n", JobFileTypeConstStr);
            this.Header.AddCommand("@PJL SET JOBNAME={0}\n", this._jobName.Substring(0, Math.Min(this._jobName.Length, 255)));
            this.Header.AddCommand("@PJL SET JOBMEDIA={0}\n", this._paperName.Substring(0, Math.Min(this._paperName.Length, 255)));
        }
    }
}
