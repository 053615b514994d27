/*
 * Answers print-mode questions for MO printers by scanning the modes GetPrintmodes returns for a
 * paper and keeping only Rl2PrintMode entries. A caller can narrow step by step: first the
 * resolutions for a color mode, then the overprint values for that color mode and resolution, then
 * a default mode for the pair. It also exposes the printer model's rotary configurations keyed by
 * diameter, through ICapPrintingRotary.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.PrnShared.Roland.Capabilities;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    public class RlMOPrinting : Printing, IRlBasePrinting, ICapPrintingRotary
    {
        public RlMOPrinting(string modelName)
            : base(modelName, new Guid(Properties.ExternalFiles.PrnConfigRlMO))
        {
        }

        protected override Type ManufacturerType
        {
            get { return typeof (Rl2Manufacturer); }
        }

        /// <summary>
        /// Every match overwrites ret, so when several modes share the color mode and resolution,
        /// the last one in GetPrintmodes order wins. Null is returned when none match. Overprint,
        /// BiDir and ScanSpeed are copied from the match onto the clone explicitly.
        /// </summary>
        public RlPrintModeBase GetDefaultSettings(ICapPaper paper, RlColorModeEnum colorMode, Int64 ResolutionId)
        {
            Rl2PrintMode ret = null;
            Array.ForEach(GetPrintmodes(paper),
                delegate(ICapPrintmode pm)
                {
                    if (pm is Rl2PrintMode)
                    {
                        Rl2PrintMode match = pm as Rl2PrintMode;
                        if (match.ColorMode == colorMode && match.ResolutionId == ResolutionId)
                        {
                            ret = (Rl2PrintMode) match.Clone();

                            ret.Overprint = match.Overprint;
                            ret.BiDir = match.BiDir;
                            ret.ScanSpeed = match.ScanSpeed;
                        }
                    }
                }
                );
            return ret;
        }

        /// <summary>
        /// Ids come in first-seen order with duplicates dropped; for example, modes at ids 1, 2, 1
        /// give [1, 2]. An empty list means no Rl2PrintMode has the color mode.
        /// </summary>
        public List<long> GetResolutionList(ICapPaper paper, RlColorModeEnum colorMode)
        {
            var ret = new List<long>();
            Array.ForEach(GetPrintmodes(paper),
                delegate(ICapPrintmode pm)
                {
                    if (pm is Rl2PrintMode)
                    {
                        Rl2PrintMode match = pm as Rl2PrintMode;
                        if (match.ColorMode == colorMode)
                        {
                            if (!ret.Contains(match.ResolutionId))
                                ret.Add(match.ResolutionId);
                        }
                    }
                }
                );
            return ret;
        }

        /// <summary>
        /// Filters the same way as GetResolutionList, with the resolution as a second condition,
        /// and returns distinct overprint values in first-seen order.
        /// </summary>
        public List<int> GetOverprintList(ICapPaper paper, RlColorModeEnum colorMode, long ResolutionId)
        {
            var ret = new List<int>();
            Array.ForEach(GetPrintmodes(paper),
                delegate(ICapPrintmode pm)
                {
                    if (pm is Rl2PrintMode)
                    {
                        Rl2PrintMode match = pm as Rl2PrintMode;
                        if (match.ColorMode == colorMode && match.ResolutionId == ResolutionId)
                        {
                            if (!ret.Contains(match.Overprint))
                                ret.Add(match.Overprint);
                        }
                    }
                }
                );
            return ret;
        }

        
        #region ICapPrintingRotary Members

        /// <summary>
        /// Model must be an Rl2PrinterModel; otherwise model is null and reading
        /// RotaryConfigurations throws. Keys are "d" plus the diameter, so 100 gives "d100".
        /// Dictionary.Add throws ArgumentException if two configurations share a diameter.
        /// </summary>
        public Dictionary<string, RotaryConfig> GetRotaryConfigs()
        {
            Rl2PrinterModel model = this.Model as Rl2PrinterModel;
            Dictionary<string, RotaryConfig> dict = new Dictionary<string, RotaryConfig>();

            foreach (var rotaryConfig in model.RotaryConfigurations.ToList<RotaryConfig>())
            {
                dict.Add("d" + rotaryConfig.Diameter, rotaryConfig);
            }

            return dict;
        }

        #endregion
    }
}
