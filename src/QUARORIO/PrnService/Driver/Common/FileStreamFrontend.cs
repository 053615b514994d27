namespace QUARORIO.PrnService.Driver.Common
{
    using Api = QUARORIO.PrnShared.Api;

    /// <summary>
    /// Output stream of a printer connected as a file: the print data goes to the named file.
    /// </summary>
    public class FileStreamFrontend : Api.ExclusiveStreamFrontend
    {
        private readonly string _fileName;

        public FileStreamFrontend(string fileName)
        {
            _fileName = fileName;
        }
    }
}
