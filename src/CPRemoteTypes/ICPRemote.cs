using System;
using System.Collections.Generic;

namespace CPRemoteTypes
{
    /// <summary>
    /// What the program offers the remote calibration wizard: its printers and calibration sets,
    /// and a calibration session for one printer and set.
    /// </summary>
    public interface ICPRemote
    {
        bool IsAlive { get; }

        string ComputerName { get; }

        string Version { get; }

        IList<RemotePrinter> GetPrinters();

        IList<RemoteCaliSet> GetCaliSets(Guid printerTypeID, Guid paperTypeID, string hardwareSettings);

        ICaliWizardRemoteFactory GetCaliWizardInstance(Guid printerID, Guid caliSetID);

        bool Refresh();

        bool IsWhiteInInkColorDomain(Guid printerId);
    }
}
