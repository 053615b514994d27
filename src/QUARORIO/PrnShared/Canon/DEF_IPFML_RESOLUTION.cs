using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Canon
{
    /// <summary>
    /// A resolution entry of the native Canon media library (IPFML): input resolution, bit depth,
    /// output resolution and output colours, each a code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEF_IPFML_RESOLUTION
    {
        public ushort Resolution;
        public ushort Bits;
        public ushort OutputReso;
        public ushort OutputColors;
    }
}
