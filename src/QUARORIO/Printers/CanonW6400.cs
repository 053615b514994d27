/*
 * Declares a printer model whose only connection option is a print-queue connection. The
 * connection list is built lazily on the first request and then reused.
 */
using System.Collections.Generic;

using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using BasicTools;
using System.Windows.Forms;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("Canon W6400", ResourceType = typeof(Localized.Resources.Properties.Resources), SearchValue = "CanonW6400")]
    [QUARORIOId("78F188E4-7EDE-4ff8-871E-F55506630C25")]
    [QUARORIOLicense(4505)]
    [QUARORIOImage("Canon_W6400")]
    public class CanonW6400 : QUARORIO.Printers.Canon.CanonWBase
    {
        #region members
        /// <summary>
        /// Stays null until the first GetConnectionList call, then keeps the same list for the
        /// object's lifetime.
        /// </summary>
        private List<IPrinterConnectionBase> _conList;

        #endregion
        #region functions

        public override List<IPrinterConnectionBase> GetConnectionList()
        {
            // provide all possible connections for this printer
            if (_conList == null)
            {
                _conList = new List<IPrinterConnectionBase>();
                _conList.Add(new PrinterSpoolerConnection());
                
                // CurrentConnection is set only when the list is first created; later calls return
                // the cached list and leave the current connection as it is.
                CurrentConnection = _conList[0]; // only one connection possible for CanonW 
            }
            return _conList;
        }

        #endregion
    }
}
