/*
 * Distinguishes the two item kinds, workflow and container.
 */
namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    public enum GalvaFenItemType
    {
        Workflow,
        Container
    }
}
