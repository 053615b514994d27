/*
 * Spooler control job that inherits all behaviour from HwControlJobBase unchanged.
 */
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Canon.Spooler
{
    public class CnSpoolControlJob : HwControlJobBase
    {
    }
}
