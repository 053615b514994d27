/*
 * Derives per-paper print choices from the print modes that GetPrintmodes returns for a paper,
 * ignoring entries that are not RlPrintMode. Resolutions are filtered by color mode, overprint
 * values by color mode and resolution, and the default settings are a copy of a mode matching
 * both.
 */
namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.PrnShared.Printer;
    using QUARORIO.PrnShared.Properties;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Applicable settings for printing. Specific capability handling goes to Manufacturer objects.
    /// </summary>
    public class RlPrinting : Printing, IRlBasePrinting
    {
        #region Constructors

        public RlPrinting(string modelName)
            : base(modelName, new Guid(Properties.ExternalFiles.PrnConfigRlLec))
        {
        }

        protected override Type ManufacturerType
        {
            get { return typeof(RlManufacturer); }
        }

        #endregion

        public List<long> GetResolutionList(ICapPaper paper, RlColorModeEnum colorMode)
        {
            List<long> values = new List<long>();

            Array.ForEach(GetPrintmodes(paper), pm =>
            {
                RlPrintMode rlPrintMode = pm as RlPrintMode;
                // The Contains check keeps values distinct in first-seen order, so matching modes
                // with resolutions 1, 2, 1 give [1, 2].
                if (rlPrintMode != null && rlPrintMode.ColorMode == colorMode && !values.Contains(rlPrintMode.ResolutionId))
                {
                    values.Add(rlPrintMode.ResolutionId);
                }
            });

            return values;
        }

        public List<int> GetOverprintList(ICapPaper paper, RlColorModeEnum colorMode, long ResolutionId)
        {
            List<int> values = new List<int>();

            Array.ForEach(GetPrintmodes(paper), pm =>
            {
                RlPrintMode rlPrintMode = pm as RlPrintMode;
                // Same distinct, first-seen filtering as the resolution list, but also narrowed by
                // resolution.
                if (rlPrintMode != null && rlPrintMode.ColorMode == colorMode && rlPrintMode.ResolutionId == ResolutionId && !values.Contains(rlPrintMode.Overprint))
                {
                    values.Add(rlPrintMode.Overprint);
                }
            });

            return values;
        }

        public RlPrintModeBase GetDefaultSettings(ICapPaper paper, RlColorModeEnum colorMode, long ResolutionId)
        {
            RlPrintMode ret = null;
            // The scan never stops early, so the last matching mode wins, and null is returned
            // when none match.
            Array.ForEach(GetPrintmodes(paper), pm =>
            {
                RlPrintMode rlPrintMode = pm as RlPrintMode;
                if (rlPrintMode != null && rlPrintMode.ColorMode == colorMode && rlPrintMode.ResolutionId == ResolutionId)
                {
                    // The caller gets a clone rather than the shared mode, and the source's
                    // Overprint, BiDir and ScanSpeed are then set on it explicitly.
                    ret = (RlPrintMode)rlPrintMode.Clone();
                    ret.Overprint = rlPrintMode.Overprint;
                    ret.BiDir = rlPrintMode.BiDir;
                    ret.ScanSpeed = rlPrintMode.ScanSpeed;
                }
            });
            return ret;
        }
    }
}
