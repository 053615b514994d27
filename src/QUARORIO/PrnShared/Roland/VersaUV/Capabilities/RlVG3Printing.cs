/*
 * Capability queries for one model over the print modes the base Printing class yields for a
 * paper. The base gets the model name and a Guid parsed from the PrnConfigRlVG3 resource string.
 * ManufacturerType makes it deserialize as Rl2Manufacturer. Each query skips any print mode that
 * is not an Rl2PrintMode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    public class RlVG3Printing : Printer.Printing, IRlBasePrinting
    {
        public RlVG3Printing(String modelName)
            : base(modelName, new Guid(Properties.ExternalFiles.PrnConfigRlVG3))
        {
        }

        protected override Type ManufacturerType
        {
            get { return typeof(Rl2Manufacturer); }
        }

        public RlPrintModeBase GetDefaultSettings(ICapPaper paper, RlColorModeEnum colorMode, Int64 ResolutionId)
        {
            Rl2PrintMode ret = null;
            // No early exit, so among several matches the last is the one cloned; with no match
            // null is returned. Overprint, BiDir and ScanSpeed are assigned from the source after
            // Clone.
            Array.ForEach(GetPrintmodes(paper), pm =>
            {
                Rl2PrintMode rlPrintmode = pm as Rl2PrintMode;

                if (rlPrintmode != null && rlPrintmode.ColorMode == colorMode && rlPrintmode.ResolutionId == ResolutionId)
                {
                    ret = (Rl2PrintMode) rlPrintmode.Clone();
                    ret.Overprint = rlPrintmode.Overprint;
                    ret.BiDir = rlPrintmode.BiDir;
                    ret.ScanSpeed = rlPrintmode.ScanSpeed;
                }
            });
            return ret;
        }

        public List<long> GetResolutionList(ICapPaper paper, RlColorModeEnum colorMode)
        {
            List<Int64> resList = new List<Int64>();
            Array.ForEach(GetPrintmodes(paper), pm =>
            {
                Rl2PrintMode rlPrintmode = pm as Rl2PrintMode;

                // Each resolution id for the color mode is added once, in first-seen order; e.g.
                // ids 5, 1, 5 return [5, 1].
                if (rlPrintmode != null && rlPrintmode.ColorMode == colorMode && !resList.Contains(rlPrintmode.ResolutionId))
                {
                    resList.Add(rlPrintmode.ResolutionId);
                }
            });
            return resList;
        }

        public List<int> GetOverprintList(ICapPaper paper, RlColorModeEnum colorMode, Int64 ResolutionId)
        {
            List<int> resList = new List<int>();
            Array.ForEach(GetPrintmodes(paper), pm =>
            {
                Rl2PrintMode rlPrintmode = pm as Rl2PrintMode;

                // Distinct overprint values for the color mode and resolution, in order of first
                // appearance; no match gives an empty list.
                if (rlPrintmode != null && rlPrintmode.ColorMode == colorMode && rlPrintmode.ResolutionId == ResolutionId && !resList.Contains(rlPrintmode.Overprint))
                {
                    resList.Add(rlPrintmode.Overprint);
                }
            });
            return resList;
        }
    }
}
