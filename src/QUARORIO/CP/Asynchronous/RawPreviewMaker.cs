/*
 * Builds a raw preview image for one image tree, either directly through CreatePreview or as a
 * queued async item. Run checks its inputs and hands the item to the sync/async manager, which
 * gets back an item ID. The background path runs DoWork, which rips the input tree to TIFF,
 * renders the preview bytes and stores them in the result's Tag. EndProcessing then passes that
 * result to FinishProcessing, which writes it to the database and/or raises OnPreviewFinished.
 * Instance state is copied into a PreviewInputParams object first, so the creation and finishing
 * steps are static and never touch the instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using BasicTools;
using BasicTools.Logging;
using CPInterop.Rip;
using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;
using QUARORIO.CPTypes.Preview;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Asynchronous
{

    /// <summary>
    /// Under XmlSerializer only ImageID and the ImageTreeXml element are stored. The page number,
    /// save flag, rip properties and system are not stored, so a deserialized item comes from the
    /// parameterless constructor's defaults.
    /// </summary>
    [XmlRoot("AsyncItem")]
    public class RawPreviewMaker : IAsyncItem, IAsyncItemStarter, IRawPreviewMaker, IRawPreviewMakerEx, IDisposable
    {
        #region Members

        private readonly string _pageNo;
        private readonly bool _saveInDB;
        private Guid _imageID = Guid.Empty;
        private string _imageTreeXml = string.Empty;
        /// <summary>
        /// This is the tree that is actually ripped. ImageTreeXml is the working copy, which also
        /// becomes the Context passed to OnPreviewFinished.
        /// </summary>
        private string _inputImageTreeXml = string.Empty;
        private int _itemID;
        private IInterop _interop;

        private readonly IRipProperties _ripProperties;
        private readonly ICPSystem _cpSystem;

        #endregion

        #region Properties

        public Guid ImageID
        {
            get { return _imageID; }
            set { _imageID = value; }
        }

        /// <summary>
        /// Setting this also resets the rip input, so the two trees start out equal again.
        /// </summary>
        [XmlIgnore]
        public string ImageTreeXml
        {
            get { return _imageTreeXml; }
            set
            {
                _imageTreeXml = value;
                _inputImageTreeXml = _imageTreeXml;
            }
        }

        [XmlElement("ImageTreeXml")]
        public SubXmlString _imageTreeXmlSubXml
        {
            get { return new SubXmlString(_imageTreeXml); }
            // Deserialization sets both the working tree and the rip input, so a restored item
            // rips from the stored tree.
            set { _imageTreeXml = value.SubXml; _inputImageTreeXml = _imageTreeXml; }
        }

        public int ItemID
        {
            get { return _itemID; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this constructor. It sets page "0" and saving to the database on.
        /// </summary>
        public RawPreviewMaker()
        {
            this._pageNo = "0";
            this._saveInDB = true;
            this._inputImageTreeXml = string.Empty;
            this._ripProperties = null;
        }
        /// <summary>
        /// This overload takes Interop from the system and keeps saving to the database on.
        /// </summary>
        public RawPreviewMaker(ICPSystem cpSystem, Guid imageID, string imageTreeXml, string pageNumber)
            : this()
        {
            _cpSystem = cpSystem;
            _interop = cpSystem.Interop;
            this._imageID = imageID;
            this._imageTreeXml = imageTreeXml;
            this._inputImageTreeXml = imageTreeXml;
            this._pageNo = pageNumber;
        }

        /// <summary>
        /// This overload does not set Interop. Non-null rip properties replace the system defaults
        /// when creating the ripper.
        /// </summary>
        public RawPreviewMaker(ICPSystem cpSystem, Guid imageID, string imageTreeXml, string pageNumber, bool saveInDb,
            IRipProperties ripProperties) : this()
        {
            _cpSystem = cpSystem;
            this._imageID = imageID;
            this._imageTreeXml = imageTreeXml;
            this._inputImageTreeXml = imageTreeXml;
            this._pageNo = pageNumber;
            this._saveInDB = saveInDb;
            this._ripProperties = ripProperties;
        }

        void IDisposable.Dispose()
        {
        }

        #endregion

        [Log("Preview")]
        public class RawPreviewMakerTrace : TraceBase<RawPreviewMakerTrace>
        {
            public RawPreviewMakerTrace() : base()
            {
            }

        }

        public IQuarorioResult Run(ISyncAsyncManager asyncManager, IDbCommon db)
        {
            // Missing starting data produces an error result, and nothing is queued.
            if (_imageID == Guid.Empty || string.IsNullOrEmpty(_imageTreeXml) || null == asyncManager)
            {
                return QuarorioResultFactory.GetErrorFromException(
                    new NullReferenceException("Async starting parameters"));
            }

            // ExecuteItem fills _itemID.
            return asyncManager.ExecuteItem(this, out _itemID);
        }

        public IQuarorioResult Run()
        {
            // This uses the system's sync manager with no database.
            return Run(_cpSystem.SyncManager, null);
        }

        public event RawPreviewEventAsync OnPreviewFinished;

        [XmlIgnore]
        public IInterop Interop
        {
            get { return _interop; }
            set { _interop = value; }
        }
        public bool CanSerialize
        {
            // The item is reported as serializable exactly when it will save its preview to the
            // database.
            get { return _saveInDB; }
        }

        public bool ReportsProgress
        {
            get { return false; }
        }

        public bool SupportsCancellation
        {
            get { return true; }
        }

        public void EndProcessing(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run skips all output, so nothing is saved and the event is not raised.
            if (!e.Cancelled)
            {
                FinishProcessing(e.Result as IQuarorioResult);
            }
        }

        public void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // This always throws, which matches ReportsProgress returning false.
            throw new InvalidOperationException();
        }

        public byte[] CreatePreview()
        {
            // This runs synchronously on the caller's thread and returns null on any rip or
            // preview failure. It neither saves nor raises the event.
            return CreatePreviewIntern(CreateParams());
        }

        #region Private methods

        /// <summary>
        /// This derives from the trace class, so the parameter object itself is the logging target
        /// in the static methods.
        /// </summary>
        public class PreviewInputParams : RawPreviewMakerTrace
        {
            public string ImageTreeXml = string.Empty;
            public string InputImageTreeXml;
            public string PageNo;
            public IRipProperties RipProperties;
            public ICPSystem CpSystem;
            public bool SaveInDB;
            public string Context;
            public Guid ImageID;
            public RawPreviewEventAsync PreviewEvent;
        }

        public class PreviewResults
        {
            public PreviewInputParams InputParams;
            public byte[] Preview;
        }

        static byte[] CreatePreviewIntern(PreviewInputParams previewInputParams)
        {
            previewInputParams.Trace(TraceLevels.Info, "CreatePreview ");
            PSandPDFtoTIFFPreviewPreprocess conv;
            // The explicitly given rip properties take priority. Without them, the ripper is built
            // from the whole system.
            if (previewInputParams.RipProperties != null) {
                conv = PSandPDFtoTIFFPreviewPreprocess.CreateForCP(previewInputParams.RipProperties,
                    previewInputParams.CpSystem.SystemDB.Entities.DbInfo, previewInputParams.CpSystem.PathTranslator.SystemPath);
            } else {
                conv = PSandPDFtoTIFFPreviewPreprocess.CreateForCP(previewInputParams.CpSystem);
            }
            bool useAdvancedRipping = false;
            // The rip reads InputImageTreeXml and sets useAdvancedRipping, which later decides
            // whether the ripped files are deleted.
            var result = conv.CreateTIFFfromPDFPSwithImageTreeXmlforPreview(
                previewInputParams.InputImageTreeXml, ref useAdvancedRipping, previewInputParams.CpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder);
            if (string.IsNullOrEmpty(result))
            {
                // An empty result after a successful rip returns null without an error trace.
                previewInputParams.TraceIf(!conv.RipSuccess, TraceLevels.Error, "Rip for Preview Failed: " + conv.RipErrorMessage);
                return null;
            }
            ImageTreeXmlReader imageTreeXmlAfterRip = new ImageTreeXmlReader();
            imageTreeXmlAfterRip.Init(result);
            if (string.IsNullOrEmpty(imageTreeXmlAfterRip.Filename))
            {
                return null;
            }

            var quality = previewInputParams.CpSystem.DefaultViewSettings.GetValueForImagePreviewQuality();
            string previewXmlStr;
            // The preview description is built from the ripped tree, the requested page and the
            // default preview quality. If that fails, the result is null.
            if (!PreviewXmlConvertor.GetPreviewXml(imageTreeXmlAfterRip, previewInputParams.PageNo, quality, out previewXmlStr).Succeeded)
            {
                return null;
            }

            try
            {
                byte[] preview = previewInputParams.CpSystem.Interop.HFTools.GetPreviewDirect(previewXmlStr);

                // With advanced ripping, the file named in the ripped tree is a list of output
                // files. These are removed once the preview bytes are in memory.
                if (useAdvancedRipping)
                {
                    if (File.Exists(imageTreeXmlAfterRip.Filename))
                    {
                        using (TextReader tr = new StreamReader(imageTreeXmlAfterRip.Filename))
                        {
                            FileInfo fi = new FileInfo(imageTreeXmlAfterRip.Filename);
                            // The text is split on commas and newlines, and only the even entries
                            // are treated as paths relative to the list's folder. For example,
                            // "a.tif,1\nb.tif,2" gives ["a.tif","1","b.tif","2"], which deletes
                            // a.tif and b.tif before the list file itself.
                            string[] fileLocations = tr.ReadToEnd().Split(new Char[] { ',', '\n', });
                            for (int i = 0; i < fileLocations.Length; i += 2)
                            {
                                string fileLocation = fileLocations[i];
                                fileLocation = Path.Combine(fi.DirectoryName, fileLocation);
                                if (File.Exists(fileLocation))
                                {
                                    File.Delete(fileLocation);
                                }
                            }
                        }
                        File.Delete(imageTreeXmlAfterRip.Filename);
                    }
                }
                return preview;
            }
            catch (Exception imEx)
            {
                // Only file-access and I/O errors are logged and turned into null, and this
                // includes failures during cleanup after the preview was made. Any other exception
                // is rethrown.
                if (imEx is UnauthorizedAccessException ||
                    imEx is IOException)
                {
                    previewInputParams.Log(imEx, string.Empty);
                }
                else throw;

                return null;
            }
        }

        public void DoWork(object sender, DoWorkEventArgs e)
        {
            try {
                // Without a worker or event args, the method returns leaving no result, so
                // EndProcessing receives a null result and only traces it.
                if (null == sender || null == e)
                {
                    return;
                }

                e.Cancel = false;
                // The event delegate and fields are copied here. Handlers added after this point
                // are not called for this run.
                PreviewInputParams inputParams = CreateParams();
                byte[] preview = CreatePreviewIntern(inputParams);
                if (null == preview)
                {
                    e.Result = QuarorioResultFactory.GetCustomError("Empty preview");
                    return;
                }

                // Cancellation is checked only once the preview is finished, so a cancel request
                // does not stop a rip already in progress.
                if (((BackgroundWorker)sender).CancellationPending)
                {
                    e.Cancel = true;
                    e.Result = QuarorioResultFactory.GetCustomError("Canceled preview creation");
                    return;
                }

                PreviewResults results = new PreviewResults()
                {
                    Preview = preview,
                    InputParams = inputParams
                };
                IQuarorioResult quarorioRes = QuarorioResultFactory.GetSuccess();
                // FinishProcessing reads the preview and its parameters back from Tag.
                quarorioRes.Tag = results;
                e.Result = quarorioRes;

            } catch (Exception ex) {
                // Any other failure becomes an error result instead of escaping the worker.
                TraceBase<GenericTrace>.StaticLog(ex, string.Empty);
                e.Result = QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        private PreviewInputParams CreateParams()
        {
            return new PreviewInputParams()
            {
                ImageTreeXml = _imageTreeXml,
                InputImageTreeXml = _inputImageTreeXml,
                RipProperties = _ripProperties,
                Context = _imageTreeXml,
                ImageID = _imageID,
                SaveInDB = _saveInDB,
                PageNo = _pageNo,
                CpSystem = _cpSystem,
                PreviewEvent = OnPreviewFinished
            };
        }

        private static void FinishProcessing(IQuarorioResult previewResult)
        {
            // A null result, a failed result or a missing PreviewResults tag each end with a trace
            // and no output.
            if (null == previewResult)
            {
                TraceBase<GenericTrace>.StaticTrace(TraceLevels.Info, "FinishProcessing Error.");
                return;
            }

            if (!previewResult.Succeeded)
            {
                TraceBase<GenericTrace>.StaticTrace(TraceLevels.Info, "FinishProcessing Error " + previewResult.UserMessage);
                return;
            }

            PreviewResults results = previewResult.Tag as PreviewResults;
            if (null == results)
            {
                TraceBase<GenericTrace>.StaticTrace(TraceLevels.Error, "RawPreviewMaker: there is no preview in result");
                return;
            }

            try
            {
                // The database write comes before the event, so handlers run after the preview has
                // been stored.
                if (results.InputParams.SaveInDB)
                {
                    WritePreviewInDb(results);
                }

                if (null != results.InputParams.PreviewEvent)
                {
                    Trace.Write(results.Preview, PreviewImageTraceType.TraceAsImage.ToString());
                    results.InputParams.Trace(TraceLevels.Info, "OnPreviewFinished: " + results.InputParams.ImageID + " " + results.InputParams.Context);
                    results.InputParams.PreviewEvent(results.InputParams.Context, results.InputParams.ImageID, results.Preview);
                }
                else
                {
                    // The warning is written only when the preview is neither saved nor delivered.
                    results.InputParams.TraceIf(!results.InputParams.SaveInDB, TraceLevels.Warning,
                        "no output for raw preview");
                }
            }
            catch (Exception ex)
            {
                // Failures in saving or in event handlers are logged here and do not reach the
                // caller of EndProcessing.
                results.InputParams.Log(ex, string.Empty);
            }
        }

        private static void WritePreviewInDb(PreviewResults previewResults)
        {
            previewResults.InputParams.Trace(TraceLevels.Info, "WritePreviewInDb");
            // A failed write is only traced, and the event is still raised afterwards.
            if (!previewResults.InputParams.CpSystem.Preview.SetPreview(
                previewResults.InputParams.ImageID, previewResults.Preview, previewResults.Preview.Length))
            {
                previewResults.InputParams.Trace(TraceLevels.Error, "RawPreviewMaker: WritePreviewToDb failed");
            }
        }

        #endregion
    }
}
