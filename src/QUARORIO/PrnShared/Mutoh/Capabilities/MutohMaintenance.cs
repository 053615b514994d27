using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    /// <summary>
    /// Exposes the maintenance actions available on Mutoh printers. A static array shared by every
    /// instance holds three AvailableMaintenance entries, each wrapping a head-clean action type.
    /// The named properties return fixed indexes of that array.
    /// </summary>
    class MutohMaintenance : ICapMaintenance
    {
        public bool IsExecutable(IcpMaintenance cpMaintenanceJob)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        public ICapAvailableMaintenance[] AvailableMaintenance
        {
            get { return s_availableMaintenance; }
        }

        /// <summary>
        /// Index 0 wraps the all-heads clean, 1 wraps head A and 2 wraps head B.
        /// </summary>
        public ICapAvailableMaintenance HeadCleanAll
        {
            get { return s_availableMaintenance[0]; }
        }
        public ICapAvailableMaintenance HeadCleanA
        {
            get { return s_availableMaintenance[1]; }
        }
        public ICapAvailableMaintenance HeadCleanB
        {
            get { return s_availableMaintenance[2]; }
        }

        /// <summary>
        /// The array order fixes what the three named properties return, so reordering the entries
        /// changes their meaning.
        /// </summary>
        private static readonly ICapAvailableMaintenance[] s_availableMaintenance =
            new ICapAvailableMaintenance[]
                {
                    new AvailableMaintenance(typeof ( MutohMaintenanceHeadClean)),
                    new AvailableMaintenance( typeof ( MutohMaintenanceHeadCleanA)),
                    new AvailableMaintenance( typeof ( MutohMaintenanceHeadCleanB)),
                };
    }
}
