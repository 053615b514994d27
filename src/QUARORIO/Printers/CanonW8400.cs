/*
 * Declares a printer model that offers just one print-queue connection, created lazily the first
 * time the connection list is asked for.
 */
using System.Collections.Generic;

using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using BasicTools;
using System.Windows.Forms;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("Canon W8400", ResourceType = typeof(Localized.Resources.Properties.Resources), SearchValue = "CanonW8400")]
    [QUARORIOId("B57DC9EB-7309-4bcb-8C60-3E853576ADD6")]
    [QUARORIOLicense(4506)]
    [QUARORIOImage("Canon_W8400")]
    public class CanonW8400 : QUARORIO.Printers.Canon.CanonWBase
    {
        #region members
        /// <summary>
        /// Null until GetConnectionList first runs; after that the same list is returned on every
        /// call.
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

                // Runs only while the list is being created, so later calls never reset
                // CurrentConnection.
                CurrentConnection = _conList[0]; // only one connection possible for CanonW 
            }
            return _conList;
        }

        #endregion
    }
}
