/*
 * Lists the head-cleaning maintenance a Roland printer offers as one static, ordered array of
 * three entries, each wrapping a maintenance type. The list property returns the whole array, and
 * each named property returns one entry by its position in it.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.Roland.Capabilities
{
    class RlMaintenance : ICapMaintenance
    {

        #region ICapMaintenance Members

        public bool IsExecutable(IcpMaintenance cpMaintenanceJob)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region members

        /// <summary>
        /// The accessors below depend on this order: index 0 serves HeadCleanAll, 1 serves
        /// HeadCleanA and 2 serves HeadCleanB, so inserting or reordering entries changes what they
        /// return.
        /// </summary>
        static readonly ICapAvailableMaintenance[] s_availableMaintenance = new ICapAvailableMaintenance[]
        {
            new AvailableMaintenance(typeof (RlMaintenanceHeadClean)),
            new AvailableMaintenance(typeof (RlMaintenanceHeadCleanA)),
            new AvailableMaintenance(typeof (RlMaintenanceHeadCleanB)),
        };

        /// <summary>
        /// Returns the static array itself, so every instance and caller shares the same three
        /// entries.
        /// </summary>
        public ICapAvailableMaintenance[] AvailableMaintenance
        {
            get { return s_availableMaintenance; }
        }

        public ICapAvailableMaintenance HeadCleanAll
        {
            get
            {
                return s_availableMaintenance[0];
            }
        }
        public ICapAvailableMaintenance HeadCleanA
        {
            get
            {
                return s_availableMaintenance[1];
            }
        }
        public ICapAvailableMaintenance HeadCleanB
        {
            get
            {
                return s_availableMaintenance[2];
            }
        }

        #endregion
    }
}
