/*
 * An action object, usable wherever CpActionBase and IcpMaintenance are expected, that carries
 * three settable values: a slot number, a print mode index and a profile directory.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Epson.SCP20500.Capabilities
{
    public class EpDashboardWriteIcc : CpActionBase, IcpMaintenance
    {
        #region variables

        private int _slotNo;
        private int _pmi;
        /// <summary>
        /// Starts as an empty string rather than null, so ProfileDirectory returns null only if
        /// null is assigned.
        /// </summary>
        private string _profileDirectory = "";

        #endregion

        #region public properties

        public int SlotNo { get { return _slotNo; } set { _slotNo = value; } }
        public int PrintModeIndex { get { return _pmi; } set { _pmi = value; } }
        public string ProfileDirectory { get { return _profileDirectory; } set { _profileDirectory = value; } }

        #endregion
    }
}
