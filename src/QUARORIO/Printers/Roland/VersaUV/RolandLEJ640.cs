/*
 * Concrete LEJ-640 model; it reuses RolandLEC330Maintenance, which RolandLEJ.MaintenanceList
 * creates on first read.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers.Roland.VersaUV
{
    [QUARORIOLabel("Roland VersaUV LEJ-640")]
    [QUARORIOId("C3C3640F-3F0D-4F80-9FA1-9E4B3399DAB4")]
    [QUARORIOLicense(3608)]
    [QUARORIOImage("Roland_LEJ640")]
    class RolandLEJ640 : RolandLEJ
    {
        protected override RolandLECMaintenance CreateMaintenance()
        {
            return new RolandLEC330Maintenance(this);
        }
    }
}
