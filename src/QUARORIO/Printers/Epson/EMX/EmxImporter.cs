using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.DeviceCalibration;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.Epson.EMX
{
    /// <summary>
    /// Takes an Epson media (EMX) into the system for one printer type: the medium becomes a
    /// paper of the printer type, and every ICC profile of the medium becomes a caliset that
    /// binds the print modes using it.
    /// </summary>
    public class EmxImporter
    {
        private readonly ICPSystem _system;
        private readonly Guid _printerTypeID;
        private readonly string _emxFile;
        private readonly IEnumerable<ICapPrintmode> _printModes;
        private readonly IEnumerable<ICapPaper> _papers;
        private readonly string _relativeCalisetDirectory;

        public EmxImporter(ICPSystem system, Guid printerTypeID, string emxFile, IEnumerable<ICapPrintmode> printModes,
            IEnumerable<ICapPaper> papers, string relativeCalisetDirectory)
        {
            _system = system;
            _printerTypeID = printerTypeID;
            _emxFile = emxFile;
            _printModes = printModes;
            _papers = papers;
            _relativeCalisetDirectory = relativeCalisetDirectory;
        }

        /// <summary>
        /// Reads the EMX file, creates its medium and stores one caliset per ICC profile. The
        /// profiles are taken from the EMX file's folder and copied to the printer's caliset
        /// folder of the medium; a profile that is not there gives no caliset.
        /// </summary>
        public IQuarorioResult ConfigureMediaCali()
        {
            EmxFileModel emx;
            using (FileStream stream = File.OpenRead(_emxFile))
            {
                emx = (EmxFileModel)new XmlSerializer(typeof(EmxFileModel)).Deserialize(stream);
            }

            MediaInfo media = emx.MediaInfo;
            if (media == null || string.IsNullOrEmpty(media.MediaName) || media.MediaName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return QuarorioResultFactory.GetCustomError(string.Format("The EMX file {0} holds no valid media name.", _emxFile));
            }

            string timeStamp = emx.EMXFileInfo == null || emx.EMXFileInfo.TimeStamp == null ? string.Empty : emx.EMXFileInfo.TimeStamp;
            Guid paperId = CreateEmxMeida(media.MediaName, GetBaseMediaId(media.MediaName), media.ID, timeStamp, _system, _printerTypeID);
            if (paperId == Guid.Empty)
            {
                return QuarorioResultFactory.GetCustomError(string.Format("The media {0} could not be created.", media.MediaName));
            }

            if (media.ModeInfo == null || media.ModeInfo.Length == 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            string profileDirectory = Path.Combine(_system.PathTranslator.SystemPath, _relativeCalisetDirectory, media.MediaName);
            Directory.CreateDirectory(profileDirectory);
            string emxDirectory = Path.GetDirectoryName(Path.GetFullPath(_emxFile));

            List<CaliContainer> calisets = new List<CaliContainer>();
            foreach (IGrouping<string, ModeInfo> profile in media.ModeInfo.GroupBy(mode => mode.IccProfileName))
            {
                string source = Path.Combine(emxDirectory, profile.Key);
                if (!File.Exists(source))
                {
                    global::BasicTools.Logging.Logging.Log(string.Format("EMX import: profile {0} not found.", source));
                    continue;
                }
                string target = Path.Combine(profileDirectory, profile.Key);
                File.Copy(source, target, true);

                CaliContainer caliset = CreateCaliset(paperId, target, timeStamp, profile.ToArray(), _system, _printerTypeID, _printModes);
                if (caliset != null)
                {
                    calisets.Add(caliset);
                }
            }

            if (calisets.Count == 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            return _system.SystemPools.CaliContainers.Set(calisets.ToArray());
        }

        /// <summary>
        /// A medium named like one of the printer type's own papers derives from that paper,
        /// any other from the default parent (Guid.Empty).
        /// </summary>
        private Guid GetBaseMediaId(string mediaName)
        {
            if (_papers != null)
            {
                foreach (ICapPaper paper in _papers)
                {
                    if (string.Equals(paper.Name, mediaName, StringComparison.OrdinalIgnoreCase))
                    {
                        return paper.Id;
                    }
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Creates the paper of the EMX medium (or takes the paper of that name) and assigns it
        /// to the printer type with advanced settings that carry the base media, the printer's
        /// media id and the EMX time stamp. Guid.Empty if the paper could not be created.
        /// </summary>
        public static Guid CreateEmxMeida(string mediaName, Guid baseMedia, int mpsId, string timeStamp, ICPSystem system, Guid printerTypeID)
        {
            IPaperPool paperPool = system.SystemPools.PaperPool;
            PaperTypeClass paper = paperPool.GetPaperType(mediaName);
            Guid paperId = paper != null ? paper.ID : Guid.NewGuid();
            if (paper == null && !paperPool.AddPaper(mediaName, paperId, Guid.Empty))
            {
                return Guid.Empty;
            }

            string advancedXml = null;
            PrinterBase.PrinterModelCapabilities model = system.SystemPools.PrinterTypePool.GetPrinterModelCapabilities(printerTypeID);
            AdvancedPaperBase advanced = model == null ? null : model.CreateAdvancedPaperUiFrontend(paperId);
            if (advanced != null)
            {
                AdapterAdvancedPaper adapterPaper = advanced as AdapterAdvancedPaper;
                if (adapterPaper != null)
                {
                    adapterPaper.ParentPaper = baseMedia;
                }

                P5300.EpsonSCP5300AdvancedPaper p5300Paper = advanced as P5300.EpsonSCP5300AdvancedPaper;
                if (p5300Paper != null)
                {
                    p5300Paper.MediaTypeId = mpsId;
                    p5300Paper.TimeStamp = timeStamp;
                }

                P20500.EpsonSCP20500AdvancedPaper p20500Paper = advanced as P20500.EpsonSCP20500AdvancedPaper;
                if (p20500Paper != null)
                {
                    p20500Paper.MediaTypeId = mpsId;
                    p20500Paper.TimeStamp = timeStamp;
                }
                advancedXml = QUARORIOXmlSerializableAttribute.GetXML(advanced);
            }

            system.SystemPools.PrinterPaperPool.AssignPrinterTypesToPaperWithAdvSettingsAndUpdatePrinterPaperPool(
                new PrinterTypePaperAssignment[] { new PrinterTypePaperAssignment(printerTypeID, paperId, advancedXml) }, null);
            paperPool.UpdatePaperPool(new Guid[] { paperId });
            return paperId;
        }

        /// <summary>
        /// A caliset with the ICC profile for the print modes of the modes (matched by print mode
        /// number), one binding per print mode, the first being the master. The EMX time stamp is
        /// the caliset's version. Null if none of the modes is a print mode of the printer type.
        /// </summary>
        public static CaliContainer CreateCaliset(Guid paperId, string profileFile, string timeStamp, ModeInfo[] modes,
            ICPSystem system, Guid printerTypeID, IEnumerable<ICapPrintmode> printModes)
        {
            List<ICapPrintmode> supported = new List<ICapPrintmode>();
            foreach (ModeInfo mode in modes)
            {
                ICapPrintmode printMode = printModes.FirstOrDefault(pm => GetPrintModeNo(pm) == mode.Pmi);
                if (printMode != null && !supported.Contains(printMode))
                {
                    supported.Add(printMode);
                }
            }
            if (supported.Count == 0)
            {
                return null;
            }

            CaliContainer caliset = new CaliContainer();
            caliset.Creator = Guid.Empty;
            caliset.ID = Guid.NewGuid();
            caliset.RemoveBinding(caliset.Bindings[0]);
            caliset.Name = Path.GetFileNameWithoutExtension(profileFile);
            caliset.Version = timeStamp;
            caliset.PrinterICC = profileFile;

            string ruleXml;
            string customizedRuleXml;
            CalibrationRulesFactory.CreateEx().GetXml(out ruleXml, out customizedRuleXml);
            caliset.SetCalibrationRulesXml(ruleXml, customizedRuleXml);

            bool first = true;
            foreach (ICapPrintmode printMode in supported)
            {
                PrinterCalisetBinding printerBinding = system.SystemPools.PrinterTypePool.CreatePrinterCalisetBindingFromType(printerTypeID);
                printerBinding.Media.PaperType = paperId;
                printerBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid = printMode.Id;

                CaliContainer.Binding binding = new CaliContainer.Binding(printerTypeID, paperId, "", "", first);
                first = false;
                caliset.AddBinding(binding);
                PrinterUtil.ApplyPrinterCalisetBindingToBinding(printerBinding, ref binding);
                binding.Name = printerBinding.CurrentPrintmodeConfigurationForCaliset.RecommendedCaliSetPrefix();
            }

            CaliContainerDetail detail = new CaliContainerDetail();
            detail.ID = Guid.NewGuid();
            caliset.AddDetail(detail);
            return caliset;
        }

        private static int GetPrintModeNo(ICapPrintmode printMode)
        {
            PrnShared.Epson.SCP5300.Capabilities.EpPrintMode p5300Mode = printMode as PrnShared.Epson.SCP5300.Capabilities.EpPrintMode;
            if (p5300Mode != null)
            {
                return p5300Mode.PrintModeNo;
            }
            PrnShared.Epson.SCP20500.Capabilities.EpPrintMode p20500Mode = printMode as PrnShared.Epson.SCP20500.Capabilities.EpPrintMode;
            if (p20500Mode != null)
            {
                return p20500Mode.PrintModeNo;
            }
            return -1;
        }
    }
}
