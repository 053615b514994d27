/*
 * Updates an installed product from a remote repository of patches. Initialize stores the product
 * context and full root path, sets up the file load service and its FTP client, downloads the
 * repository index file and builds a RepositoryProcessor from the local copy. Update depends on
 * that processor, so it needs a successful Initialize first. It resolves patches for each
 * requested file, downloads the downloadable ones, applies those not failed, and returns the
 * requests whose patches failed. Both methods hold one lock, and progress goes to an optional
 * delegate in resolution, download and patching phases.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using static CPTools.Updates.ProgressChangedEventArgs;

namespace CPTools.Updates
{
    internal class Frontend : IPortal  
    {
        #region Members 

        /// <summary>
        /// Guards the context, path, provider and processor fields, which Initialize writes and
        /// Update reads.
        /// </summary>
        private readonly Object _lock = new Object();

        private ProductContext _context;
        private string _productRootPath;

        private IFileLoadService _fileProvider;
        private RepositoryProcessor _repository;

        #endregion

        #region Implementation of Portal 

        /// <summary>
        /// Call this method to initialize portal with outer context
        /// </summary>
        /// <param name="context">Product context</param>
        /// <param name="fileLoadServiceEnv">A repository location configuration</param>
        /// <param name="productRootPath">Full path of product</param>
        public WellKnownInitializationError Initialize(ProductContext context, IFileLoadServiceEnv fileLoadServiceEnv, string productRootPath)
        {
            lock (_lock)
            {
                _context           = context;
                // A relative productRootPath is resolved against the current directory here, so
                // patches get an absolute root.
                _productRootPath   = Path.GetFullPath(productRootPath);

                var repositoryFile = new RepositoryFile();

                _fileProvider      = new FileLoadService();

                (_fileProvider as FileLoadService).Init(fileLoadServiceEnv);

                // The FTP client is configured from this fixed string, not from
                // fileLoadServiceEnv.
                var repoConfig = "ftp://ftp.vendor.example/V1/;update;<password>";

                (_fileProvider.FTP as FileLoadServiceFTP).Init(repoConfig);

                // No progress callback is passed; the outcome is read afterwards through IsFailed.
                _fileProvider.FTP.Download(repositoryFile, null);                

                if (repositoryFile.IsFailed)
                {
                    return WellKnownInitializationError.FileDownloadError;
                }

                // Only an InvalidOperationException wrapping an XmlException becomes
                // FileCorrupted; any other exception propagates to the caller.
                try
                {
                    _repository = new RepositoryProcessor(repositoryFile.TemporalLocation);

                }
                catch (InvalidOperationException e)
                {
                    if (e.InnerException is XmlException)
                    {
                        return WellKnownInitializationError.FileCorrupted;
                    }

                    throw;
                }
            }

            return WellKnownInitializationError.None;
        }

        /// <summary>
        /// Call this method to update product with selected files
        /// </summary>
        /// <param name="missingFiles">Files that must be updated</param>
        /// <param name="progressHandler">Method that would be call to notify user about current step</param>
        public IEnumerable<KeyValuePair<FileRequest, WellKnownUpdateError>> Update(IEnumerable<FileRequest> missingFiles, ProgressChangedDelegate progressHandler)
        {
            lock(_lock)
            {
                // Reports the starting state before any request is processed.
                OnProgressChanged(progressHandler, CreateNone());

                IPatchCollection patches = null;

                var filesCount = 0;

                // Counts requests to give the resolution phase its total; missingFiles is
                // enumerated again below, so it must yield the same items twice.
                foreach(var dummy in missingFiles)
                {
                    filesCount++;
                }
                
                var index1 = 0;

                foreach (var file in missingFiles)
                {
                    // The first non-null result becomes the accumulator and later non-null results
                    // are merged into it, so null results before or after it are skipped.
                    var currentPatches = _repository.ProceedRequest(_context, file);

                    if (patches == null)
                    {
                        patches = currentPatches;
                    }
                    else if (currentPatches != null)
                    {
                        patches.Add(currentPatches);
                    }
                                       
                    // The index is passed before incrementing, so with 3 files the events carry 0,
                    // 1 and 2 against a total of 3.
                    OnProgressChanged(progressHandler, new ProgressChangedEventArgs(ProgressPhase.Resolution, filesCount, index1++, 100));
                }

                if (patches == null)
                {
                    // With nothing to patch, a completed event with 0 is sent and null is returned
                    // instead of an empty list.
                    OnProgressChanged(progressHandler, CreateCompleted(0));

                    return null;
                }

                _repository.ResolvePatchCollection(patches);

                var numberOfDownloads = 0;

                var patchesCount = 0;

                // Totals for the patching and download phases are taken from the sequence after
                // resolution.
                foreach (var patch in patches.PatchSequence)
                {
                    patchesCount++;

                    if(patch is IDownloadable)
                    {
                        numberOfDownloads++;
                    }
                }

                var indexOfDownload = 0;

                foreach(var patch in patches.PatchSequence)
                {
                    if(patch is IDownloadable)
                    {
                        // A 0 percent event precedes each download, then the callback forwards the
                        // client's percentages for that download's index.
                        OnProgressChanged(progressHandler, new ProgressChangedEventArgs(ProgressPhase.Download, numberOfDownloads, indexOfDownload, 0));

                        _fileProvider.FTP.Download(patch as IDownloadable, (sender, e) =>
                        {
                            OnProgressChanged(progressHandler, new ProgressChangedEventArgs(ProgressPhase.Download, numberOfDownloads, indexOfDownload, e.ProgressPercent));                            
                        });

                        indexOfDownload++;
                    }
                }

                var indexOfPatch = 0;

                foreach (var patch in patches.PatchSequence)
                {
                    // Failed patches are skipped but still reported, so the patching index reaches
                    // patchesCount minus 1.
                    if(!patch.IsFailed)
                    {
                        patch.Apply(_productRootPath, _context);
                    }
                            
                    OnProgressChanged(progressHandler, new ProgressChangedEventArgs(ProgressPhase.Patching, patchesCount, indexOfPatch++, 100));
                }

                List<KeyValuePair<FileRequest, WellKnownUpdateError>> failures = null;

                // Each failed patch is expanded into the requests it affects, each paired with
                // that patch's FailureReason; without failures the result stays null.
                foreach(var patch in patches.PatchSequence)
                {
                    if(patch.IsFailed)
                    {
                        var currentFailures = new List<KeyValuePair<FileRequest, WellKnownUpdateError>>();

                        foreach(var failRequest in patches.GetAffectedRequests(patch))
                        {
                            currentFailures.Add(new KeyValuePair<FileRequest, WellKnownUpdateError>(failRequest, patch.FailureReason));
                        }

                        if (failures == null)
                        {
                            failures = currentFailures;
                        }
                        else
                        {
                            failures.AddRange(currentFailures);
                        }                       
                    }
                }

                // Temporary files are removed only after every patch was applied and failures were
                // collected.
                TempFileManagement.DeleteAllTempFiles();

                OnProgressChanged(progressHandler, CreateCompleted(patchesCount));

                return failures;
            }
        }

        /// <summary>
        /// A null handler turns reporting off; being virtual, subclasses can intercept every event.
        /// </summary>
        protected virtual void OnProgressChanged(ProgressChangedDelegate progressHandler, ProgressChangedEventArgs e)
        {
            if(progressHandler != null)
            {
                progressHandler(this, e);
            }
        }

        #endregion      

        /// <summary>
        /// Describes the repository index as a download target; the FTP client sets its state, and
        /// TemporalLocation is read as the local copy's path.
        /// </summary>
        private class RepositoryFile: IDownloadable
        {
            #region Members

            private const string _repositoryFileName = "repository_V1.xml";

            private DownloadState _state;

            public string LocationInRepository
            {
                get
                {
                    return _repositoryFileName;
                }
            }

            public string TemporalLocation { get; set; }

            public void SetState(DownloadState state)
            {
                _state = state;
            }

            #endregion

            #region Interface IRepositoryFile

            public bool IsFailed
            {
                get
                {
                    // Any state other than NotChecked, Successful or Done counts as failed, so a
                    // file never checked is not a failure.
                    return _state != DownloadState.NotChecked && _state != DownloadState.Successful && _state != DownloadState.Done;
                }
            }

            #endregion
        }
    }
}
