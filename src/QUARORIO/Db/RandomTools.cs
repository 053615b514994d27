/*
 * Folds a Guid into an int seed: each run of four bytes is XORed into one byte and the four
 * results are packed from the high byte down.
 */
using BT = QUARORIO.BasicTools;

using System;

namespace QUARORIO.Db
{
    internal static class RandomTools
    {
        public static int SeedFromGuid(Guid g)
        {
            var bytesInGuid = g.ToByteArray();

            if (bytesInGuid.Length != 16)
            {
                throw new InvalidOperationException();
            }

            // A top byte of 0x80 or above sets the sign bit, so seeds can be negative.
            return (bytesInGuid[0] ^ bytesInGuid[1] ^ bytesInGuid[2] ^ bytesInGuid[3]) << 24 |
                    (bytesInGuid[4] ^ bytesInGuid[5] ^ bytesInGuid[6] ^ bytesInGuid[7]) << 16 |
                    (bytesInGuid[8] ^ bytesInGuid[9] ^ bytesInGuid[10] ^ bytesInGuid[11]) << 8 |
                    (bytesInGuid[12] ^ bytesInGuid[13] ^ bytesInGuid[14] ^ bytesInGuid[15]);
        }
    }
}
