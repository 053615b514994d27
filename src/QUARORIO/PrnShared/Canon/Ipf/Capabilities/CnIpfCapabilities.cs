/*
 * Supplies fixed descriptions of the status requests and maintenance actions a model supports,
 * plus the abstract CnModel base that hands them out. Each set is a static array of
 * AvailableStatusRequest or AvailableMaintenance wrappers around action types. The named
 * properties return fixed positions in that array, so the array order is part of the contract.
 * CnModel shares single static capability objects and connection lists across every model and
 * instance. Only the persistent state is per instance, and printing capabilities come from each
 * concrete subclass.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
    #region StatusRequest

    public class CnStatusRequestCapabilities : ICapStatusRequest
    {
        /// <summary>
        /// Order matters: InkStatus, PrinterStatus, PrinterInfo, PaperType and MITStatus read
        /// indexes 0 to 4, so inserting or reordering entries here shifts what each property
        /// returns.
        /// </summary>
        private static readonly ICapAvailableStatusRequest[] s_availableStatusRequest =
            new ICapAvailableStatusRequest[]
            {
                new AvailableStatusRequest(typeof(PrinterRequestInkSet)),
                new AvailableStatusRequest(typeof(PrinterRequestStatus)),
                new AvailableStatusRequest(typeof(PrinterRequestInfo)),
                new AvailableStatusRequest(typeof(PrinterRequestPaper)),
                new AvailableStatusRequest(typeof(CnMediaIntegrationRequest))
            };

        public bool IsExecutable(PrnShared.Api.CpAction.IcpStatusRequest cpStatusRequest)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ICapAvailableStatusRequest[] AvailableStatusRequest
        {
            get
            {
                return s_availableStatusRequest;
            }
        }

        public ICapAvailableStatusRequest InkStatus
        {
            get
            {
                return s_availableStatusRequest[0];
            }
        }

        public ICapAvailableStatusRequest PrinterStatus
        {
            get
            {
                return s_availableStatusRequest[1];
            }
        }

        public ICapAvailableStatusRequest PrinterInfo
        {
            get
            {
                return s_availableStatusRequest[2];
            }
        }

        public ICapAvailableStatusRequest PaperType
        {
            get
            {
                return s_availableStatusRequest[3];
            }
        }

        public ICapAvailableStatusRequest MITStatus
        {
            get
            {
                return s_availableStatusRequest[4];
            }
        }
    }
    #endregion

    #region Maintenance

    public class CanoniPF6000SMaintenanceCapabilities : ICapMaintenance
    {
        /// <summary>
        /// Protected so the derived maintenance set can reuse these same objects; HeadClean,
        /// HeadAlign, NozzleCheck and MediaFeedAmountAdjustment read indexes 0 to 3.
        /// </summary>
        protected static readonly ICapAvailableMaintenance[] s_availableMaintenance =
            new ICapAvailableMaintenance[]
            {
                new AvailableMaintenance(typeof(CnMaintenanceHeadClean)),
                new AvailableMaintenance(typeof(CnMaintenanceHeadAlign)),
                new AvailableMaintenance(typeof(CnMaintenanceNozzleCheck)),
                new AvailableMaintenance(typeof(CnMaintenanceMediaFeedAmountAdjustment))
            };

        public bool IsExecutable(PrnShared.Api.CpAction.IcpMaintenance cpMaintenanceJob)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Virtual so a derived set can return its longer array even when the object is reached
        /// through a CanoniPF6000SMaintenanceCapabilities reference.
        /// </summary>
        public virtual ICapAvailableMaintenance[] AvailableMaintenance
        {
            get
            {
                return s_availableMaintenance;
            }
        }

        public ICapAvailableMaintenance HeadClean
        {
            get
            {
                return s_availableMaintenance[0];
            }
        }

        public ICapAvailableMaintenance HeadAlign
        {
            get
            {
                return s_availableMaintenance[1];
            }
        }

        public ICapAvailableMaintenance NozzleCheck
        {
            get
            {
                return s_availableMaintenance[2];
            }
        }

        public ICapAvailableMaintenance MediaFeedAmountAdjustment
        {
            get
            {
                return s_availableMaintenance[3];
            }
        }
    }

    public class CanoniPFx400MaintenanceCapabilities : CanoniPF6000SMaintenanceCapabilities
    {
        /// <summary>
        /// Hides the base array with new rather than replacing it. The inherited index properties
        /// still read the base array, and they agree with this one because entries 0 to 3 here are
        /// the very same objects; Calibration is appended at index 4. Reading the base field here
        /// makes the base type initialize first.
        /// </summary>
        protected static new readonly ICapAvailableMaintenance[] s_availableMaintenance =
            new ICapAvailableMaintenance[]
            {
                CanoniPF6000SMaintenanceCapabilities.s_availableMaintenance[0],
                CanoniPF6000SMaintenanceCapabilities.s_availableMaintenance[1],
                CanoniPF6000SMaintenanceCapabilities.s_availableMaintenance[2],
                CanoniPF6000SMaintenanceCapabilities.s_availableMaintenance[3],
                new AvailableMaintenance(typeof(CnMaintenanceCalibration))
            };

        public override ICapAvailableMaintenance[] AvailableMaintenance
        {
            get
            {
                return s_availableMaintenance;
            }
        }

        /// <summary>
        /// Reads index 4 of this class's five-entry array; the base four-entry array has no such
        /// entry.
        /// </summary>
        public ICapAvailableMaintenance Calibration
        {
            get
            {
                return s_availableMaintenance[4];
            }
        }
    }

    #endregion

    internal abstract class CnModel : IPrinterModel
    {
        /// <summary>
        /// Static, so every model subclass reports the same spooler and TCP connections.
        /// </summary>
        private static readonly ICapConnection[] s_supportedConnections =
            new ICapConnection[]
            {
                ConnectionFactory.SpoolerConnection,
                ConnectionFactory.TcpConnection,
            };

        /// <summary>
        /// An empty array, so SupportedOptions returns zero entries rather than null.
        /// </summary>
        private static readonly ICapOption[] s_supportedOptions =
            new ICapOption[]
            {
            };

        /// <summary>
        /// Typed as the four-entry base set, so every CnModel subclass reports the same maintenance
        /// actions, without the Calibration entry that the derived set adds.
        /// </summary>
        private static readonly CanoniPF6000SMaintenanceCapabilities s_maintenanceCapabilities =
            new CanoniPF6000SMaintenanceCapabilities();

        /// <summary>
        /// The only per-instance state; it stays null until MeetPersistentState is called.
        /// </summary>
        private QUARORIO.CPTypes.Printer.IPrinterModelPersistentState _persistentState;

        private static readonly CnStatusRequestCapabilities s_statusRequestCapabilities =
            new CnStatusRequestCapabilities();

        public ICapConnection[] SupportedConnections
        {
            get
            {
                return s_supportedConnections;
            }
        }

        public ICapOption[] SupportedOptions
        {
            get
            {
                return s_supportedOptions;
            }
        }

        /// <summary>
        /// This explicit interface implementation and the public method below return the same
        /// object, and the public one exposes the concrete type. Neither consults the connection or
        /// the installed options.
        /// </summary>
        ICapMaintenance IPrinterModel.GetMaintenanceCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }

        public abstract ICapPrinting GetPrintingCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed);

        public ICapMeasurement GetMeasurementCapabilities(
           ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ICapStatusRequest GetStatusRequestCapabilities(
           ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            // Connection and installed options are not consulted; every model gets the same status
            // request set.
            return s_statusRequestCapabilities;
        }

        public CanoniPF6000SMaintenanceCapabilities GetMaintenanceCapabilities(
           ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }

        public ICapCopyCreator GetCopyCreatorCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
        {
            // Builds the printing capabilities through the subclass override on each call and
            // returns only their CopyCreator.
            return GetPrintingCapabilities(c, installed).CopyCreator;
        }

        public QUARORIO.CPTypes.Printer.IPrinterModelPersistentState MeetPersistentState(QUARORIO.CPTypes.Printer.IPrinterModelPersistentState state)
        {
            // Stores the given state as this model's state and returns it unchanged, so a caller
            // can assign and use it in one expression.
            return _persistentState = state;
        }

        public QUARORIO.CPTypes.Printer.IPrinterModelPersistentState PersistentState
        {
            get
            {
                return _persistentState;
            }
        }
    }
}
