/*
 * Holds fixed byte sequences for an HP printer's remote-command protocol and builds command
 * packets and whole command jobs from them. MakeHpCmd frames a value as the command bytes, then a
 * little-endian length, then the value. Its string and list overloads convert or join their input
 * and then call the byte-array form. GetResetSequence and GetCmdBytes write the static sequences
 * in a fixed order through a BinaryWriter over a MemoryStream and return the bytes. All members
 * are static. The readonly fields only fix the array references, so writing into one of these
 * arrays changes it for every later caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace QUARORIO.PrnService.Driver.HP
{
    public class HpCommands
    {
        // Control codes
        public static readonly int DC1BlockSize = 0x4000;
        public static readonly byte DC1 = 0x11;
        public static readonly byte[] ExitPacketMode = { 0x00, 0x00, 0x00, 0x1B, 0x01, 0x40, 0x45, 0x4A, 0x4C, 0x20, 0x31, 0x32, 0x38, 0x34, 0x2E, 0x34, 0x0A, 0x40, 0x45, 0x4A, 0x4C, 0x20, 0x20, 0x20, 0x20, 0x20, 0x0A };
        public static readonly byte[] CRLF = { 0x0d, 0x0a };
        public static readonly byte[] FF = { 0x0c };
        public static readonly byte[] Initialize = { 0x1b, 0x40 };
        public static readonly byte[] StartRemoteMode = { 0x1b, 0x28, 0x52, 0x08, 0x00, 0x00, 0x52, 0x45, 0x4d, 0x4f, 0x54, 0x45, 0x31 };
        public static readonly byte[] TerminateRemoteMode = { 0x1b, 0x00, 0x00, 0x00 };
        public static readonly byte[] Switch2GraphicsMode = { 0x1b, 0x28, 0x47, 0x01, 0x00, 0x01 };
        public static readonly byte[] JobStartEmptyName = { 0x4a, 0x53, 0x04, 0x00, 0x00, 0x00, 0x00, 0x00 };
        public static readonly byte[] JobEnd = { 0x4a, 0x45, 0x01, 0x00, 0x00 };
        public static readonly byte[] LoadDefaultValues = { 0x4C, 0x44, 0x00, 0x00 };

        // Raster configuration commands
        public static readonly byte[] JsHeader = { 0x4a, 0x53 }; // Start of Job info data 
        public static readonly byte[] JhHeader = { 0x4a, 0x48 }; // Start of Hardwarecolor mixing data 
        public static readonly byte[] JuHeader = { 0x4a, 0x55 }; // Start of The unit of measure data 
        public static readonly byte[] HdHeader = { 0x48, 0x44 }; // Start of Description of the receiving data 

        //Maintenance
        public static readonly byte[] SetAutoCut = { 0x41, 0x43, 0x02, 0x00, 0x00, 0x01 };
        public static readonly byte[] ResetAutoCut = { 0x41, 0x43, 0x02, 0x00, 0x00, 0x00 };
        public static readonly byte[] SetACPaperSaving = { 0x41, 0x43, 0x02, 0x00, 0x00, 0x41 };

        /// <summary>
        /// Returns a short job that leaves packet mode, initializes, and then loads default values
        /// inside a StartRemoteMode/TerminateRemoteMode bracket.
        /// </summary>
        public static byte[] GetResetSequence()
        {
            using (var stream = new MemoryStream())
            using (var wr = new BinaryWriter(stream))
            {
                wr.Write(ExitPacketMode);
                wr.Write(Initialize);
                wr.Write(StartRemoteMode);
                wr.Write(LoadDefaultValues);
                wr.Write(TerminateRemoteMode);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The packet is the command bytes, then the low lengthSize bytes of value.Length in
        /// little-endian order, then value. Example: "AC" with value {0x00,0x01} and the default
        /// lengthSize 2 gives 0x41,0x43,0x02,0x00,0x00,0x01. Lengths that need more than lengthSize
        /// bytes keep only their low bytes. A 70000-byte value (0x11170) with lengthSize 2 gets the
        /// length bytes 0x70,0x11.
        /// </summary>
        public static byte[] MakeHpCmd(byte[] command, byte[] value, int lengthSize = 2)
        {
            // lengthSize must be between 1 and 4 
            if (lengthSize <= 0 || lengthSize > 4)
            {
                // The exception is a bare Exception with no message. The upper bound is 4 because
                // BitConverter.GetBytes(int) returns exactly four bytes, and the loop below
                // indexes into them.
                throw new System.Exception();
            }
            
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter bw = new BinaryWriter(stream))
            {
                bw.Write(command);

                // GetBytes returns host byte order. On a big-endian host the reversal makes temp
                // little-endian, so temp[0] is the low byte on every host.
                byte[] temp = BitConverter.GetBytes(value.Length);

                //OS endianness
                if (BitConverter.IsLittleEndian == false)
                    Array.Reverse(temp);

                for (int ix = 0; ix < lengthSize; ix++)
                    bw.Write(temp[ix]);
                
                bw.Write(value);

                return stream.ToArray();
            }
        }

        public static byte[] MakeHpCmd(String command, byte[] value, int lengthSize = 2)
        {
            //array version is the fastest, string version is just for convenience
            return MakeHpCmd(Encoding.ASCII.GetBytes(command), value, lengthSize);
        }

        /// <summary>
        /// Joins all values in list order into one buffer and frames it once, so the length field
        /// covers the combined size. Example: {0x01} and {0x02,0x03} give length 3. An empty list
        /// gives a zero length and no value bytes.
        /// </summary>
        public static byte[] MakeHpCmd(byte[] command, List<byte[]> values, int lengthSize = 2)
        {
            int totalValueLength = 0;
            for (int ix = 0; ix < values.Count; ix++)
                totalValueLength += values[ix].Length;
            
            byte[] newValue = new byte[totalValueLength];
            
            int curIndex = 0;
            for (int ix = 0; ix < values.Count; ix++)
            {
                Buffer.BlockCopy(values[ix], 0, newValue, curIndex, values[ix].Length);
                curIndex += values[ix].Length;
            }

            // uses MakeHpCmd(byte[] command, byte[]value, int lengthSize) 
            return MakeHpCmd(command, newValue, lengthSize);
        }

        public static byte[] MakeHpCmd(string command, List<byte[]> values, int lengthSize = 2)
        {
            return MakeHpCmd(Encoding.ASCII.GetBytes(command), values, lengthSize);
        }

        /// <summary>
        /// Wraps one command in a complete job made of two remote-mode blocks. The first block
        /// starts the job, optionally sets auto cut, and sends the command. After a reset and a
        /// form feed, the second block loads defaults and ends the job. Each block is closed by
        /// TerminateRemoteMode followed by Initialize.
        /// </summary>
        public static byte[] GetCmdBytes(byte[] command, bool cut = true)
        {
            using (var memStream = new MemoryStream())
            using (var stream = new BinaryWriter(memStream))
            {
                // Exist Packet mode
                stream.Write(ExitPacketMode);

                // PJL - Command Level - Echo
                stream.Write(Initialize);

                // EscE - Reset
                stream.Write(Initialize);

                // ESC(RESTARTREMOTE, ESC0000 - Starting the Remote Command Mode
                stream.Write(StartRemoteMode);

                // JS - Start Job Command
                stream.Write(JobStartEmptyName);

                // When cut is false, auto cut is reset and paper-saving auto cut is set before the
                // command, inside the same job. When cut is true, no auto-cut command is written
                // at all.
                if (!cut)
                {
                    stream.Write(ResetAutoCut);
                    stream.Write(SetACPaperSaving);
                }

                //PP - Printer Command - Clean Nozzles
                stream.Write(command);

                // ESC00000 - Terminate Remote Command Mode
                stream.Write(TerminateRemoteMode);

                // EscE  - Reset
                stream.Write(Initialize);
                stream.Write(FF);

                // ESC(RESTARTREMOTE, ESC0000 - Starting the Remote Command Mode
                stream.Write(StartRemoteMode);
                // Defaults are loaded before JobEnd, inside the same remote block.
                stream.Write(LoadDefaultValues);

                // JE - End of Job
                stream.Write(JobEnd);

                // ESC00000 - Terminate Remote Command Mode
                stream.Write(TerminateRemoteMode);

                // EscE - Reset
                stream.Write(Initialize);

                return memStream.ToArray();
            }
        }
    }
}
