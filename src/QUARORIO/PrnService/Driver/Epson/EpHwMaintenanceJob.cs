/*
 * Sends single maintenance commands to an Epson device. Each action picks one command byte array,
 * GetCmdBytes wraps it in a fixed framing sequence, and SendCmd writes the resulting buffer to a
 * maintenance stream taken from the executing device and then closes it. The framing arrays are
 * never changed and no state carries over between calls, so the actions can run in any order and
 * each is a self-contained transmission.
 */
using System.IO;

namespace QUARORIO.PrnService.Driver.Epson
{
    class EpHwMaintenanceJob : Common.HwMaintenanceBase
    {
        // buffer containing PJL command sequences to implement maintenance steps:
        // 00 00 00 1b 01 40 45 4a 4c 20 31 32 38 34 2e 34 0a 40 45 4a 4c 20 20 20 20 20 0a = \x00\x00\x00ESC\x01@EJL 1284.4<LF>@EJL     <LF>
        protected byte[] exitPacketMode = { 0x00,0x00,0x00,0x1b,0x01,0x40,0x45,0x4a,0x4c,0x20,0x31,0x32,0x38,0x34,0x2e,0x34,0x0a,0x40,0x45,0x4a,0x4c,0x20,0x20,0x20,0x20,0x20,0x0a };
        // 0d 0a = <CR><LF>
        protected byte[] CRLF = { 0x0d, 0x0a };
        // 0c = <FF>
        protected byte[] FF = { 0x0c };
        // 1b 40 = <ESC> @
        protected byte[] initialize = { 0x1b, 0x40 };
        // 1b 28 52 08 00 00 52 45 4d 4f 54 45 31 = <ESC>(R^H\x00\x00REMOTE1
        protected byte[] startRemoteMode = { 0x1b, 0x28, 0x52, 0x08, 0x00, 0x00, 0x52, 0x45, 0x4d, 0x4f, 0x54, 0x45, 0x31 };
        // 1b 00 00 00 = <ESC>\x00\x00\x00
        protected byte[] terminateRemoteMode = { 0x1b, 0x00, 0x00, 0x00 };
        // 4a 53 04 00 00 00 00 00 = JS^D\x00\x00\x00\x00\x00
        protected byte[] jobStart = { 0x4a, 0x53, 0x04, 0x00, 0x00, 0x00, 0x00, 0x00 };
        // 4a 45 01 00 00 = JE^A\x00\x00
        protected byte[] jobEnd = { 0x4a, 0x45, 0x01, 0x00, 0x00 };
        // 4c 44 00 00 = LD\x00\x00
        protected byte[] loadDefaultValues = { 0x4c, 0x44, 0x00, 0x00 };
        // 4e 43 02 00 00 00 = NC^B\x00\x00\x00
        protected byte[] nozzlePattern = { 0x4e, 0x43, 0x02, 0x00, 0x00, 0x00 };
        // 4e 43 02 00 00 10 = NC^B\x00\x00^P
        protected byte[] autoNozzleCheck = { 0x4e, 0x43, 0x02, 0x00, 0x00, 0x10 };
        // 43 48 02 00 00 00 = CH^B\x00\x00\x00
        protected byte[] normalClean = { 0x43, 0x48, 0x02, 0x00, 0x00, 0x00 };
        // 43 48 02 00 00 10 = CH^B\x00\x00^P
        protected byte[] mediumClean = { 0x43, 0x48, 0x02, 0x00, 0x00, 0x10 };
        // 43 48 02 00 00 20 = CH^B\x00\x00\x20
        protected byte[] strongClean = { 0x43, 0x48, 0x02, 0x00, 0x00, 0x20 };
        // 43 48 02 00 00 80 = CH^B\x00\x00\x80
        protected byte[] inkCirculation = { 0x43, 0x48, 0x02, 0x00, 0x00, 0x80 };
        // 44 54 03 00 00 01 00 = DT^C\x00\x00\x01\x00
        protected byte[] testPatternPrint = { 0x44, 0x54, 0x03, 0x00, 0x00, 0x01, 0x00 };
        // 45 58 06 00 00 00 00 00 39 00 = EX^F\x00\x00\x00\x00\x009\x00
        protected byte[] preHeating = { 0x45, 0x58, 0x06, 0x00, 0x00, 0x00, 0x00, 0x00, 0x39, 0x00 };

        /// <summary>
        /// nozzlePattern and autoNozzleCheck differ only in their last byte.
        /// </summary>
        public override void NozzleCheck()
        {
            SendCmd(GetCmdBytes(nozzlePattern));
        }

        public override void HeadClean()
        {
            SendCmd(GetCmdBytes(normalClean));
        }

        public override void HeadAlign()
        {
        }

        /// <summary>
        /// Media feed adjustment only prints testPatternPrint; nothing here reads a result back
        /// from the device.
        /// </summary>
        public override void MediaFeedAmountAdjustment()
        {
            SendCmd(GetCmdBytes(testPatternPrint));
        }

        /// <summary>
        /// Returns true without querying the device.
        /// </summary>
        public override bool IsCompleted => true;

        /// <summary>
        /// The three cleaning levels and inkCirculation share the normalClean prefix and differ
        /// only in the last byte.
        /// </summary>
        public void HeadCleanMedium()
        {
            SendCmd(GetCmdBytes(mediumClean));
        }

        public void HeadCleanStrong()
        {
            SendCmd(GetCmdBytes(strongClean));
        }

        public void InkCirculation()
        {
            SendCmd(GetCmdBytes(inkCirculation));
        }

        public void PreHeating()
        {
            SendCmd(GetCmdBytes(preHeating));
        }

        public void AutoNozzleCheck()
        {
            SendCmd(GetCmdBytes(autoNozzleCheck));
        }

        /// <summary>
        /// The command runs inside a remote-mode session that is opened after leaving packet mode
        /// and initializing twice. After a form feed, a second session loads defaults and ends the
        /// job. The framing adds 87 bytes, so nozzlePattern (6 bytes) gives a 93-byte buffer.
        /// BinaryWriter.Write(byte[]) adds no length prefix, so the arrays are simply concatenated.
        /// </summary>
        private byte[] GetCmdBytes(byte[] command)
        {
            // the order is taken from logs of Epson maintenance app.
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            
            bw.Write(exitPacketMode);
            bw.Write(initialize);
            bw.Write(initialize);
            bw.Write(startRemoteMode);
            bw.Write(jobStart);
            // The command is the only variable part and sits between jobStart and
            // terminateRemoteMode.
            bw.Write(command);
            bw.Write(terminateRemoteMode);

            // The jobStart written above is closed only by jobEnd in this second session.
            bw.Write(initialize);
            bw.Write(FF);
            bw.Write(startRemoteMode);
            bw.Write(loadDefaultValues);
            bw.Write(jobEnd);
            bw.Write(terminateRemoteMode);
            bw.Write(initialize);

            return ms.ToArray();
        }

        /// <summary>
        /// Each call allocates its own stream and writes the whole buffer in one Write before
        /// closing.
        /// </summary>
        private void SendCmd(byte[] cmd)
        {
            // ExecutingOn must be an SCS.EpHwDevice. With any other device, the as-cast yields
            // null and the next line throws.
            var dev = ExecutingOn as SCS.EpHwDevice;
            var stream = (Stream)dev.AllocMaintenanceJobStream(ExecutionContext);
            stream.Write(cmd, 0, cmd.Length);            
            stream.Close();
            stream.Dispose();
        }
    }

}
