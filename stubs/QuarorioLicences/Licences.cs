// Stand-in for the licence service client (QuarorioLicences) that the RIP service initialises
// before it starts. The licence service is not present here: this stand-in always refuses, so
// Init fails and the RIP service does not start.
using System;

namespace QuarorioLicences
{
    public static class Licences
    {
        /// <summary>
        /// Asks the licence service for the RIP service's licence; always refused.
        /// </summary>
        public static void Init()
        {
            throw new UnauthorizedAccessException("The licence service refused the licence: no licence is available.");
        }
    }
}
