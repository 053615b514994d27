using System.Collections.Generic;
namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Declared in QUARORIO.CP.Printer, not in QUARORIO.CP.Dialogs.Interfaces like the surrounding
    /// dialog types.
    /// </summary>
    public interface IDynamicEnumGroups
    {
        List<string> GetDynamicEnumGroups();
    }
}
