using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Canon
{
    /// <summary>
    /// A print quality and its resolution id as the native Canon media library (IPFML) lists them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEF_IPFML_QUALITY_RES
    {
        public ushort PrintQuality;
        public ushort ResolutionId;
    }
}
