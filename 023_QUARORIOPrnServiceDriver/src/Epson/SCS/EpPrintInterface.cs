using System;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    /// <summary>
    /// Thin wrapper over IEpsonPrintInterface; each call returns false on failure, and callers turn
    /// that into an exception.
    /// </summary>
    class EpPrintInterface : IDisposable
    {
        protected IEpsonPrintInterface _epPrint;

        public bool StartJob()
        {
            return _epPrint.StartJob();
        }
        public bool StartPage()
        {
            return _epPrint.StartPage();
        }

        public bool EndPage(bool normal)
        {
            return _epPrint.EndPage(normal);
        }

        public bool EndJob()
        {
            return _epPrint.EndJob();
        }

        public IEpsonPrintInterface EpPrint { get { return _epPrint; } }
      
        // impl IDisposable
        public void Dispose()
        {
            // Nulling after disposal keeps repeated Dispose calls harmless.
            if (_epPrint != null)
            {
                _epPrint.Dispose();
                _epPrint = null;
            }
        }
    }
}
