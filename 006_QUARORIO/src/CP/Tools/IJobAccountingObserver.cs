using System.Runtime.InteropServices;
using Cyotek.GDI.Transformation;
using Cyotek.Windows.Forms;
using QUARORIO.CP.ProductInfo;
using QUARORIO.CP.Tools.DesignSpecification;
using MX.Main.Provider;
using QUARORIO.EvalCharacterizationCaliTools;
using QUARORIO.CP.Logger;
using BraraNex;
using QUARORIO.CP.AppNews;
using QUARORIO.CP.Processing;

namespace QUARORIO.CP.Tools
{
    [ComVisible(false)]
    public delegate void JobAccountingDataAvailableDelegate();

    /// <summary>
    /// Kept hidden from COM, like the delegate above.
    /// </summary>
    [ComVisible(false)]
    public interface IJobAccountingObserver
    {
        /// <summary>
        /// Register starts observing; pair it with Unregister.
        /// </summary>
        void Register();

        void Unregister();
        void WriteJobAccounting2DB();
    }
}
