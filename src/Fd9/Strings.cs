/*
 * Declares an empty Strings class with only a parameterless constructor.
 */
using System.Windows.Forms;

namespace Fd9
{
    public class Strings
    {
        public Strings () {}
    }
}
