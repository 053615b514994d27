using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;
using System.Runtime;

namespace QUARORIO.PrnService.Driver.HP
{
    /// <summary>
    /// Fixed byte widths for HP wrappers, the same values as the Epson base.
    /// </summary>
    public abstract class HpBaseManaged
    {
        #region OwnerInfo

        /// <summary>
        /// limitation do not alter items length
        /// </summary>
        public static int OwnerNameLen = 16;   // !!!
        /// <summary>
        /// limitation do not alter items length
        /// </summary>
        public static int HostNameLen = 16;    // !!!
        /// <summary>
        /// limitation do not alter items length
        /// </summary>
        public static int VendorNameLen = 40;  // !!!

        #endregion OwnerInfo

        #region DevInfo

        /// <summary>
        /// limitation do not alter items length
        /// </summary>
        public static int OsNameLen = 10;      // !!!
        /// <summary>
        /// limitation do not alter items length
        /// </summary>
        public static int MediaNameLen = 10;   // !!!

        #endregion DevInfo
    }
}
