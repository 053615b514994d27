/*
 * Gives callers the driver assembly, the one holding this class.
 */
using System.Reflection;

namespace QUARORIO.PrnService.Driver
{
    public class Init
    {
        public static Assembly getAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }
    }
}
