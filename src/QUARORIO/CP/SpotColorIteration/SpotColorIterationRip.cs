/*
 * RIPs a swatch-book header image and the first page of a spot-colour chart, and describes each
 * output file as a page-selection entry for printing. CreateFiles loads the chart, then RIPs the
 * header and then the chart. One new Guid replaces the RIP job ID in every output name of the
 * call. Both runs share one RIP helper, whose results are read straight after each run. Both runs
 * also use a SwatchBookTemp folder under the configured RIP output folder. The RIP settings are
 * contone for descreening and colour separations for dot proofs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.JobElements;
using System.Text.RegularExpressions;
using QUARORIO.Caching.Interfaces;
using System.Drawing;
using QUARORIO.CPTypes.SpotColorIteration;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace QUARORIO.CP.SpotColorIteration
{
    public class SpotColorIterationRip : global::BasicTools.TraceBase<SpotColorIterationRip>
    {
        private ICPSystem _cpSystem;
        /// <summary>
        /// A single helper serves every RIP run. Its OutputFileNames, RipSuccess and
        /// RipErrorMessage describe the most recent run only.
        /// </summary>
        private global::CPInterop.Rip.PSandPDFtoTIFFPreviewPreprocess _ripHelper;
        /// <summary>
        /// Placed in chart output names between the shared ID and the chart page ID, which sets
        /// chart files apart from header files of the same call.
        /// </summary>
        const string ChartIdent = "_chrid_";
        System.Collections.Generic.List<string> _ripoutputFiles = new System.Collections.Generic.List<string>();

        public SpotColorIterationRip(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _ripHelper = global::CPInterop.Rip.PSandPDFtoTIFFPreviewPreprocess.CreateForCP(_cpSystem);
        }

        public IQuarorioResult CreateFiles(ISpotColorIterationRipParams param, out Dictionary<string, IPageSelectionInfo> fileList, out Dictionary<string, IPageSelectionInfo> headerFileList)
        {
            fileList = null;
            headerFileList = null;
            // Shared by the header and chart outputs so that their renamed files carry the same
            // prefix.
            Guid monzaJobIDForAllInputFiles = Guid.NewGuid();
            IMeasureableChart swatchBook;
            var result = _cpSystem.SystemPools.ChartsRepository.GetChart(param.ChartID, out swatchBook);
            if (!result.Succeeded)
                return result;

            // The header is RIPped first. A failure here returns before the chart is touched and
            // leaves fileList null.
            result = GetHeaderFiles(param, monzaJobIDForAllInputFiles, out headerFileList);
            if (!result.Succeeded)
                return result;

            result = GetInputFilesFromChart(param, monzaJobIDForAllInputFiles, swatchBook, out fileList);
            if (!result.Succeeded)
                return result;

            return result;
        }

        private IQuarorioResult CheckAndRecreateRipOutFolder(string path)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetError(QuarorioResultType.GenericError);
            try
            {
                // An existing folder is kept as it is and only a missing one is created. Any I/O
                // error becomes a custom error result.
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                quarorioResult = QuarorioResultFactory.GetSuccess();
            }
            catch (Exception exc)
            {
                global::BasicTools.Logging.Logging.LogException(exc);
                quarorioResult = QuarorioResultFactory.GetCustomError("Failed to create SwatchBook RIP folder");
            }
            return quarorioResult;
        }

        private IQuarorioResult GetHeaderFiles(ISpotColorIterationRipParams param, Guid fileID, out Dictionary<string, IPageSelectionInfo> fileList)
        {
            fileList = new Dictionary<string, IPageSelectionInfo>();
            RipProperties paramsProccessAndPDFRip = null;
            // Only descreening and dot proofs are accepted, and any other proof type fails before
            // anything is RIPped. For a dot proof the header is treated as four channels, so it
            // gets process channels only.
            if (param.ProofType == CPTypes.Types.OneBitProofType.Descreening)
            {
                paramsProccessAndPDFRip = GetContoneRipProperites();
            }
            else if (param.ProofType == CPTypes.Types.OneBitProofType.DotProof)
            {
                paramsProccessAndPDFRip = GetDotProofRipProperites(param, 4);
            }
            else
            {
                return QuarorioResultFactory.GetCustomError("Wrong proof type");
            }
            string tempFolderPath = System.IO.Path.Combine(_cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder, "SwatchBookTemp");
            IQuarorioResult quarorioResult = CheckAndRecreateRipOutFolder(tempFolderPath);
            if (!quarorioResult.Succeeded)
                return quarorioResult;

            // HeaderImage is a path relative to the suite's app-data folder.
            string inputFile = System.IO.Path.Combine(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), param.HeaderImage);
            string ripProperties = GenericXmlClassSerializer<RipProperties>.SaveXmlToString(paramsProccessAndPDFRip);
            string outputDir = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder;
            if (!System.IO.File.Exists(inputFile))
            {
                return QuarorioResultFactory.GetCustomError("No input chart PDF file on file system found. RIP failed");
            }
            Guid monzaJobID = Guid.Empty;
            _ripHelper.ExecManualDotProofRip(inputFile, ripProperties, outputDir, tempFolderPath, out monzaJobID);
            // Either no output files or a reported failure counts as an error, and the helper's
            // own message is passed on.
            if (_ripHelper.OutputFileNames.Count == 0 || !_ripHelper.RipSuccess)
            {
                return QuarorioResultFactory.GetCustomError(_ripHelper.RipErrorMessage);
            }
            List<string> outputFileNames = RenameOutputRipFiles(param, fileID, _ripHelper.OutputFileNames, monzaJobID);
            foreach (string file in outputFileNames)
            {
                IPageSelectionInfo pageSelectionInfo = new PageSelectionInfo();
                pageSelectionInfo.FileName = file;
                // FileType is the extension without its dot, upper-cased: 'x.tifs' gives 'TIFS'.
                // Each header file is one page printed once. Add throws if two renamed paths are
                // equal.
                pageSelectionInfo.FileType = System.IO.Path.GetExtension(file).Trim('.').ToUpper();
                pageSelectionInfo.NumberOfPages = 1;
                pageSelectionInfo.Copies = 1;
                fileList.Add(file, pageSelectionInfo);
            }
            return QuarorioResultFactory.GetSuccess();
        }
        private IQuarorioResult GetInputFilesFromChart(ISpotColorIterationRipParams param, Guid fileID, IMeasureableChart chart, out Dictionary<string, IPageSelectionInfo> fileList)
        {
            fileList = null;
            // Only the first chart page is used. Channels 1 to 4 are the process colours, so at
            // least a fifth channel is needed for spot colours.
            if (chart.Pages[0].ChannelNumber <= 4)
                return QuarorioResultFactory.GetCustomError("Chart has no channels beyond the four process channels for spot colours.");
            System.Collections.Generic.List<string> outputFileNames;
            IQuarorioResult quarorioResult = RipInputFiles(param, fileID, chart, out outputFileNames);
            // On a failed or empty RIP, the RIP result is returned as it is and fileList stays
            // null.
            if (!quarorioResult.Succeeded || outputFileNames.Count <= 0)
                return quarorioResult;

            fileList = new Dictionary<string, IPageSelectionInfo>();
            foreach (string file in outputFileNames)
            {
                IPageSelectionInfo pageSelectionInfo = new PageSelectionInfo();
                pageSelectionInfo.FileName = file;
                pageSelectionInfo.FileType = System.IO.Path.GetExtension(file).Trim('.').ToUpper();
                pageSelectionInfo.NumberOfPages = 1;
                // Each output file is printed once per group of spot colours that fits into the
                // chart's extra channels beyond the first four. Example: 10 spot colours on a
                // 7-channel chart give ceil(10 / 3) = 4 copies. A chart with four channels or fewer
                // is rejected above.
                pageSelectionInfo.Copies = (int)Math.Ceiling((double)param.SpotColorItems.Count / (double)(chart.Pages[0].ChannelNumber - 4));
                fileList.Add(file, pageSelectionInfo);
            }
            return quarorioResult;
        }

        private IQuarorioResult RipInputFiles(ISpotColorIterationRipParams param, Guid fileID, IMeasureableChart chart, out List<string> outputFileNames)
        {
            string chartFileName = chart.Pages[0].AbsoluteChartFileName;
            int channelCount = chart.Pages[0].ChannelNumber;
            outputFileNames = new List<string>();
            RipProperties paramsProccessAndPDFRip = null;
            // There is no fallback here. Through CreateFiles, GetHeaderFiles has already rejected
            // other proof types. A dot proof uses the chart's full channel count so that the spot
            // channels get screens.
            if (param.ProofType == CPTypes.Types.OneBitProofType.Descreening)
            {
                paramsProccessAndPDFRip = GetContoneRipProperites();
            }
            if (param.ProofType == CPTypes.Types.OneBitProofType.DotProof)
            {
                paramsProccessAndPDFRip = GetDotProofRipProperites(param, channelCount);
            }
            string tempFolderPath = System.IO.Path.Combine(_cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder, "SwatchBookTemp");
            IQuarorioResult quarorioResult = CheckAndRecreateRipOutFolder(tempFolderPath);
            if (!quarorioResult.Succeeded)
                return quarorioResult;

            string ripProperties = GenericXmlClassSerializer<RipProperties>.SaveXmlToString(paramsProccessAndPDFRip);
            string outputDir = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder;
            if (!System.IO.File.Exists(chartFileName))
            {
                return QuarorioResultFactory.GetCustomError("No input chart PDF file on file system found. RIP failed.");
            }
            Guid monzaJobID;
            _ripHelper.ExecManualDotProofRip(chartFileName, ripProperties, outputDir, tempFolderPath, out monzaJobID);
            if (_ripHelper.OutputFileNames.Count == 0 || !_ripHelper.RipSuccess)
            {
                // Unlike the header run, a failed chart RIP is reported as a warning rather than
                // as an error.
                return QuarorioResultFactory.GetCustomWarning(_ripHelper.RipErrorMessage);
            }

            outputFileNames = RenameOutputRipFiles(_ripHelper.OutputFileNames, fileID, chart, monzaJobID);
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Moves each header output on disk to a new name. The RIP job ID in the path is replaced
        /// by the shared ID plus the header image's base name with underscores removed, and a
        /// trailing '_number' before '.sep' or '.tifs' is dropped. Example: header
        /// 'swatch_head.pdf' and output '&lt;job&gt;_2.tifs' become '&lt;id&gt;swatchhead_2.tifs'
        /// and then '&lt;id&gt;swatchhead.tifs'.
        /// </summary>
        private List<string> RenameOutputRipFiles(ISpotColorIterationRipParams param, Guid fileID, List<string> outputFileNames, Guid monzaJobID)
        {
            List<string> renamedoutputFileNames = new List<string>();
            string headerImage = System.IO.Path.GetFileNameWithoutExtension(param.HeaderImage);
            headerImage = headerImage.Replace("_", "");

            foreach (string file in outputFileNames)
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
                string singleInputFileName = file.Replace(monzaJobID.ToString(), fileID.ToString() + headerImage);
                singleInputFileName = Regex.Replace(singleInputFileName, @"_\d+(\.sep)$", "$1");
                singleInputFileName = Regex.Replace(singleInputFileName, @"_\d+(\.tifs)$", "$1");
                System.IO.File.Move(fileInfo.FullName, singleInputFileName);
                renamedoutputFileNames.Add(singleInputFileName);
            }
            return renamedoutputFileNames;
        }

        private List<string> RenameOutputRipFiles(List<string> outputFileNames, Guid fileID, IMeasureableChart chart, Guid monzaJobID)
        {
            List<string> renamedoutputFileNames = new List<string>();
            string chartFileName = System.IO.Path.GetFileNameWithoutExtension(chart.Pages[0].AbsoluteChartFileName);

            foreach (string file in outputFileNames)
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
                // The job ID is replaced by '<id>_chrid_<pageID>_<chartBaseName>', so each chart
                // file names its run, page and chart.
                string singleInputFileName = file.Replace(monzaJobID.ToString(), fileID.ToString() + ChartIdent + chart.Pages[0].ID.ToString() + "_" + chartFileName);
                // This .sep pattern has no end anchor, so '_digits.sep' is shortened wherever it
                // occurs in the path. The .tifs pattern below matches only at the end.
                singleInputFileName = Regex.Replace(singleInputFileName, @"_\d+(\.sep)", "$1");
                singleInputFileName = Regex.Replace(singleInputFileName, @"_\d+(\.tifs)$", "$1");

                // File.Move throws if the target already exists, for example when two outputs
                // differ only in the dropped number. The exception leaves this method and
                // CreateFiles uncaught.
                System.IO.File.Move(fileInfo.FullName, singleInputFileName);
                renamedoutputFileNames.Add(singleInputFileName);
            }

            return renamedoutputFileNames;
        }

        private RipProperties GetContoneRipProperites()
        {
            // Contone output takes its resolution and unit from the system defaults, with
            // antialiasing off.
            return new RipProperties()
            {
                Antialiasing = false,
                ResoulutionUnit = _cpSystem.SystemDefaults.RipProperties.ResoulutionUnit,
                RipOutputMode = CPTypes.Types.RipOutputMode.Contone,
                Resolution = _cpSystem.SystemDefaults.RipProperties.Resolution,
            };
        }

        private RipProperties GetDotProofRipProperites(ISpotColorIterationRipParams param, int numOfChannels)
        {
            var rip = new RipProperties();
            rip.Antialiasing = false;
            rip.ResoulutionUnit = BasicTypes.Types.ResolutionUnit.dpi;
            rip.RipOutputMode = CPTypes.Types.RipOutputMode.ColorSeparations;
            IScreenSet screenSet = null;
            // Only the first screen set in the pool is used. The pool must hold at least one set,
            // because its SetID and its first channel's resolution are read next.
            foreach (IScreenSet screenSetToSelect in _cpSystem.SystemPools.ScreenSetPool.ScreenSetList)
            {
                screenSet = screenSetToSelect;
                break;
            }

            rip.ScreenSet = screenSet.SetID;
            rip.Resolution = screenSet.ScreenChannelList[0].Resolution;

            rip.RipChannels.Clear();
            List<Color> colors = new List<Color> { Color.Cyan, Color.Magenta, Color.Yellow, Color.Black };
            int colorsIndex = 0;
            IScreenSetChannel repeatChannel = null;
            // Each screen set channel takes the next process colour in CMYK order. Screen set
            // channels beyond the four process colours are not taken.
            for (int ch = 0; ch < screenSet.ScreenChannelList.Count && ch < colors.Count; ch++)
            {
                IScreenSetChannel channel = screenSet.ScreenChannelList[ch];
                channel.ShowColor = colors[colorsIndex];
                channel.ChannelName = colors[colorsIndex].Name;
                rip.AddRipScreenSetChannel(channel);
                colorsIndex++;
                // The last process channel taken serves as the template that every spot channel is
                // copied from.
                repeatChannel = channel;
            }
            // Adds spot channels from the first index after the process channels up to
            // numOfChannels - 1. Each is a copy of the template, with the spot screen angle and
            // frequency taken from the parameters. Names are formatted with colorsIndex - 3. On a
            // 7-channel chart with four process channels, the spot channels get 1, 2 and 3. The
            // header run passes 4, so it gets none.
            if (numOfChannels > 4)
            {
                for (; colorsIndex < numOfChannels; colorsIndex++)
                {
                    var channel = new ScreenSetChannel(repeatChannel);
                    channel.ShowColor = Color.WhiteSmoke;
                    channel.ChannelName = string.Format(param.SpotColorChannelName, colorsIndex - 3);
                    channel.ScreenAngle = param.SpotColorScreenAngle;
                    channel.ScreenFrequency = param.SpotColorScreenFreq;
                    rip.AddRipScreenSetChannel(channel);
                }
            }
            return rip;
        }
    }
}
