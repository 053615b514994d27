/*
 * A COM-tagged int enum of four disk-write policies, ALWAYS being 0.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.Caching.Preview
{
    [GuidAttribute("3A47F28A-500B-4f50-BC17-2E46D8C60E68")]
    public enum WriteToHD : int { ALWAYS, NEVER, LOWRESOURCES, ABOVE100K };
}
