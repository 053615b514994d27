/*
 * Capability queries for one model, built from the print modes the base Printing class returns per
 * paper. The constructor passes the model name and a Guid parsed from the PrnConfigRlLG resource
 * string. ManufacturerType makes the base read its data as Rl2Manufacturer. Print modes that are
 * not Rl2PrintMode are skipped by every query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    public class RlLGPrinting : Printer.Printing, IRlBasePrinting
    {
        public RlLGPrinting(String modelName)
            : base(modelName, new Guid(Properties.ExternalFiles.PrnConfigRlLG))
        {
        }

        protected override Type ManufacturerType
        {
            get { return typeof(Rl2Manufacturer); }
        }

        public RlPrintModeBase GetDefaultSettings(ICapPaper paper, RlColorModeEnum colorMode, Int64 ResolutionId)
        {
            Rl2PrintMode ret = null;
            // The whole array is walked, so the last match overwrites earlier ones; null comes
            // back when nothing matches. After Clone, Overprint, BiDir and ScanSpeed are copied
            // over from the source.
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

                // Collects each matching resolution id once, in first-seen order; e.g. ids 4, 2, 4
                // return [4, 2].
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

                // Overprint values for the color mode and resolution, each listed once in order of
                // first appearance; empty when nothing matches.
                if (rlPrintmode != null && rlPrintmode.ColorMode == colorMode && rlPrintmode.ResolutionId == ResolutionId && !resList.Contains(rlPrintmode.Overprint))
                {
                    resList.Add(rlPrintmode.Overprint);
                }
            });
            return resList;
        }
    }
}
