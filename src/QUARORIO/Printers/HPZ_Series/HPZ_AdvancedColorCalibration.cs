/*
 * Starts a color calibration for the media loaded in a tray and checks whether it has ended. The
 * job id returned by the web service is kept in _jobID between the two calls.
 */
using System;
using System.Linq;
using remoteAccess;

namespace QUARORIO.Printers.HPZ_Series
{
	class HPZ_AdvancedColorCalibration : IHPZ_AdvancedColorCalibration
	{

		protected I_HP_RemoteMngmnt_WebService _i_HP_RemoteMngmnt_WebService;
		protected I_HP_Status_SNMP _i_HP_Status_SNMP;
		protected int _jobID;

		public HPZ_AdvancedColorCalibration(I_HP_RemoteMngmnt_WebService aI_HP_RemoteMngmnt_WebService, I_HP_Status_SNMP aI_HP_Status_SNMP)
		{
			this._i_HP_RemoteMngmnt_WebService = aI_HP_RemoteMngmnt_WebService;
			this._i_HP_Status_SNMP = aI_HP_Status_SNMP;
		}
        /// <summary>
        /// starts the color calibration
        /// </summary>
        /// <param name="oidNumber">atray number from XPRS</param>
		public void StartColorCalibration(int oidNumber)
		{
			string mediaType = string.Empty;
			_i_HP_Status_SNMP.getStatusInfoStringEx("TRAYx-MEDIA-KEY", oidNumber, ref mediaType);
			// Drops the first two characters of the status string. A result shorter than two
			// characters makes Substring throw.
			mediaType = mediaType.Substring(2);

			_i_HP_RemoteMngmnt_WebService.calibrate(ref _jobID, mediaType, "color");
		}

		public bool HasColorCalibrationEnded()
		{           
			// A normal return from calibrationFinished counts as still running. Any exception is
			// taken as the end of the calibration.
			try
            {
                _i_HP_RemoteMngmnt_WebService.calibrationFinished(_jobID);
				return false;
			}
			catch(Exception)
			{
				return true;
			}	
		}
	}
}
