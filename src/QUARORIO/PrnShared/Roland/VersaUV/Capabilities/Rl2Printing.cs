/*
 * Answers capability queries for one model over the print modes that the base Printing class
 * returns for a paper. The constructor gives the base the model name and a Guid parsed from the
 * PrnConfigRl2Lec resource string. ManufacturerType tells the base to read its data as
 * Rl2Manufacturer. Each query ignores print modes that are not Rl2PrintMode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    public class Rl2Printing : Printer.Printing, IRlBasePrinting
    {
        public Rl2Printing(String modelName)
            : base(modelName, new Guid(Properties.ExternalFiles.PrnConfigRl2Lec))
        {
        }

        protected override Type ManufacturerType
        {
            get { return typeof(Rl2Manufacturer); }
        }

        public RlPrintModeBase GetDefaultSettings(ICapPaper paper, RlColorModeEnum colorMode, Int64 ResolutionId)
        {
            Rl2PrintMode ret = null;
            // The loop never stops early, so the last matching print mode wins, and null is
            // returned if none match. The clone then gets Overprint, BiDir and ScanSpeed copied
            // from the source explicitly.
            Array.ForEach(GetPrintmodes(paper), pm =>
            {
                Rl2PrintMode rlPrintmode = pm as Rl2PrintMode;

                if (rlPrintmode != null && rlPrintmode.ColorMode == colorMode && rlPrintmode.ResolutionId == ResolutionId)
                {
                    ret = (Rl2PrintMode)rlPrintmode.Clone();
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

                // Keeps each resolution id once, in first-seen order; e.g. matches with ids 2, 1,
                // 2 return [2, 1].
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

                // Same filtering as above, narrowed to one resolution, so overprint values come
                // back distinct, in order of first appearance.
                if (rlPrintmode != null && rlPrintmode.ColorMode == colorMode && rlPrintmode.ResolutionId == ResolutionId && !resList.Contains(rlPrintmode.Overprint))
                {
                    resList.Add(rlPrintmode.Overprint);
                }
            });
            return resList;
        }
    }
}
