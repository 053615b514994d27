/*
 * Pairs a printer model with a set of configured options, and answers capability queries by
 * handing those options to the model.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Common
{
    public class ConfiguredPrinter : IConfiguredPrinter
    {
        IPrinterModel _model;
        IEnumerable<ICapOption> _options;
        public ConfiguredPrinter(IPrinterModel model, IEnumerable<ICapOption> options)
        {
            _model = model;
            _options = options;
        }

        public IPrinterModel PrinterType { get => _model; }

        /// <summary>
        /// The setter replaces the options, so later capability calls use the new set.
        /// </summary>
        public IEnumerable<ICapOption> Options { get => _options; set => _options = value; }

        public virtual ICapPrinting GetPrintingCapabilities()
        {
            // Each getter passes null as the first argument and the current Options, so results
            // follow whatever set is assigned at call time.
            return PrinterType.GetPrintingCapabilities(null, Options);
        }
        public virtual ICapMaintenance GetMaintenanceCapabilities()
        {
            return PrinterType.GetMaintenanceCapabilities(null, Options);
        }
        public virtual ICapMeasurement GetMeasurementCapabilities()
        {
            return PrinterType.GetMeasurementCapabilities(null, Options);
        }
        public virtual ICapStatusRequest GetStatusRequestCapabilities()
        {
            return PrinterType.GetStatusRequestCapabilities(null, Options);
        }
    }
}
