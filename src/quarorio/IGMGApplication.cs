/*
 * Declares an application contract whose single member, Start, takes no arguments.
 */
using quarorio.Modules;

namespace quarorio
{
    public interface IGMGApplication
    {
        void Start();
    }
}
