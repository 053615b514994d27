/*
 * Builds a complete dummy print job as one byte array. It has a remote-mode block of setup and
 * maintenance commands, then a graphics-mode block of scan settings and one fixed raster command,
 * then a form feed and a closing remote block that loads defaults and ends the job. Most commands
 * are framed by HpCommands.MakeHpCmd with its default two-byte length; a few are written as
 * literal bytes. Each remote block opens with StartRemoteMode and closes with TerminateRemoteMode.
 */
using System.IO;

namespace QUARORIO.PrnService.Driver.HP
{
    public class HpScpCommands
    {
        public static readonly byte[] JxCmdBegin = { 0x4a, 0x58 };

        public static readonly byte[] NozzlePattern = { 0x4E, 0x43, 0x02, 0x00, 0x00, 0x00 };
        public static readonly byte[] NormalClean = { 0x43, 0x48, 0x04, 0x00, 0x00, 0xF0, 0x00, 0x00 };

        public static byte[] GetDummyJobSequence(bool nestedJob, bool cut)
        {
            using (var stream = new MemoryStream())
            using (var wr = new BinaryWriter(stream))
            {
                // For a nested job, the packet-mode exit and the first Initialize are left out.
                // Everything from StartRemoteMode on is written in both cases.
                if (!nestedJob)
                {
                    wr.Write(HpCommands.ExitPacketMode);
                    wr.Write(HpCommands.Initialize);
                }

                wr.Write(HpCommands.StartRemoteMode);
                wr.Write(HpCommands.JobStartEmptyName);

                // Each framed command here is the two ASCII letters, a two-byte little-endian
                // length, and the value. Example: the four-byte MI value gets the length bytes
                // 0x04,0x00.
                wr.Write(HpCommands.MakeHpCmd("MI", new byte[] { 0x00, 0x01, 0x8E, 0x63 }));
                // ForceInit preset
                wr.Write(HpCommands.MakeHpCmd("EX", new byte[] { 0x00, 0x00, 0x00, 0x00, 0x05, 0x00 }));
                // TransportPreset
                wr.Write(HpCommands.MakeHpCmd("EX", new byte[] { 0x00, 0x00, 0x00, 0x00, 0x14, 0x00 }));
                // Auto cut
                wr.Write(HpCommands.MakeHpCmd("AC", new byte[] { 0x00, (byte)(cut ? 0x01 : 0x00) }));
                // Printer Config
                wr.Write(HpCommands.MakeHpCmd("AC", new byte[] { 0x00, 0x40 }));
                // Clean Nozzle Print
                wr.Write(HpCommands.MakeHpCmd("PP", new byte[] { 0x00, 0x03, 0x00 }));
                // Nozzle Check
                wr.Write(HpCommands.MakeHpCmd("FM", new byte[] { 0x00, 0x00 }));

                wr.Write(HpCommands.TerminateRemoteMode);

                // 1BGF
                wr.Write(HpCommands.Switch2GraphicsMode);

                // Scan settings
                wr.Write(HpCommands.MakeHpCmd(new byte[] { 0x1B, 0x28, 0x55 }, // Horizontal - Vertical - Unit
                                              new byte[] { 0x02, 0x02, 0x02, 0x60, 0x09 }));
                // Written as raw bytes with no length field added, unlike the framed commands
                // around it.
                wr.Write(new byte[] { 0x1B, 0x55, 0x00 });

                // Overcoating region
                wr.Write(HpCommands.MakeHpCmd(new byte[] { 0x1B, 0x28, 0x43 }, // Left - Right - Top - Bottom
                                              new byte[] { 0x0F, 0x00, 0x00, 0x00 }));

                // Irrelevant
                wr.Write(HpCommands.MakeHpCmd(new byte[] { 0x1B, 0x28, 0x63 }, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }));
                wr.Write(HpCommands.MakeHpCmd(new byte[] { 0x1B, 0x28, 0x4B }, new byte[] { 0x00, 0x02 }));
                wr.Write(HpCommands.MakeHpCmd(new byte[] { 0x1B, 0x28, 0x69 }, new byte[] { 0x01 }));
                wr.Write(HpCommands.MakeHpCmd(new byte[] { 0x1B, 0x28, 0x6D }, new byte[] { 0x70, 0x00, 0x00, 0x00 }));
                wr.Write(HpCommands.MakeHpCmd(new byte[] { 0x1B, 0x28, 0x65 }, new byte[] { 0x00, 0x15 }));
                wr.Write(HpCommands.MakeHpCmd(new byte[] { 0x1B, 0x28, 0x44 }, new byte[] { 0x60, 0x09, 0x02, 0x02 }));
                wr.Write(HpCommands.MakeHpCmd(new byte[] { 0x1B, 0x28, 0x53 }, new byte[] { 0x0F, 0x00, 0x00, 0x00, 0x0F, 0x00, 0x00, 0x00 }));
                wr.Write(new byte[] { 0x1B, 0x28, 0x76, 0x04, 0x00, 0x01, 0x00, 0x00, 0x00 });

                //Scan command  - ESC(-0004$
                wr.Write(new byte[] { 0x1B, 0x28, 0x24, 0x04, 0x00, 0x00, 0x00, 0x00, 0x00 });

                // Raster
                wr.Write(new byte[] { 0x1B, 0x69, 0x00, 0x01, 0x02, 0x03, 0x00, 0x01, 0x00, 0xFE, 0x00, 0x0D });

                // The form feed and Initialize close the graphics part. From StartRemoteMode on,
                // the closing sequence matches the end of HpCommands.GetCmdBytes.
                wr.Write(HpCommands.FF);
                wr.Write(HpCommands.Initialize);

                wr.Write(HpCommands.StartRemoteMode);
                wr.Write(HpCommands.LoadDefaultValues);
                wr.Write(HpCommands.JobEnd);
                wr.Write(HpCommands.TerminateRemoteMode);

                wr.Write(HpCommands.Initialize);

                return stream.ToArray();
            }
        }
    }
}
