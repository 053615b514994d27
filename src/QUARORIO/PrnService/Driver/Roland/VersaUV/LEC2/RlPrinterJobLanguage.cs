/*
 * LEC2 job language built on the shared base. It writes its own UV lamp settings, scaling lamp
 * power by an irradiation percentage, adds job identity lines capped at 255 characters, and sends
 * the RDGL3 raster setup.
 */
using System;
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEC2
{
    class RlPrinterJobLanguage : QUARORIO.PrnService.Driver.Roland.VersaUV.RlPrinterJobLanguage
    {
        private const string JobFileTypeConstStr = "";

        protected override void FillSpecificData(int uvLampIrradiation)
        {
            string processInformation = string.Empty;
            Rl2PrintMode lePrintModel = this._printMode as Rl2PrintMode;
            this.Header.AddCommand("@PJL SET UVLAMP={0}\n", lePrintModel.UVLamp);
            this.Header.AddCommand("@PJL SET UVLAMPPOSITION={0}\n", lePrintModel.UVLampPosition);
            // The scaled power value is computed here, and the note it returns through
            // processInformation is sent as the COMMENT line right after.
            this.Header.AddCommand("@PJL SET UVLAMPPOWERCONTROL={0}\n", this.ModifyUVLampPowerControl(lePrintModel.UVLampPowerControl, uvLampIrradiation, out processInformation));
            this.Header.AddCommand("@PJL COMMENT {0}\n", processInformation);
            this.Header.AddCommand("@PJL SET UVLAMPENABLE={0}\n", lePrintModel.UVLampEnable);

            this.Header.AddCommand("@PJL SET JOBFILETYPE={0}\n", JobFileTypeConstStr);
            // Unlike the CO and LG versions, no JOBID line is written here, and names are capped
            // at 255 characters instead of 230.
            this.Header.AddCommand("@PJL SET JOBNAME={0}\n", this._jobName.Substring(0, Math.Min(this._jobName.Length, 255)));
            this.Header.AddCommand("@PJL SET JOBMEDIA={0}\n", this._paperName.Substring(0,Math.Min(this._paperName.Length, 255)));
        }

        /// <summary>
        /// Scales a two-value "a,b" power string by uvLampIrradiation percent. A value of 100
        /// returns the input unchanged. Any other shape or an unparsable value also returns the
        /// input, with comment left at its error text.
        /// </summary>
        private string ModifyUVLampPowerControl(string uVLampPowerControl, int uvLampIrradiation, out string comment)
        {
            comment = "Error during UV Lamp Irradiation";
            string toReturn = uVLampPowerControl;
            if (uvLampIrradiation == 100)
            {
                comment = "No UV Lamp Irradiation";
                return toReturn;
            }

            try
            {
                string[] uvLampPowerControlStr = uVLampPowerControl.Split(',');
                System.Collections.Generic.List<string> uvLampPowerControl = new System.Collections.Generic.List<string>();
                if (uvLampPowerControlStr.Length == 2)
                {
                    foreach(string uvLampPowerControlStrElem in uvLampPowerControlStr)
                        uvLampPowerControl.Add(((int)(double.Parse(uvLampPowerControlStrElem) * uvLampIrradiation / 100.0)).ToString());

                    toReturn = string.Format("{0},{1}", uvLampPowerControl.ToArray());
                    // This uses the unscaled input string, so the comment records the original
                    // setting and not the new one.
                    comment = "UV Lamp Irradiation from: " + uVLampPowerControl;
                }
            }
            catch (Exception ex)
            {
                return uVLampPowerControl;
            }

            return toReturn;
        }

        /// <summary>
        /// Sends the same setup as the CO job language, command for command.
        /// </summary>
        protected override void FillInitJobData(int pageHeightPrn, int pageWidthPrn, int outChannels)
        {
            this.Header.AddCommand("@PJL ENTER LANGUAGE=RDGL3\n");
            this.Header.AddCommand("BP5,1;");
            this.Header.AddCommand("PS {0}, {1};", pageHeightPrn.ToString(), pageWidthPrn.ToString());
            this.Header.AddCommand("\x001B%0A");
            this.Header.AddCommand("\x001B*v1N");
            this.Header.AddCommand("\x001B&a1N");                       //entering horizontal orizantal raster data transfer
            this.Header.AddCommand("\x001B*r-{0}U", outChannels.ToString());  //outChannels=8for4 color printers(CMYK), 16 for 8 colors(6 channels plus2 white)
            this.Header.AddCommand("\x001B*b2M");                       //raster data compression mode
            this.Header.AddCommand("\x001B*r1A");
        }
    }
}
