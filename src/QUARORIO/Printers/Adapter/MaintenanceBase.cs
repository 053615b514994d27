/*
 * Maintenance service for an adapter that holds clean-head and nozzle-test frequencies, clamping
 * negative values to zero. The adapter is kept and also passed to the base class, and ToString
 * returns the localized display name.
 */
using System;

using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.Printers.Adapter
{

    class MaintenanceBase : PrinterMaintenanceBase, INozzleTestJobCountable
    {
        /// <summary>
        /// Same adapter as given to the base constructor, kept for subclasses.
        /// </summary>
        protected AdapterBase _adapter;

        private int _cleanHeadFrequency;
        private int _nozzleTestFrequency;

        public MaintenanceBase(AdapterBase adapter)
            : base(adapter)
        {
            _adapter = adapter;
        }

        public override string ToString()
        {
            //Maintenance Services
            return Resources.MaintenanceServices;
        }

        #region IPrinterWideOptions memebers
        public int CleanHeadFrequency
        {
            get { return _cleanHeadFrequency; }
            // Negative input is stored as zero; for example, -3 becomes 0.
            set { _cleanHeadFrequency = value < 0 ? 0 : value; }
        }

        public string NozzleTest
        {
            get {throw new Exception("The method or operation is not implemented.");}
            set { throw new Exception ("The method or operation is not implemented."); }
        }

        public int NozzleTestFrequency
        {
            get { return _nozzleTestFrequency; }
            set { _nozzleTestFrequency = value < 0 ? 0 : value; }
        }

        #endregion
    }
}
