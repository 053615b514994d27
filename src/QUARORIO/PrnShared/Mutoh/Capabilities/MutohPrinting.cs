/*
 * Provides the Mutoh printing capabilities for one model name. The base class loads the
 * configuration identified by a GUID from resources, and ManufacturerType makes that XML
 * deserialize as MutohManufacturer. The query methods go through the print modes the base returns
 * for a paper. Each skips anything that is not a MutohPrintMode and filters by color mode and,
 * where given, by ResolutionId. They return a default mode for one combination, the distinct
 * resolutions of a color mode, or the distinct overprints of a color mode and resolution.
 */
using System;
using System.Collections.Generic;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Mutoh.Api;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    public class MutohPrinting : global::QUARORIO.PrnShared.Printer.Printing, IMutohBasePrinting
    {
        #region Constructors
        /// <summary>
        /// new Guid throws FormatException if the resource string is not a GUID.
        /// </summary>
        public MutohPrinting(string modelName) : base(modelName, new Guid(global::QUARORIO.PrnShared.Properties.ExternalFiles.PrnConfigMutoh)) { }
        #endregion

        #region Properties

        /// <summary>
        /// The base class uses this type to deserialize the configuration, so models, papers and
        /// modes come back as Mutoh types.
        /// </summary>
        protected override Type ManufacturerType
        {
            get { return typeof(MutohManufacturer); }
        }

        #endregion

        #region Methods
        public MutohPrintMode GetDefaultSettings(ICapPaper paper, MutohColorModeEnum colorMode, long ResolutionId)
        {
            MutohPrintMode ret = null;
            // The loop does not stop at a match, so the last matching mode wins. The result is
            // null when nothing matches.
            Array.ForEach(GetPrintmodes(paper),
                pm =>
                {
                    var mutohPm = pm as MutohPrintMode;
                    if (mutohPm == null || mutohPm.ColorMode != colorMode || mutohPm.ResolutionId != ResolutionId) return;
                    // Overprint, BiDir and ScanSpeed are copied again from the source after Clone,
                    // so the returned copy carries the source values of all three.
                    ret = (MutohPrintMode)mutohPm.Clone();
                    ret.Overprint = mutohPm.Overprint;
                    ret.BiDir = mutohPm.BiDir;
                    ret.ScanSpeed = mutohPm.ScanSpeed;
                });

            return ret;
        }

        /// <summary>
        /// Gets the resolutionlist for specific paper and specific colormode
        /// </summary>
        /// <param name="paper"></param>
        /// <param name="colorMode"></param>
        /// <returns></returns>
        public List<long> GetResolutionList(ICapPaper paper, MutohColorModeEnum colorMode)
        {
            // Collects all available resolutions and fills a list of resolution ids
            var values = new List<long>();
            Array.ForEach(GetPrintmodes(paper),
                pm =>
                {
                    var mutohPm = pm as MutohPrintMode;
                    if (mutohPm == null || mutohPm.ColorMode != colorMode) return;
                    // Keeps the first-seen order without duplicates. Modes at 720×720, 1440×720
                    // and again 720×720 give two ids.
                    if (!values.Contains(mutohPm.ResolutionId)) values.Add(mutohPm.ResolutionId);
                });
            return values;
        }

        /// <summary>
        /// Returns all possible overprints
        /// </summary>
        /// <param name="paper"></param>
        /// <param name="colorMode"></param>
        /// <param name="ResolutionId"></param>
        /// <returns></returns>
        public List<int> GetOverprintList(ICapPaper paper, MutohColorModeEnum colorMode, long ResolutionId)
        {
            // Collects all possible overprints and returns as a list
            var values = new List<int>();
            Array.ForEach(GetPrintmodes(paper),
                pm =>
                {
                    var mutohPm = pm as MutohPrintMode;
                    if (mutohPm == null || mutohPm.ColorMode != colorMode || mutohPm.ResolutionId != ResolutionId) return;
                    // Distinct overprints in first-seen order. Modes with overprint 1, 2 and 1
                    // give [1, 2].
                    if (!values.Contains(mutohPm.Overprint)) values.Add(mutohPm.Overprint);
                });
            return values;
        }
        #endregion
    }
}
