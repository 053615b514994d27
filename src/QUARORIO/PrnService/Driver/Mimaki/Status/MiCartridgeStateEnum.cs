/*
 * Mimaki cartridge states; -1 marks a cartridge that is not present.
 */
namespace QUARORIO.PrnService.Driver.Mimaki.Status
{
    public enum MiCartridgeStateEnum
    {
        Empty = 0,
        HasInk = 1,
        NotPresent = -1
    }
}
