/*
 * Describes which maintenance actions a printer model offers, once for the SCPx300 namespace and
 * once for the SCPx500 namespace. A static array, built when the class is first used, holds one
 * AvailableMaintenance entry for each of its namespace's three maintenance action types. Every
 * EpMaintenance instance hands out that same array and those same entries, and the named
 * properties pick entries by fixed index, so they depend on the array's order.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Epson.SCPx300.Capabilities
{
    /// <summary>
    /// serialized on server
    /// </summary>
    public class EpMaintenance : ICapMaintenance {
        #region static member 
        /// <summary>
        /// By now all supported commands are known.
        /// </summary>
        protected static readonly ICapAvailableMaintenance[] s_availableMaintenance = new ICapAvailableMaintenance[] 
            { new AvailableMaintenance(typeof(EpMaintenanceHeadClean)) 
            , new AvailableMaintenance(typeof(EpMaintenanceNozzleCheck)) 
            , new AvailableMaintenance(typeof(EpMaintenanceAutoNozzleCheck)) 
            };
        #endregion
        #region IcapMaintenance Members
        public bool IsExecutable(IcpMaintenance cpMaintenanceJob)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the static array itself rather than a copy, so every instance and every caller
        /// share one array and its entries.
        /// </summary>
        public ICapAvailableMaintenance[] AvailableMaintenance
        {
            get { return s_availableMaintenance; }
        }

        /// <summary>
        /// Indexes 0, 1 and 2 follow the order of the array initializer (head clean, nozzle check,
        /// auto nozzle check); inserting or reordering entries there changes what these three
        /// properties return.
        /// </summary>
        public ICapAvailableMaintenance HeadClean
        {
            get { return s_availableMaintenance[0]; }
        }
        
        public ICapAvailableMaintenance NozzleCheck
        {
            get { return s_availableMaintenance[1]; }
        }

        public ICapAvailableMaintenance AutoNozzleCheck
        {
            get { return s_availableMaintenance[2]; }
        }

        #endregion
    }
}

namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
    /// <summary>
    /// serialized on server
    /// </summary>
    public class EpMaintenance : ICapMaintenance {
        #region static member 
        /// <summary>
        /// By now all supported commands are known.
        /// </summary>
        protected static readonly ICapAvailableMaintenance[] s_availableMaintenance = new ICapAvailableMaintenance[] 
            { new AvailableMaintenance(typeof(EpMaintenanceHeadClean)) 
            , new AvailableMaintenance(typeof(EpMaintenanceNozzleCheck)) 
            , new AvailableMaintenance(typeof(EpMaintenanceAutoNozzleCheck)) 
            };
        #endregion
        #region IcapMaintenance Members
        public bool IsExecutable(IcpMaintenance cpMaintenanceJob)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Same contract as the SCPx300 class: these entries wrap the SCPx500 action types, and the
        /// index order of the properties below must match the initializer.
        /// </summary>
        public ICapAvailableMaintenance[] AvailableMaintenance
        {
            get { return s_availableMaintenance; }
        }

        public ICapAvailableMaintenance HeadClean
        {
            get { return s_availableMaintenance[0]; }
        }
        
        public ICapAvailableMaintenance NozzleCheck
        {
            get { return s_availableMaintenance[1]; }
        }

        public ICapAvailableMaintenance AutoNozzleCheck
        {
            get { return s_availableMaintenance[2]; }
        }

        #endregion
    }
}
