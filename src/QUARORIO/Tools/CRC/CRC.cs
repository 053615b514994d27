using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Tools.CRC
{
    /// <summary>
    /// CRC-32 (reflected polynomial 0xEDB88320) over the low byte of each character. Callers start
    /// with uint.MaxValue and chain the result of one call into the next; no final XOR is applied.
    /// </summary>
    [ComVisible(false)]
    public static class CRC
    {
        private static readonly uint[] Table = CreateTable();

        private static uint[] CreateTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
                table[i] = crc;
            }
            return table;
        }

        public static uint GetCRCChecksum(uint initValue, char[] data, uint length)
        {
            uint crc = initValue;
            for (uint i = 0; i < length; i++)
            {
                crc = (crc >> 8) ^ Table[(crc ^ data[i]) & 0xFF];
            }
            return crc;
        }
    }
}
