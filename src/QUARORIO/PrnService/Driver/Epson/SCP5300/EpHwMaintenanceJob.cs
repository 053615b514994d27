/*
 * Sends one Epson SCS command for each maintenance action through SendCmd from
 * EpHwMaintenanceBase. IsCompleted always returns true, so callers see every action as finished
 * once its command is sent. WriteIcc is the exception: it goes through the device's dashboard. The
 * class has no access modifier, so it is internal.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.PrnShared.Epson.EMX;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
	class EpHwMaintenanceJob : EpHwMaintenanceBase
	{
		#region Overrides of EpHwMaintenanceBase

		public override void NozzleCheck()
		{
			// Every command here is built by GetCmdBytes with the same true argument.
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.NozzlePattern, true));
		}

		public override void HeadClean()
		{
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.NormalClean, true));	
		}

		public override void HeadAlign()
		{
			//	<< NOT implemented >>
		}

		public override void MediaFeedAmountAdjustment()
		{
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.TestPatternPrint, true));
		}

		public override bool IsCompleted
		{
			get { return true; }
		}

		#endregion

		#region Epson Only Commands

		public void HeadCleanMedium()
		{
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.MediumClean, true));
		}

		public void HeadCleanStrong()
		{
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.StrongClean, true));	
		}

		public void InkCirculation()
		{
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.InkCirculation, true));
		}

		public void PreHeating()
		{
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.PreHeating, true));
		}

		public void AutoNozzleCheck()
		{
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.AutoNozzleCheck, true));
		}

		public void WriteIcc (int bankNo, int pmi, String iccProfilePath)
		{
			// ExecutingOn must be an SCS.EpHwDevice. When its dashboard is null, the profile write
			// is skipped and no error is raised.
			SCSMixed.EpDashboard dash = (ExecutingOn as SCS.EpHwDevice).GetDashboard(ExecutionContext);
			if (dash == null)
				return;

			dash.WriteIccProfile (bankNo, pmi, iccProfilePath);
		}
		#endregion
	}
}
