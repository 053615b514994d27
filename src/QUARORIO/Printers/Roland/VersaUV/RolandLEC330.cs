/*
 * Concrete LEC-330 model; its only specialization is the maintenance object it creates.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers.Roland.VersaUV
{
    [QUARORIOLabel("Roland VersaUV LEC-330")]
    [QUARORIOId("C3C313BE-DE3C-4dbd-B480-5E136E49E9E8")]
    [QUARORIOLicense(3602)]
    [QUARORIOImage("Roland_LEC330")]
    class RolandLEC330 : RolandLEC
    {
        /// <summary>
        /// Called lazily by RolandLEJ.MaintenanceList the first time that list is read.
        /// </summary>
        protected override RolandLECMaintenance CreateMaintenance()
        {
            return new RolandLEC330Maintenance(this);
        }
    }
}
