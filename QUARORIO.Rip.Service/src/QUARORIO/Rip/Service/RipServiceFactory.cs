/*
 * Supplies the RIP SDK, through the RipFactory hook, with one lazily created server and two lazily
 * created file caches, each cached after first use. GetRipServer builds the data accessor,
 * scheduler and server together. The PS-to-PDF cache and the system font lookup both depend on
 * that accessor or server, so GetRipServer has to run before either of them.
 */
using QUARORIO.SDK.RIP.RIPCore;
using QUARORIO.SDK.RIP.RIPTypes;

namespace QUARORIO.Rip.Service
{
    public class RipServiceFactory : IRipFactory
    {
        /// <summary>
        /// Reference to PDF 2 pixel file cache
        /// </summary>
        private IFileCache _pdf2PixelFileCache;

        private IFileCache _ps2PdfFileCache; 

        private IRipServer _ripServer;

        private IRipDataAccessor _ripDataAccessor;

        /// <summary>
        /// File cache for PDF files that already were converted
        /// </summary>
        public IFileCache GetPDF2PixelFileCache() 
        {

            if (_pdf2PixelFileCache == null)
            {
                _pdf2PixelFileCache = new RipServicePDF2PixelFileCache();
            }

            return _pdf2PixelFileCache;
        }

        public IFileCache GetPS2PDFFileCache()
        {
            if (_ps2PdfFileCache == null)
            {
                // _ripDataAccessor is assigned only inside GetRipServer. If this runs first, the
                // cache is built with a null accessor, and because the cache is then stored, it
                // keeps that null accessor.
                _ps2PdfFileCache = new RipServicePS2PDFFileCache(_ripDataAccessor);
            }
            
            return _ps2PdfFileCache;
        }

        public IRipServer GetRipServer()
        {
            // The first call creates the accessor, scheduler and server in that order, since each
            // is passed to the next. Later calls return the same server.
            if (_ripServer == null)
            {
                this._ripDataAccessor = new QuarorioDataAccessor();
                this._ripDataAccessor.ServerDescription.RestartServiceOnJobsDone = 100;
                
                IScheduler scheduler = new Scheduler(this._ripDataAccessor, false);

                this._ripServer = new RipServer(this._ripDataAccessor, scheduler);
            }

            return _ripServer;
        }

        public ISystemFontNames GetSystemFontNames()
        {
            // Dereferences _ripServer, so it throws NullReferenceException if GetRipServer has not
            // been called yet. The fonts are read from the server description's default font
            // directory.
            return SystemFontNames.GetSystemFontNames(_ripServer.RipJobDataAccessor.ServerDescription.DefaultFontDirectory.FullName);
        }
    }
}
