/*
 * Pairs a NozzleTest string with the integer NozzleTestFrequency.
 */
namespace QUARORIO.CPTypes.Scheduler
{
    public interface INozzleTestJobCountable
    {
        string NozzleTest { get; set; }

        int NozzleTestFrequency { get; set; }
    }
}
