/*
 * Two nesting orientations: vertical is 0, horizontal is 1.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.Nesting
{
    [ComVisible(false)]
    internal enum Orientation
    {
        Vertical = 0,
        Horizontal = 1
    }
}
