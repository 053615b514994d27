/*
 * Describes which maintenance actions the printer model supports. One static array lists four
 * action types, and every property returns either the whole array or one entry from it by fixed
 * position.
 */
using System;

using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;


namespace QUARORIO.PrnShared.Epson.SCP20500.Capabilities
{
	public class EpMaintenance : ICapMaintenance
	{
	    public bool IsExecutable(IcpMaintenance cpMaintenanceJob)
	    {
	        throw new Exception("The method or operation is not implemented.");
	    }

	    /// <summary>
	    /// Shared by every instance. HeadClean, NozzleCheck, AutoNozzleCheck and WriteIcc read
	    /// indexes 0 to 3, so reordering or inserting entries changes what each of those properties
	    /// returns.
	    /// </summary>
	    protected static readonly ICapAvailableMaintenance[] s_availableMaintenance = new[] {
                                                                                            new AvailableMaintenance(typeof(EpMaintenanceHeadClean)),
                                                                                            new AvailableMaintenance(typeof(EpMaintenanceNozzleCheck)),
                                                                                            new AvailableMaintenance(typeof(EpMaintenanceAutoNozzleCheck)),
                                                                                            new AvailableMaintenance(typeof(EpDashboardWriteIcc))
                                                                                           };

	    #region ICapMaintenance Members

	    /// <summary>
	    /// Returns the static array itself, so a caller that writes into it changes the list for
	    /// every instance.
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

	    public ICapAvailableMaintenance WriteIcc
	    {
	        get { return s_availableMaintenance[3]; }
	    }

	    #endregion
	}
}
