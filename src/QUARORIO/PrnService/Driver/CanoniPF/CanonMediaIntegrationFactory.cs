using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /**
    * \class   CanonMediaIntegrationFactory
    *
    * \brief   Canon media integration factory.
    */
    public class CanonMediaIntegrationFactory
    {
        /// <summary>
        /// Created once at type load and never released; the same instance is handed out for the
        /// offline case.
        /// </summary>
        private static ICanonMediaIntegration _inst0 = new CanonMediaIntegrationEmpty();
        private static ICanonMediaIntegration _inst1 = null;
        private static ICanonMediaIntegration _inst2 = null;

        /// <summary>
        /// Retrieves the single instance to use when printer is offline.
        /// </summary>
        /// <returns>
        /// The instance that can be used when the printer is offline or no license file 
        /// containing Canon MediaInformation API portion is available.
        /// </returns>
        public static ICanonMediaIntegration GetInstance0() { return _inst0; }

        /// <summary>
        /// Retrieves the CanonMediaIntegration1-instance to use with the printer at 
        /// the specified IP address. The first invokation returns a new instance, subsequent 
        /// invokations return the same instance until ReleaseInstance1 (or ReleaseInstance2) 
        /// are called.
        /// </summary>
        /// <param name="ipAdress">
        /// The IP address of the printer to communicate with.
        /// </param>
        /// <returns>
        /// Proper Canon MediaInformation API wrapper instance (CanonMediaIntegration1).
        /// </returns>
        public static ICanonMediaIntegration GetInstance1(string name, string ipAdress)
        {
            // Lazy creation: only the first call uses name and ipAdress; later calls return the
            // cached instance and ignore their arguments until the instance is released.
            if (_inst1 == null)
            {
                _inst1 = new CanonMediaIntegration1(name, ipAdress);
            }
            return _inst1;
        }

        /// <summary>
        /// Retrieves the CanonMediaIntegration2-instance to use with the printer at 
        /// the specified IP address. The first invokation returns a new instance, subsequent 
        /// invokations return the same instance until ReleaseInstance1 (or ReleaseInstance2) 
        /// are called.
        /// </summary>
        /// <param name="ipAdress">
        /// The IP address of the printer to communicate with.
        /// </param>
        /// <returns>
        /// Proper Canon MediaInformation API wrapper instance (CanonMediaIntegration2).
        /// </returns>
        public static ICanonMediaIntegration GetInstance2(string name, string ipAdress) {
            if (_inst1 == null)
            {
                _inst1 = new CanonMediaIntegration2(name, ipAdress);
            }
            return _inst1;
        }
        
        /// <summary>
        /// Releases the instance currently used for Canon connectivity. Subsequent calls 
        /// to GetInstance1 may return a new one, depending on the import settings.
        /// </summary>
        public static void ReleaseInstance1() {
            // Read into a local so the field is cleared only after Dispose, and a null field is
            // skipped.
            ICanonMediaIntegration tmp = _inst1;
            if (tmp != null)
            {
                tmp.Dispose();
            }
            // Cleared even if nothing was held, so the next GetInstance call builds a new
            // instance.
            _inst1 = null;
        }

        /// <summary>
        /// Releases the instance currently used for Canon connectivity. Subsequent calls 
        /// to GetInstance2 may return a new one, depending on the import settings.
        /// </summary>
        public static void ReleaseInstance2() {
            // Same pattern as ReleaseInstance1, but for the second field.
            ICanonMediaIntegration tmp = _inst2;
            if (tmp != null)
            {
                tmp.Dispose();
            }
            _inst2 = null;
        }
    }
}
