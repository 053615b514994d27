/*
 * Maps each maintenance action to one Epson SCS command sent through the base class's SendCmd.
 * HeadAlign sends nothing, and IsCompleted is always true, so each action counts as finished once
 * its command is sent. WriteIcc goes through the device's dashboard instead of SendCmd.
 */
using System;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.PrnShared.Epson.EMX;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
	internal class EpHwMaintenanceJob : EpHwMaintenanceBase
	{
		#region Overrides of EpHwMaintenanceBase

		public override void NozzleCheck()
		{
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.NozzlePattern, true));
		}

		public override void HeadClean()
		{
			SendCmd(EpCommands.GetCmdBytes(EpScsCommands.NormalClean, true));
		}

		public override void HeadAlign()
		{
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
			// ExecutingOn must be an SCS.EpHwDevice. When its dashboard is null, the profile is
			// not written and no error is raised.
			SCSMixed.EpDashboard dash = (ExecutingOn as SCS.EpHwDevice).GetDashboard(ExecutionContext);
			if (dash == null)
				return;

			dash.WriteIccProfile (bankNo, pmi, iccProfilePath);
		}
		#endregion
	}
}
