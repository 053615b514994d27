/*
 * Gives access to one model's media library: the list of selectable papers, their print modes, and
 * the processing tables for a paper and mode. A static dictionary holds one CanonMediaManager per
 * model name. Each manager is created and initialized on first use and shared by every CnMediaLib
 * for that model, while each instance only remembers its model key. Paper and print-mode lookups
 * are rebuilt from the manager on every call. The managers are disposed when the application
 * domain unloads.
 */
using System;
using System.IO;
using System.Collections.Generic;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Printer;
using System.Reflection;
using QUARORIO.PrnShared.Utils;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
    public class CnMediaLib
    {
        private string _model = string.Empty;
        private string _mediaLibPath = string.Empty;

        /// <summary>
        /// Keyed by model name; the MediaManager property reads it by _model, so an entry must
        /// exist before any other member is used.
        /// </summary>
        private static Dictionary<string, CanonMediaManager> _mediaManagerInst =
            new Dictionary<string, CanonMediaManager>();

        private static string _basePath = string.Empty;


        public CnMediaLib(string modelName)
        {
            // Only the first instance for a model creates the manager and initializes it from
            // BasePath; later instances reuse it as is.
            if (!_mediaManagerInst.ContainsKey(modelName))
            {
                CanonMediaManager mediaManager = new CanonMediaManager(modelName);
                _mediaManagerInst.Add(modelName, mediaManager);
                mediaManager.InitMediaLib(BasePath);
            }
            _model = modelName;
        }

        public CnMediaLib(string modelName, string mediaLibPath)
            : this(modelName)
        {
            _mediaLibPath = mediaLibPath;
            // Initializes the shared manager again, this time with the given path, or with
            // BasePath when that path is null or empty. The chained constructor may already have
            // initialized it from BasePath.
            MediaManager.InitMediaLib(string.IsNullOrEmpty(_mediaLibPath) ? BasePath : _mediaLibPath);
        }

        static CnMediaLib()
        {
            string assemblyLocation = Assembly.GetExecutingAssembly().Location;
            Console.WriteLine("GetExecutingAssembly Location=" + assemblyLocation);

            // The media library is looked up in an IPFMLDB subfolder next to the executing
            // assembly, with a trailing separator.
            _basePath = Path.Combine(Path.GetDirectoryName(assemblyLocation), "IPFMLDB\\");

            AppDomain.CurrentDomain.DomainUnload += CurrentDomain_DomainUnload;
        }

        static void CurrentDomain_DomainUnload(object sender, EventArgs e)
        {
            // The dictionary is swapped for an empty one before disposing, so a lookup made after
            // unload finds no disposed manager and MediaManager throws KeyNotFoundException
            // instead.
            Dictionary<string, CanonMediaManager> dict = _mediaManagerInst;
            _mediaManagerInst = new Dictionary<string, CanonMediaManager>();
            foreach (CanonMediaManager manager in dict.Values)
            {
                manager.Dispose();
            }
        }

        public static string BasePath
        {
            get
            {
                return _basePath;
            }
        }

        public string MediaLibPath
        {
            get
            {
                if (!string.IsNullOrEmpty(_mediaLibPath))
                {
                    return _mediaLibPath;
                }
                return BasePath;
            }
        }

        private CanonMediaManager MediaManager
        {
            get
            {
                return _mediaManagerInst[_model];
            }
        }

        public ICapPaper[] Papers
        {
            get
            {
                List<ICapPaper> result = new List<ICapPaper>();
                // When RegistryConfig reports upload disabled, the list stays empty and no library
                // lookup is made.
                if (RegistryConfig.IsPrinterUploadDisabled == false)
                {
                    IDictionary<string, CanonDataMedia> mediaList = MediaManager.GetMediaList(
                       "EN", CanonMediaManager.DbRGB);

                    if (mediaList == null)
                    {
                        return new ICapPaper[0];
                    }
                    foreach (CanonDataMedia media in mediaList.Values)
                    {
                        // A medium is listed only if it has at least one mode passing
                        // OptimizedLevelImage, that is, an Image-level mode at 600 by 600 with
                        // Normal or High quality.
                        if (HasPrintmodes(media.MediaNameEnglish))
                        {
                            result.Add(new CnPaper(media));
                        }
                    }
                }
                return result.ToArray();
            }
        }

        public ICapPrintmode[] GetPrintmodes(string paperName, Predicate<ICapPrintmode> filter)
        {
            return Array.FindAll(GetPrintmodes(paperName), filter);
        }

        protected ICapPrintmode[] GetPrintmodes(string paperName)
        {
            List<CanonQualityAndRes> printmodes = MediaManager.GetPrintmodesForMedia(
               "EN", CanonMediaManager.DbRGB, paperName) as List<CanonQualityAndRes>;

            return Array.ConvertAll(printmodes.ToArray(),
               delegate(CanonQualityAndRes mode)
               {
                   return (ICapPrintmode)new CnPrintModeCanonRgb(mode);
               });
        }

        public bool HasPrintmodes(string paperName)
        {
            return GetPrintmodes(paperName, CnFilter.OptimizedLevelImage).Length != 0;
        }

        public static class CnFilter
        {
            public static bool OptimizedLevelImage(ICapPrintmode mode)
            {
                // The cast is dereferenced only after Default returned true, which already rules
                // out null and non-ICnPrintMode modes, because && short-circuits.
                return Default(mode) &&
                   (mode as ICnPrintMode).OptimizedLevel == CnOptimizedLevel.Image;
            }

            public static bool Default(ICapPrintmode mode)
            {
                if (mode == null)
                {
                    return false;
                }

                ICnPrintMode cnMode = mode as ICnPrintMode;
                if (cnMode == null)
                {
                    return false;
                }

                // For example, a Linedrawing mode at 600 by 600 with High quality passes here but
                // fails OptimizedLevelImage, and an Image mode at any other resolution fails both.
                if (cnMode.OptimizedLevel == CnOptimizedLevel.Image ||
                   cnMode.OptimizedLevel == CnOptimizedLevel.Linedrawing)
                {
                    if (cnMode.HorizontalResolution == 600 && cnMode.VerticalResolution == 600)
                    {
                        if (cnMode.Quality == CnQuality.Normal || cnMode.Quality == CnQuality.High)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public ICnData GetProcessingData(ICnPaper paper, ICnPrintMode printMode)
        {
            // Six is only the starting capacity; GetTables fills the list through the ref
            // parameter.
            List<byte[]> tableList = new List<byte[]>(6);
            bool success = MediaManager.GetTables(
               paper.PaperType, paper.PaperTypeEx,
               printMode.PrintQuality, printMode.OptimizeFlag,
               printMode.InputResolutionId, ref tableList);
            return new CnTablesInternal(success, tableList);
        }

        public class CnTablesInternal : ICnData
        {
            private List<byte[]> _tableList = new List<byte[]>(0);

            public CnTablesInternal(bool success, List<byte[]> tableList)
            {
                // On failure the passed list is ignored and TableList stays empty; on success the
                // same list object is kept, not copied.
                if (success)
                {
                    _tableList = tableList;
                }
            }

            public IList<byte[]> TableList
            {
                get
                {
                    return _tableList;
                }
            }
        }
    }
}
