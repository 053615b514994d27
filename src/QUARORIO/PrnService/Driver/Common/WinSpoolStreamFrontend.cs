namespace QUARORIO.PrnService.Driver.Common
{
    using Api = QUARORIO.PrnShared.Api;

    /// <summary>
    /// Output stream of a printer connected through a Windows spooler queue: the print data goes to the named spooler.
    /// </summary>
    public class WinSpoolStreamFrontend : Api.ExclusiveStreamFrontend
    {
        private readonly string _spooler;

        public WinSpoolStreamFrontend(string spooler)
        {
            _spooler = spooler;
        }
    }
}
