using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Epson.SCP5300.Capabilities
{
	/// <summary>
	/// Epson specific Write Icc Maintenance
	/// </summary>
	public class EpDashboardWriteIcc : CpActionBase, IcpMaintenance
	{
        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        private string _profileDirectory = "";

		/// <summary>
		/// The output slot starts at 0.
		/// </summary>
		private int _slotNo;
		/// <summary>
		/// The output slot
		/// </summary>
		/// <remarks>default is 0</remarks>
		public int SlotNo
		{
			get { return _slotNo; }
			set { _slotNo = value; }
		}

		private int _pmi;
		/// <summary>
		/// The pmi value in the itrc4.txt cfg file
		/// </summary>
		public int PrintModeIndex
		{
			get { return _pmi; }
			set { _pmi = value; }
		}

        /// <summary>
        /// Profile directory. Same as icc directory
        /// </summary>
        public string ProfileDirectory
        {
            set { _profileDirectory = value; }
            get { return _profileDirectory; }
        }

    }
}
