/*
 * Defines the LEC-330, LEC-540 and LEC-640 printer models and the installed-printer types that
 * load them. RlModel is the common base: it serves static connection, option, status and
 * maintenance objects shared by all its instances and keeps the persistent state handed to it.
 * Each subclass only builds a new RlPrinting from its model name with the installed options. Each
 * installed-printer class names its model type and an extender type in its Initialization
 * attribute and asks DriverFactory for the model registered under its own type.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CPTypes.Printer;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Properties;
using QUARORIO.PrnShared.Roland.Capabilities;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;

namespace QUARORIO.PrnShared.Roland.VersaUV
{
    internal abstract class RlModel : IPrinterModel
    {
        /// <summary>
        /// The supported connections and options are static arrays returned as they are, so every
        /// caller shares these instances and a write into one would be seen by all models.
        /// </summary>
        private static readonly ICapConnection[] s_supportedConnections = 
        {
            ConnectionFactory.SpoolerConnection, ConnectionFactory.TcpConnection
        };

        private static readonly ICapOption[] s_supportedOptions = 
        {
            new RlInkSet()
        };
        
        private static readonly ICapStatusRequest s_statusRequest = new RlStatusRequest();
        private static readonly ICapCopyCreator s_copyCreator = new HostBasedCopyCreator();

        private static readonly ICapMaintenance s_maintenanceCapabilities = new RlMaintenance();

        public ICapConnection[] SupportedConnections
        {
            get { return s_supportedConnections; }
        }
        public ICapOption[] SupportedOptions
        {
            get { return s_supportedOptions; }
        }

        /// <summary>
        /// The same shared RlMaintenance is returned whatever connection or installed options are
        /// passed.
        /// </summary>
        public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }
        /// <summary>
        /// Measurement is not supported: this returns null for any arguments, so callers must check
        /// for it.
        /// </summary>
        public ICapMeasurement GetMeasurementCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return null;
        }
        public abstract ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed);
        public ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_statusRequest;
        }

        private IPrinterModelPersistentState _persistentState;
        /// <summary>
        /// The assignment's value is returned, so the caller gets back the state it passed.
        /// PersistentState is null until the first call, and each call replaces it.
        /// </summary>
        public IPrinterModelPersistentState MeetPersistentState(IPrinterModelPersistentState state)
        {
            return _persistentState = state;
        }
        public IPrinterModelPersistentState PersistentState
        {
            get { return _persistentState; }
        }
    }

    [Serializable]
    [Initialization("C3C313BE-DE3C-4dbd-B480-5E136E49E9E8", typeof(RlModel330),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.RlInstalledPrinterExtender+Extender")]
    public class RlModel330InstalledPrinter : RlInstalledPrinter
    {
        /// <summary>
        /// The cast throws InvalidCastException if the factory returns a model of another type for
        /// this key.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RlModel330)DriverFactory.ModelByInstalledPrinter(typeof(RlModel330InstalledPrinter));
        }
    }

    internal class RlModel330 : RlModel
    {
        private const string ModelNameConstStr = "LEC-330";

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // A new RlPrinting is built on each call, so earlier holders keep their installed
            // options.
            RlPrinting pr = new RlPrinting(ModelNameConstStr);
            pr.SetOption( installed);
            
            return pr;
        }
    }

    [Serializable]
    [Initialization("C3C3540C-28ED-46D7-8CA1-0949FF396394", typeof(RlModel540),
        "QUARORIO.PrnService.Driver.Roland.VersaUV.RlInstalledPrinterExtender+Extender")]
    public class RlModel540InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RlModel540)DriverFactory.ModelByInstalledPrinter(typeof(RlModel540InstalledPrinter));
        }
    }

    internal class RlModel540 : RlModel
    {
        private const string ModelNameConstStr = "LEC-540";

        /// <summary>
        /// Follows the same pattern as RlModel330: a new RlPrinting per call, with the installed
        /// options applied.
        /// </summary>
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            RlPrinting pr = new RlPrinting(ModelNameConstStr);
            pr.SetOption( installed);

            return pr;
        }
    }

    /// <summary>
    /// Unlike the 330 and 540 entries, the extender string here points into the LEJ namespace.
    /// </summary>
    [Serializable]
    [Initialization("C3C3640F-3F0D-4F80-9FA1-9E4B3399DAB4", typeof(RlModel640),
         "QUARORIO.PrnService.Driver.Roland.VersaUV.LEJ.RlInstalledPrinterExtender+Extender")]
    public class RlModel640InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            return (RlModel640)DriverFactory.ModelByInstalledPrinter(typeof(RlModel640InstalledPrinter));
        }
    }

    internal class RlModel640 : RlModel
    {
        private const string ModelNameConstStr = "LEC-640";

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // Like the other LEC models, options are written onto a new instance on each call.
            RlPrinting pr = new RlPrinting(ModelNameConstStr);
            pr.SetOption( installed);

            return pr;
        }
    }
}
