using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Printer
{
    public interface IEmxFileManager
    {
        /// <summary>
        /// Imports the given EMX file.
        /// </summary>
        /// <returns>The result of the import.</returns>
        IQuarorioResult ImportEmx(ICPSystem system, string emxFile);
    }
}
