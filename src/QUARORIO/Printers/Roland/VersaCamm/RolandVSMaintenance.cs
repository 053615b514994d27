/*
 * Maintenance settings serialized under the "Maintenance" XML node and hidden from COM; all logic
 * lives in the base class, which receives the adapter.
 */
using System.Runtime.InteropServices;
using QUARORIO.Printers.Adapter;
using QUARORIO.Printers.Roland.Versa;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.Roland.VersaCamm
{
    [ComVisible(false)]
    [QUARORIOXmlSerializable("Maintenance")]
    internal class RolandVsMaintenance : RolandVersaMaintenance
    {
        public RolandVsMaintenance(AdapterBase adapter) : base(adapter)
        {
        }
    }
}
