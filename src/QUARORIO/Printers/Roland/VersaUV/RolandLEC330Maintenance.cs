/*
 * Maintenance type for the LEC-330 that takes every cleaning action from RolandLECMaintenance
 * unchanged and is marked for XML serialization under the name "Maintenance".
 */
namespace QUARORIO.Printers.Roland.VersaUV
{
    using System.Runtime.InteropServices;
    
    using QUARORIO.Tools.Attributes;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.Localized.Resources;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.Tools.XML;

    [ComVisible(false), QUARORIOXmlSerializable("Maintenance")]
    class RolandLEC330Maintenance : RolandLECMaintenance
    {
        public RolandLEC330Maintenance(Adapter.AdapterBase adapter) : base(adapter) { }
    }
}
