// Stand-in for the native engine's converter of 1-bit RIP separations into TIFF files (not present
// here). Every conversion ends with an error result and no output file.
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Tools;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace CPInterop.Rip
{
    public class OneBit2TiffImageConverter
    {
        private readonly ICPSystem _cpSystem;

        public OneBit2TiffImageConverter(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        public IQuarorioResult ConvertOneBit2Tiff(string inputFile, string workingDirectory, out string convertedFile, out ImageCOMInfo.OutputParams tiffInfo, RotationOption rotation)
        {
            convertedFile = string.Empty;
            tiffInfo = null;
            return QuarorioResultFactory.GetCustomError("The RIP engine is not available on this system: " + inputFile + " was not converted.");
        }
    }
}
