/*
 * Runs one page through a host-side image chain. Prepare stores the read container, builds an
 * ImageInfo from it and chooses the output route. ProcessStart, ProcessBody and ProcessEnd then
 * pump the image lines and close the chain. For printer chains, the read chain may be wrapped in a
 * channel digger container, and lines go either to the hardware job set through HwPrintJob or to a
 * TIFF writer; other chains write an RLE image into the temp directory. _iRead, _iWrite,
 * _imageInfo and _outputHeight are filled by Prepare and read by the later calls, so Prepare must
 * run first.
 */
using System;
using System.Text;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnService.Driver.Common;

using QUARORIO.CPInterop;
using ChannelDiggerBridge;
using QUARORIO.PrnShared.Api.CpAction;


namespace QUARORIO.PrnService.Driver.Common.HostRip
{
    class ChainProcessor : IDisposable
    {
        public enum ProgressPhases { Initializing, Processing, CleaningUp };


        /// <summary>
        /// Number of lines the pump is asked to deliver; for printer chains it may exceed the image
        /// height.
        /// </summary>
        protected int _outputHeight;
        protected ImageInfo _imageInfo;
        bool _disposed;

        ChainInfo _chainInfo;
        IcpPage _page;
        ChainPump _pump;
        ProgressManaged<ProgressPhases> _progress = new ProgressManaged<ProgressPhases>();
        Container4IWrite _iWrite;
        Container4IRead _iRead;
        Cp05PrintJobStatusSink _statusSink;
        ExecutionContextDual _ctx;
        IHwPrintJob _hwJob;
        IcpFileOutSimulation _fileOutSettings;


        public ChainProcessor(ChainInfo chainInfo, ExecutionContextDual ctx, IcpPage page, Cp05PrintJobStatusSink statusSink)
        {
            _ctx = ctx;
            _chainInfo = chainInfo;
            _iRead = null;
            _page = page;
            _pump = new ChainPump(ctx);
            _statusSink = statusSink;
        }


        /// <summary>
        /// Aborts any unfinished read or write chain if Dispose was never called; an explicit
        /// Dispose suppresses this finalizer.
        /// </summary>
        ~ChainProcessor()
        {
            Dispose();
        }


        public void Prepare(Container4IRead ireadManager, IcpFileOutSimulation fileOutSettings)
        {
            _iRead = ireadManager;
            _imageInfo = new ImageInfo(ireadManager);
            _fileOutSettings = fileOutSettings;
            // Must come after _imageInfo and _fileOutSettings are set, because the chain builders
            // read both and may replace _iRead and _imageInfo.
            MakeWriteChain();
        }


        public PrnShared.Api.IProgress<ProgressPhases> Progress
        {
            get
            {
                // The pump's percentage is copied in only while processing; in other phases the
                // stored state is returned as is.
                if (_progress.Phase == ProgressPhases.Processing && _pump != null)
                {
                    var progSub = _pump.Progress;
                    if (progSub != null)
                    {
                        _progress.Set(ProgressPhases.Processing, progSub.Percentage);
                    }
                }
                return _progress;
            }
        }


        public void ProcessStart()
        {
            if (_hwJob != null)
            {
                _hwJob.StartPage(_page, _imageInfo);
            }
            _progress.Set(ProgressPhases.Processing, 0);
        }


        public void ProcessBody()
        {
            try
            {
                // Integer arithmetic: 1000 pixels at 32 bits gives 4000 bytes, while 1001 pixels
                // at 1 bit gives 125, dropping the partial byte.
                var bytesPerLine = _imageInfo.Width * _imageInfo.BitsPerPixel / 8;
                // In print-to-file mode the hardware job is bypassed even when one is set, and
                // lines go through _iWrite instead.
                if (_hwJob != null && !IsPrintToFile())
                {
                    _pump.PumpChain(_iRead.ComObject, _hwJob, bytesPerLine, _imageInfo.Height, _outputHeight);
                }
                else
                {
                    _pump.PumpChain(_iRead.ComObject, _iWrite.ComObject, bytesPerLine, _imageInfo.Height, _outputHeight);
                }
            }
            catch (ChainPumpIReadException x)
            {
                // Swaps in the last error text the status sink received, then rethrows with the
                // original stack.
                x.OverrideMessage = _statusSink.LastErrorMessage;
                throw;
            }
        }


        public void ProcessEnd()
        {
            _progress.Set(ProgressPhases.CleaningUp);

            if (_iWrite != null)
            {
                // Clearing the field after finishing keeps Dispose from finishing the writer
                // again, this time with true.
                _iWrite.FinishWrite(false);
                _iWrite = null;
            }

            // Not null-checked, so this depends on Prepare having supplied a read container.
            _iRead.FinishRead(false);
            _iRead = null;

            if (_hwJob != null)
            {
                _hwJob.EndPage();
            }
        }


        public bool IsPrinterChain()
        {
            return _chainInfo.IsPrinterChain;
        }


        public bool IsLayerChain()
        {
            return _chainInfo.IsLayerChain;
        }


        public ImageInfo ImageInfo
        {
            get { return _imageInfo; }
        }


        public virtual IHwPrintJob HwPrintJob
        {
            set { _hwJob = value; }
        }


        public void Dispose()
        {
            if (!_disposed)
            {
                if (_iWrite != null)
                {
                    // Failures are swallowed so that one chain failing to finish does not stop the
                    // other from being released.
                    try { _iWrite.FinishWrite(true); }
                    catch { }
                    _iWrite = null;
                }

                if (_iRead != null)
                {
                    try { _iRead.FinishRead(true); } 
                    catch { }
                    _iRead = null;
                }

                _pump = null;
                GC.SuppressFinalize(this);
                _disposed = true;
            }
        }


        protected void MakeWriteChain()
        {
            if (IsPrinterChain())
            {
                if (!AppendChannelDiggerToReadChainIfRequired())
                {
                    // The cause has already been logged by the method that failed.
                    throw new InvalidOperationException("internal message: AppendChannelDiggerToReadChainIfRequired failed");
                }

                if (IsPrintToFile())
                {
                    MakeFileOutWriteChain();
                }
                else
                {
                    MakePrinterWriteChain();
                }
            }
            else
            {
                MakeFileWriteChain();
            }
        }


        virtual protected bool AppendChannelDiggerToReadChainIfRequired()
        {
            IChannelDiggerChainInitializer iChannelDigger = (IChannelDiggerChainInitializer)new ChannelDiggerChain();
            
            // The "as" cast yields null when the calibration settings do not implement
            // ICapChannelConfig, and that null is passed on to Init.
            ICapChannelConfig chanCfg = _page.HwPageSettings.HwCalisetSettings as ICapChannelConfig;
            var result = iChannelDigger.Init(_imageInfo, chanCfg, Common.ProductInfoSingleton.ProductInfo);
            if (!result.Succeeded)
            {
                global::BasicTools.Logging.Logging.LogResult(result);
                return false;
            }

            bool isNeeded = false;
            string xmlInit = string.Empty;
            result = iChannelDigger.CreateChannelDiggerInitXml(out xmlInit, out isNeeded);
            if (!result.Succeeded)
            {
                global::BasicTools.Logging.Logging.LogResult(result);
                return false;
            }

            // Only when a digger is needed is a new container stacked on the current read chain.
            // ImageInfo is rebuilt from it so that width, bit depth and height describe the
            // digger's output.
            if (isNeeded)
            {
                Container4ChannelDigger iRead = new Container4ChannelDigger();
                iRead.BuildReadChain(_iRead);
                iRead.AddStatus(_statusSink);
                iRead.Init(xmlInit);

                _imageInfo = new ImageInfo((Container4IRead)iRead);
                _iRead = iRead;
            }
            
            return true;
        }


        virtual protected void MakePrinterWriteChain()
        {
            // Multiplies page height by vertical dpi and rounds half up by adding just over 0.5
            // before truncating. For example, 3300.4 becomes 3300 and 3300.5 becomes 3301.
            int heightMM = (int)(0.500000000001 + _page.Size.height * _page.HwPageSettings.HwCalisetSettings.ProcessResolution.Convert(QUARORIO.PrnShared.Api.CpAction.Resolution.Units.dpi).Vertical);
            // The larger value wins: if the computed height is 3300 and the image has 3250 lines,
            // the pump is asked for 3300.
            _outputHeight = Math.Max(heightMM, _imageInfo.Height);
        }


        protected void MakeFileWriteChain()
        {
            Container4GMGimageWrite iWrite = new Container4GMGimageWrite();
            iWrite.AddStatus(_statusSink);

            Xml4WriteImage xml = new Xml4WriteImage();
            xml.compresion = Xml4WriteImage.eGMGimage2Compresion.COMPRESION_RLE;
            xml.singleModus = true;
            xml.x_resolution_ct = 10;
            xml.y_resolution_ct = 10;
            // The image lands in the system temp directory, named by the chain's tmpFile.
            xml.outputDir = System.IO.Path.GetTempPath();
            xml.title = _chainInfo.tmpFile;

            string report = xml.Save2Xml();

            iWrite.Init(report);

            _iWrite = iWrite;
            // Output height equals image height here, so the pump asks for exactly the lines the
            // image has.
            _imageInfo.SetupWriter(_iWrite);
            _outputHeight = _imageInfo.Height;
        }


        protected void MakeFileOutWriteChain()
        {
            Xml4WriteTiff xml = new Xml4WriteTiff();
            // A fixed id, so every file-out writer gets the same identifier.
            xml.id = new Guid("B7F187CF-8684-4274-BB3C-E09162B8E579").ToString();
            xml.padding = 0;
            xml.channels = _imageInfo.Channels;
            xml.resolutionunit = "write_dpi";
            xml.ct_resolution = _fileOutSettings.ResolutionDPI;
            xml.lw_resolution = _fileOutSettings.ResolutionDPI;
            xml.fileformat = "imageformat_tiff";
            xml.title = _fileOutSettings.OutputFile;
            xml.extension = "tif";
            xml.outputDir = _fileOutSettings.OutputPath;
            xml.onlyCt = true;
            xml.onlyLw = false;
            xml.writeCMYK = false;
            xml.lwPixelToCt = false;
            xml.writeSep = false;
            xml.version = 1;
            xml.leaveName = true;
            xml.trueRGB = true;
            xml.software = "QUARORIO ColorProof";

            Container4WriteImage iWrite = new Container4WriteImage();
            iWrite.Init(xml.Save2Xml());
            iWrite.AddStatus(_statusSink);
            // As with the temp-file writer, output height matches the image height, so no extra
            // lines are requested.
            _imageInfo.SetupWriterFileOut(iWrite);
            _outputHeight = _imageInfo.Height;
            _iWrite = iWrite;
        }

        
        protected bool IsPrintToFile()
        {
            // Reads _fileOutSettings without a null check, so Prepare must have supplied the
            // settings before any chain is built or processed.
            return _fileOutSettings.Enabled;
        }
    }
}
