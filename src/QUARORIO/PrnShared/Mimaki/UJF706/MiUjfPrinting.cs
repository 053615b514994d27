/*
 * Supplies UJF-706 printing capabilities on top of the shared Mimaki printing base.
 * InitPapersAndPrintModes builds a map from paper name to indexes into the model's color modes,
 * which GetColorModes then uses to list the modes a paper allows. The class also matches print
 * modes to caliset settings, lists resolutions per paper and gives pass counts per resolution, and
 * a static UV intensity table is built once from MiUvIntensity.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Mimaki.Api;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Mimaki.UJF706
{
    public class MiUjfPrinting : MiPrinting
    {
        /// <summary>
        /// GetPassList returns the low set for 600 and the high set for any other resolution.
        /// </summary>
        private static int[] PassesLowRes = {2, 4, 8, 16 };
        private static int[] PassesHiRes = {4, 8, 16, 32 };
        private static Dictionary<int, string> _uvValueList;
        /// <summary>
        /// Keyed by paper name; values are indexes into Model.ColorModes, not Guids.
        /// </summary>
        protected Dictionary<string, int[]> _paperColorModeList = new Dictionary<string, int[]>();
        
        public MiUjfPrinting()
            : base(new Guid(Properties.ExternalFiles.PrnConfigMi))
        {
        }

        static MiUjfPrinting()
        {
            _uvValueList = new Dictionary<int, string>();
            // Keys are each member's numeric value, with its label as value; two names sharing a
            // value would make Add throw.
            foreach (string name in Enum.GetNames(typeof(MiUvIntensity)))
            {
                MiUvIntensity value = (MiUvIntensity)Enum.Parse(typeof(MiUvIntensity), name);
                _uvValueList.Add((int)value, value.GetLabelForEnumItem());
            }
        }

        public static IDictionary<int, string> UvValueList
        {
            get { return _uvValueList; }
        }

        protected override string ModelName
        {
            get { return "UJF-706"; }
        }

        /// <summary>
        /// Null when the base model is not a MiUjfModel.
        /// </summary>
        public MiUjfModel Model
        {
            get { return base.Model as MiUjfModel; }
        }

        protected MiUjfColorMode[] ColorModes
        {
            get { return Model.ColorModes; }
            
        }

        protected override Dictionary<string, List<int>> InitPapersAndPrintModes()
        {
            Dictionary<string, List<int>> paperModesById = base.InitPapersAndPrintModes();
            
            // Each PaperId must name a paper in Model.Papers and paper names must be unique, or
            // the null paper or Add's duplicate key throws.
            foreach (PaperColorModes paperColorModes in Model.PaperColorModes)
            {
                Paper paper = Array.Find(Model.Papers, p => p.Id == paperColorModes.PaperId);
                // A Guid absent from Model.ColorModes becomes -1 here, and GetColorModes later
                // uses the value as an index.
                int[] paperColorModesIndexes = Array.ConvertAll(paperColorModes.ColorModeIds, guid => Array.FindIndex(Model.ColorModes, cm => cm.Id == guid)); 

                _paperColorModeList.Add(paper.Name, paperColorModesIndexes);
            }

            // With no entries every paper reports no color modes; this is only traced, not thrown.
            if (_paperColorModeList.Count <= 0)
                Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "InitPapersAndPrintModes", "ColorMode list not intialized."));

            return paperModesById;
        }

        public ICapColorMode FindColorMode(Guid id)
        {
            // Null when no color mode has this id.
            return Array.Find(ColorModes, cm => cm.Id == id);
        }

        public override ICapColorMode[] GetColorModes()
        {
            ICapColorMode [] colorModes = Model.ColorModes;

            return colorModes;
        }

        public override ICapColorMode[] GetColorModes(ICapPaper paper)
        {
            // Papers without an entry get an empty array, not null.
            if (!(_paperColorModeList.ContainsKey(paper.Name)))
                return new ICapColorMode[0];

            // Indexes [2, 0] give ColorModes[2] then ColorModes[0], keeping the listed order.
            return Array.ConvertAll(_paperColorModeList[paper.Name], index => Model.ColorModes[index]);
        }

        public ICapPrintmode GetPrintMode(ICapPaper paper, IMiCpPrintJobPageCaliHwSettings caliSettings)
        {
            // First mode for the paper whose resolution id, passes, high-speed flag and overprint
            // all equal the settings; null if none match.
            return Array.Find(GetPrintmodes(paper), pm =>
            {
                MiUjfPrintMode printmode = pm as MiUjfPrintMode;

                return (printmode != null &&
                        printmode.ResolutionId == caliSettings.Resolution &&
                        printmode.Passes == caliSettings.Passes &&
                        printmode.HighSpeedFlag == caliSettings.HighSpeed &&
                        printmode.Overprint == caliSettings.Overprint);
            });
        }

        public IList<int> GetResolutionList(ICapPaper paper)
        {
            if (paper == null)
                return null;

            List<int> values = new List<int>();

            // Collects distinct resolution ids in first-seen order, e.g. modes at 600, 1200, 600
            // give [600, 1200]; a null paper gives null, not an empty list.
            Array.ForEach(GetPrintmodes(paper), pm =>
                                                    {
                                                        MiUjfPrintMode printmode = pm as MiUjfPrintMode;

                                                        if (printmode != null && !values.Contains(printmode.ResolutionId))
                                                            values.Add(printmode.ResolutionId);
                                                    });

            return values;
        }

        public static IList<int> GetPassList(int resolution)
        {
            // 600 gives 2, 4, 8, 16 passes; any other value, such as 1200, gives 4, 8, 16, 32. The
            // static array itself is returned.
            return resolution == 600 ? PassesLowRes : PassesHiRes;
        }
    }
}
