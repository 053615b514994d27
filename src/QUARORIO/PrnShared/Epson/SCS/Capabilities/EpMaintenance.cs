/*
 * Describes the maintenance actions an Epson printer offers: a static array of ten
 * AvailableMaintenance entries, each wrapping one action type, plus named properties that return
 * entries by fixed position. The action classes are empty types built on CpActionBase and
 * IcpMaintenance, except EpDashboardWriteIcc, which carries a slot number, a print-mode index and
 * a profile directory. Because the array is static, every EpMaintenance instance hands out the
 * same entry objects.
 */
namespace QUARORIO.PrnShared.Epson.SCS.Capabilities
{
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.PrnShared.Common.Capabilities;
    using QUARORIO.PrnShared.Common.CpAction;

    public class EpMaintenance : ICapMaintenance
    {
        //************************************************************************************************************
        #region Data Members

        protected static readonly ICapAvailableMaintenance[] s_availableMaintenance = 
        {    
            new AvailableMaintenance(typeof(EpMaintenanceHeadClean)),
            new AvailableMaintenance(typeof(EpMaintenanceHeadCleanMedium)),
            new AvailableMaintenance(typeof(EpMaintenanceHeadCleanStrong)),
            new AvailableMaintenance(typeof(EpMaintenanceInkCirculation)),
            new AvailableMaintenance(typeof(EpMaintenanceNozzleCheck)),
            new AvailableMaintenance(typeof(EpMaintenanceAutoNozzleCheck)),
            new AvailableMaintenance(typeof(EpMaintenanceMediaFeedAmountAdjustment)),
            new AvailableMaintenance(typeof(EpMaintenancePreHeating)),
            new AvailableMaintenance(typeof(EpDashboardWriteIcc)),
            new AvailableMaintenance(typeof(EpMaintenanceHeadClean9100)),
        };

        #endregion

        #region ICapMaintenance Members
        public bool IsExecutable(IcpMaintenance cpMaintenanceJob)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the static array itself rather than a copy, so a caller that writes into it
        /// changes what every instance and every index property below returns.
        /// </summary>
        public ICapAvailableMaintenance[] AvailableMaintenance
        {
            get
            {
                return s_availableMaintenance;
            }
        }

        /// <summary>
        /// Each named property reads a fixed index into s_availableMaintenance, so inserting,
        /// removing or reordering array entries shifts the result of every later property; adding
        /// an entry at the front, for example, would make HeadClean return the new entry.
        /// </summary>
        public ICapAvailableMaintenance HeadClean
        {
            get
            {
                return s_availableMaintenance[0];
            }
        }

        public ICapAvailableMaintenance HeadCleanMedium
        {
            get
            {
                return s_availableMaintenance[1];
            }
        }

        public ICapAvailableMaintenance HeadCleanStrong
        {
            get
            {
                return s_availableMaintenance[2];
            }
        }

        public ICapAvailableMaintenance InkCirculation
        {
            get
            {
                return s_availableMaintenance[3];
            }
        }

        public ICapAvailableMaintenance NozzleCheck
        {
            get
            {
                return s_availableMaintenance[4];
            }
        }

        public ICapAvailableMaintenance AutoNozzleCheck
        {
            get
            {
                return s_availableMaintenance[5];
            }
        }

        public ICapAvailableMaintenance MediaFeedAmountAdjustment
        {
            get
            {
                return s_availableMaintenance[6];
            }
        }

        public ICapAvailableMaintenance PreHeating
        {
            get
            {
                return s_availableMaintenance[7];
            }
        }

        /// <summary>
        /// Index 8 is the EpDashboardWriteIcc entry, the only action type here that has parameters
        /// of its own.
        /// </summary>
        public ICapAvailableMaintenance WriteIcc
        {
            get
            {
                return s_availableMaintenance[8];
            }
        }

        /// <summary>
        /// Index 9 is the last array entry; its position in the array decides the index, not the
        /// order in which the action classes are declared below.
        /// </summary>
        public ICapAvailableMaintenance HeadClean9100
        {
            get
            {
                return s_availableMaintenance[9];
            }
        }
        #endregion
    }

    /// <summary>
    /// The plain action classes add no members; they differ only by type, and that type is what
    /// each AvailableMaintenance entry above records.
    /// </summary>
    public class EpMaintenanceHeadClean : CpActionBase, IcpMaintenance { }

    public class EpMaintenanceHeadClean9100 : CpActionBase, IcpMaintenance { }

    public class EpMaintenanceHeadCleanMedium : CpActionBase, IcpMaintenance { }

    public class EpMaintenanceHeadCleanStrong : CpActionBase, IcpMaintenance { }

    public class EpMaintenanceInkCirculation : CpActionBase, IcpMaintenance { }

    public class EpMaintenanceNozzleCheck : CpActionBase, IcpMaintenance { }

    public class EpMaintenanceAutoNozzleCheck : CpActionBase, IcpMaintenance { }

    public class EpMaintenanceMediaFeedAmountAdjustment
        : CpActionBase, IcpMaintenance { }

    public class EpMaintenancePreHeating : CpActionBase, IcpMaintenance { }

    /// <summary>
    /// Parameters for writing an ICC profile; the three values are stored as given, with no range
    /// or path checks.
    /// </summary>
    public class EpDashboardWriteIcc : CpActionBase, IcpMaintenance
    {
        private int _slotNo;
        private int _pmi;
        /// <summary>
        /// Starts as an empty string rather than null, so reads before any assignment return a
        /// string.
        /// </summary>
        private string _profileDirectory = "";

        public int SlotNo
        {
            get
            {
                return _slotNo;
            }

            set
            {
                _slotNo = value;
            }
        }

        /// <summary>
        /// Backed by _pmi and accepts any int, including negative values.
        /// </summary>
        public int PrintModeIndex
        {
            get
            {
                return _pmi;
            }

            set
            {
                _pmi = value;
            }
        }

        public string ProfileDirectory
        {
            get
            {
                return _profileDirectory;
            }

            set
            {
                _profileDirectory = value;
            }
        }
    }
}
