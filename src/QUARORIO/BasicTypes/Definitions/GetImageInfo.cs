using System;

namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// The "image info" request to the RIP engine: an ImageInfo XML names it by this id in its
    /// UCPID element, as a JobXML names the job request by its own.
    /// </summary>
    public static class GetImageInfo
    {
        private static readonly Guid s_ucpid = new Guid("{F209FDAE-E468-4CA7-A93A-82BD324DF7FD}");

        public static Guid UCPID_ImageInfo()
        {
            return s_ucpid;
        }
    }
}
