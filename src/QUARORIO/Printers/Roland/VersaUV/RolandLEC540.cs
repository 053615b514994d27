/*
 * Registers the VersaUV LEC-540 model with its label, fixed ID, license and image, and builds its
 * maintenance from the LEC-330 type, so it offers the same cleaning actions.
 */
namespace QUARORIO.Printers.Roland.VersaUV
{
    using QUARORIO.Printers.Roland.Versa;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.Tools.XML;

    [QUARORIOLabel("Roland VersaUV LEC-540")]
    [QUARORIOId("C3C3540C-28ED-46D7-8CA1-0949FF396394")]
    [QUARORIOLicense(3603)]
    [QUARORIOImage("Roland_LEC540")]
    class RolandLEC540 : RolandLEC
    {
        protected override RolandLECMaintenance CreateMaintenance()
        {
            return new RolandLEC330Maintenance(this);
        }
    }
}
