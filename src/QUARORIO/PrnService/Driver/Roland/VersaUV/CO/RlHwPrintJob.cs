/*
 * CO print job that plugs the CO job language and raster factory into the base job. It overrides
 * cancellation to write a reset sequence straight into the open printer stream.
 */
using System;
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.CO
{
    class RlHwPrintJob : RlHwPrintJobBase
    {
        protected override RlPrinterJobLanguageBase CreateJobLanguage()
        {
            return new RlPrinterJobLanguage();
        }

        protected override IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new CO.RlRasterFactory(caliSettings, proofType);
        }

        /*
        * Cancel the current job by writing padding followed by a reset
        * sequence to the printer stream.
        */
        public override void CancelJob()
        {
            if (this._stream == null)
            {
                Logger.LogMessage("Skip hardware cancellation: no stream created yet");
                return;
            }

            // Starts from a zeroed 30000-byte array and maps every element to 0x1B, giving a
            // buffer filled with ESC bytes.
            byte[] byteArraywithDummyData = Array.ConvertAll((byte[])Array.CreateInstance(typeof(byte), 30000), delegate (byte elem) { return (byte)0x1B; });

            // Reset printer
            RlCommandList cancelCommandList = new RlCommandList();
            // Repeats the raster-exit command and the reset commands found in the CO job header
            // and page trailer.
            cancelCommandList.AddCommand("\x001B%0B");
            cancelCommandList.AddCommand("\x001BE");
            cancelCommandList.AddCommand("\x001B%-12345X");
            cancelCommandList.AddCommand("@PJL RESET\n");
            cancelCommandList.AddCommand("@PJL ENTER LANGUAGE=RESET\n");
            byte[] cancelBytes = cancelCommandList.ToByteArray();

            // Puts the commands at the very end of the buffer. With N encoded bytes they fill
            // indexes 30000-N to 29999, and the ESC filler stays in front. N must stay below
            // 30000, or the offset turns negative and BlockCopy throws.
            Buffer.BlockCopy(cancelBytes, 0, byteArraywithDummyData, byteArraywithDummyData.Length - cancelBytes.Length, cancelBytes.Length);

            this._stream.Write(byteArraywithDummyData, 0, byteArraywithDummyData.Length);
        }
    }
}
