/*
 * Validates the OpenColor color standards used by a job's images around export and import. For
 * import, it gathers the database connection of each relevant image's standard, removes duplicates
 * and probes each one through the injected server connection checker, adding an error for every
 * unreachable or non-OK server. For export, it checks that each relevant standard detail exists
 * and carries MXN data; the update variant also starts full profile creation through the job
 * OpenColor service for embedded images that only have a preview profile, and returns the contone
 * profiles that creation produced. Images with a non-OpenColor standard are skipped, and embedded
 * images that already have a completed profile need no check. Missing standard data raises
 * exceptions, while server and profile problems go to the collected error list or the jobChanged
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using static QUARORIO.CPTypes.ExportImport.QuarorioExportImportConstantsEnums;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.Interfaces;


namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Represents a class that can do some checks for OpenColor
    /// </summary>
    public class QuarorioExportImportOpenColorCheck : IQuarorioExportImportOpenColorCheck
    {
        #region Fields

        /// <summary>
        /// Used only by CheckOpenColorStandardForImport to probe each server.
        /// </summary>
        private readonly IQuarorioExportImportOpenColorServerConnCheck _exportImportOpenColorServerConnCheck;
        /// <summary>
        /// Stays null with the single-argument constructor; UpdateOpenColorStandardForExport needs
        /// it set to start profile creation for embedded preview profiles.
        /// </summary>
        private IJobOpenColorService _mcpService;

        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioExportImportOpenColorCheck"/> class
        /// </summary>
        public QuarorioExportImportOpenColorCheck(IQuarorioExportImportOpenColorServerConnCheck exportImportOpenColorServerConnCheck)
        {
            _exportImportOpenColorServerConnCheck = exportImportOpenColorServerConnCheck;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioExportImportOpenColorCheck"/> class
        /// </summary>
        public QuarorioExportImportOpenColorCheck(IQuarorioExportImportOpenColorServerConnCheck exportImportOpenColorServerConnCheck, IJobOpenColorService mcpService):this(exportImportOpenColorServerConnCheck)
        {
            _mcpService = mcpService;
        }

        #endregion
        #region IQuarorioExportImportOpenColorCheck Members

        /// <summary>
        /// Checks the images assigned color standards to be a OpenColor standard and checks then the connection to the OpenColor server.
        /// </summary>
        /// <param name="images">The images whose standards should be checked</param>
        /// <param name="collectedErrors">The collected errors</param>
        /// <param name="isEmbedded">Are we dealing with an embedded job?</param>
        /// <param name="stdPool">The standards pool</param>
        /// <exception cref="System.ArgumentNullException">Will be thrown when <paramref name="images"/> or <paramref name="collectedErrors"/> or <paramref name="stdPool"/> is null</exception>
        public void CheckOpenColorStandardForImport(IList<Caching.Interfaces.IImage> images, IList<QuarorioExportImportException> collectedErrors, bool isEmbedded, IStandardPool stdPool)
        {
            if (images == null) throw new ArgumentNullException("images");
            if (collectedErrors == null) throw new ArgumentNullException("collectedErrors");
            if (stdPool == null) throw new ArgumentNullException("stdPool");

            // Connections are gathered first and deduplicated afterwards, so images that share a
            // server cause one probe and at most one error for it.
            List<string> allConnections = new List<string>();
            
            foreach (Caching.Interfaces.IImage image in images)
            {
                if (image.ColorProcess.TypeOfStandardDefinition == StandardType.OpenColor)
                {
                    // For embedded jobs a completed profile needs no server; a preview profile
                    // still does, and any other profile name aborts the whole check with an
                    // exception instead of a collected error.
                    if (isEmbedded)
                    {
                        string usedProfileName = QuarorioExportImportOpenColorCheckUtilities.GetUsedProfileName(image);
                        if (!QuarorioExportImportOpenColorCheckUtilities.IsCompletedProfile(usedProfileName))
                        {
                            if (QuarorioExportImportOpenColorCheckUtilities.IsPreviewProfile(usedProfileName))
                            {
                                allConnections.Add(GetConnection(image.ColorProcess.StandardDetailID, stdPool));
                            }
                            else
                            {
                                throw new QuarorioExportImportException(QuarorioExportImportError.GeneralException,
                                                                   "Import Job with OC standard failed - unexpected error: Could not determine OpenColor profile from import job");
                            }
                        }
                    }
                    else
                    {
                        // Non-embedded jobs need the server for every OpenColor image;
                        // GetConnection throws when the standard detail or its connection string
                        // is missing.
                        allConnections.Add(GetConnection(image.ColorProcess.StandardDetailID, stdPool));
                    }
                }
            }

            // Distinct uses default string equality, which is case-sensitive, so connection
            // strings that differ only in letter case are probed separately.
            allConnections = allConnections.Distinct().ToList();

            foreach (string databaseConnection in allConnections)
            {
                // A null result is reported as no connection, while a returned code other than OK
                // adds the same error with the connection and status appended.
                HttpStatusCode? httpStatusCode = _exportImportOpenColorServerConnCheck.CheckServerConnection(databaseConnection);

                if (!httpStatusCode.HasValue)
                {
                    collectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportError.NoProductionDatabaseConnection,
                                                                        QuarorioExportImportResource.QuarorioExportImportProgressBar_JobCannotBeImported_NoConnectionToDefinedOCServer_Error));
                }
                else if (httpStatusCode.Value != HttpStatusCode.OK)
                {
                    // For example, a connection X answering NotFound appends " (X [NotFound])" to
                    // the message text.
                    string httpStatusError = " (" + databaseConnection +  " [" + httpStatusCode.Value + "])";
                    collectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportError.NoProductionDatabaseConnection,
                                                                        QuarorioExportImportResource.QuarorioExportImportProgressBar_JobCannotBeImported_NoConnectionToDefinedOCServer_Error + httpStatusError));
                }
            }
        }

        /// <summary>
        /// Checks the images assigned color standards to be a OpenColor standard.
        /// </summary>
        /// <param name="images">The images whose standards should be checked</param>
        /// <param name="collectedErrors">The collected errors</param>
        /// <param name="isEmbedded">Are we dealing with an embedded job?</param>
        /// <param name="stdPool">The standards pool</param>
        /// <exception cref="System.ArgumentNullException">Will be thrown when <paramref name="images"/> or <paramref name="collectedErrors"/> or <paramref name="stdPool"/> is null</exception>
        public void CheckOpenColorStandardForExport(IList<Caching.Interfaces.IImage> images, IList<QuarorioExportImportException> collectedErrors, bool isEmbedded, IStandardPool stdPool, Action<string, QuarorioExportImportMessageType> jobChanged)
        {
            if (images == null) throw new ArgumentNullException("images");
            if (collectedErrors == null) throw new ArgumentNullException("collectedErrors");
            if (jobChanged == null) throw new ArgumentNullException("jobChanged");
            if (stdPool == null) throw new ArgumentNullException("stdPool");

            // Set for every OpenColor image of a non-embedded job and for each embedded image with
            // only a preview profile; it triggers a single warning after the loop, however many
            // images set it.
            bool createdPreview = false;
            foreach (Caching.Interfaces.IImage image in images)
            {
                if (image.ColorProcess.TypeOfStandardDefinition == StandardType.OpenColor)
                {
                    if (!isEmbedded)
                    {
                        // Throws when the standard detail is missing or has no MXN data, which
                        // ends the export check at once instead of adding a collected error.
                        CheckIsOpenColorStandardDetailValidForExport(stdPool.GetStandardDetail(image.ColorProcess.StandardDetailID));
                        createdPreview = true;
                    }
                    else
                    {
                        string usedProfileName = QuarorioExportImportOpenColorCheckUtilities.GetUsedProfileName(image);

                        if (!QuarorioExportImportOpenColorCheckUtilities.IsCompletedProfile(usedProfileName))
                        {    
                            if (QuarorioExportImportOpenColorCheckUtilities.IsPreviewProfile(usedProfileName))
                            {
                                CheckIsOpenColorStandardDetailValidForExport(stdPool.GetStandardDetail(image.ColorProcess.StandardDetailID));
                                createdPreview = true;
                            }
                            else
                            {
                                // An embedded image whose profile is neither completed nor preview
                                // adds one error and stops the checks on the remaining images; the
                                // warning below can still fire if an earlier image set
                                // createdPreview.
                                collectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportError.NoProductionDatabaseConnection,
                                                                    QuarorioExportImportResource.QuarorioExportImportProgressBar_JobCannotBeExported_DefinedOCStandardNotFound_Error));
                                break;
                            }
                        }
                    }
                }
            }

            if (createdPreview)
            {
                jobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_JobCannotBePrintedWithPreviewOpenColorProfile, QuarorioExportImportMessageType.Warning);
            }
        }

        public List<string> UpdateOpenColorStandardForExport(Caching.Interfaces.IJob job, IList<Caching.Interfaces.IImage> images, IList<QuarorioExportImportException> collectedErrors, bool isEmbedded, IStandardPool stdPool, Action<string, QuarorioExportImportMessageType> jobChanged, IProgress taskFace)
        {
            // Collects the contone profile of each embedded image whose full profile creation
            // ended in a completed profile; this list is returned to the caller.
            List<string> tmpProfileList = new List<string>();
            if (images == null) throw new ArgumentNullException("images");
            if (collectedErrors == null) throw new ArgumentNullException("collectedErrors");
            if (jobChanged == null) throw new ArgumentNullException("jobChanged");
            if (stdPool == null) throw new ArgumentNullException("stdPool");

            // True when a non-embedded OpenColor image is present or full profile creation fails
            // for an embedded preview image; it triggers one warning after the loop.
            bool brokenStandard= false;
            foreach (Caching.Interfaces.IImage image in images)
            {
                if (image.ColorProcess.TypeOfStandardDefinition == StandardType.OpenColor)
                {
                    if (!isEmbedded)
                    {
                        CheckIsOpenColorStandardDetailValidForExport(stdPool.GetStandardDetail(image.ColorProcess.StandardDetailID));
                        brokenStandard = true;
                    }
                    else
                    {
                        string usedProfileName = QuarorioExportImportOpenColorCheckUtilities.GetUsedProfileName(image);

                        if (!QuarorioExportImportOpenColorCheckUtilities.IsCompletedProfile(usedProfileName))
                        {
                            if (QuarorioExportImportOpenColorCheckUtilities.IsPreviewProfile(usedProfileName))
                            {
                                string imageName = image.Name;
                                string standardName = image.ColorProcess.StandardName;
                                // start full mxn profile creation
                                jobChanged(QuarorioExportImportResource.QuarorioExportImport_Export_FullMXNProfileCreation_Start, QuarorioExportImportMessageType.Regular);
                                // start full contone profile creation -> only create this one profile
                                _mcpService.StartHighResProfileCreatorsForImage(job, image, image.LastChannelOrderCreationMethod, true, null, taskFace);
                                // Validation still throws for a missing or MXN-less detail, even
                                // after profile creation has been started.
                                CheckIsOpenColorStandardDetailValidForExport(stdPool.GetStandardDetail(image.ColorProcess.StandardDetailID));
                                // The profile name is read again after the creation call; only if
                                // it now names a completed profile does the image count as
                                // upgraded.
                                if (QuarorioExportImportOpenColorCheckUtilities.IsCompletedProfile(QuarorioExportImportOpenColorCheckUtilities.GetUsedProfileName(image)))
                                {
                                    // The used profile is cast to IMXN to take its contone
                                    // profile, and continue skips setting brokenStandard for this
                                    // image.
                                    IMXN mxn = image.ColorProcess.UsedProfile as IMXN;
                                    tmpProfileList.Add(mxn.ContoneProfile);
                                    jobChanged(QuarorioExportImportResource.QuarorioExportImport_Export_FullMXNProfileCreation_End, QuarorioExportImportMessageType.Regular);
                                    continue;
                                }

                                // Creation did not yield a completed profile: an error message
                                // names the image and its standard, and the loop goes on with the
                                // remaining images.
                                jobChanged(String.Format(QuarorioExportImportResource.QuarorioExportImport_Export_FullMXNProfileCreation_Error, imageName, standardName), QuarorioExportImportMessageType.Error);
                                brokenStandard = true;
                            }
                            else
                            {
                                collectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportError.NoProductionDatabaseConnection,
                                                                    QuarorioExportImportResource.QuarorioExportImportProgressBar_JobCannotBeExported_DefinedOCStandardNotFound_Error));
                                // A profile that is neither completed nor preview adds one
                                // collected error and stops the loop.
                                break;
                            }
                        }
                    }
                }
            }

            if (brokenStandard)
            {
                jobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_JobCannotBePrintedWithPreviewOpenColorProfile, QuarorioExportImportMessageType.Warning);
            }

            // Holds only the profiles added before any early stop of the loop; it is empty when no
            // image was upgraded.
            return tmpProfileList;
        }
        #endregion

        #region Methods

        private string GetConnection(Guid standardDetailId, IStandardPool stdPool)
        {
            // Returns the MXN database connection of the standard detail; a missing detail throws
            // ArgumentNullException and a missing or empty connection throws ArgumentException,
            // and either one aborts the import check.
            StandardDetail detail = stdPool.GetStandardDetail(standardDetailId);

            if (detail == null)
            {
                throw new ArgumentNullException("detail", "Import Job with OC standard failed: StandardDetail not found");
            }

            MxnStandardProperties mxnProps = detail.MXNProperties;
            if (mxnProps == null || String.IsNullOrEmpty(mxnProps.DatabaseConnection))
            {
                throw new ArgumentException("Import Job with OC standard failed: Could not load MXN data from StandardDetail");
            }
           
            return mxnProps.DatabaseConnection;
        }

        private void CheckIsOpenColorStandardDetailValidForExport(StandardDetail detail)
        {
            if (detail == null)
            {
                throw new ArgumentNullException("detail", "Export Job with OC standard failed: StandardDetail not found");
            }

            // Only the presence of MXN text is checked; its content is not parsed here.
            if (String.IsNullOrEmpty(detail.MXN))
            {
                throw new ArgumentException("Export Job with OC standard failed: Could not load MXN data from StandardDetail");
            }
        }
        #endregion
    }
}
