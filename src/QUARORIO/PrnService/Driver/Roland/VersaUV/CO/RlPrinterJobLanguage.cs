/*
 * Produces the CO printer's command stream. The header holds PJL lines for paper, print mode and
 * page settings, then UV lamp and job identity settings, then the RDGL3 raster setup; a trailer
 * ends raster mode and the job. The Fill methods add to the shared Header list and read _paper,
 * _printMode and _hwPage from the base, so those must be set before they run. EndPage builds its
 * bytes separately and returns them through outData.
 */
using System;
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.CO
{
    class RlPrinterJobLanguage : QUARORIO.PrnService.Driver.Roland.VersaUV.RlPrinterJobLanguage
    {
        private const string JobFileTypeConstStr = "";

        protected override void FillGeneralData()
        {
            // The header opens with a reset, the ESC%-12345X command and PJL RESET; CancelJob in
            // the CO print job sends the same commands.
            this.Header.AddCommand("\x001BE");
            this.Header.AddCommand("\x001B%-12345X");
            this.Header.AddCommand("@PJL RESET\n");
            // The six COMMENT lines carry the paper, the print mode, the job comment and the
            // printer name as text. Ids go through ToString; the other values are formatted as
            // given.
            this.Header.AddCommand("@PJL COMMENT {0}\n", _paper.Name);
            this.Header.AddCommand("@PJL COMMENT {0}\n", _paper.Id.ToString());
            this.Header.AddCommand("@PJL COMMENT {0}\n", _printMode.Name);
            this.Header.AddCommand("@PJL COMMENT {0}\n", _printMode.Id.ToString());
            this.Header.AddCommand("@PJL COMMENT {0}\n", _commment);
            this.Header.AddCommand("@PJL COMMENT {0}\n", _hwPage.PrinterName);
            // The job name goes through FormatName here, while FillSpecificData writes the raw
            // _jobName, truncated.
            this.Header.AddCommand("@PJL SET NAME={0}\n", FormatName(_jobName));
            this.Header.AddCommand("@PJL SET BITSPERPIXEL={0}\n", _printMode.BitPerPixel.ToString());
            this.Header.AddCommand("@PJL SET DOTTYPE={0}\n", _printMode.DotType);
            this.Header.AddCommand("@PJL SET DOTSIZEDEFINITION={0}\n", _printMode.DotSizeDefinition);
            this.Header.AddCommand("@PJL SET FEEDRESOLUTION={0}\n", _printMode.VerticalResolution.ToString());
            this.Header.AddCommand("@PJL SET SCANRESOLUTION={0}\n", _printMode.HorizontalResolution.ToString());
            this.Header.AddCommand("@PJL SET SCANSPEED={0}\n", _printMode.ScanSpeed);
            this.Header.AddCommand("@PJL SET PASSESPERLINE={0}\n", _printMode.PassesPerLine);
            this.Header.AddCommand("@PJL SET PASSMASK={0}\n", _printMode.PassMask);
            this.Header.AddCommand("@PJL SET PLANEMASK={0}\n", _printMode.PlaneMask);
            this.Header.AddCommand("@PJL SET BIDIRECTION={0}\n", _printMode.BiDir.ToString());
            this.Header.AddCommand("@PJL SET JOBTYPE={0}\n", _printMode.JobType);
            this.Header.AddCommand("@PJL SET FEEDLINES={0}\n", _printMode.FeedLines);
            this.Header.AddCommand("@PJL SET OVERPRINT={0}\n", _printMode.Overprint);
            this.Header.AddCommand("@PJL SET NOZZLEMASK={0}\n", _printMode.NozzleMask);
            this.Header.AddCommand("@PJL SET PLANEALLOCATION={0}\n", _printMode.PlaneAllocation);
            this.Header.AddCommand("@PJL SET CLEANINGWHILEPRINTING={0}\n", _hwPage.CleanWhilePrinting);
            this.Header.AddCommand("@PJL SET SPACE={0}\n", _hwPage.SpaceAmount.ToString());
            this.Header.AddCommand("@PJL SET CALIBRATION={0}\n", _paper.Calibration);
            this.Header.AddCommand("@PJL SET FEEDSPEED={0}\n", _paper.FeedSpeed);
            this.Header.AddCommand("@PJL SET HEADHEIGHT={0}\n", _paper.HeadHeight);
        }

        protected override void FillSpecificData(int uvLampIrradiation)
        {
            // The print mode must be an Rl2PrintMode for the UV lamp values below to be read.
            Rl2PrintMode lePrintModel = this._printMode as Rl2PrintMode;
            this.Header.AddCommand("@PJL SET UVLAMP={0}\n", lePrintModel.UVLamp);
            this.Header.AddCommand("@PJL SET UVLAMPPOSITION={0}\n", lePrintModel.UVLampPosition);
            this.Header.AddCommand("@PJL SET UVLAMPPOWERCONTROL={0}\n", lePrintModel.UVLampPowerControl);
            this.Header.AddCommand("@PJL SET UVLAMPENABLE={0}\n", lePrintModel.UVLampEnable);

            this.Header.AddCommand("@PJL SET JOBFILETYPE={0}\n", JobFileTypeConstStr);
            // Each identity value is capped at 230 characters. A 300-character job id sends its
            // first 230 characters; an 18-character id is sent whole.
            this.Header.AddCommand("@PJL SET JOBID={0}\n", this._jobID.Substring(0, Math.Min(this._jobID.Length, 230)));
            this.Header.AddCommand("@PJL SET JOBNAME={0}\n", this._jobName.Substring(0, Math.Min(this._jobName.Length, 230)));
            this.Header.AddCommand("@PJL SET JOBMEDIA={0}\n", this._paperName.Substring(0, Math.Min(this._paperName.Length, 230)));
        }

        protected override void FillInitJobData(int pageHeightPrn, int pageWidthPrn, int outChannels)
        {
            // Switches from PJL to RDGL3 before any raster command. PS then gives the page height
            // before the width.
            this.Header.AddCommand("@PJL ENTER LANGUAGE=RDGL3\n");
            this.Header.AddCommand("BP5,1;");
            this.Header.AddCommand("PS {0}, {1};", pageHeightPrn.ToString(), pageWidthPrn.ToString());
            this.Header.AddCommand("\x001B%0A");
            this.Header.AddCommand("\x001B*v1N");
            this.Header.AddCommand("\x001B&a1N");                       //entering horizontal orizantal raster data transfer
            // The channel count is written after a minus sign, so 8 becomes ESC*r-8U.
            this.Header.AddCommand("\x001B*r-{0}U", outChannels.ToString());  //outChannels=8for4 color printers(CMYK), 16 for 8 colors(6 channels plus2 white)
            this.Header.AddCommand("\x001B*b2M");                       //raster data compression mode
            this.Header.AddCommand("\x001B*r1A");
        }

        /// <summary>
        /// Ignores job and layerJob, and replaces outData with the raster-exit bytes followed by
        /// the page-end bytes.
        /// </summary>
        public override void EndPage(IcpPrintJob job, IcpLayerJob layerJob, ref byte[] outData)
        {
            byte[] data1 = this.FillEndRasterData().ToByteArray();
            byte[] data2 = this.FillEndPageData().ToByteArray();
            // Resizes to the exact combined length, and creates the array when outData is null.
            // Every old byte is overwritten, so nothing from the caller's buffer survives. With 6
            // and 40 bytes, outData becomes 46 bytes and data2 starts at index 6.
            Array.Resize(ref outData, data1.Length + data2.Length);
            Array.Copy(data1, outData, data1.Length);
            Array.Copy(data2, 0, outData, data1.Length, data2.Length);
        }

        private IRlCommandList FillEndRasterData()
        {
            IRlCommandList _bitmapEndCommand = new RlCommandList();
            _bitmapEndCommand.AddCommand("\x001B*rC");	//exit horizontal orizantal raster data transfer
            // This leaves raster mode; the ReturnToOrigin branch of FillEndPageData sends the same
            // command again.
            _bitmapEndCommand.AddCommand("\x001B%0B");
            return _bitmapEndCommand;
        }

        private IRlCommandList FillEndPageData()
        {
            IRlCommandList _bitmapEndCommand = new RlCommandList();
            // ReturnToOrigin is tested first, so when both it and AutoCut are set, only the
            // return-to-origin commands are sent.
            if (_hwPage.ReturnToOrigin)
            {
                _bitmapEndCommand.AddCommand("\x001B%0B");
                _bitmapEndCommand.AddCommand("PU0,0;!PG0;");
                _bitmapEndCommand.AddCommand("\x001B%-12345X");
            }
            else if (_hwPage.AutoCut)
            {
                _bitmapEndCommand.AddCommand("PG;");
                _bitmapEndCommand.AddCommand("\x001B%-12345X");
            }
            else
            {
                _bitmapEndCommand.AddCommand("!PG;");
                _bitmapEndCommand.AddCommand("\x001B%-12345X");
            }
            // Each branch ends with ESC%-12345X, and these two PJL lines follow in all three cases
            // to close the job.
            _bitmapEndCommand.AddCommand("@PJL RESET\n");
            _bitmapEndCommand.AddCommand("@PJL ENTER LANGUAGE=RESET\n");
            return _bitmapEndCommand;
        }
    }
}
