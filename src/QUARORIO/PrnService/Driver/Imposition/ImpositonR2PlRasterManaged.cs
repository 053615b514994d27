/*
 * Prints an imposition page to a Windows spooler queue through System.Drawing.Printing on a
 * separate thread, using events to hand control between the caller and that thread. StartJob
 * checks that the queue is installed, starts PrintJobThread and waits until the thread either
 * reaches the page handler or fails. A failure is stored and rethrown on the caller's thread.
 * PrintJobThread either takes a saved DEVMODE from the application data folder or sizes the page
 * from the image's pixels and the print-mode resolution. It then calls Print, which stays in
 * OnPrintPage until EndJob sets the printing event.
 */
namespace QUARORIO.PrnService.Driver.Imposition
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Threading;
    using System.Collections.Generic;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    using Api = QUARORIO.PrnShared.Api;
    using Localized.Resources;
    using System.Drawing.Printing;
    using System.IO;
    using BasicTools;

    public partial class ImpositonR2PlRasterManaged : Raster2PrnLanguageFrontend
    {
        private ImpositonR2PlRasterManaged.WriteCtLineCallbackDel _callbackFptr;

        private Thread mPrintJobTask;

        private ManualResetEvent _bufferingSyncRE;

        /// <summary>
        /// Starts unsignaled until EndJob sets it. OnPrintPage waits on it, and because it is a
        /// manual-reset event it stays set, so an EndJob that comes before the wait still releases
        /// the page.
        /// </summary>
        private ManualResetEvent _printingSyncRE;

        private ManualResetEvent _initCompletedSyncRE;

        private int _bufferedImageCurrentLine;

        private int _totalLinesBuffered;

        private int _maxBufferedImageHeight;

        private unsafe byte* _rgbBufferedImageBuffer;

        private bool _printInProgress;

        private bool _landscapeOrientation;

        private string _spoolerName;

        private string _jobName;

        private int _currentPrintYpossition;

        private string _inputICCprofile;

        private string _outputICCprofile;

        /// <summary>
        /// The print thread writes this before it sets _initCompletedSyncRE, and StartJob reads it
        /// only after that event, so the event orders the write before the read.
        /// </summary>
        private ProcessingException _initException;

        protected unsafe ATL.HandleValue* _comPtrRaster;

        protected System.ValueType _pIUnknRaster;

        protected Api.IImageInfo _imageParams;

        protected Api.Capabilities.ICapPrintmode _printMode;

        protected Api.Capabilities.ICapChannelCount _channelCount;

        protected unsafe int* _channelMask;

        protected int _colorMode;

        protected unsafe ImpR2PlRaster* _impR2Pl;

        protected GCHandle _callbackFptrGch;

        protected PrintDocument _printDocument;

        private void ReleaseNative()
        {
            DisposeNative();
        }

        public void StartJob()
        {
            if (!CheckIfSpoolerExistsOnSystem(_spoolerName))
            {
                // The check runs before any thread is started, so a missing queue fails on the
                // caller's thread without touching the events.
                throw new ProcessingException(Localized.Resources.Properties.Resources.ErrMsg_ImpositionSpoolerDoesNotExistOnSystem);
            }
            Thread verifyJobType = new Thread(new ThreadStart(PrintJobThread));
            mPrintJobTask = verifyJobType;
            verifyJobType.Start();
            // Blocks until the print thread signals _initCompletedSyncRE: OnPrintPage on success,
            // the failure path of PrintJobThread otherwise.
            _initCompletedSyncRE.WaitOne();
            ProcessingException managed = _initException;
            if (managed != null)
            {
                throw managed;
            }
        }

        public void EndJob()
        {
            _printInProgress = false;
            // Releases OnPrintPage so that Print can finish the document.
            _printingSyncRE.Set();
            GC.KeepAlive(this);
        }

        private void PrintJobThread()
        {
            try
            {
                _printInProgress = true;
                int res = _printMode.HorizontalResolution;
                int hres = _printMode.VerticalResolution;
                // PaperSize expects hundredths of an inch, computed as pixels divided by whole
                // hundreds of dpi. For example, 7200 pixels at 720 dpi gives 720/100 = 7 and
                // 7200/7 = 1028. A resolution below 100 divides by zero, and the catch below turns
                // that into _initException.
                int width = _imageParams.Width / (res / 100);
                int height = _imageParams.Height / (hres / 100);
                IntPtr savedDevMode = GetSavedSettings(_spoolerName);
                PrinterSettings printerSettings = new PrinterSettings();
                _printDocument = new PrintDocument();
                printerSettings.PrinterName = _spoolerName;
                _printDocument.DocumentName = _jobName;
                // A saved DEVMODE replaces the custom paper size and orientation. Only without one
                // are the pixel-derived size and _landscapeOrientation applied.
                if (savedDevMode != IntPtr.Zero)
                {
                    printerSettings.SetHdevmode(savedDevMode);
                    printerSettings.DefaultPageSettings.SetHdevmode(savedDevMode);
                }
                else
                {
                    bool valid = printerSettings.IsValid;
                    printerSettings.DefaultPageSettings.PaperSize = new PaperSize("Custom size", width, height);
                    _printDocument.DefaultPageSettings.PaperSize = new PaperSize("Custom size", width, height);
                    _printDocument.DefaultPageSettings.Landscape = _landscapeOrientation;
                }
                _printDocument.PrinterSettings = printerSettings;
                PrinterResolution printerResolution = new PrinterResolution();
                printerResolution.X = res;
                printerResolution.Y = hres;
                printerSettings.DefaultPageSettings.PrinterResolution = printerResolution;
                _printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
                // StandardPrintController prints without the status dialog that the default
                // controller shows.
                _printDocument.PrintController = new StandardPrintController();
                // Print blocks this thread; the PrintPage handler runs on this thread and holds it
                // until EndJob.
                _printDocument.Print();
            }
            catch (Exception ex)
            {
                bool networkPrinter;
                // A spooler name that starts with a backslash, as UNC share names do, counts as a
                // network printer.
                if (_spoolerName.StartsWith("\\"))
                {
                    networkPrinter = true;
                }
                else
                {
                    networkPrinter = false;
                }
                bool uACEnabled = Module1.IsUACEnabled();
                // Only a network queue combined with UAC gets the localized message; every other
                // failure passes on the exception's own message.
                if (networkPrinter & uACEnabled)
                {
                    string errMsg = Localized.Resources.Properties.Resources.ErrMsg_ImpositionNetworkPrinterAndUACEnabled;
                    _initException = new ProcessingException(errMsg);
                }
                else
                {
                    _initException = new ProcessingException(ex.Message);
                }
                // Wakes StartJob, which then throws _initException.
                _initCompletedSyncRE.Set();
            }
            GC.KeepAlive(this);
        }

        private IntPtr GetSavedSettings(string printerName)
        {
            int i;
            byte[] buffer;
            IntPtr devModeData;
            string FileName;
            string Path;
            // Saved settings live in a fixed subfolder of the suite's application data folder.
            // Without that folder the method returns IntPtr.Zero, and the caller builds a custom
            // page instead.
            string savedDevMode = "ImpositionProoferSettings";
            string dir = System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), savedDevMode);
            if (!Directory.Exists(dir))
            {
                GC.KeepAlive(this);
                return IntPtr.Zero;
            }
            devModeData = IntPtr.Zero;
            FileStream fileStream = null;
            try
            {
                // The file is named after the hash code of the printer name plus .data, not after
                // the name itself.
                FileName = (printerName.GetHashCode().ToString()) + ".data";
                string ImpositionProoferSettings = "ImpositionProoferSettings";
                Path = System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), ImpositionProoferSettings, FileName);
                if (File.Exists(Path))
                {
                    fileStream = File.Open(Path, FileMode.Open);
                    buffer = new byte[(int)fileStream.Length];
                    fileStream.Read(buffer, 0, buffer.Length);
                    // The DEVMODE bytes are copied one by one into memory from AllocHGlobal, the
                    // form SetHdevmode takes. A missing file leaves the result at IntPtr.Zero.
                    devModeData = Marshal.AllocHGlobal(buffer.Length);
                    i = 0;
                    while (i < buffer.Length)
                    {
                        Marshal.WriteByte(devModeData, i, buffer[i]);
                        i = i + 1;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            GC.KeepAlive(this);
            return devModeData;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool CheckIfSpoolerExistsOnSystem(string spoolerName)
        {
            PrinterSettings.StringCollection installedPrinters = PrinterSettings.InstalledPrinters;
            IEnumerator enumerator = installedPrinters.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    // This is an exact, case-sensitive ordinal match against the installed printer
                    // names.
                    if (((string)enumerator.Current).Equals(spoolerName))
                    {
                        GC.KeepAlive(this);
                        return true;
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            GC.KeepAlive(this);
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches release the native references first and reach base.Dispose through
            // finally, even if that release throws.
            if (disposing)
            {
                try
                {
                    DisposeNative();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeNative();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// The delegate uses Cdecl so native code can call it through a function pointer, passing a
        /// byte pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private unsafe delegate void WriteCtLineCallbackDel(byte* bits);

        #region R2PL Construction

        /// <summary>
        /// The native raster-to-printer-language converter is not present here, so no unmanaged
        /// counterpart is created.
        /// </summary>
        protected override unsafe Raster2PrnLanguageBase* CreateUnmanagedR2PL()
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Keeps the page's image description, print mode and channels, and the spooler job
        /// settings: orientation, spooler, job name and the input and output ICC profiles.
        /// </summary>
        public ImpositonR2PlRasterManaged(Api.ExecutionContextDual ctx, Api.IDualStream stream, IRasterObj raster, Api.IImageInfo imageParams, Api.Capabilities.ICapPrintmode printMode, Api.Capabilities.ICapChannelCount channelCount, bool landscapeOrientation, string spoolerName, string jobName, string inputICCprofile, string outputICCprofile)
            : base(ctx, stream)
        {
            _imageParams = imageParams;
            _printMode = printMode;
            _channelCount = channelCount;
            _landscapeOrientation = landscapeOrientation;
            _spoolerName = spoolerName;
            _jobName = jobName;
            _inputICCprofile = inputICCprofile;
            _outputICCprofile = outputICCprofile;
            // Both events start unsignaled, so StartJob and OnPrintPage each block until the other
            // side sets theirs.
            _printingSyncRE = new ManualResetEvent(false);
            _initCompletedSyncRE = new ManualResetEvent(false);
        }

        /// <summary>
        /// Page handler of the print thread: tells StartJob that the spooler job has started, then
        /// holds the page open until EndJob. The native imposition converter that would deliver the
        /// raster lines is not part of this build, so the page carries no image.
        /// </summary>
        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            _initCompletedSyncRE.Set();
            _printingSyncRE.WaitOne();
            // With no more pages, Print ends the document once this handler returns.
            e.HasMorePages = false;
        }

        /// <summary>
        /// Nothing native was created (see CreateUnmanagedR2PL), so only the references are
        /// dropped.
        /// </summary>
        private unsafe void DisposeNative()
        {
            _impR2Pl = null;
            _pIUnknRaster = null;
        }
    }
}
