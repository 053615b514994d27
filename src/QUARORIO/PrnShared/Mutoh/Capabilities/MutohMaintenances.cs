/*
 * Defines head-clean maintenance actions. The base class carries a clean mode and a description.
 * The A and B subclasses fix both values in parameterless constructors, so each type can be
 * created from its Type alone.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    public class MutohMaintenanceHeadClean : CpActionBase, IcpMaintenance, IHeadClean
    {
        private HeadCleanModeEnum _headCleanMode;
        private string _description = "ALL";

        /// <summary>
        /// The parameterless form cleans all heads and is described as "ALL".
        /// </summary>
        public MutohMaintenanceHeadClean() : this(HeadCleanModeEnum.AllHeads, "ALL") { }
        public MutohMaintenanceHeadClean(HeadCleanModeEnum headCleanMode, string description)
        {
            _headCleanMode = headCleanMode;
            _description = description;
        }

        public HeadCleanModeEnum Mode
        {
            get { return _headCleanMode; }
        }

        public string Description
        {
            get { return _description; }
        }
    }

    /// <summary>
    /// Cleans head A only; the mode and the "A" description are fixed.
    /// </summary>
    public class MutohMaintenanceHeadCleanA : MutohMaintenanceHeadClean
    {
        public MutohMaintenanceHeadCleanA()
            : base(HeadCleanModeEnum.HeadA, "A")
        {
        }
    }
    /// <summary>
    /// Cleans head B only; the mode and the "B" description are fixed.
    /// </summary>
    public class MutohMaintenanceHeadCleanB : MutohMaintenanceHeadClean
    {
        public MutohMaintenanceHeadCleanB()
            : base(HeadCleanModeEnum.HeadB, "B")
        {
        }
    }


}
