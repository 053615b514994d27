/*
 * Holds fixed maintenance command packets as static byte arrays: nozzle checks, three cleaning
 * levels, ink circulation, a test pattern print and pre-heating. The class has no methods. Because
 * the arrays are static readonly, only the references are fixed, so their contents can still be
 * changed.
 */
namespace QUARORIO.PrnService.Driver.HP
{
    public class HpScsCommands 
    {
        public static readonly byte[] NozzlePattern = { 0x4E, 0x43, 0x02, 0x00, 0x00, 0x00 };
        public static readonly byte[] AutoNozzleCheck = { 0x4E, 0x43, 0x02, 0x00, 0x00, 0x10 };

        public static readonly byte[] NormalClean = { 0x43, 0x48, 0x02, 0x00, 0x00, 0x00 };
        public static readonly byte[] MediumClean = { 0x43, 0x48, 0x02, 0x00, 0x00, 0x10 };
        public static readonly byte[] StrongClean = { 0x43, 0x48, 0x02, 0x00, 0x00, 0x20 };
        public static readonly byte[] InkCirculation = { 0x43, 0x48, 0x02, 0x00, 0x00, 0x80 };
        public static readonly byte[] TestPatternPrint = { 0x44, 0x54, 0x03, 0x00, 0x00, 0x01, 0x00 };
        public static readonly byte[] PreHeating = { 0x45, 0x58, 0x06, 0x00, 0x00, 0x00, 0x00, 0x00, 0x39, 0x00 };
    }
}
