/*
 * Looks up the ICC profile for a printer by its ID, as a string.
 */
using System;
namespace QUARORIO.CPTypes.Interfaces.ImpositionProofer
{
    public interface IImpositionProoferColorManagement
    {
        String GetPrinterICCProfile(Guid printerId);
    }
}
