/*
 * Looks up and stores normalized PDF output for a job's PostScript input through a normalizer pipe
 * client. Both methods build the same normalizer properties from the job's rip description and the
 * server's ICC profile folder, then send them with the input PS path. GetFileCache is the lookup:
 * on a hit it points the job at the cached PDF and marks it as a successful run in preflight.
 * SetFileCache stores a job's PDF only after such a successful preflight state, so keep the two
 * property blocks matching when changing either.
 */
namespace QUARORIO.Rip.Service
{
    using System;
    using System.Net.Sockets;

    using global::BasicTools.Logging;
    using QUARORIO.ServiceTools.Remoting.Connection;
    using QUARORIO.SDK.RIP.RIPTypes;

    [Log("QuarorioRipService")]
    public class RipServicePS2PDFFileCache : IFileCache
    {
        #region Fields

        /// <summary>
        /// Read by both methods for the ICC profile folder sent to the normalizer.
        /// </summary>
        private readonly IRipDataAccessor _ripDataAccessor;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RipServicePS2PDFFileCache"/> class.
        /// </summary>
        /// <param name="ripDataAccessor">
        /// The rip Data Accessor.
        /// </param>
        public RipServicePS2PDFFileCache(IRipDataAccessor ripDataAccessor)
        {
            _ripDataAccessor = ripDataAccessor; 
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the file cache.
        /// </summary>
        /// <param name="ripJob">
        /// The rip job.
        /// </param>
        /// <returns>
        /// The TRUE if file already exists in cache folder otherwise FALSE.
        /// </returns>
        public bool GetFileCache(IRipJob ripJob)
        {
            // Every exception is logged and turned into a miss, including one from a null job,
            // since ripJob is not checked first.
            try
            {
                var normalizerProperties = new QuarorioManualNormalizerProperties();
                // False only for the NoSubstitutionIfDefaultFontDefined policy; every other font
                // policy allows the default font.
                normalizerProperties.AllowDefaultFont = ripJob.RipDescription.FontPolicy
                                                        != RIPTypesConstants.QuarorioFontPolicy.NoSubstitutionIfDefaultFontDefined;
                normalizerProperties.DefaultFontName = ripJob.RipDescription.DefaultFontName;
                normalizerProperties.MaxHeight = ripJob.RipDescription.MaxHeight;
                normalizerProperties.MaxWidth = ripJob.RipDescription.MaxWidth;
                normalizerProperties.Resolution = (int)ripJob.RipDescription.Resolution;
                normalizerProperties.ScaleFactor = ripJob.RipDescription.ScaleFactor;
                normalizerProperties.IccProfileFolder = _ripDataAccessor.ServerDescription.IccProfileFolder.FullName;

                var cacheManagedConnector = new ManualNormalizerPipeClient();

                // A null or empty path from the normalizer means no cached copy.
                string cacheFile = cacheManagedConnector.GetNormalizedFileFromCacheClient(ripJob.InputPSFileLocation.FullName, normalizerProperties);

                // A returned path whose file no longer exists counts as a miss, and the job is
                // left unchanged.
                if (!string.IsNullOrEmpty(cacheFile) && System.IO.File.Exists(cacheFile))
                {
                    // On a hit the job takes the cached PDF as its input and gets the same state
                    // SetFileCache requires, so a job served from cache also qualifies for storing
                    // again.
                    ripJob.InputPdfFileLocation = new System.IO.FileInfo(cacheFile);
                    ripJob.JobMainState = RIPTypesConstants.JobMainState.PreFlight;
                    ripJob.JobSubState = RIPTypesConstants.JobSubState.Inprogress;
                    ripJob.RipSuccess = true;
                    return true;
                }
            }
            catch (Exception exception)
            {
                Logging.Trace(
                    this,
                    exception,
                    QuarorioRipServiceResource.RipService_ErrorMessage_ConnectionWithNormalizerFailed + exception);
            }

            // Reached on a miss or after any logged exception.
            return false;
        }

        /// <summary>
        /// Sets the file cache.
        /// </summary>
        /// <param name="ripJob">
        /// The rip job.
        /// </param>
        public void SetFileCache(IRipJob ripJob)
        {
            if (ripJob == null)
            {
                return;
            }

            try
            {
                // Jobs that have not reached PreFlight, or whose rip did not succeed, are never
                // stored.
                if (ripJob.JobMainState != RIPTypesConstants.JobMainState.PreFlight || !ripJob.RipSuccess)
                {
                    return;
                }

                var normalizerProperties = new QuarorioManualNormalizerProperties();
                normalizerProperties.AllowDefaultFont = ripJob.RipDescription.FontPolicy
                                                        != RIPTypesConstants.QuarorioFontPolicy.NoSubstitutionIfDefaultFontDefined;
                normalizerProperties.DefaultFontName = ripJob.RipDescription.DefaultFontName;
                normalizerProperties.MaxHeight = ripJob.RipDescription.MaxHeight;
                normalizerProperties.MaxWidth = ripJob.RipDescription.MaxWidth;
                normalizerProperties.Resolution = (int)ripJob.RipDescription.Resolution;
                normalizerProperties.ScaleFactor = ripJob.RipDescription.ScaleFactor;
                normalizerProperties.IccProfileFolder = _ripDataAccessor.ServerDescription.IccProfileFolder.FullName;

                var cacheManagedConnector = new ManualNormalizerPipeClient();

                cacheManagedConnector.InsertFileInCacheClient(ripJob.InputPSFileLocation.FullName, ripJob.InputPdfFileLocation.FullName, normalizerProperties);
            }
            catch (SocketException socketException)
            {
                // Only socket failures are logged here; any other exception, such as a null
                // InputPdfFileLocation, reaches the caller.
                Logging.Trace(
                    this,
                    socketException,
                    QuarorioRipServiceResource.RipService_ErrorMessage_ConnectionWithNormalizerFailed + socketException);
            }
        }

        #endregion
    }
}
