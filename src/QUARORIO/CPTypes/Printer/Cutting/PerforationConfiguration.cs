/*
 * Holds a perforation's cut and bar lengths as plain settable values.
 */
namespace QUARORIO.CPTypes.Printer.Cutting
{
    public class PerforationConfiguration
    {
        public double PerforationCutLenght { get; set; }

        public double PerforationBarLenght { get; set; }
    }
}
