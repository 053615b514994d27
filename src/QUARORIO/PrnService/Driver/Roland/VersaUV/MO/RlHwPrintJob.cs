/*
 * Builds the MO print job from its job language and raster factory. It adds a hardware cancel that
 * writes a reset sequence straight to the job's open stream.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Roland;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using System;
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.MO
{
    internal class RlHwPrintJob : RlHwPrintJobBase
    {
        protected override RlPrinterJobLanguageBase CreateJobLanguage()
        {
            return new RlPrinterJobLanguage();
        }

        protected override IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new RlRasterFactory(caliSettings, proofType);
        }

        public override void CancelJob()
        {
            // Nothing has been sent yet, so there is no stream to write a cancel into, and the
            // call only logs.
            if (_stream == null)
            {
                QUARORIO.PrnShared.Uitls.Logger.LogMessage("Skip hardware cancellation: no stream created yet");
                return;
            }

            // A 30000-byte buffer with every byte set to 0x1b (ESC). The cancel commands later
            // overwrite its tail.
            byte[] fullByteArray = Array.ConvertAll<byte, byte>(new byte[30000], elem => 0x1b);
            var cancelPackage = new RlCommandList();
            // avoid leading paper movement
            cancelPackage.AddCommand("{0}%0B", "\x1b");
            cancelPackage.AddCommand("{0}E", "\x1b");
            cancelPackage.AddCommand("{0}%-12345X", "\x1b");
            //Path cancel (reset)
            cancelPackage.AddCommand("@PJL RESET\n");
            cancelPackage.AddCommand("@PJL ENTER LANGUAGE=RESET\n");

            byte[] cancelData = cancelPackage.ToByteArray();
            // Copies the commands so that they end exactly at the buffer's last byte, leaving the
            // leading bytes as ESC padding.
            cancelData.CopyTo(fullByteArray, fullByteArray.Length - cancelData.Length);

            _stream.Write(fullByteArray, 0, fullByteArray.Length);
        }
    }
}
