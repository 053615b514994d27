/*
 * Declares a single synchronous rip call that takes file, folder and settings strings and returns
 * job-done event arguments.
 */
using QUARORIO.Rip.Manual.Shared;

namespace QUARORIO.Rip.ManualRip
{
    
    public interface IQuarorioManualRip
    {
        ManualJobDoneEventArgs RipJob(string inputFileName, string password, string outputFileName, string outputLocation, string tempFolder, string defaultFontDirectory, string ripPropertiesXml, string pageNumber);
    }    
}
