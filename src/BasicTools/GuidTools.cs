using System;

namespace BasicTools
{
    /// <summary>
    /// Contains methods to work with <see cref="System.Guid"/>
    /// </summary>
    public static class GuidTools
    {
        /// <summary>
        /// Creates a new <see cref="System.Guid"/> by using the byte arrays from the given ones and combining these.
        /// </summary>
        /// <param name="guid1">First guid to use the byte array from.</param>
        /// <param name="guid2">Second guid to use the byte array from.</param>
        /// <returns></returns>
        public static Guid CreateGuid(Guid guid1, Guid guid2)
        {
            // XOR of the 16 bytes of each GUID; the result does not depend on argument order, and
            // equal inputs give an all-zero GUID.
            byte[] retVal = new byte[16];

            byte[] g1 = guid1.ToByteArray();
            byte[] g2 = guid2.ToByteArray();

            for (int i = 0; i < 16; i++)
            {
                // Example: bytes 0x0F and 0xF0 combine to 0xFF.
                retVal[i] = (byte)(g1[i] ^ g2[i]);
            }

            return new Guid(retVal);
        }
    }
}
